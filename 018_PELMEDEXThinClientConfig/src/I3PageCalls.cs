/*
 * Configures the call-handling options on one settings page: designer-built check boxes, a numeric
 * box and a text box, each tied to a stored setting through its SettingName and SettingType. The
 * constructor builds the controls and registers OperatorTargetIsValid as the operator target text
 * box's validity check. It also gives the USB phone string source a local data manager and hides
 * the held-call option on TAPI stations. The operator target check asks the server connection
 * about the typed number and accepts it only when it is internal.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Globalization; //for NumberStyles
using System.Text; // for UTF8Encoding

using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.WinConfig;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientHelpers;


#endregion

namespace PELMEDEX.ThinClient.Config
{
	internal class I3PageCalls : AWinFormUserSettingControlPage
	{
		/// <summary>
		/// An empty Number is valid without any server query. Any other value is valid only when
		/// the query succeeds, returns at least one entry, and that first entry is internal.
		/// ErrorReason is written only when the caller passes a non-null string, so passing null
		/// gets just the bool.
		/// </summary>
		protected bool OperatorTargetIsValid(string Number, ref string ErrorReason)
		{
			bool result = true;
			if (Number.Length > 0)
			{
				string[] numbers;

				// QueryNumberDetails works on an array, so the single number is wrapped in a
				// one-element array.
				numbers = new string[1] {Number};

				//Query the number
				PhoneNumberInfo[] pNumbers = new PhoneNumberInfo[1];
				if (ConnManager.Connection.QueryNumberDetails(numbers, out pNumbers))
				{
					// The query can succeed yet return nothing; that still counts as invalid, with
					// its own message naming the number.
					if (pNumbers.GetLength(0) > 0)
					{
						result = pNumbers[0].IsInternal;
						if (!result && ErrorReason != null)
							ErrorReason = Localization.LoadString("ERROR_OPERATOR_TARGET_MUST_BE_INTERNAL");
					}
					else
					{
						result = false;
						if (ErrorReason != null)
							ErrorReason = string.Format(Localization.LoadString("ERROR_NO_DETAILS_RETURNED_FOR_NUMBER"), Number);
					}
				}
				else
				{
					// A failed query rejects the number rather than letting an unchecked target
					// through.
					result = false;
					if (ErrorReason != null)
						ErrorReason = string.Format(Localization.LoadString("ERROR_UNABLE_TO_QUERY_PHONE_NUMBER_DETAILS"), Number);
				}
			}
			return result;
		}

		private void operatorTarget_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)Keys.Back) //Back is backspace
				e.Handled = true;
		}


		/// <summary>
		/// The designer container is released only on an explicit dispose; the base class is always
		/// called afterward.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageCalls));
			this.analyzeOutgoingExternalCalls = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.timeoutForExternalCalls = new PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown();
			this.timeoutForExternalCallsStatic = new System.Windows.Forms.Label();
			this.callWaiting = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.muteWhenTransferring = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.newWindowForIncoming = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.connectToOldestHeldCall = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.operatorTargetStatic = new System.Windows.Forms.Label();
			this.operatorTarget = new PELMEDEX.ThinClient.Config.I3SettingTextBox();
			this.usbPhoneSource = new PELMEDEX.ThinClient.Config.I3SettingStringSource(this.components);
			this.useAdvancedDialingOptions = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.showAlertWhenCallUnsecure = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.timeoutForExternalCalls)).BeginInit();
			this.SuspendLayout();
			// 
			// analyzeOutgoingExternalCalls
			// 
			this.analyzeOutgoingExternalCalls.DefaultValue = false;
			resources.ApplyResources(this.analyzeOutgoingExternalCalls, "analyzeOutgoingExternalCalls");
			this.analyzeOutgoingExternalCalls.Name = "analyzeOutgoingExternalCalls";
			this.analyzeOutgoingExternalCalls.SettingIndex = -1;
			this.analyzeOutgoingExternalCalls.SettingName = "Analyze";
			this.analyzeOutgoingExternalCalls.SettingStringSourceControl = null;
			this.analyzeOutgoingExternalCalls.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.analyzeOutgoingExternalCalls.StringSourceCheckedSettingValue = "";
			this.analyzeOutgoingExternalCalls.StringSourceUncheckedSettingValue = "";
			this.analyzeOutgoingExternalCalls.TraceSettingValues = true;
			this.analyzeOutgoingExternalCalls.CheckedChanged += new System.EventHandler(this.analyzeOutgoingExternalCalls_CheckedChanged);
			// 
			// timeoutForExternalCalls
			// 
			this.timeoutForExternalCalls.DefaultValue = 1;
			resources.ApplyResources(this.timeoutForExternalCalls, "timeoutForExternalCalls");
			this.timeoutForExternalCalls.Maximum = new System.Decimal(new int[] {
																					1000,
																					0,
																					0,
																					0});
			this.timeoutForExternalCalls.Minimum = new System.Decimal(new int[] {
																					1,
																					0,
																					0,
																					0});
			this.timeoutForExternalCalls.Name = "timeoutForExternalCalls";
			this.timeoutForExternalCalls.SettingName = "Ext Call Timeout";
			this.timeoutForExternalCalls.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.timeoutForExternalCalls.TraceSettingValues = true;
			this.timeoutForExternalCalls.Value = new decimal(new int[] {
																		   30,
																		   0,
																		   0,
																		   0});
			// 
			// timeoutForExternalCallsStatic
			// 
			this.timeoutForExternalCallsStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.timeoutForExternalCallsStatic, "timeoutForExternalCallsStatic");
			this.timeoutForExternalCallsStatic.Name = "timeoutForExternalCallsStatic";
			this.timeoutForExternalCallsStatic.Click += new System.EventHandler(this.timeoutForExternalCallsStatic_Click);
			// 
			// callWaiting
			// 
			this.callWaiting.DefaultValue = false;
			resources.ApplyResources(this.callWaiting, "callWaiting");
			this.callWaiting.Name = "callWaiting";
			this.callWaiting.SettingIndex = -1;
			this.callWaiting.SettingName = "Call Waiting";
			this.callWaiting.SettingStringSourceControl = null;
			this.callWaiting.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.callWaiting.StringSourceCheckedSettingValue = "";
			this.callWaiting.StringSourceUncheckedSettingValue = "";
			this.callWaiting.TraceSettingValues = true;
			// 
			// muteWhenTransferring
			// 
			this.muteWhenTransferring.DefaultValue = false;
			resources.ApplyResources(this.muteWhenTransferring, "muteWhenTransferring");
			this.muteWhenTransferring.Name = "muteWhenTransferring";
			this.muteWhenTransferring.SettingIndex = -1;
			this.muteWhenTransferring.SettingName = "Mute on Transfer";
			this.muteWhenTransferring.SettingStringSourceControl = null;
			this.muteWhenTransferring.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.muteWhenTransferring.StringSourceCheckedSettingValue = "";
			this.muteWhenTransferring.StringSourceUncheckedSettingValue = "";
			this.muteWhenTransferring.TraceSettingValues = true;
			// 
			// newWindowForIncoming
			// 
			this.newWindowForIncoming.DefaultValue = false;
			resources.ApplyResources(this.newWindowForIncoming, "newWindowForIncoming");
			this.newWindowForIncoming.Name = "newWindowForIncoming";
			this.newWindowForIncoming.SettingIndex = -1;
			this.newWindowForIncoming.SettingName = "Open New Call Window";
			this.newWindowForIncoming.SettingStringSourceControl = null;
			this.newWindowForIncoming.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.newWindowForIncoming.StringSourceCheckedSettingValue = "";
			this.newWindowForIncoming.StringSourceUncheckedSettingValue = "";
			this.newWindowForIncoming.TraceSettingValues = true;
			// 
			// connectToOldestHeldCall
			// 
			this.connectToOldestHeldCall.DefaultValue = false;
			resources.ApplyResources(this.connectToOldestHeldCall, "connectToOldestHeldCall");
			this.connectToOldestHeldCall.Name = "connectToOldestHeldCall";
			this.connectToOldestHeldCall.SettingIndex = -1;
			this.connectToOldestHeldCall.SettingName = "Pick Up Held Call";
			this.connectToOldestHeldCall.SettingStringSourceControl = null;
			this.connectToOldestHeldCall.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.connectToOldestHeldCall.StringSourceCheckedSettingValue = "";
			this.connectToOldestHeldCall.StringSourceUncheckedSettingValue = "";
			this.connectToOldestHeldCall.TraceSettingValues = true;
			this.connectToOldestHeldCall.CheckedChanged += new System.EventHandler(this.I3SettingCheckBox1_CheckedChanged);
			// 
			// operatorTargetStatic
			// 
			this.operatorTargetStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.operatorTargetStatic, "operatorTargetStatic");
			this.operatorTargetStatic.Name = "operatorTargetStatic";
			// 
			// operatorTarget
			// 
			this.operatorTarget.DefaultValue = "";
			resources.ApplyResources(this.operatorTarget, "operatorTarget");
			this.operatorTarget.Name = "operatorTarget";
			this.operatorTarget.SettingIsPhoneNumber = true;
			this.operatorTarget.SettingName = "Operator Target Number";
			this.operatorTarget.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.operatorTarget.TraceSettingValues = true;
			this.operatorTarget.TextChanged += new System.EventHandler(this.operatorTarget_TextChanged);
			// 
			// usbPhoneSource
			// 
			this.usbPhoneSource.DefaultValue = "";
			this.usbPhoneSource.SettingName = "USBPhone";
			this.usbPhoneSource.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.Callback;
			this.usbPhoneSource.StringSeparator = "";
			this.usbPhoneSource.TraceSettingValues = true;
			// 
			// useAdvancedDialingOptions
			// 
			this.useAdvancedDialingOptions.DefaultValue = false;
			resources.ApplyResources(this.useAdvancedDialingOptions, "useAdvancedDialingOptions");
			this.useAdvancedDialingOptions.Name = "useAdvancedDialingOptions";
			this.useAdvancedDialingOptions.SettingIndex = -1;
			this.useAdvancedDialingOptions.SettingName = "AdvancedDial";
			this.useAdvancedDialingOptions.SettingStringSourceControl = null;
			this.useAdvancedDialingOptions.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.useAdvancedDialingOptions.StringSourceCheckedSettingValue = "";
			this.useAdvancedDialingOptions.StringSourceUncheckedSettingValue = "";
			this.useAdvancedDialingOptions.TraceSettingValues = true;
			// 
			// showAlertWhenCallUnsecure
			// 
			this.showAlertWhenCallUnsecure.DefaultValue = false;
			resources.ApplyResources(this.showAlertWhenCallUnsecure, "showAlertWhenCallUnsecure");
			this.showAlertWhenCallUnsecure.Name = "showAlertWhenCallUnsecure";
			this.showAlertWhenCallUnsecure.SettingIndex = -1;
			this.showAlertWhenCallUnsecure.SettingName = "AlertOnSecurityBelowRequestedLevel";
			this.showAlertWhenCallUnsecure.SettingStringSourceControl = null;
			this.showAlertWhenCallUnsecure.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.showAlertWhenCallUnsecure.StringSourceCheckedSettingValue = "";
			this.showAlertWhenCallUnsecure.StringSourceUncheckedSettingValue = "";
			this.showAlertWhenCallUnsecure.TraceSettingValues = true;
			this.showAlertWhenCallUnsecure.UseVisualStyleBackColor = true;
			// 
			// I3PageCalls
			// 
			this.AllowChangeDefaultValue = true;
			this.AllowChangeSettingName = "Call Pane Allow Change";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.showAlertWhenCallUnsecure,
																		  this.useAdvancedDialingOptions,
																		  this.operatorTarget,
																		  this.operatorTargetStatic,
																		  this.connectToOldestHeldCall,
																		  this.newWindowForIncoming,
																		  this.muteWhenTransferring,
																		  this.callWaiting,
																		  this.timeoutForExternalCallsStatic,
																		  this.timeoutForExternalCalls,
																		  this.analyzeOutgoingExternalCalls});
			this.Name = "I3PageCalls";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.I3PageCalls_Load);
			((System.ComponentModel.ISupportInitialize)(this.timeoutForExternalCalls)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		#region Variables

		private I3SettingCheckBox analyzeOutgoingExternalCalls;
		private I3SettingInt32NumericUpDown timeoutForExternalCalls;
		private System.Windows.Forms.Label timeoutForExternalCallsStatic;
		private I3SettingCheckBox callWaiting;
		private I3SettingCheckBox muteWhenTransferring;
		private I3SettingCheckBox newWindowForIncoming;
		private System.Windows.Forms.Label operatorTargetStatic;
		private I3SettingTextBox operatorTarget;
		private I3SettingCheckBox connectToOldestHeldCall;
		private I3SettingStringSource usbPhoneSource;
		private I3SettingCheckBox useAdvancedDialingOptions;
		private I3SettingCheckBox showAlertWhenCallUnsecure;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starts with an empty string and is attached to usbPhoneSource in the constructor. The
		/// Callback-type "USBPhone" setting is then read and written through this local manager
		/// instead of a stored attribute.
		/// </summary>
		private PELMEDEX.ThinClient.Config.DataManager.LocalSettingStringManager m_SIPPhone = new LocalSettingStringManager("");

		#endregion

		#region Constructor
		public I3PageCalls()
		{
			//
			// Required for Win Form Designer support
			//

			InitializeComponent();
			UpdateButtons();
			// This must come after InitializeComponent, because operatorTarget does not exist
			// before that call.
			operatorTarget.SetStringValueIsValidHook(new StringValueIsValid(OperatorTargetIsValid));
			usbPhoneSource.SetDataManager(m_SIPPhone);

			// Hide the connect to oldest held call when in TAPI mode
			if (SettingsMain.MainWindow.IsTapiStation) {
				connectToOldestHeldCall.Visible = false;

				TraceTopics.UserSettings.note("Hiding connect to oldest held call checkbox because we're TAPI.");
			}
		}
		#endregion

		#region Events
		private void I3PageCalls_Load(object sender, System.EventArgs e)
		{

		}

		private void timeoutForExternalCallsStatic_Click(object sender, System.EventArgs e)
		{
		
		}

		#endregion

		private void analyzeOutgoingExternalCalls_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}

		private void UpdateButtons() 
		{
		}

		private void I3SettingCheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void operatorTarget_TextChanged(object sender, System.EventArgs e)
		{
		
		}

	}
}
