using System;
using System.Threading;

namespace PELMEDEX.ThinClient.Plugins
{
    /// <summary>
    /// The ConcurrentTaskHelperStatics class provides static methods for the ConcurrentTaskHelper class. As more than one
    /// instance of the ConcurrentTaskHelper class is needed, these methods have been moved to this internal, static class.
    /// </summary>
    internal static class ConcurrentTaskHelperStatics
    {
        // This variable must be static and counted up, even if there is more than one ConcurrentTaskHelper object since the
        // tracing for both classes is done on the same log. It's very important not to have multiple objects with the same ID.
        private static int s_IdCounter;

        /// <summary>
        /// Get the next id for the ConcurrentTaskHelper class to use. These ids are used for tracing.
        /// </summary>
        internal static int GetNextId()
        {
            // Interlocked gives distinct ids even when helpers are built on several threads at
            // once; the first id handed out is 1.
            return Interlocked.Increment(ref s_IdCounter);
        }
    }

    /// <summary>
    /// This class can be used to manage multiple tasks. These tasks can execute on multiple threads concurrently. The main purpose
    /// of this helper class is to help actions such as ReconfigurePlugins to know when tasks have completed, specifically the 
    /// plugin constructors and their respective OnInitialized virtual methods.
    /// </summary>
    /// <typeparam name="T">The type of the state object that will be associated with each task interacting with the ConcurrentTaskHelper.</typeparam>
    public class ConcurrentTaskHelper<T> : IDisposable
    {
        /// <summary>
        /// Guarded by _configurationLock, as is _taskCounter. The completion event fires only when
        /// this is false and the counter is zero.
        /// </summary>
        private bool _configuring;
        private object _configurationLock;
        private int _id;
        private int _taskCounter;
        private ManualResetEvent _taskCompletedEvent;
        private EventHandler _allTasksCompleted;

        /// <summary>
        /// Constructs an object of type ConcurrentTaskHelper.
        /// </summary>
        public ConcurrentTaskHelper()
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper constructor"))
            {
                _id = ConcurrentTaskHelperStatics.GetNextId();
                TraceTopics.PluginSocket.verbose("ConcurrentTaskHelper #{}: Id assigned.", _id);

                // Starting as true keeps the event from firing before the caller has created every
                // task. The caller must set Configuring to false afterwards, or completion is
                // never signalled.
                _configuring = true; // starting in a Configuring state is very important!
                _configurationLock = new object();
                _taskCounter = 0;
                _taskCompletedEvent = new ManualResetEvent(false);
                _allTasksCompleted = null; // no aggregate initialization necessary but this is left here for documentation
            }
        }

