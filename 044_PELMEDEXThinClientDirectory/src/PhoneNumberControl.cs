using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Desktop.Configuration; (absent namespace, nothing of it is used)
// using PELMEDEX.ThinClient.Desktop.Interactions; (absent namespace, nothing of it is used)
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
// using PELMEDEX.IceLib.People.Configuration; (absent namespace, nothing of it is used)
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.ThinClient.Core; (absent namespace, nothing of it is used)
using PELMEDEX.ThinClient.Status;
// using PELMEDEX.ThinClient.ClientTypes; (absent namespace, nothing of it is used)
// using tClientType = PELMEDEX.ThinClient.ClientTypes.ClientType; (absent, unused)
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Resources;
using System.Data;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.Common.UI.CustomControls.Table;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Control that shows and edits a directory phone number with a dial link.
	/// </summary>
	public class PhoneNumberControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label _lbNumber;
		private System.Windows.Forms.Label _lbExt;
		private System.Windows.Forms.NumericUpDown _nudExt;
		private System.Windows.Forms.TextBox _textNumber;
		private System.Windows.Forms.LinkLabel _llblDial;
		private System.Windows.Forms.CheckBox _chkODE;
	
		private bool		_bReadOnly = true;
		private bool		_bFillingDialog = false;
		private EditableDirectoryPhoneNumber _editablePhoneNumber = null;

		/// <summary>
		/// The number of this PhoneNumberControl
		/// </summary>
		public DirectoryPhoneNumber Number
		{
			get { return _editablePhoneNumber; }
			set 
			{
				if( value == null )
				{
					throw new ArgumentNullException( "value", "Value is not valid for Number in PhoneNumberControl.  Throwing ArgumentNullException" );
				}

				// Raise the filling flag first, so the TextChanged, ValueChanged and
				// CheckedChanged events caused by the assignments below do not write back into the
				// number or raise NumberChanged.
				_bFillingDialog = true;
				
				// The control keeps its own editable copy of the given number. The getter returns
				// this copy, so later edits never touch the object that was passed in.
				_editablePhoneNumber = new EditableDirectoryPhoneNumber( value );

				_textNumber.Text = _editablePhoneNumber.PhoneNumber;
				// The extension is pushed through the NumericUpDown's Text, so the stored string
				// is shown as it is rather than converted first.
				_nudExt.Text = _editablePhoneNumber.Extension;
				_chkODE.Checked = _editablePhoneNumber.AutodialExtension;

				// The dial link depends on the new number, so its state is refreshed while events
				// are still suppressed.
				UpdateDialButton();
				
				_bFillingDialog = false;
			}
		}
		/// <summary>
		/// Determines the read-only status of this control
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ReadOnly
		{
			set 
			{
				_bReadOnly = value;
				// A read-only control also disables the autodial checkbox, because a CheckBox has
				// no ReadOnly property.
				_textNumber.ReadOnly = _nudExt.ReadOnly = value;
				_chkODE.Enabled = !value;
				this.BackColor = value ? SystemColors.Control : SystemColors.Window;
			}
		}
		
		/// <summary>
		/// Event that is fired when the value of one of the underlying fields of this control
		/// has changed.
		/// </summary>
		public event EventHandler NumberChanged;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PhoneNumberControl()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			
			_nudExt.Minimum = 0;
			// The extension is capped at 999999 even if the configured maximum is higher. For
			// example, a configured 50000 gives 50000, while 2000000 gives 999999.
			_nudExt.Maximum = System.Math.Min( 999999, Configuration.ServiceParameters.PhoneNumberMaxExtension );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Drop the subscribers so a disposed control no longer holds references to the
			// dialog's handlers.
			this.NumberChanged = null;
			
			base.Dispose( disposing );
		}

		/// <summary>
		/// This method simply tells this PhoneNumberControl to update the state of its dial button
		/// This is necessary because the button caches the ConnectionState to improve performance
		/// </summary>
		public void UpdateDialButton()
		{
			// This can be reached from connection callbacks on a non-UI thread, so the call is
			// re-posted to the control's thread.
			if( !this.InvokeRequired )
			{
				// Dialling is offered only when a number is entered, the connection is up and the
				// Interactions service is available.
				Common.UI.UI.SetAbleComputerLinkState( _llblDial, _editablePhoneNumber.PhoneNumber.Length > 0 &&
					ConnManager.Up && ConnManager.Services.Contains( pelmedexServiceType.Interactions ) );
			}
			else
			{
				base.BeginInvoke( new MethodInvoker( UpdateDialButton ));
			}
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhoneNumberControl));
			this._lbNumber = new System.Windows.Forms.Label();
			this._lbExt = new System.Windows.Forms.Label();
			this._nudExt = new System.Windows.Forms.NumericUpDown();
			this._textNumber = new System.Windows.Forms.TextBox();
			this._llblDial = new System.Windows.Forms.LinkLabel();
			this._chkODE = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this._nudExt)).BeginInit();
			this.SuspendLayout();
			// 
			// _lbNumber
			// 
			resources.ApplyResources(this._lbNumber, "_lbNumber");
			this._lbNumber.Name = "_lbNumber";
			// 
			// _lbExt
			// 
			resources.ApplyResources(this._lbExt, "_lbExt");
			this._lbExt.Name = "_lbExt";
			// 
			// _nudExt
			// 
			resources.ApplyResources(this._nudExt, "_nudExt");
			this._nudExt.Name = "_nudExt";
			this._nudExt.ValueChanged += new System.EventHandler(this.OnFieldChanged);
			// 
			// _textNumber
			// 
			resources.ApplyResources(this._textNumber, "_textNumber");
			this._textNumber.Name = "_textNumber";
			this._textNumber.TextChanged += new System.EventHandler(this.OnFieldChanged);
			// 
			// _llblDial
			// 
			resources.ApplyResources(this._llblDial, "_llblDial");
			this._llblDial.Name = "_llblDial";
			this._llblDial.TabStop = true;
			this._llblDial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblDial_LinkClicked);
			// 
			// _chkODE
			// 
			resources.ApplyResources(this._chkODE, "_chkODE");
			this._chkODE.Name = "_chkODE";
			this._chkODE.CheckedChanged += new System.EventHandler(this.OnFieldChanged);
			// 
			// PhoneNumberControl
			// 
			this.Controls.Add(this._chkODE);
			this.Controls.Add(this._llblDial);
			this.Controls.Add(this._textNumber);
			this.Controls.Add(this._nudExt);
			this.Controls.Add(this._lbExt);
			this.Controls.Add(this._lbNumber);
			resources.ApplyResources(this, "$this");
			this.Name = "PhoneNumberControl";
			((System.ComponentModel.ISupportInitialize)(this._nudExt)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void OnFieldChanged( object sender, EventArgs e)
		{
			// Changes made while a number is being loaded are not user edits.
			if( _bFillingDialog ) 
			{
				return;
			}

			// Any single field change copies all three fields, so the editable number always
			// matches what is shown.
			_editablePhoneNumber.PhoneNumber = _textNumber.Text;
			_editablePhoneNumber.Extension = _nudExt.Text;
			_editablePhoneNumber.AutodialExtension = _chkODE.Checked;

			UpdateDialButton();

			if( NumberChanged != null )
			{
				NumberChanged( this, e );
			}
		}

		private void llblDial_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

			// Guard against a null Text so the dialler always receives a string.
			string external = _textNumber.Text != null ? _textNumber.Text : string.Empty;
			// An extension of zero means no extension and is passed as an empty string.
			string extension = _nudExt.Value != 0 ? _nudExt.Value.ToString() : string.Empty;
			// If the outside line setting is absent, 1004 is used.
			int outsideLineId = ConfigManager.GetInt( PELMEDEX.ThinClient.Desktop.Configuration.MiscSettings.OutsideLine, 1004 );

			try
			{
				// Dial failures are only traced. The user gets no message from this control.
				PELMEDEX.ThinClient.ClientHelpers.DiallingHelper.Dial( external, extension, outsideLineId, _chkODE.Checked, ParentForm ); 
			}
			catch( System.Exception exc )
			{
				TraceTopics.Directory.error( exc.ToString() );
			}
		}


	}
}
