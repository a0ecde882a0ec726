/*
 * Lets the user move the current connection to a different station through one shared dialog owned
 * by the main form. The embedded settings control is loaded from the connection's document
 * settings. OK is enabled only when a value differs and a workstation or phone number is present.
 * OK writes the values back and starts an asynchronous station change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Login
{
	public class ChangeStationDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _btOk;
		private System.Windows.Forms.Button _btCancel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private StationSettings _station;
		private System.ComponentModel.Container components;

		private static readonly object syncRoot = new object();
		private static ChangeStationDialog _instance = null;
		private System.Windows.Forms.PictureBox _pbStationIcon;

		#region Public Static Methods

		/// <summary>
		/// Reuses the open dialog if one exists instead of opening a second; the lock covers only
		/// creation, not showing.
		/// </summary>
		public static void CreateCommonInstance()
		{
			lock (syncRoot)
			{
				if (_instance == null || _instance.IsDisposed)
				{
					_instance = new ChangeStationDialog();
					_instance.Owner = PrimeForm.Form;
				}
			}

			_instance.CenterToParent();
			_instance.Show();
		}
		#endregion

		private ChangeStationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            _pbStationIcon.Image = PELMEDEX.ThinClient.Resources.InteractionIcons.GetImage(PELMEDEX.ThinClient.Resources.eIntcType.eCall, PELMEDEX.ThinClient.Resources.eIntcState.eNormal, PELMEDEX.ThinClient.Resources.eIntcSize.e16);
			_pbStationIcon.BorderStyle = BorderStyle.None;

			// With no connection, every top-level control except cancel is disabled and the
			// settings are not loaded.
			if (!ConnManager.Up)
			{
				foreach (System.Windows.Forms.Control ControlObject in Controls)
				{
					ControlObject.Enabled = false;
				}
				_btCancel.Enabled = true;
			}
			else
			{
				// The control starts with the current settings, so EnableOK finds nothing
				// different and leaves OK disabled until a field changes.
				_station.BeginSetValues();
				_station.Workstation = ConnManager.DocSettings.Workstation;
				_station.Persistent = ConnManager.DocSettings.Persistent;
				_station.PhoneNumber = ConnManager.DocSettings.PhoneNumber;
				_station.SIPSoftphone = ConnManager.DocSettings.SIPSoftphone;
				_station.RemoteStation = ConnManager.DocSettings.RemoteStation;
				_station.EndSetValues();
			}

			EnableOK();


			// The default result is Cancel. CancelButton is set to the cancel button here,
			// replacing the OK button that InitializeComponent assigned.
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			CancelButton = _btCancel;
			AcceptButton = _btOk;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// Clears the shared field only while it still points at this form.
				lock (syncRoot)
				{
					if (_instance == this)
					{
	                    _instance = null;
	                }
				}
				if (components != null) 
				{
					components.Dispose();
				}                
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeStationDialog));
			this._btOk = new System.Windows.Forms.Button();
			this._btCancel = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._station = new PELMEDEX.ThinClient.Login.StationSettings();
			this._pbStationIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pbStationIcon)).BeginInit();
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
			// _station
			// 
			resources.ApplyResources(this._station, "_station");
			this._station.Name = "_station";
			this._station.DataChanged += new System.EventHandler(this.Control_Changed);
			// 
			// _pbStationIcon
			// 
			this._pbStationIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._pbStationIcon, "_pbStationIcon");
			this._pbStationIcon.Name = "_pbStationIcon";
			this._pbStationIcon.TabStop = false;
			// 
			// ChangeStationDialog
			// 
			this.AcceptButton = this._btOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btOk;
			this.Controls.Add(this._pbStationIcon);
			this.Controls.Add(this._station);
			this.Controls.Add(this._btOk);
			this.Controls.Add(this._btCancel);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangeStationDialog";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pbStationIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Settings are copied before ChangeStationAsync is started, so the change works with the
		/// new values.
		/// </summary>
		private void OnOk(object sender, System.EventArgs e)
		{
			ConnManager.DocSettings.Workstation = _station.Workstation;
			ConnManager.DocSettings.Persistent = _station.Persistent;
			ConnManager.DocSettings.PhoneNumber = _station.PhoneNumber;
			ConnManager.DocSettings.SIPSoftphone = _station.SIPSoftphone;
			ConnManager.DocSettings.RemoteStation = _station.RemoteStation;

			ConnManager.ChangeStationAsync();
			Close();
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			Close();
		}

		private void Control_Changed(object sender, System.EventArgs e)
		{
			EnableOK();
		}

		/// <summary>
		/// For example, if only the phone number differs, OK is enabled. If both workstation and
		/// phone number are empty, OK is disabled even when other fields changed.
		/// </summary>
		private void EnableOK()
		{
			if (_station.Workstation != ConnManager.DocSettings.Workstation
				|| _station.Persistent != ConnManager.DocSettings.Persistent
				|| _station.PhoneNumber != ConnManager.DocSettings.PhoneNumber
				|| _station.SIPSoftphone != ConnManager.DocSettings.SIPSoftphone
				|| _station.RemoteStation != ConnManager.DocSettings.RemoteStation)
			{
				_btOk.Enabled = true;
			}
			else
			{
				_btOk.Enabled = false;
			}

			if (_station.Workstation.Length == 0
				&& _station.PhoneNumber.Length == 0)
			{
				_btOk.Enabled = false;
			}
		}
	}
}
