/*
 * Collects log-on details in one reusable dialog. Its fields are refilled from ConnManager's
 * stored settings every time the dialog is shown. On OK they are copied into a DocSettings object
 * that is handed to ConnManager.ConnectBackground without waiting for the result. The error from
 * the previous attempt shows in red above the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinFax.Desktop;

namespace PELMEDEX.ThinFax.Login
{
	/// <summary>
	/// Log-on dialog: user, password, server, Windows authentication, remember password. OK starts the connection
	/// (ConnManager.ConnectBackground); WaitDialog waits for it.
	/// </summary>
	public class ConnectDialog : Form
	{
		/// <summary>
		/// Shared instance; Instance builds a new one once this one has been disposed.
		/// </summary>
		private static ConnectDialog _instance;
		protected readonly TextBox _user = new TextBox(), _password = new TextBox { UseSystemPasswordChar = true }, _server = new TextBox();
		protected readonly CheckBox _windowsAuth = new CheckBox { Text = "Use Windows authentication", AutoSize = true };
		protected readonly CheckBox _remember = new CheckBox { Text = "Remember password", AutoSize = true };
		private readonly Label _error = new Label { ForeColor = Color.Firebrick, AutoSize = true };

		protected ConnectDialog()
		{
			Text = "Log On - Interaction Fax";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(340, 215);
			int y = 12;
			// Three label and box rows, 30 pixels apart; y ends at 102, and the check boxes and
			// the error label are placed below that.
			foreach (Tuple<string, Control> row in new[] { Tuple.Create("User ID:", (Control)_user), Tuple.Create("Password:", (Control)_password), Tuple.Create("Server:", (Control)_server) })
			{
				Controls.Add(new Label { Text = row.Item1, Location = new Point(12, y + 3), AutoSize = true });
				row.Item2.SetBounds(100, y, 225, 22);
				Controls.Add(row.Item2);
				y += 30;
			}
			_windowsAuth.Location = new Point(100, y); _remember.Location = new Point(100, y + 24); _error.Location = new Point(12, y + 50);
			// Windows authentication disables the user and password boxes; setting Checked in
			// OnShown fires this too, but only when the value changes.
			_windowsAuth.CheckedChanged += delegate { _user.Enabled = _password.Enabled = !_windowsAuth.Checked; };
			// OK has no DialogResult of its own; OnOk sets it after starting the connection.
			Button ok = new Button { Text = "OK", Location = new Point(169, 180) }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(250, 180) };
			ok.Click += OnOk;
			Controls.AddRange(new Control[] { _windowsAuth, _remember, _error, ok, cancel });
			AcceptButton = ok; CancelButton = cancel;
		}

		public static ConnectDialog Instance { get { return _instance == null || _instance.IsDisposed ? (_instance = new ConnectDialog()) : _instance; } }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Falls back to empty defaults when ConnManager keeps no settings yet.
			DocSettings s = ConnManager.DocSettings ?? new DocSettings();
			_user.Text = s.Username; _server.Text = s.Host; _windowsAuth.Checked = s.WindowsLoginAuthentication;
			// The password box is always emptied on show, even when the settings hold a password.
			_password.Text = string.Empty;
			_error.Text = ConnManager.LastError ?? string.Empty;
			(_user.Text.Length > 0 ? _password : _user).Focus();
		}

		protected virtual void OnOk(object sender, EventArgs e)
		{
			// When ConnManager already has settings, that same object is changed in place before
			// the connection starts.
			DocSettings s = ConnManager.DocSettings ?? new DocSettings();
			// User and server are trimmed, while the password is taken exactly as typed.
			s.Username = _user.Text.Trim(); s.Password = _password.Text; s.Host = _server.Text.Trim();
			s.WindowsLoginAuthentication = _windowsAuth.Checked; s.RememberPassword = _remember.Checked; s.StoredCredentials = null;
			ConnManager.ConnectBackground(s, false);
			DialogResult = DialogResult.OK;
		}
	}
}
