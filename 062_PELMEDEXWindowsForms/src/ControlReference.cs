using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>A control as the owner window of a dialog or message box.</summary>
    public static class ControlReference
    {
        /// <summary>The control's top-level window; null for a null control.</summary>
        public static IWin32Window GetWin32Window(this Control control)
        {
            if (control == null) return null;
            Control top = control.TopLevelControl;
            return top ?? control;
        }
    }
}
