/*
 * Shows a non-modal form that changes the session user's password: the three entries are checked
 * locally, then the session's security extension sets the password asynchronously. Callers can
 * first call IsChangePasswordRequired, which reads the password policy and returns MustChange,
 * Expired or NoChange. CreateCommonInstance moves onto the main form's thread, reuses one shared
 * instance and passes it that value and the disconnect flag. The Load handler turns the change
 * type and cancel text into the prompt and the button caption. The completion callback returns to
 * the UI thread to report the outcome, and if the form closes without a successful change while
 * DisconnectIfFail is set, the connection is dropped.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.IceLib.Common;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Common.Win32;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Login
{
	public class ChangePasswordDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Matches CreateCommonInstance, so that method can re-post itself to the main form's
		/// thread through BeginInvoke.
		/// </summary>
		private delegate void CreateCommonInstanceDelegate(ChangePasswordType changeType, bool disconnectIfFail);

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txNewPasswd;
		private System.Windows.Forms.TextBox txOldPasswd;
		private System.Windows.Forms.Label lbNewPasswd;
		private System.Windows.Forms.Label lbOldPasswd;
		private System.Windows.Forms.Button btChangePasswdCancel;
		private System.Windows.Forms.Button btChangePasswd;

		/// <summary>
		/// Security extension bound to the session. It is created lazily by InitNewPasswdTooltip or
		/// OnClickChange and then reused for policy reads and for setting the password.
		/// </summary>
		private PELMEDEX.IceLib.Connection.Extensions.Security _Security = null;		

		/// <summary>
		/// Matches passwordChangeCompleted, so the completion can be re-posted to the dialog's own
		/// thread.
		/// </summary>
		private delegate void PasswordChangeCompletedDel(object sender, AsyncCompletedEventArgs e);

		/// <summary>
		/// Shared instance handed out by CreateCommonInstance and guarded by syncRoot. The Disposed
		/// handler clears it, so a disposed form gets replaced.
		/// </summary>
		private static ChangePasswordDialog _instance = null;
		private static readonly object syncRoot = new object();

		private System.Windows.Forms.TextBox txConfirmNewPasswd;
		private System.Windows.Forms.Label lbReEnterNewPasswd;
		private System.Windows.Forms.PictureBox _pictureBoxKey;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lbChangePasswd;
		private System.Windows.Forms.Button btChangePasswdHelp;
		private ChangePasswordType _changeType;
		/// <summary>
		/// Caption for the cancel button, applied in the Load handler; if it is empty there, Load
		/// falls back to the default cancel string.
		/// </summary>
		private string _cancelText = "";

		//
		// true - if we tell the user they must change their password and they fail - we disconnect (when using vsc-cm)
		// false - we just close the change password dialog ... used when in workstation mode.
		//
		private bool _disconnectIfFail;
		/// <summary>
		/// Set only when the server reports a successful change; OnFormClosed reads it to decide
		/// whether to disconnect.
		/// </summary>
		bool _changedPassword;

		/// <summary>
		/// Returned by IsChangePasswordRequired and used by the Load handler to pick the prompt;
		/// NoChange and UserChange both get the general prompt.
		/// </summary>
		public enum ChangePasswordType
		{
			NoChange        = 0,
			MustChange      = 2,
			Expired         = 3,
			UserChange      = 4,
		}

		public enum CancelTextType
		{
			Default			= 0,
			Exit			= 1,
		}

		private CancelTextType _cancelTextType;

		public CancelTextType CancelText
		{
			get
			{
				return _cancelTextType;
			}
			set
			{
				_cancelTextType = value;
				// The localized caption is looked up when this property is set, so Load only
				// copies it onto the button.
				_cancelText = (_cancelTextType == CancelTextType.Exit) ? Localization.LoadString("CHANGEPASSWD_EXIT") : Localization.LoadString("CHANGEPASSWD_CANCEL");
			}
		}

		public ChangePasswordType ChangeType
		{
			get
			{
				return _changeType;
			}
			set
			{
				_changeType = value;
			}
		}


		public bool DisconnectIfFail
		{
			get
			{
				return _disconnectIfFail;
			}
			set
			{
				_disconnectIfFail = value;
			}
		}

		/// <summary>
		/// Reads the policy through a new Security object on each call. Any exception is logged and
		/// NoChange is returned, so a failed policy read never forces a change.
		/// </summary>
		public static ChangePasswordType IsChangePasswordRequired()
		{
			ChangePasswordType result = ChangePasswordType.NoChange;

			try
			{
				PELMEDEX.IceLib.Connection.Extensions.Security security = new PELMEDEX.IceLib.Connection.Extensions.Security(ConnManager.IceLibSession);
				PELMEDEX.IceLib.Connection.Extensions.PasswordPolicy policy = security.GetPasswordPolicy();
				
				// Get information from policy
				bool firstLogin = (policy.CurrentAge < 0);

				// MustChange is chosen when the flag is set and either CurrentAge is negative or
				// the minimum age has been reached. For example, with MinimumAge 1, CurrentAge 0
				// and the flag set, this test fails and the expiry check runs instead.
				if (policy.MustChangePassword && (firstLogin || (policy.CurrentAge >= policy.MinimumAge)))
				{
					result = ChangePasswordType.MustChange;
					TraceTopics.ThinClient.verbose("PasswordPolicy.MustChangePassword flag has been set; ChangePasswordDialog.IsChangePasswordRequired returning ChangeType.MustChange");
				}
				else if (!firstLogin && policy.MaximumAge > 0 && (policy.CurrentAge > policy.MaximumAge))
				{
					// Expiry is tested only when CurrentAge is not negative and MaximumAge is
					// positive, so a MaximumAge of 0 turns it off. With MaximumAge 90, a
					// CurrentAge of 91 gives Expired and 90 does not.
					result = ChangePasswordType.Expired;
					TraceTopics.ThinClient.verbose("Password (CurrentAge - {} > MaximumAge - {}) has expired - IsChangePasswordRequired returning ChangeType.Expired", policy.CurrentAge, policy.MaximumAge);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangePasswordDialog.IsChangePasswordRequired verifying SPasswordPolicy failed");
			}

			return result;
		}

		// If the dialog is required off the main thread - use this method.
		// If you've already got a ref to a CPD * use new CPD() *
		// This will make sure the Dlg is displayed on the main thread - and it won't need
		// to be created again while in progress if you attempt this more than once.
		public static void CreateCommonInstance(ChangePasswordType changeType, bool disconnectIfFail)
		{
			try
			{
				// From a worker thread, the call is queued on the main form's thread and returns
				// at once. When PrimeForm.Form is null, it continues on the calling thread.
				if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired)
				{
					CreateCommonInstanceDelegate refToCommonInstanceMethod = new CreateCommonInstanceDelegate(CreateCommonInstance);
					PrimeForm.Form.BeginInvoke(refToCommonInstanceMethod, changeType, disconnectIfFail);
					return;
				}
				// The lock stops two callers from both creating an instance. An existing,
				// undisposed dialog is reused and only receives the new change type and flag.
				lock (syncRoot)
				{
					if (_instance == null || _instance.IsDisposed)
					{
						_instance = new ChangePasswordDialog();
						_instance.Owner = PrimeForm.Form;
						// Clears _instance when this form is disposed, so the next call builds a
						// fresh dialog.
						_instance.Disposed += new EventHandler(ChangePasswordDialog_FormDisposed);
					}
				}

				// These are set before Show, so the Load handler raised on the first Show sees
				// them. A reused dialog that has already loaded does not run Load again and keeps
				// its earlier prompt.
				_instance.ChangeType = changeType;
				_instance.DisconnectIfFail = disconnectIfFail;

				_instance.Activate();
				if (_instance.Owner != null)
				{
					_instance.CenterToParent();
				}
				else
				{
					_instance.CenterToScreen();
				}
				_instance.Show();
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.CreateCommonInstance");
			}
		}

		#region Constructor
		/// <summary>
		/// InitializeComponent must run first, because EnablePasswordChanged and the tooltip setup
		/// use the boxes, button and tooltip it creates. All boxes start empty, so the change
		/// button starts disabled.
		/// </summary>
		public ChangePasswordDialog()
		{
			_changedPassword = false;
			_cancelTextType = CancelTextType.Default;
			_cancelText = Localization.LoadString("CHANGEPASSWD_CANCEL");
			InitializeComponent();
			EnablePasswordChanged();

			InitNewPasswdTooltip();
		}
		#endregion

		#region OnClickChange		
		/// <summary>
		/// Validation runs in order: empty fields, confirmation mismatch, then the policy's minimum
		/// length. Each failure shows a message and returns without contacting the server. Entries
		/// are trimmed, so leading and trailing spaces are neither sent nor counted.
		/// </summary>
		private void OnClickChange(object sender, System.EventArgs e)
		{
			string strTitle = Localization.LoadString("CHANGEPASSWD_INVALIDPASSWD_TITLE");
			string strMsg = "";

			string strOldPasswd = txOldPasswd.Text.Trim();
			string strNewPasswd = txNewPasswd.Text.Trim();
			string strConfirmNewPasswd = txConfirmNewPasswd.Text.Trim();

			try
			{              			
				// check security object
				if(_Security == null)
				{
					_Security = new PELMEDEX.IceLib.Connection.Extensions.Security(ConnManager.IceLibSession);
				}


				// check for empty passwords
				if(strOldPasswd.Length == 0 || strNewPasswd.Length == 0 || strConfirmNewPasswd.Length == 0) 
				{
					strMsg = Localization.LoadString("CHANGEPASSWD_ENTERPASSWDS");
					LocalizedMessageBox.Show(this, strMsg, strTitle, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return;
				}

				// verify the new passwords match
				if (strNewPasswd != strConfirmNewPasswd)
				{
					strMsg = Localization.LoadString("CHANGEPASSWD_INVALIDCONFIRM");
					LocalizedMessageBox.Show(this, strMsg, strTitle, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					txConfirmNewPasswd.SelectAll();
					txConfirmNewPasswd.Focus();
					return;
				}			

				
				// check new passwords length
				PELMEDEX.IceLib.Connection.Extensions.PasswordPolicy passwordPolicy = _Security.GetPasswordPolicy();
				// Checks against the policy fetched at this moment, not the one used for the
				// tooltip; with MinimumLength 8, a seven-character entry is rejected and focus
				// moves to the new-password box.
				if (strNewPasswd.Length < passwordPolicy.MinimumLength)
				{
					strMsg = string.Format(Localization.LoadString("CHANGEPASSWD_INVALIDMINLENGTH"), passwordPolicy.MinimumLength);
					strTitle = Localization.LoadString("CHANGEPASSWD_INVALIDPASSWD_TITLE");
					LocalizedMessageBox.Show(this, strMsg, strTitle, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					txNewPasswd.SelectAll();
					txNewPasswd.Focus();
					return;
				}			

				// Change password
				AsyncCompletedEventHandler completedHanlder = new AsyncCompletedEventHandler(passwordChangeCompleted);
				// Returns before the server answers, and the outcome arrives in
				// passwordChangeCompleted. An exception while validating or starting the request
				// is logged and closes the dialog.
				_Security.SetPasswordAsync(strOldPasswd, strNewPasswd, completedHanlder, null);                                             
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.OnClickChange");                                
				Close();
			}
		}

		/// <summary>
		/// Can be called off the UI thread; it then re-posts itself through BeginInvoke and
		/// returns. On error, the server's message is shown and the form stays open for another
		/// try. On success, the flag is set before Close so that OnFormClosed does not disconnect.
		/// </summary>
		private void passwordChangeCompleted(object sender, AsyncCompletedEventArgs e)
		{
			try
			{
				if (InvokeRequired)
				{
					PasswordChangeCompletedDel del = new PasswordChangeCompletedDel(passwordChangeCompleted);
					this.BeginInvoke(del, sender, e);
				}
				else
				{
					if (e.Error != null)
					{
						string strtTitle = Localization.LoadString("SETTINGPASSWD_ERROR_TITLE");
						LocalizedMessageBox.Show(this, e.Error.Message, strtTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						txOldPasswd.Focus();
					}
					else
					{
						string strMsg = Localization.LoadString("SETTINGPASSWD_COMPLETED");
						string strTitle = Localization.LoadString("SETTINGPASSWD_COMPLETED_TITLE");
						LocalizedMessageBox.Show(this, strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
                        _changedPassword = true;
						this.DialogResult = DialogResult.OK;
                        Close();
					}
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.passwordChangeCompleted");
			}
		}
		#endregion
		#region ChangePasswordDialog_FormDisposed

		/// <summary>
		/// Static, so it can be attached from CreateCommonInstance; the identity check stops an
		/// older disposed form from clearing a newer instance.
		/// </summary>
		protected static void ChangePasswordDialog_FormDisposed(object sender, System.EventArgs e)
		{
			try
			{
				lock (syncRoot)
				{
					if (_instance == sender)
					{
						_instance = null;
					}
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.ChangePasswordDialog_FormDisposed");
			}
		}
		#endregion
		#region OnCancel

		/// <summary>
		/// Clearing the flag means that cancelling while DisconnectIfFail is set leads to a
		/// disconnect in OnFormClosed.
		/// </summary>
		private void OnCancel(object sender, System.EventArgs e)
		{
			_changedPassword = false;
			this.DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
		#region OnFormClosed
		/// <summary>
		/// Runs on every close path, including the title-bar close button, so the disconnect rule
		/// cannot be bypassed by closing the window another way.
		/// </summary>
		private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				// we can't abandon the Dialog because of a CloseButton or somehow get back to the
				// main Dialog unless we exit the application.
				//
				if (!_changedPassword && _disconnectIfFail)
				{
                    TraceTopics.ThinClient.note("ChangePasswordDialog OnFormClosed - password not changed, _disconnectIfFail true, disconnect (logout) the user.");

					ConnManager.Disconnect();
                    this.DialogResult = DialogResult.Cancel;
					return;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.OnFormClosed");
			}
		}
		#endregion
		#region EnablePasswordChanged

		/// <summary>
		/// Enables the change button only when all three trimmed boxes are non-empty, so input made
		/// only of spaces counts as empty.
		/// </summary>
		private void EnablePasswordChanged()
		{
			string strOldPasswd = txOldPasswd.Text.Trim();
			string strNewPasswd = txNewPasswd.Text.Trim();
			string strConfirmNewPasswd = txConfirmNewPasswd.Text.Trim();

			if (strOldPasswd.Length == 0 || strNewPasswd.Length == 0 || strConfirmNewPasswd.Length == 0 )
			{
				btChangePasswd.Enabled = false;
			}
			else
			{
				btChangePasswd.Enabled = true;
			}

		}
		#endregion
		#region OnTextControlChanged

		private void OnTextControlChanged(object sender, System.EventArgs e)
		{
			EnablePasswordChanged();
		}
		#endregion
		#region InitNewPasswdTooltip
		/// <summary>
		/// Fills the policy format string with a line break, the minimum length, the uniqueness
		/// constraint and the sequential-digits setting as arguments 0 to 3. The tooltip goes on
		/// both the new-password box and its label, and a failed policy read leaves them without a
		/// tooltip.
		/// </summary>
		private void InitNewPasswdTooltip()
		{
			try
			{
				if(_Security == null)
				{
					_Security = new PELMEDEX.IceLib.Connection.Extensions.Security(ConnManager.IceLibSession);
				}

				PELMEDEX.IceLib.Connection.Extensions.PasswordPolicy passwordPolicy = _Security.GetPasswordPolicy();

				// create tool tip
				string pwPolicyDetails = Localization.LoadString("PASSWD_POLICY_DETAILS");            
				// subsitiute params
				string tip = String.Format(pwPolicyDetails, 
					Environment.NewLine, 
					passwordPolicy.MinimumLength,
					passwordPolicy.UniquenessConstraint,
					passwordPolicy.AllSequentialDigitsAllowed);

				toolTip1.SetToolTip(txNewPasswd, tip);
				toolTip1.SetToolTip(lbNewPasswd, tip);
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.InitPasswordPolicyDetailsTooltip");
			}

		}
		#endregion

		/// <summary>
		/// Any change type other than MustChange or Expired, including NoChange, gets the general
		/// prompt.
		/// </summary>
		private void ChangePasswordDialog_Load(object sender, System.EventArgs e)
		{
			try
			{
				if (_cancelText.Length == 0)
				{
					_cancelTextType = CancelTextType.Default;
					_cancelText = Localization.LoadString("CHANGEPASSWD_CANCEL");
				}

				string strMessage = String.Empty;

				switch (_changeType)
				{
					case ChangePasswordType.MustChange:
						strMessage = Localization.LoadString("CHANGEPASSWD_PROMPT_MUSTCHANGE");
						break;

					case ChangePasswordType.Expired:
						strMessage = Localization.LoadString("CHANGEPASSWD_PROMPT_EXPIRED");
						break;

					default:
					case ChangePasswordType.UserChange:
						strMessage = Localization.LoadString("CHANGEPASSWD_PROMPT");
						break;
				}

				lbChangePasswd.Text = strMessage;

				btChangePasswdCancel.Text = _cancelText;
				btChangePasswdCancel.Update();

				// Make sure we're the top window - shows if they were notified for the first time from the ToolTray and the
				// call for the forced password change - in CM the ServiceAccount doesn't have the StationService.Data (for some reason)
				// so we can't make sure that they can only interact with the ChangePasswordDialog.
				//
				// SetForegroundWindow only activates a dlg within our App - so this shouldn't be considered a "DoS"
				PInvoke.SetForegroundWindow(this.Handle);
			}
			catch (Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "ChangedPasswordDialog.ChangePasswordDialog_Load");
			}
		}

		private void btChangePasswdHelp_Click(object sender, System.EventArgs e)
		{
			PrimeForm.ShowHelp(PELMEDEX.ThinClient.Common.InteractionHelp.HelpIds.ChangePassword);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, so disposing it also releases the tooltip.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordDialog));
			this.txNewPasswd = new System.Windows.Forms.TextBox();
			this.txOldPasswd = new System.Windows.Forms.TextBox();
			this.lbNewPasswd = new System.Windows.Forms.Label();
			this.lbOldPasswd = new System.Windows.Forms.Label();
			this.btChangePasswdCancel = new System.Windows.Forms.Button();
			this.btChangePasswd = new System.Windows.Forms.Button();
			this.txConfirmNewPasswd = new System.Windows.Forms.TextBox();
			this.lbReEnterNewPasswd = new System.Windows.Forms.Label();
			this._pictureBoxKey = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.lbChangePasswd = new System.Windows.Forms.Label();
			this.btChangePasswdHelp = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxKey)).BeginInit();
			this.SuspendLayout();
			// 
			// txNewPasswd
			// 
			resources.ApplyResources(this.txNewPasswd, "txNewPasswd");
			this.txNewPasswd.Name = "txNewPasswd";
			this.txNewPasswd.TextChanged += new System.EventHandler(this.OnTextControlChanged);
			// 
			// txOldPasswd
			// 
			resources.ApplyResources(this.txOldPasswd, "txOldPasswd");
			this.txOldPasswd.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txOldPasswd.Name = "txOldPasswd";
			this.txOldPasswd.TextChanged += new System.EventHandler(this.OnTextControlChanged);
			// 
			// lbNewPasswd
			// 
			resources.ApplyResources(this.lbNewPasswd, "lbNewPasswd");
			this.lbNewPasswd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbNewPasswd.Name = "lbNewPasswd";
			// 
			// lbOldPasswd
			// 
			resources.ApplyResources(this.lbOldPasswd, "lbOldPasswd");
			this.lbOldPasswd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbOldPasswd.Name = "lbOldPasswd";
			// 
			// btChangePasswdCancel
			// 
			resources.ApplyResources(this.btChangePasswdCancel, "btChangePasswdCancel");
			this.btChangePasswdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btChangePasswdCancel.Name = "btChangePasswdCancel";
			this.btChangePasswdCancel.UseVisualStyleBackColor = true;
			this.btChangePasswdCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// btChangePasswd
			// 
			resources.ApplyResources(this.btChangePasswd, "btChangePasswd");
			this.btChangePasswd.Name = "btChangePasswd";
			this.btChangePasswd.UseVisualStyleBackColor = true;
			this.btChangePasswd.Click += new System.EventHandler(this.OnClickChange);
			// 
			// txConfirmNewPasswd
			// 
			resources.ApplyResources(this.txConfirmNewPasswd, "txConfirmNewPasswd");
			this.txConfirmNewPasswd.Name = "txConfirmNewPasswd";
			this.txConfirmNewPasswd.TextChanged += new System.EventHandler(this.OnTextControlChanged);
			// 
			// lbReEnterNewPasswd
			// 
			resources.ApplyResources(this.lbReEnterNewPasswd, "lbReEnterNewPasswd");
			this.lbReEnterNewPasswd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbReEnterNewPasswd.Name = "lbReEnterNewPasswd";
			// 
			// _pictureBoxKey
			// 
			resources.ApplyResources(this._pictureBoxKey, "_pictureBoxKey");
			this._pictureBoxKey.Name = "_pictureBoxKey";
			this._pictureBoxKey.TabStop = false;
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 500;
			this.toolTip1.ShowAlways = true;
			// 
			// lbChangePasswd
			// 
			resources.ApplyResources(this.lbChangePasswd, "lbChangePasswd");
			this.lbChangePasswd.Name = "lbChangePasswd";
			// 
			// btChangePasswdHelp
			// 
			resources.ApplyResources(this.btChangePasswdHelp, "btChangePasswdHelp");
			this.btChangePasswdHelp.Name = "btChangePasswdHelp";
			this.btChangePasswdHelp.UseVisualStyleBackColor = true;
			this.btChangePasswdHelp.Click += new System.EventHandler(this.btChangePasswdHelp_Click);
			// 
			// ChangePasswordDialog
			// 
			this.AcceptButton = this.btChangePasswd;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btChangePasswdHelp);
			this.Controls.Add(this._pictureBoxKey);
			this.Controls.Add(this.lbChangePasswd);
			this.Controls.Add(this.txConfirmNewPasswd);
			this.Controls.Add(this.lbReEnterNewPasswd);
			this.Controls.Add(this.txNewPasswd);
			this.Controls.Add(this.txOldPasswd);
			this.Controls.Add(this.lbNewPasswd);
			this.Controls.Add(this.lbOldPasswd);
			this.Controls.Add(this.btChangePasswdCancel);
			this.Controls.Add(this.btChangePasswd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "ChangePasswordDialog";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.ChangePasswordDialog_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxKey)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
