using System;
using System.Windows.Forms;

using PELMEDEX.Integrations.Windows.Base;

namespace PELMEDEX.Integrations
{
    /// <summary>Brings the host process's main window to the front before a screen pop.</summary>
    public static class PopHelper
    {
        /// <summary>The first open form of this process is restored if minimized and activated; false if none.</summary>
        public static bool PopProcessMainWindow()
        {
            Form main = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (main == null || main.IsDisposed)
            {
                BaseTraceTopics.IntegrationsBase.status("PopProcessMainWindow: this process has no window");
                return false;
            }
            MethodInvoker pop = delegate
            {
                if (main.WindowState == FormWindowState.Minimized)
                {
                    main.WindowState = FormWindowState.Normal;
                }
                main.Show();
                main.BringToFront();
                main.Activate();
            };
            if (main.InvokeRequired)
            {
                main.BeginInvoke(pop);
            }
            else
            {
                pop();
            }
            return true;
        }
    }
}
