/*
 * Extends IServiceProvider with generic lookups by type, each optionally narrowed by a string key,
 * an IDictionary of arguments, or both.
 */
using System;
using System.Collections;
namespace PELMEDEX.ThinClient
{
    public interface IServiceLocator : IServiceProvider
    {
        TService GetInstance<TService>();

        TService GetInstance<TService>(IDictionary arguments);

        TService GetInstance<TService>(string key);

        TService GetInstance<TService>(string key, IDictionary arguments);
    }
}
