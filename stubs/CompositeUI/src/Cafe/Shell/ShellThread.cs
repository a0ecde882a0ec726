// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the shell's services may be called from the modules' background tasks; what they do to windows runs on the thread
// of the main window.
using System;
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Shell
{
    public static class ShellThread
    {
        /// <summary>The main window (set when it is made).</summary>
        public static Control Owner { get; set; }

        public static void Run(MethodInvoker action)
        {
            Control owner = Owner;
            if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
            {
                owner.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static T Run<T>(Func<T> function)
        {
            T result = default(T);
            Run(delegate { result = function(); });
            return result;
        }
    }
}
