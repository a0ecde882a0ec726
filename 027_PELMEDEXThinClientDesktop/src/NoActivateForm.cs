using System;
using System.Windows.Forms;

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

		/// <summary>
		/// Answering WM_MOUSEACTIVATE with MA_NOACTIVATE stops activation; the click itself still
		/// reaches the window or control under the mouse.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			//Intercept the WM_MOUSEACTIVATE message and return MA_NOACTIVATE so that the window you clicked never gets focus
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				m.Result = (IntPtr)MA_NOACTIVATE;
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
