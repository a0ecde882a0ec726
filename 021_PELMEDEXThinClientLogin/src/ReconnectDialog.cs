/*
 * Shows one shared, non-modal dialog where the user edits the host and port and reconnects.
 * CreateCommonInstance reuses the existing dialog unless it has been disposed. The constructor
 * copies the current ConnManager settings into the host control and subscribes for connection
 * callbacks. Loading the form pauses the reconnect and closing it unpauses it. Ok writes the
 * settings back and starts a background connect, and a new or restored connection closes the
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Login
{
	public class ReconnectDialog : System.Windows.Forms.Form, PELMEDEX.ThinClient.Desktop.IConnManagerCallback
	{
		private System.Windows.Forms.Button			_btOk;
		private System.Windows.Forms.Button			_btCancel;
		private System.Windows.Forms.PictureBox		pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container		components = null;

		protected HostSettings			_host = null;
		private System.Windows.Forms.PictureBox _pbIconConnection;

		/// <summary>
		/// Dispose clears this when the dialog it holds is disposed, so the next
		/// CreateCommonInstance builds a fresh dialog.
		/// </summary>
		private static ReconnectDialog _instance = null;
		private static readonly object syncRoot = new object();
		public static void CreateCommonInstance()
		{
			lock (syncRoot)
			{
				if( _instance == null || _instance.IsDisposed )
				{
					_instance = new ReconnectDialog();
					// Set owner to allow for clean up
					_instance.Owner = PELMEDEX.ThinClient.Desktop.PrimeForm.Form;
				}
			}

			// This runs outside the lock, so a later call re-centers and shows the existing dialog
			// instead of creating another.
			_instance.CenterToParent();
			_instance.Show();
		}

		private ReconnectDialog()
		{
			InitializeComponent();
				
			// _host is created in InitializeComponent, so this must come after that call.
			_host.Host = PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.Host;
			_host.Port = PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.Port;
			_host.Enabled = PELMEDEX.ThinClient.Desktop.ConnManager.Valid;

			DialogResult = DialogResult.Cancel;

			EnableOk();

			PELMEDEX.ThinClient.Desktop.ConnManager.Subscribe( this );
		}

		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed (e);

			PELMEDEX.ThinClient.Desktop.Autoreconnect.UnpauseReconnect(this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			PELMEDEX.ThinClient.Desktop.Autoreconnect.PauseReconnect(this);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Matches the Subscribe in the constructor, so callbacks stop reaching the
				// disposed form.
				PELMEDEX.ThinClient.Desktop.ConnManager.Unsubscribe( this );

				if (_instance == this) 
				{
					_instance = null;
				}

				if(components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReconnectDialog));
			this._btOk = new System.Windows.Forms.Button();
			this._btCancel = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._host = new PELMEDEX.ThinClient.Login.HostSettings();
			this._pbIconConnection = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pbIconConnection)).BeginInit();
			this.SuspendLayout();
			// 
			// _btOk
			// 
			resources.ApplyResources(this._btOk, "_btOk");
			this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btOk.Name = "_btOk";
			this._btOk.Click += new System.EventHandler(this.OnOk);
			// 
			// _btCancel
			// 
			resources.ApplyResources(this._btCancel, "_btCancel");
			this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btCancel.Name = "_btCancel";
			this._btCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// _host
			// 
			resources.ApplyResources(this._host, "_host");
			this._host.Name = "_host";
			this._host.DataChanged += new System.EventHandler(this.OnControlChanged);
			// 
			// _pbIconConnection
			// 
			resources.ApplyResources(this._pbIconConnection, "_pbIconConnection");
			this._pbIconConnection.Name = "_pbIconConnection";
			this._pbIconConnection.TabStop = false;
			// 
			// ReconnectDialog
			// 
			this.AcceptButton = this._btOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btCancel;
			this.Controls.Add(this._pbIconConnection);
			this.Controls.Add(this._host);
			this.Controls.Add(this._btOk);
			this.Controls.Add(this._btCancel);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReconnectDialog";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pbIconConnection)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void OnOk(object sender, System.EventArgs e)
		{
			PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.Host = _host.Host;
			PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.Port = _host.Port;

			// Host and port are written before the connect starts.
			PELMEDEX.ThinClient.Desktop.ConnManager.ConnectBackground( false );
			
			Close();		
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			Close();		
		}

		private void OnControlChanged(object sender, System.EventArgs e)
		{
			EnableOk();
		}

		private void EnableOk()
		{
			// Ok is enabled only when the host settings are valid and the connection is not up,
			// and each DataChanged from _host checks this again.
			_btOk.Enabled = _host.ValidSettings && !PELMEDEX.ThinClient.Desktop.ConnManager.Up;
		}

		#region IConnManagerCallback interface implementation
		/// <summary>
		/// Any new connection closes the dialog, which also unpauses the reconnect in OnClosed.
		/// </summary>
		public void NewConn()
		{
			Close();
		}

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
