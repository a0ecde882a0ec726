using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinFax.Desktop;

namespace PELMEDEX.ThinFax.Login
{
	/// <summary>
	/// "Connecting…" box shown while ConnManager logs on; it closes itself when the attempt ends: OK when the session is
	/// up, Cancel otherwise (or when the user cancels).
	/// </summary>
	public class WaitDialog : Form
	{
		private volatile bool _complete;

		private WaitDialog()
		{
			Text = "Interaction Fax";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(300, 90);
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Controls.Add(new Label { Text = "Connecting to the server...", Location = new Point(12, 15), AutoSize = true });
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 55) };
			Controls.Add(cancel);
			CancelButton = cancel;
			ConnManager.ConnectCompleted += OnConnectCompleted;
		}

		/// <summary>The connection attempt this dialog waits for has ended.</summary>
		public bool IsConnectWaitComplete { get { return _complete; } }

		/// <summary>A dialog that waits for the next connection attempt (create it before starting the attempt).</summary>
		public static WaitDialog CreateWaitDialog() { return new WaitDialog(); }

		/// <summary>Waits, without a time limit, for the attempt in progress; OK when the session is up.</summary>
		public static DialogResult DisplayNoTimeout()
		{
			if (!ConnManager.ConnectionInProgress) return ConnManager.Up ? DialogResult.OK : DialogResult.Cancel;
			using (WaitDialog d = new WaitDialog())
			{
				if (!ConnManager.ConnectionInProgress) d._complete = true;
				return d._complete ? (ConnManager.Up ? DialogResult.OK : DialogResult.Cancel) : d.ShowDialog();
			}
		}

		private void OnConnectCompleted(object sender, EventArgs e)
		{
			_complete = true;
			if (IsHandleCreated) BeginInvoke(new MethodInvoker(delegate { DialogResult = ConnManager.Up ? DialogResult.OK : DialogResult.Cancel; }));
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (_complete) DialogResult = ConnManager.Up ? DialogResult.OK : DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			ConnManager.ConnectCompleted -= OnConnectCompleted;
			base.Dispose(disposing);
		}
	}
}
