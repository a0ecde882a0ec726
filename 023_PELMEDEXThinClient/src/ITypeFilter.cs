/*
 * A yes-or-no check applied to a System.Type value.
 */
using System;
namespace PELMEDEX.ThinClient
{
    public interface ITypeFilter
    {
        bool Allow(Type type);
    }
}
