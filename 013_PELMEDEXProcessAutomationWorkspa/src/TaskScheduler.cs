using System;
using System.Collections.Generic;
using System.Threading;

using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Services;

using PELMEDEX.ProcessAutomation.Core;


namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// The task scheduler class is a singleton that provides a way for deferring one's
    /// actions until a suitable time.  It enforces a FIFO handling of scheduled work, which
    /// runs either on the scheduler's worker thread or on the UI thread.
    ///  The scheduler is stopped once the application is closing.  
    /// 
    ///  Sample Useage:  
    ///  public void ScheduleWork(string someID)
    ///     {
    ///         var task = new Task(someID, (t) => DoWork(), true);
    ///         TaskScheduler.Schedule(task);
    ///     }
    /// </summary>
    public static class TaskScheduler
    {
        private static readonly IApplicationService Aas;
        /// <summary>
        /// Created once in the static constructor. Start may be called only once, because starting
        /// the same Thread a second time throws ThreadStateException.
        /// </summary>
        private static Thread _workerThread = null;
        private static readonly Object _taskExecLockObject = new Object();
        private static readonly Object _queueLockObject = new Object();
        private static Queue<Task> _queue = new Queue<Task>();
        private static Boolean _keepRunning = false;

        static TaskScheduler()
        {
            Aas = ServicesManager.Get<IApplicationService>();
            _workerThread = new Thread(DoWork);
            _workerThread.Name = "Task Scheduler";
        }


        /// <summary>
        /// Starts the scheduler, allowing scheduled work to be actioned on a background thread.
        /// </summary>
        public static void Start()
        {
            lock (_queueLockObject)
            {
                _keepRunning = true;
            }

            // Stopping on application Closing lets the worker finish the queue and end.
            Aas.Closing += AasClosing;
            _workerThread.Start();
        }

        /// <summary>
        /// Handles the Closing event of the application service.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private static void AasClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Stops the scheduler.
        /// </summary>
        public static void Stop()
        {
            lock (_queueLockObject)
            {
                _keepRunning = false;
                // Wakes a worker waiting on an empty queue so it rechecks _keepRunning and leaves
                // its loop.
                Monitor.Pulse(_queueLockObject);
            }
        }

        /// <summary>
        /// Gets whether the scehduler is running.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the scheduler is running; if it has been stopped returns
        /// <c>false</c>.
        /// </value>
        public static Boolean IsStarted
        {
            get { return _keepRunning; }
        }

        /// <summary>
        /// Schedules the specified task.
        /// </summary>
        /// <param name="task">The task.</param>
        public static void Schedule(Task task)
        {
            lock (_queueLockObject)
            {
                // This is false both before Start and after Stop, so scheduling outside that
                // window throws instead of silently dropping the task.
                if (_keepRunning == true)
                {
                    _queue.Enqueue(task);
                    // Wakes the worker if it is waiting in DoWork.
                    Monitor.Pulse(_queueLockObject);
                }
                else
                {
                    throw new InvalidOperationException( "Attempted to schedule a task after Stop was called on the scheduler.");
                }
            }
        }

        /// <summary>
        /// Does the work.
        /// </summary>
        private static void DoWork()
        {
            // Tasks still queued when Stop is called still run. The loop ends only once the queue
            // is empty and _keepRunning is false.
            while (true)
            {
                Task scheduledWork = null;
                lock (_queueLockObject)
                {
                    if (_queue.Count == 0)
                    {
                        if (_keepRunning == false)
                        {
                            break;
                        }
                        // After waking, no task is taken on this pass. The loop goes round again
                        // to recheck the queue and the running flag.
                        Monitor.Wait(_queueLockObject, Timeout.Infinite, true);
                    }
                    else
                    {
                        scheduledWork = _queue.Dequeue();
                    }
                }
                // The task runs outside the queue lock, so Schedule can be called meanwhile,
                // including from within the task itself.
                if (scheduledWork != null)
                {
                    try
                    {
                    if (scheduledWork.RunInBackground == true)
                    {
                        scheduledWork.DelegateToExecute.Invoke(null);
                    }
                    else
                    {

                        // UI-thread tasks are handed over from this worker. The next task is
                        // dequeued only after this call returns.
                        UISyncContextResolver.Send(scheduledWork.DelegateToExecute, null, false);


                    }
                    }
                    catch (Exception)
                    {
                        // A failing task must not end the worker; the remaining queued tasks still run.
                    }
                }
            }
        }
    }

    /// <summary>
    /// An object that can be used to schedule deferred code.
    /// </summary>
    public class Task
    {
        private readonly SendOrPostCallback _delegrateToExecute;
        private readonly Boolean _runInBackground = true;
        private readonly String _id = String.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="Task"/> class.
        /// </summary>
        public Task(String id, SendOrPostCallback delegrateToExecute, Boolean runInBackground)
        {
            _id = id;
            _delegrateToExecute = delegrateToExecute;
            // When false, the scheduler runs the delegate through the UI context instead of on its
            // worker thread.
            _runInBackground = runInBackground;
        }
        
        /// <summary>
        /// Checks to see if the task is supposed to be run in the background.
        /// </summary>
        public Boolean RunInBackground
        {
            get { return _runInBackground; }
        }

        /// <summary>
        /// Gets the delegate to aciton when executed.
        /// </summary>
        /// <value>The delegate to action when executed.</value>
        public SendOrPostCallback DelegateToExecute
        {
            get { return _delegrateToExecute; }
        }
    }
}
