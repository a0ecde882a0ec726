using System.Threading;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Forms.Runtime;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>Runs work on the UI thread: the thread of the client's main form (ScripterServices.CurrentPrimeForm).</summary>
    public static class UISyncContextResolver
    {
        /// <summary>Runs the callback on the UI thread and waits; exceptions reach the caller unless ignoreExceptions.</summary>
        public static void Send(SendOrPostCallback callback, object state, bool ignoreExceptions)
        {
            Form form = ScripterServices.CurrentPrimeForm;
            try
            {
                if (form != null && form.IsHandleCreated && form.InvokeRequired) form.Invoke(callback, state);
                else callback(state);
            }
            catch when (ignoreExceptions) { }
        }

        /// <summary>Runs the callback (with no state) on the UI thread and waits.</summary>
        public static void Send(SendOrPostCallback callback)
        {
            Send(callback, null, false);
        }

        /// <summary>Queues the callback (with no state) on the UI thread and returns.</summary>
        public static void Post(SendOrPostCallback callback)
        {
            Post(callback, null);
        }

        /// <summary>Queues the callback on the UI thread and returns.</summary>
        public static void Post(SendOrPostCallback callback, object state)
        {
            Form form = ScripterServices.CurrentPrimeForm;
            if (form != null && form.IsHandleCreated) form.BeginInvoke(callback, state);
            else callback(state);
        }
    }
}
