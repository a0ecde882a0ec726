/*
 * Runs actions through a given SynchronizationContext. ExecuteAndBlock uses Send and waits for the
 * action, while Execute uses Post and returns at once.
 */
using System;
using System.Threading;

namespace PELMEDEX.ThinClient.Services
{
    public class UserInterfaceContext : IUserInterfaceContext
    {
        private readonly SynchronizationContext _SyncContext;

        public UserInterfaceContext(SynchronizationContext syncContext)
        {
            _SyncContext = syncContext;
            
            TraceTopics.Core.status("SynchronizationContext given to UserInterfaceContext is: {}", _SyncContext);
        }

        #region IUserInterfaceContext

        public void ExecuteAndBlock<T>(Action<T> action, T state) where T : class
        {
            // With no context, the blocking form runs the action inline on the caller's thread.
            if (_SyncContext != null)
            {
                // The state travels as object and is cast back with as; T is constrained to a
                // class, so the cast needs no unboxing.
                _SyncContext.Send((s) => action((s as T)), state);
            }
            else
            {
                TraceTopics.Core.warning("UI Synchronization Context is null. Executing on current thread.");
                action(state);
            }
        }

        public void Execute<T>(Action<T> action, T state) where T : class
        {
            if (_SyncContext != null)
            {
                _SyncContext.Post((s) => action((s as T)), state);
            }
            else
            {
                TraceTopics.Core.warning("UI Synchronization Context is null. Executing async on ThreadPool thread.");
                // Without a context, the action runs on a thread pool thread, so it may run
                // alongside the caller and off the UI thread.
                ThreadPool.QueueUserWorkItem((s) => action((s as T)), state);
            }
        }

        #endregion
    }
}
