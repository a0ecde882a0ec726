/*
 * Runs a single shared, tool-window dial pad form that shows the caller ID of the current call and
 * passes keys to an embedded dial pad control. Callers get the form through Instance, and
 * disposing the form clears the shared reference so that the next call builds a new one. The dial
 * service lives on the embedded control, and the DialPadService property moves the caller ID
 * subscription whenever that service changes. When the SIP softphone setting changes, the current
 * service is disposed and replaced by a softphone or Interaction Client service.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Summary description for DialPad.
	/// </summary>
	public class DialPad : System.Windows.Forms.Form
	{
		/// <summary>
		/// Guards _instance, both when Instance creates the form and when Dispose clears it.
		/// </summary>
		private static readonly object syncRoot = new Object();
		private static DialPad _instance = null;
		private System.Windows.Forms.Button _btClose;
		private PictureBox _pbSeperator;
		private System.Windows.Forms.Label callerIdLabel;
		private System.Windows.Forms.Label _lbCallID;
		private PELMEDEX.ThinClient.Interactions.DialPadControl dialPadControl;

		private DialPad (IDialPadService dpService)
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			DialPadService = dpService;

			Icon = PELMEDEX.ThinClient.Resources.Misc.ClientAppIcon16;

            PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.SIPSoftphoneChanged += new EventHandler(DocSettings_SIPSoftphoneChanged);
		}
		/// <summary>
		/// dpService is only used when the form is first created; later calls return the existing
		/// form with whatever service it already holds.
		/// </summary>
		public static DialPad Instance (IDialPadService dpService)
		{
			lock (syncRoot)
			{
				if (_instance == null)
				{
					_instance = new DialPad (dpService);
				}

				return _instance;
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				lock(syncRoot)
				{
					// Clearing the shared reference lets the next Instance call create a fresh
					// form instead of returning a disposed one.
					_instance = null;
				}

				// The static settings event would otherwise keep a reference to this disposed
				// form.
				PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.SIPSoftphoneChanged -= new EventHandler(DocSettings_SIPSoftphoneChanged);

				if ( dialPadControl != null )
				{
					dialPadControl.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPad));
			this._btClose = new System.Windows.Forms.Button();
			this._pbSeperator = new PictureBox();
			this._lbCallID = new System.Windows.Forms.Label();
			this.callerIdLabel = new System.Windows.Forms.Label();
			this.dialPadControl = new PELMEDEX.ThinClient.Interactions.DialPadControl();

            ((System.ComponentModel.ISupportInitialize)(this._pbSeperator)).BeginInit();
			this.SuspendLayout();
			// 
			// _btClose
			// 
            resources.ApplyResources(this._btClose, "_btClose");
			this._btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btClose.Name = "_btClose";
			this._btClose.Click += new System.EventHandler(this._btClose_Click);
			// 
			// _pbSeperator
			// 
            resources.ApplyResources(this._pbSeperator, "_pbSeperator");
			this._pbSeperator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._pbSeperator.Name = "_pbSeperator";
			this._pbSeperator.TabStop = false;
			// 
			// _lbCallID
			// 
            resources.ApplyResources(this._lbCallID, "_lbCallID");
			this._lbCallID.BackColor = System.Drawing.SystemColors.Control;
			this._lbCallID.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lbCallID.Name = "_lbCallID";
			// 
			// callerIdLabel
			// 
            resources.ApplyResources(this.callerIdLabel, "callerIdLabel");
			this.callerIdLabel.Name = "callerIdLabel";
			// 
			// dialPadControl
			// 
			this.dialPadControl.Dialable = false;
			this.dialPadControl.DialPadService = null;
            resources.ApplyResources(this.dialPadControl, "dialPadControl");
			this.dialPadControl.Name = "dialPadControl";
			// 
			// DialPad
			// 
			this.AcceptButton = this._btClose;
            resources.ApplyResources(this, "$this");
			this.CancelButton = this._btClose;
			this.Controls.Add(this.callerIdLabel);
			this.Controls.Add(this._lbCallID);
			this.Controls.Add(this._pbSeperator);
			this.Controls.Add(this._btClose);
			this.Controls.Add(this.dialPadControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialPad";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);

            ((System.ComponentModel.ISupportInitialize)(this._pbSeperator)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// The service is stored on dialPadControl, so the form and the control always share the
		/// same one.
		/// </summary>
		internal PELMEDEX.ThinClient.Interactions.IDialPadService DialPadService
		{
			get
			{
				return dialPadControl.DialPadService;
			}
			set
			{
				// The handler is taken off the old service before the swap, so a replaced service
				// no longer updates this form.
				if ( dialPadControl.DialPadService != null )
				{
					dialPadControl.DialPadService.CallerIdChanged -= new System.EventHandler(this.dpService_CallerIdChanged);
				}
				dialPadControl.DialPadService = value;
				if ( dialPadControl.DialPadService != null )
				{
					dialPadControl.DialPadService.CallerIdChanged += new System.EventHandler(this.dpService_CallerIdChanged);
				}
			}
		}

		/// <summary>
		/// The old service is disposed first so that it drops its own subscriptions before a new
		/// one is created.
		/// </summary>
		private void DocSettings_SIPSoftphoneChanged(object sender, EventArgs e)
		{
			DialPadService.Dispose();
			if (PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.SIPSoftphone)
				DialPadService = new SoftPhoneDialPadService();
			else
				DialPadService = new ICDialPadService();
		}
		private void dpService_CallerIdChanged(object sender, EventArgs e)
		{
			HandleCallerIdChanged();
		}
		private void HandleCallerIdChanged()
		{
			// Services may raise CallerIdChanged off the UI thread, so the call is reposted onto
			// the form's thread before the label is touched.
			if

			(InvokeRequired)
			{
				BeginInvoke (new MethodInvoker (this.HandleCallerIdChanged));
				return;
			}
			_lbCallID.Text = DialPadService.CallerId;
		}

		private void _btClose_Click(object sender, System.EventArgs e)
		{
			Close ();
		}

        /// <summary>
        /// KeyPreview is set, so the form sees keys before its child controls do and forwards them
        /// to the pad.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            dialPadControl.SendKey(e.KeyCode);
        }

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Position is loaded and saved under the same "DialPad" key, so the form reopens where
			// it was closed.
			ThinClient.Desktop.LocalSettings.LoadFormPosition (this, "DialPad", true, false);
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            PELMEDEX.ThinClient.Desktop.LocalSettings.SaveFormPosition (this, "DialPad");
		}

	}
}
