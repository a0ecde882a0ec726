using System;
using System.Windows.Forms;
using PELMEDEX.ThinFax.Desktop;

namespace PELMEDEX.ThinFax.Login
{
	/// <summary>
	/// Log-on dialog after the session was lost: the last user and server are filled in, the password is asked again.
	/// </summary>
	public class ReconnectDialog : ConnectDialog
	{
		private static ReconnectDialog _instance;

		private ReconnectDialog()
		{
			Text = "Reconnect - Interaction Fax";
			_user.ReadOnly = true;
		}

		public new static ReconnectDialog Instance { get { return _instance == null || _instance.IsDisposed ? (_instance = new ReconnectDialog()) : _instance; } }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (ConnManager.DocSettings != null) _user.Text = ConnManager.DocSettings.Username;
			_password.Focus();
		}
	}
}
