/*
 * Shows a single shared login dialog that edits the connection settings held by
 * Desktop.ConnManager.DocSettings. CreateCommonInstance creates or reuses the instance under a
 * lock, then positions and shows it modelessly. The constructor copies DocSettings into the
 * embedded Connection control and subscribes to ConnManager, so the dialog closes itself once a
 * connection comes up. OK copies the edited values back, optionally starts a background connect,
 * and closes. Autoreconnect stays paused for as long as the dialog is loaded.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Login
{
	public class ConnectDialog : Form, PELMEDEX.ThinClient.Desktop.IConnManagerCallback
	{
		/// <summary>
		/// Synchronization object.
		/// </summary>
		private static readonly object syncRoot = new object();

		/// <summary>
		/// Reference to the singleton instance.
		/// </summary>
		private static ConnectDialog _instance = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button _btCancel;
		private System.Windows.Forms.Button _btOk;
		private Connection _connection;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Passed to ConnManager.ConnectBackground when OK is pressed. CreateCommonInstance
		/// replaces it on every call, so it may be null.
		/// </summary>
		private ConnManager.ConnectBackgroundCallbackDelegate _connectCallback;
		public ConnManager.ConnectBackgroundCallbackDelegate ConnectCallback
		{
			get{ return _connectCallback;}
			set{ _connectCallback = value;}
		}
		
		/// <summary>
		/// Create the instance that is to be used.
		/// 
		/// </summary>
		public static void CreateCommonInstance()
		{
			// Defaults to centering on the parent with no connect callback.
			ConnectDialog.CreateCommonInstance(true, null);
		}

		/// <summary>
		/// Create the instance that is to be used.
		/// 
		/// </summary>
		public static void CreateCommonInstance(bool CenterParent, ConnManager.ConnectBackgroundCallbackDelegate cb)
		{
			// Lock the synchronization object for the shortest amount of time possible.
			lock(syncRoot)
			{
				// Create the instance if it has not already been created.
				if((_instance == null) || _instance.IsDisposed)
				{
					// A new instance is needed when none exists or when the previous one was
					// disposed by closing. The shared instance always has background connect
					// enabled, and its owner and help file are taken from Desktop.PrimeForm.Form.
					_instance = new ConnectDialog(true);
					_instance.Owner = Desktop.PrimeForm.Form;
					_instance.HelpFileName = Desktop.PrimeForm.Form.HelpFile;
				}
			}
			// Make sure the dialog is shown in the center of its owner
			if(CenterParent == true)
			{
				// These steps run outside the lock on either the reused or the new instance, so
				// every call re-positions the dialog, replaces the callback and shows it.
				_instance.CenterToParent();
			}
			else
			{
                // If it's not displayed in the middle, it's shown in the
                // Primary Monitor but not centered on the physical screen
				_instance.CenterToScreen();
			}
			
			// Set the connect callback delegate
			_instance._connectCallback = cb;

			// Be sure to show the dialog.
			_instance.Show();
		}



		// Whether or not the background connect is enabled.
		bool _bDoTheBackgroundConnect = true;

		// The name of the help file
		string _strHelpFileName = String.Empty;

		public ConnectDialog(bool bDoTheBackgroundConnect)
		{
			// Must run first because it creates _connection and wires its SettingsChanged event.
			// Each value assigned below can therefore revalidate and refresh the OK button.
			InitializeComponent();
			_bDoTheBackgroundConnect = bDoTheBackgroundConnect;
			TraceTopics.ThinClient.note("ConnectDialog ctor");
			_connection.BeginSetValues();
			// Set before the username because the checkbox handler in Connection may fill in the
			// Windows user name. The Username assignment below then overwrites it.
			_connection.WindowsAuthentication	= Desktop.ConnManager.DocSettings.WindowsLoginAuthentication;
			
			// If there is a value for LastKnownUserID, override the username settings from the document
			// and display the text in the username edit box as read only.
			if( (Desktop.ConnManager.LastKnownUserID != null) && (Desktop.ConnManager.LastKnownUserID.Length > 0) )
			{
				// A non-empty LastKnownUserID takes precedence over the stored username and locks
				// the text box. Null or empty falls back to DocSettings.Username with the box left
				// editable.
				_connection.LockUsername = true;
				_connection.Username		= Desktop.ConnManager.LastKnownUserID;
			}
			else
			{
				_connection.LockUsername = false;
				_connection.Username		= Desktop.ConnManager.DocSettings.Username;
			}

			_connection.SavePassword	= Desktop.ConnManager.DocSettings.SavePassword;
			_connection.Password		= Desktop.ConnManager.DocSettings.Password;
			_connection.Host			= Desktop.ConnManager.DocSettings.Host;
			_connection.Port			= Desktop.ConnManager.DocSettings.Port;
			_connection.Workstation		= Desktop.ConnManager.DocSettings.Workstation;
			_connection.PhoneNumber		= Desktop.ConnManager.DocSettings.PhoneNumber;
			_connection.Persistent		= Desktop.ConnManager.DocSettings.Persistent;
			_connection.SIPSoftphone	= Desktop.ConnManager.DocSettings.SIPSoftphone;
			_connection.RemoteStation	= Desktop.ConnManager.DocSettings.RemoteStation;
			_connection.EndSetValues();

			TraceTopics.ThinClient.status("ConnectDialog, settings used name:{}, station:{}, host:{}, port:{}, phonenumber:{}, persist:{}, sipsoftphone:{}, savepass:{}, remote:{}"
				, _connection.Username, _connection.Workstation, _connection.Host, _connection.Port, _connection.PhoneNumber, _connection.Persistent, _connection.SavePassword, _connection.SIPSoftphone, _connection.RemoteStation);

			Desktop.ConnManager.Subscribe(this);

			// Covers the case where no assignment changed a control. ValidSettings then still
			// holds its initial false, so OK starts disabled.
			EnableOK();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			// Pairs with the pause in OnLoad, so reconnecting resumes once the dialog is gone.
			Autoreconnect.UnpauseReconnect(this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			Autoreconnect.PauseReconnect(this);
		}

		public String HelpFileName
		{
			get { return _strHelpFileName; }
			set { _strHelpFileName = value; _connection.HelpFileName = value;}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Closing a modeless form disposes it, which lands here. The singleton is cleared
				// only if it still points to this form, so disposing an older form never drops a
				// newer instance.
				Desktop.ConnManager.Unsubscribe(this);

				lock(syncRoot)
				{
					if(_instance == this)
					{
						_instance = null;
					}
				}

				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectDialog));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._btCancel = new System.Windows.Forms.Button();
			this._btOk = new System.Windows.Forms.Button();
			this._connection = new PELMEDEX.ThinClient.Login.Connection();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// _btCancel
			// 
			resources.ApplyResources(this._btCancel, "_btCancel");
			this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btCancel.Name = "_btCancel";
			this._btCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// _btOk
			// 
			resources.ApplyResources(this._btOk, "_btOk");
			this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btOk.Name = "_btOk";
			this._btOk.Click += new System.EventHandler(this.OnOk);
			// 
			// _connection
			// 
			resources.ApplyResources(this._connection, "_connection");
			this._connection.Name = "_connection";
			this._connection.SettingsChanged += new System.EventHandler(this.OnSettingsChanged);
			// 
			// ConnectDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this._btOk;
			this.CancelButton = this._btCancel;
			this.Controls.Add(this._connection);
			this.Controls.Add(this._btOk);
			this.Controls.Add(this._btCancel);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectDialog";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void OnCancel(object sender, EventArgs e)
		{
			Close();
		}

		private void OnOk(object sender, EventArgs e)
		{
			// Every edited value is written back to DocSettings before the background connect
			// starts.
			Desktop.ConnManager.DocSettings.WindowsLoginAuthentication	= _connection.WindowsAuthentication;
			Desktop.ConnManager.DocSettings.Username				= _connection.Username;
			Desktop.ConnManager.DocSettings.SavePassword				= _connection.SavePassword;
			Desktop.ConnManager.DocSettings.Password					= _connection.Password;
			Desktop.ConnManager.DocSettings.Host						= _connection.Host;
			Desktop.ConnManager.DocSettings.Port						= _connection.Port;
			Desktop.ConnManager.DocSettings.Workstation					= _connection.Workstation;
			Desktop.ConnManager.DocSettings.PhoneNumber					= _connection.PhoneNumber;
			Desktop.ConnManager.DocSettings.Persistent					= _connection.Persistent;
			Desktop.ConnManager.DocSettings.SIPSoftphone				= _connection.SIPSoftphone;
			Desktop.ConnManager.DocSettings.RemoteStation				= _connection.RemoteStation;
			
			TraceTopics.ThinClient.note("MainForm.ConnectDialog_Closed OK");
			
			// False only when the dialog was built directly with false; it then only saves
			// settings.
			if(_bDoTheBackgroundConnect == true)
			{
				Desktop.ConnManager.ConnectBackground(false, this._connectCallback);
			}

			// The dialog is shown modelessly, so the button's DialogResult does not end it and
			// Close is called explicitly.
			Close();
		}
		

		/// <summary>
		/// Enable OK if all the setting are valid
		/// </summary>
		private void EnableOK()
		{
			// Reads the validity cached by Connection's last ValidateSettings; it does not
			// revalidate here.
			_btOk.Enabled = _connection.ValidSettings;
		}

		/// <summary>
		/// Handler for Connection's OnSettingsChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSettingsChanged(object sender, EventArgs e)
		{
			EnableOK();
		}
		#region IConnManagerCallback Members

		public void NewConn()
		{
			// A new connection makes the login prompt unnecessary, so the dialog closes; ConnUp
			// does the same.
			Close();
		}
		
		/// <summary>
		/// Losing or killing a connection leaves the dialog open for another attempt.
		/// </summary>
		public void ConnKilled()
		{
		}
		
		public void ConnDown()
		{
		}
		
		public void ConnUp()
		{
			Close();
		}
		#endregion
	}
}
