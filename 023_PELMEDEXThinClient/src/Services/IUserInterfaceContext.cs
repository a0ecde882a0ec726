/*
 * Two ways to run an Action<T> on a state argument, where T must be a reference type.
 */
using System;
namespace PELMEDEX.ThinClient.Services
{
    public interface IUserInterfaceContext
    {
        void Execute<T>(Action<T> action, T state) where T : class;
        void ExecuteAndBlock<T>(Action<T> action, T state) where T : class;
    }
}
