/*
 * Catches mouse-wheel messages anywhere in the application's message loop and raises them as a
 * MouseScroll event for one control, provided the pointer is over that control or one of its
 * children. The filter is registered only when the constructor gets a non-null control. Dispose
 * unregisters it, so an instance keeps intercepting until it is disposed.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	public class MouseScroller : IMessageFilter, IDisposable
	{
		[DllImport("user32.dll")]
		static extern IntPtr WindowFromPoint(Point point);
		[DllImport("user32.dll")]
		static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
		const int WM_MOUSEWHEEL = 0x020A;
		Control _control;
		public MouseScroller(Control control)
		{
			if(control != null)
			{
				_control = control;
				//
				// Essential if the control is a container
				//
				Application.AddMessageFilter(this);
			}
		}
       
		public event MouseEventHandler MouseScroll;

		public bool PreFilterMessage(ref Message m)
		{
			#region Safe guards
			// Returning true at the end swallows the message. A focused control already receives
			// the wheel itself, so it is left to normal handling.
			if (m.Msg != WM_MOUSEWHEEL) return false;
			if(_control.Focused == true) return false;
			if(_control.Visible == false) return false;
			if(MouseScroll == null) return false;
			#endregion


			// WM_MOUSEWHEEL carries screen coordinates in lParam. The short cast keeps positions
			// left of or above the primary monitor negative; for example, a low word of 0xFFF6
			// becomes x = -10.
			int xPos = (short)LoWord(m.LParam), yPos = (short)HiWord(m.LParam);
			Point location = new Point(xPos, yPos);
			IntPtr hWnd = WindowFromPoint(location);
			//
			// Is window underneath mouse control or child
			//
			if(_control.Handle != hWnd && IsChild(_control.Handle, hWnd) == false) return false;
			//
			// Make location relative to this control
			//
			location = _control.PointToClient(location);
			//
			// Create arguments for this MouseEvent
			//
			int delta = 0;
			int clicks = 120;
			// The high word of wParam holds the signed wheel delta, so a negative wParam means the
			// wheel turned toward the user. The value ±120 travels in the clicks argument, while
			// delta stays 0.
			if(unchecked((int)m.WParam.ToInt64()) < 0) clicks = -120;			
			int iButton = LoWord(m.WParam);
			MouseButtons mouseButton = (MouseButtons)MouseButtons.Parse(typeof(MouseButtons),
				iButton.ToString() );
			MouseEventArgs mouseArgs = new MouseEventArgs(mouseButton, delta, location.X,
				location.Y, clicks);
			MouseScroll(_control, mouseArgs);
			return true;
		}

		private static int HiWord(System.IntPtr intptr)
		{
			return (int)((intptr.ToInt64() >> 16) & 0xFFFF);
		}

		private static int LoWord(System.IntPtr intptr)
		{
			return (int)(intptr.ToInt64() & 0xFFFF);
		}

		#region IDisposable implementation
		public void Dispose()
		{
			try
			{
				Application.RemoveMessageFilter(this);
			}
			catch
			{
			}
		}
		#endregion
	}
}
