/*
 * A dock page that hosts one DialPadControl and forwards its DigitPressed, DialPressed and
 * ClearPressed events to its own subscribers with this page as sender. It also turns key presses
 * on the page into calls on the control. The DialPadService passed to the constructor is replaced
 * whenever DocSettings reports a change to the SIP softphone setting, and the new value picks a
 * softphone or an IC service.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Status;
using OC = PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Summary description for DialPadDockPage.
	/// </summary>
	public class DialPadDockPage : DockPage
	{
		private DialPadControl dialPadControl;

		public DialPadDockPage(IDialPadService dpService)
		{
            // Must run first: it creates dialPadControl and sets its service to null, and the
            // assignment below then overrides that.
            this.InitializeComponent();

			// Create a new page description
			base.PageDescription = PageDescription.CreateDialPadPageDescription();

			dialPadControl.DialPadService = dpService;

			// Watch for softphone notifications
			ConnManager.DocSettings.SIPSoftphoneChanged += new EventHandler(this.DocSettings_SIPSoftphoneChanged);
		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			// Forces left-to-right layout each time the page gets a new parent, whatever the
			// parent would pass down.
			this.RightToLeft = RightToLeft.No;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate for the same method and target compares equal, so this removes
				// the constructor's subscription; until then DocSettings holds a reference to this
				// page.
				ConnManager.DocSettings.SIPSoftphoneChanged -= new EventHandler(this.DocSettings_SIPSoftphoneChanged);
                if (dialPadControl != null)
                {
                    dialPadControl.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region NonGenerated Code
		#region Nested Objects

		public event DialPadDigitEventHandler DigitPressed;		

		protected virtual void OnDigitPressed( DialPadDigitEventArgs e)
		{
			if( this.DigitPressed != null )
			{
				this.DigitPressed( this,e );
			}//end ln
		}//end func

		public event EventHandler DialPressed;

		private void OnDialPressed(EventArgs e)
		{
			if (this.DialPressed != null)
			{
				this.DialPressed(this, e);
			}
		}

		public event EventHandler ClearPressed;

		private void OnClearPressed(EventArgs e)
		{
			if (this.ClearPressed != null)
			{
				this.ClearPressed(this, e);
			}
		}

		private void dialPadControl_DigitPressed(object sender, PELMEDEX.ThinClient.Interactions.DialPadDigitEventArgs e)
		{
			this.OnDigitPressed( e );
		}

		private void dialPadControl_DialPressed(object sender, EventArgs e)
		{
			this.OnDialPressed(e);
		}

		private void dialPadControl_ClearPressed(object sender, EventArgs e)
		{
			this.OnClearPressed(e);
		}

		#endregion

		private void DocSettings_SIPSoftphoneChanged(object sender, EventArgs e)
		{
			// The old service is disposed before its replacement is assigned, so code still
			// holding the old one must not use it after this point.
			this.dialPadControl.DialPadService.Dispose();
			if (ConnManager.DocSettings.SIPSoftphone)
			{
				this.dialPadControl.DialPadService = new SoftPhoneDialPadService();
			}
			else
			{
				this.dialPadControl.DialPadService = new ICDialPadService();
			}
		}

		private void DialPadDockPage_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            // Backspace clears and Enter dials; every other key, non-digits included, goes to
            // SendKey unfiltered.
            if (e.KeyCode == Keys.Back)
			{
				this.dialPadControl.SendClear();
			}
			else if (e.KeyCode == Keys.Return)
			{
				this.dialPadControl.SendDial();
			}
			else
			{
				this.dialPadControl.SendKey(e.KeyCode);
			}
		}

		#endregion

		#region "Component Designer generated code"
		private void InitializeComponent()
		{ 
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPadDockPage));
			this.dialPadControl = new PELMEDEX.ThinClient.Interactions.DialPadControl();
			this.SuspendLayout();
			// 
			// dialPadControl
			// 
			this.dialPadControl.Dialable = true;
			this.dialPadControl.DialPadService = null;
			resources.ApplyResources(this.dialPadControl, "dialPadControl");
			this.dialPadControl.Name = "dialPadControl";
			this.dialPadControl.DialPressed += new System.EventHandler(this.dialPadControl_DialPressed);
			this.dialPadControl.ClearPressed += new System.EventHandler(this.dialPadControl_ClearPressed);
			this.dialPadControl.DigitPressed += new PELMEDEX.ThinClient.Interactions.DialPadDigitEventHandler(this.dialPadControl_DigitPressed);
			// 
			// DialPadDockPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.dialPadControl);
			this.Name = "DialPadDockPage";
			this.PreferredDockZone = PELMEDEX.ThinClient.Desktop.DockPage.DefaultDockZone.DockZoneRight;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DialPadDockPage_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
