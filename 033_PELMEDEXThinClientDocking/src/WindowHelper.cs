using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// Helper methods for showing windows without activating them.
	/// </summary>
	public class WindowHelper
	{
		/// <summary>
		/// Shows a window without activating it.
		/// </summary>
		/// <param name="control"></param>
		public static void ShowNoActivate(Control control, bool ShowIt, bool BringToFront)
		{
			// IsDisposed is checked before Handle, because reading Handle on a disposed control
			// throws; reading it otherwise creates the handle.
			if (control != null && !control.IsDisposed && control.Handle != IntPtr.Zero)
			{
				if (ShowIt == true)
				{
					// Makes the window topmost without activating it; NOMOVE and NOSIZE make the
					// zero position and size arguments ignored.
					PInvoke.SetWindowPos(control.Handle, Constants.HWND_TOPMOST, 0, 0, 0, 0,
						(uint) (PInvoke.SetWindowPosFlags.SWP_NOACTIVATE | PInvoke.SetWindowPosFlags.SWP_NOMOVE | PInvoke.SetWindowPosFlags.SWP_NOSIZE));

					PInvoke.ShowWindow(control.Handle, (uint) PInvoke.ShowCmdFlags.SW_SHOWNOACTIVATE);
				}
				else
				{
					control.Visible = false;
				}
			}
		}
		public static void ShowNoActivate(Control control, bool ShowIt)
		{
			// BringToFront is passed the same value as ShowIt.
			WindowHelper.ShowNoActivate(control, ShowIt, (ShowIt == true) ? true : false);
		}
	}
}