        /// <summary>
        /// Destructs an object of type ConcurrentTaskHelper.
        /// </summary>
        ~ConcurrentTaskHelper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes this object, and performs standard cleanup.
        /// </summary>
        public void Dispose()
        {
            TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}:Dispose()", _id);
            Dispose(true);
        }

        /// <summary>
        /// Disposal is marked by nulling _configurationLock. It is checked before and again inside
        /// the lock so that two racing disposers run the body only once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Only dispose once. If the configuration lock is not null, it's not yet been disposed.
            var configurationLock = _configurationLock;
            if (configurationLock == null) return;
            lock (configurationLock)
            {
                if (_configurationLock == null) return;

                if(disposing)
                {
                    GC.SuppressFinalize(this);    
                }

                _configurationLock = null;

                _allTasksCompleted = null; // prevent any additional calls to this event
                // The event is set before it is dropped, so threads blocked in
                // WaitForAllTasksToComplete wake up. The second CheckIfDisposed in that method
                // then throws for them.
                _taskCompletedEvent.Set(); // releases any calls to WaitForAllTasksToComplete();
                _taskCompletedEvent = null; // delete
            }
        }

        private void CheckIfDisposed()
        {
            // Every public member calls this first, because after disposal both the lock object
            // and the event are null.
            if (_configurationLock == null) throw new ObjectDisposedException("ConcurrentTaskHelper #" + _id);
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the instance is in a Configuring state.
        /// 
        /// If the instance is in a Configuring state, say because of an active reconfiguration, then the value of this property
        /// will be true. Assuming that every task that is created by the instance CreateTaskAsyncState method also completes and
        /// calls the NotifyTaskCompleted method, then this property will eventually be false.
        /// </summary>
        public bool Configuring
        {
            get
            {
                using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: Configuring getter", _id))
                {
                    CheckIfDisposed();

                    TraceTopics.PluginSocket.verbose("Waiting for lock...");
                    lock (_configurationLock)
                    {
                        return _configuring;
                    }
                }
            }

            set
            {
                using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: Configuring setter", _id))
                {
                    CheckIfDisposed();

                    TraceTopics.PluginSocket.verbose("Waiting for lock...");
                    lock (_configurationLock)
                    {
                        TraceTopics.PluginSocket.verbose("Lock acquired.");
                        bool oldValue = _configuring;
                        _configuring = value;
                        TraceTopics.PluginSocket.verbose("Value changed from {} to {}.", oldValue, _configuring);

                        // starting a new configuration? if so reset while the lock is held.
                        if (_configuring && !oldValue)
                        {
                            // Only a change from false to true resets the event, so setting true
                            // twice leaves the reset state as it is.
                            _taskCompletedEvent.Reset();
                        }

                            // the current configuration is done? ok, signal right away if there are no tasks.
                            // this isn't an else because it's technically possible that the user might set true false, true false in rapid succession.
                        else if (!_configuring)
                        {
                            // A false to false change does nothing. A true to false change with no
                            // open tasks fires at once, because no NotifyTaskCompleted will arrive
                            // to do it later.
                            if (oldValue && _taskCounter == 0)
                            {
                                OnAllTasksCompleted();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a ConcurrentTaskAsyncState object that is used to manage task completion and also associate
        /// generic state with a single task. The NotifyTaskCompleted method on the returned object must be 
        /// called at the completion of the task.
        /// </summary>
        /// <param name="state">The state object to associate with the returned ConcurrentTaskAsyncState object.</param>
        /// <returns>A ConcurrentTaskAsyncState object to use to inform the ConcurrentTaskHelper when a task has completed. NotifyTaskCompleted must be called once and only once.</returns>
        public ConcurrentTaskAsyncState<T> CreateAsyncState (T state)
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: CreateAsyncState()", _id))
            {
                CheckIfDisposed();

                TraceTopics.PluginSocket.verbose("Waiting for lock...");
                // The lock is taken again by the Configuring setter inside. Monitor is reentrant,
                // so this does not deadlock.
                lock (_configurationLock)
                {
                    TraceTopics.PluginSocket.verbose("Lock acquired.");

                    // always reset the event since a task has been created
                    Configuring = true;

                    // assuming NotifyTaskCompleted is called again for this newly created task, the counter will go back to zero.
                    _taskCounter++;

                    TraceTopics.PluginSocket.verbose("Incremented task counter to {}.", _taskCounter);
                }

                // return the new object that has a reference back to this object.
                return new ConcurrentTaskAsyncState<T>(this, state);
            }
        }

        /// <summary>
        /// This method is internal since it's now called directly by the ConcurrentTaskAsyncState class. No one should call this method outside of the assembly.
        /// External users of this class should call the NotifyTaskCompleted method of the ConcurrentTaskAsyncState class.
        /// </summary>
        internal void NotifyTaskCompleted ()
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: NotifyTaskCompleted()", _id))
            {
                CheckIfDisposed();
                
                TraceTopics.PluginSocket.verbose("Waiting for lock...");
                lock (_configurationLock)
                {
                    TraceTopics.PluginSocket.verbose("Lock acquired.");
                    // The lock keeps this decrement in step with the increment in CreateAsyncState
                    // and with the Configuring check below.
                    _taskCounter--;

                    TraceTopics.PluginSocket.verbose("Decremented task counter to {}.", _taskCounter);

                    // While Configuring is true, reaching zero does not fire. Firing is left to
                    // the setter when it changes to false.
                    if (_taskCounter == 0 && !_configuring)
                    {
                        OnAllTasksCompleted();
                    }
                    else if (_taskCounter < 0)
                    {
                        const string warning = "The task counter is negative!";
                        TraceTopics.PluginSocket.warning(warning);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for all the tasks associated with the ConcurrentTaskHelper object to complete. Execution of the current thread is blocked.
        /// 
        /// This method will wait indefinitely if one or more tasks do not call the NotifyTaskCompleted
        /// method of the associated ConcurrentTaskAsyncState object.
        /// </summary>
        public void WaitForAllTasksToComplete ()
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: WaitForAllTasksToComplete()", _id))
            {
                CheckIfDisposed();

                TraceTopics.PluginSocket.verbose("Waiting for event to signal...");
                // There is no timeout. If a task never notifies, or Configuring is left true, this
                // blocks until Dispose sets the event.
                _taskCompletedEvent.WaitOne();
                TraceTopics.PluginSocket.verbose("Event signaled.");

                // The wake-up may come from Dispose rather than from completion, so disposal is
                // checked again here.
                CheckIfDisposed();
            }
        }

        /// <summary>
        /// An event that is used to signal when all tasks have completed. The event is only signaled when Configuring is equal to
        /// false, and all tasks are complete. If Configuring is false then this event will be signaled the moment all of the tasks
        /// have completed.
        /// </summary>
        public event EventHandler AllTasksCompleted
        {
            add
            {
                using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: AllTasksCompleted adder", _id))
                {
                    CheckIfDisposed();

                    TraceTopics.PluginSocket.verbose("Waiting for lock...");
                    lock (_configurationLock)
                    {
                        TraceTopics.PluginSocket.verbose("Lock acquired.");
                        if (value == null)
                        {
                            TraceTopics.PluginSocket.warning("Nothing to do because value is null.");
                            return;
                        }

                        _allTasksCompleted += value;
                    }

                }
            }

            remove
            {
                using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: AllTasksCompleted remover", _id))
                {
                    CheckIfDisposed();

                    TraceTopics.PluginSocket.verbose("Waiting for lock...");
                    lock (_configurationLock)
                    {
                        TraceTopics.PluginSocket.verbose("Lock acquired.");
                        if (value == null)
                        {
                            TraceTopics.PluginSocket.warning("Nothing to do because value is null.");
                            return;
                        }

                        _allTasksCompleted -= value;
                    }
                }
            }
        }

        private void OnAllTasksCompleted()
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: OnAllTasksCompleted()", _id))
            {
                // Both callers check for false first, so this throw only guards against a new
                // caller that does not.
                if (_configuring)
                {
                    var ex = new InvalidOperationException("Cannot call OnAllTasksCompleted while Configuring is true.");
                    TraceTopics.PluginSocket.error(ex.Message);
                    throw ex;
                }

                // signal each thread that is waiting
                _taskCompletedEvent.Set();

                // check to see if there's an event handler
                if (_allTasksCompleted == null)
                {
                    TraceTopics.PluginSocket.verbose("There are no watchers for the AllTasksCompleted event.");
                    return;
                }

                // call each event handler individually, wrapping a try/catch around it, and tracing and rethrowing any exceptions.
                var delegates = _allTasksCompleted.GetInvocationList();
                var args = new EventArgs();

                TraceTopics.PluginSocket.verbose("Calling {} attached event handlers for the AllTasksCompleted event.", delegates.Length);

                foreach (var del in delegates)
                {
                    var handler = del as EventHandler;

                    OnAllTasksCompleted(handler, args);
                }
            }
        }

        /// <summary>
        /// This runs under _configurationLock, so a handler that waits for another thread that
        /// needs this helper could deadlock.
        /// </summary>
        private void OnAllTasksCompleted(EventHandler handler, EventArgs args)
        {
            using (TraceTopics.PluginSocket.scope("ConcurrentTaskHelper #{}: OnAllTasksCompleted(handler, args)", _id))
            {
                try
                {
                    TraceTopics.PluginSocket.verbose("Calling event handler.");
                    handler(this, args);
                }
                catch (Exception ex)
                {
                    TraceTopics.PluginSocket.exception(ex,
                                        "An exception occurred while calling a handler for the AllTasksCompletedEvent.");
                    throw;
                }
            }
        }
    }
}
