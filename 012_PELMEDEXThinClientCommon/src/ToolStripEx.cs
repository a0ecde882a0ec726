/*
 * Tool strip that, when ClickThrough is set, changes the activate-and-eat reply to
 * WM_MOUSEACTIVATE into a plain activate after base handling. The click that activates an inactive
 * window is then not discarded.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    public class ToolStripEx : ToolStrip
    {
        bool clickThrough;

        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (clickThrough && m.Msg == (int)MessageDef.WM_MOUSEACTIVATE && m.Result == (IntPtr)Win32.PInvoke.WMMOUSEACTIVATE_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)Win32.PInvoke.WMMOUSEACTIVATE_ACTIVATE;
            }
        }
    }
}
