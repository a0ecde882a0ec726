using System;
using System.Threading;

namespace PELMEDEX.ThinClient.Plugins
{
    /// <summary>
    /// ConcurrentTaskAsyncState is used to associate data with a task by storing the data in instances of this class.
    /// </summary>
    /// <typeparam name="T">The type of the state object to be associated with a task.</typeparam>
    public class ConcurrentTaskAsyncState<T>
    {
        /// <summary>
        /// Starts at 0 and is raised once per notify call, so the value 1 marks the first and only
        /// call that counts; a second call gives 2 and is only logged.
        /// </summary>
        private int _notifyCounter;
        private readonly ConcurrentTaskHelper<T> _helper;
        private readonly T _state;

        /// <summary>
        /// This constructor is internal to prevent users from creating instances of this class.
        /// Furthermore, only the ConcurrentTaskHelper should be creating instances.
        /// </summary>
        /// <param name="helper">The task helper that owns this.</param>
        /// <param name="state">The state object to be managed along with this instance.</param>
        /// <exception cref="ArgumentNullException">helper is null.</exception>
        internal ConcurrentTaskAsyncState(ConcurrentTaskHelper<T> helper, T state)
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskAsyncState constructor"))
            {
                if (helper == null)
                {
                    var ex = new ArgumentNullException("helper");
                    TraceTopics.PluginSocket.error(ex.Message);
                    throw ex;
                }

                // Together with the Interlocked.Increment in NotifyTaskCompleted, this makes the
                // helper's counter drop at most once per state object, however many threads call
                // notify.
                _notifyCounter = 0;
                _helper = helper;
                _state = state;
            }
        }

        /// <summary>
        /// Gets the state object associated with this instance.
        /// </summary>
        public T State
        {
            get { return _state; }
        }

        /// <summary>
        /// Gets the ConcurrentTaskHelper that owns this instance.
        /// </summary>
        public ConcurrentTaskHelper<T> ConcurrentTaskHelper
        {
            get { return _helper; }
        }

        /// <summary>
        /// This method must be called once and only once when a task is completed.
        /// </summary>
        public void NotifyTaskCompleted()
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskAsyncState.NotifyTaskCompleted()"))
            {
                // This method is public, and therefore out of our control. By using Interlocked.Increment
                // here, we don't really need to do anything other than log a warning if someone calls NotifyTaskCompleted
                // more than once.

                int newNotifyCounter = Interlocked.Increment(ref _notifyCounter);

                TraceTopics.PluginSocket.verbose("Notify counter has been incremented to {}.", newNotifyCounter);

                // Only the caller that raises the counter from 0 to 1 gets through. For example,
                // three calls give 1, 2 and 3, and only the first reaches the helper.
                if (newNotifyCounter != 1)
                {
                    string error = string.Format("The notifyCounter was expected to be 1, but is {0}.",
                                                 newNotifyCounter);

                    TraceTopics.PluginSocket.warning(error);
                }
                else
                {
                    // This is the only path to the helper's internal NotifyTaskCompleted, which
                    // pairs with the one increment made in CreateAsyncState.
                    _helper.NotifyTaskCompleted();
                }
            }
        }
    }
}
