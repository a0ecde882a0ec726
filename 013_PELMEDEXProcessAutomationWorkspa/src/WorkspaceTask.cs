#region Using Directives

using System;

using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Interop;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;


#endregion

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// Guards a unit of workspace work with a lock shared across threads, updates the
    /// workspace commands while work is in progress and displays the Wait cursor.
    ///  example usage inside a using statement:
    ///     using (new WorkspaceTask("name") )
    ///     {
    ///         // workspace work
    ///     }
    /// 
    /// Disposing the task releases the lock, restores the commands and the cursor.
    /// </summary>
    public class WorkspaceTask : IDisposable
    {
        private static readonly ProcessAutomationService Pas = ServicesManager.Get(typeof(ProcessAutomationService), true) as ProcessAutomationService;
        private readonly ApplicationWaitCursor _waitCursor;
        /// <summary>
        /// Counts the tasks currently nested on the thread that holds BusyLock. The monitor is
        /// reentrant, so one thread can nest tasks. The count only changes while the lock is held.
        /// </summary>
        private static int _refCount;
        private bool _isDisposed;
        private readonly String _objName = String.Empty;
        private static readonly object BusyLock = new object();

        /// <summary>
        /// Gets the lock object.
        /// </summary>
        /// <value>The busy lock object.</value>
        internal static object BusyLockObject
        {
            get { return BusyLock; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceTask"/> class.
        /// </summary>
        /// <param name="objName">Name of the object, used for tracing.</param>
        public WorkspaceTask(string objName)
        {
            _objName = objName;
            _waitCursor = new ApplicationWaitCursor();
            TraceTopics.Workspace.status("Aquiring lock for {}", _objName);
            // Ensure mutual exclusion across threads for workspace specific work.
            System.Threading.Monitor.Enter(BusyLockObject);
            TraceTopics.Workspace.status("Lock aquired for {}", _objName);
            // Only the outermost task switches the commands to busy. Nested tasks on the same
            // thread just raise the count.
            if (_refCount == 0)
            {
                Pas.InternalWorkspace.UpdateCommands(true);
            }
            _refCount++;
        }

        /// <summary>
        /// Finalizes the instance by disposing it when the finalizing thread holds the lock.
        /// </summary>
        ~WorkspaceTask()
        {
            if (System.Threading.Monitor.IsEntered(BusyLockObject))
            {
                Dispose();
            }
        }

        /// <summary>
        /// Implements disposing of the object by releasing busy.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // Set first so that a second call, whether explicit or from the finalizer, neither
                // lowers the count nor exits the monitor again. Each Enter must be matched by
                // exactly one Exit.
                _isDisposed = true;
                _refCount--;
                if (_refCount == 0)
                {
                    Pas.InternalWorkspace.UpdateCommands(false);
                }
                _waitCursor.Dispose();
                // Exit comes last so that the count change and the command update still happen
                // under the lock.
                System.Threading.Monitor.Exit(BusyLockObject);
                TraceTopics.Workspace.status("Released lock for {}", _objName);
            }
        }
    }
}
