using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	///		Instantiate this object to suspent the layout of its managed
	///		control.  Dispose this object to resume the layout of its
	///		managed control.
	/// </summary>
	/// <remarks>
	///		Since this object suspends the layout and returns with the layout
	///		resumed after disposing, use the "using" construct to make code
	///		simple and consistent.
	/// </remarks>
	internal class LayoutSuspender : IDisposable
	{
		private
			Control
				m_ctrl;

		public
			LayoutSuspender(
				Control        ctrl
				)
		{
			// A null control leaves m_ctrl unset, so Dispose does nothing and no unmatched
			// ResumeLayout is called.
			if (ctrl != null)
			{
				m_ctrl = ctrl;
				m_ctrl.SuspendLayout();
			}
		}

		public void Dispose()
		{
			if (m_ctrl != null)
			{
				m_ctrl.ResumeLayout();
				// Clearing the field makes repeated Dispose calls resume the layout only once.
				m_ctrl = null;
			}
		}
	}
}
