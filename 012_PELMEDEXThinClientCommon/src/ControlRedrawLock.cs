using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Stops a control from repainting until disposed (WM_SETREDRAW), then repaints it once unless
	/// told not to.
	/// </summary>
	public sealed class ControlRedrawLock : IDisposable
	{
		private Control _control;
		private readonly bool _invalidate;

		public ControlRedrawLock(Control control) : this(control, true)
		{
		}

		public ControlRedrawLock(Control control, bool invalidate)
		{
			_invalidate = invalidate;
			// Without a window there is nothing to freeze, and asking for Handle would create one.
			if (control != null && control.IsHandleCreated)
			{
				_control = control;
				PInvoke.SendMessage(control.Handle, PInvoke.WM_SETREDRAW, 0, 0);
			}
		}

		public void Dispose()
		{
			if (_control == null) return;
			if (!_control.IsDisposed)
			{
				PInvoke.SendMessage(_control.Handle, PInvoke.WM_SETREDRAW, 1, 0);
				if (_invalidate) _control.Invalidate(true);
			}
			_control = null;
		}
	}
}
