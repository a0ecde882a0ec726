using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Base form that does not take focus when it is clicked.
	/// Derive from this class instead of Form when you need to prevent a Form from taking focus.
	/// </summary>
	public class NoActivateForm : Form
	{
		private const int WM_MOUSEACTIVATE = 0x0021;
		private const int MA_NOACTIVATE = 3;
		private const uint WM_LBUTTONDOWN = 0x0201;
		private const uint WM_LBUTTONUP = 0x0202;

		/// <summary>
		/// Answering WM_MOUSEACTIVATE with MA_NOACTIVATE stops activation, but it also swallows the
		/// click itself.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			//Intercept the WM_MOUSEACTIVATE message and return MA_NOACTIVATE so that the window you clicked never gets focus
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				m.Result = (IntPtr)MA_NOACTIVATE;

				//the click is still delivered to the window as a left button down/up pair
				PInvoke.PostMessage(this.Handle, WM_LBUTTONDOWN, IntPtr.Zero, IntPtr.Zero);
				// Down is posted before up so controls see a normal click; both carry zero
				// coordinates in lParam.
				PInvoke.PostMessage(this.Handle, WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
			}
			else
			{
				//other messages are handled as usual
				base.WndProc(ref m);
			}
			return;
		}
	}
}
