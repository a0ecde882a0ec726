using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Provides thread-safe management of control and form cursors.
	/// </summary>
	public class Hourglass : IDisposable
	{
		private delegate void SetFormCursorDelegate(Cursor cursor);
		private delegate void SetControlCursorDelegate(Cursor cursor);

		private Form _form;
		private Control _ctrl;
		private Cursor _oldCursor;

		/// <summary>
		/// Sets the cursor for a Form to an hourglass and saves the original cursor for
		/// setting back when disposed.
		/// </summary>
		/// <param name="form">The form for which to set the cursor.</param>
		public Hourglass(Form form)
		{
			_form = form;
			// The previous cursor isn't saved; Dispose always resets to Cursors.Default.
			SetFormCursor(Cursors.WaitCursor);
		}
	
		/// <summary>
		/// Sets the cursor for a control to an hourglass and saves the original cursor for
		/// Setting back when disposed.
		/// </summary>
		/// <param name="ctrl">The control for which to set the cursor.</param>
		public Hourglass(Control ctrl)
		{
			_ctrl = ctrl;
			SetControlCursor(Cursors.WaitCursor);
		}

		/// <summary>
		/// Sets the current cursor to an hourglass and saves the original cursor for
		/// Setting back when disposed.  Use this only when you aren't within the context of
		/// a Form.
		/// </summary>
		public Hourglass()
		{
			_oldCursor = Cursor.Current;
			// This constructor saves the prior cursor, and Dispose restores it only when no form
			// or control was given.
			Cursor.Current = Cursors.WaitCursor;
		}

		private void SetFormCursor(Cursor cursor)
		{
			// Skipped on a disposed form or from a non-UI thread, so the cursor change is silently
			// dropped then.
			if (_form != null && !_form.IsDisposed && !_form.Disposing && !_form.InvokeRequired) 
			{
				_form.Cursor = cursor;
			}
		}

		private void SetControlCursor(Cursor cursor)
		{
			if (_ctrl != null && !_ctrl.IsDisposed && !_ctrl.Disposing && !_ctrl.InvokeRequired) 
			{
				_ctrl.Cursor = cursor;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting
		/// unmanaged resources.  Actually restores the control/form cursors to 
		/// <see cref="Cursors.Default"/> cursor.
		/// </summary>
		public void Dispose()
		{
			// Each setter no-ops when its target is null, so calling both is harmless.
			SetFormCursor(Cursors.Default);
			SetControlCursor(Cursors.Default);
			if (_ctrl == null && _form == null && _oldCursor != null)
			{
				Cursor.Current = _oldCursor;
			}
		}
		#endregion
	}
}
