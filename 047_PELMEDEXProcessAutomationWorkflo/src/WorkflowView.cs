using PELMEDEX.ProcessAutomation.Workspace;
#if WPF // needs: WPF (XAML build and runtime), which this toolchain and Mono lack
using PELMEDEX.Windows.Forms.Integration;
#endif
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class WorkflowView : DesignerView
    {
        #region Private members.

        // The WPF Host Control
#if WPF // needs: WPF (XAML build and runtime), which this toolchain and Mono lack
        private I3ElementHost _wpfHost = null;

        #region Wpf Controls
        WorkflowSummary _workflowSummary = null;
        #endregion
#endif

        #endregion


        #region Protected methods.
        protected override void OnLoad(System.EventArgs e)
        {
            this.Size = new Size(419, 360);

#if WPF // needs: WPF (XAML build and runtime), which this toolchain and Mono lack
            // Create host object:
            _wpfHost = new I3ElementHost();
            _wpfHost.Dock = DockStyle.Fill;
            _wpfHost.Cursor = System.Windows.Forms.Cursors.Default;
            this.Controls.Add(_wpfHost);

            // Controller must be set before load, since WorkflowSummary rejects a null controller.
            _workflowSummary = new WorkflowSummary(Controller);

            // Assign Wpf object as child of host object:
            _wpfHost.Child = _workflowSummary;
#endif

            // Runs after the WPF child is attached, so base load handling sees the hosted summary.
            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
#if WPF // needs: WPF (XAML build and runtime), which this toolchain and Mono lack
            if (_wpfHost != null)
            {
                // Detaches the child before disposing it, so the host no longer holds a disposed
                // control.
                _wpfHost.Child = null;
            }
            if (_workflowSummary != null)
            {
                _workflowSummary.Dispose();
                _workflowSummary = null;
            }
            if (_wpfHost != null)
            {
                _wpfHost.Dispose();
                _wpfHost = null;
            }
#endif

            // The fields are nulled, so a second call skips the steps above.
            base.Dispose(disposing);
        }
        #endregion
    }
}
