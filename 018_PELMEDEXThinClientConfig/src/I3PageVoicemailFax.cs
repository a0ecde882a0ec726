/*
 * Edits a user's voicemail and fax notification settings: which events raise an alert, the alert
 * method with its address or number, and an optional time window. Most controls bind to a named
 * setting, and each radio button writes its value into a shared string source for its group. The
 * pager number and pager ID share one stored attribute. A load hook splits that attribute into the
 * number and PagerID, a save hook joins them again, and CIDDataManager backs the pager ID box
 * through PagerID. Validation hooks make each checked method radio and its text box check one
 * another.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Settings page whose controls load and save themselves through their setting properties. The
	/// code here adds hooks for the combined pager attribute, cross-field validation, and enabling
	/// or disabling controls to match the current choices.
	/// </summary>
	internal class I3PageVoicemailFax : AWinFormUserSettingControlPage
	{
		private System.Windows.Forms.GroupBox alertingReasonGroupBox;
        private I3SettingCheckBox receiveVM;
        private I3SettingRadioButton anyVM;
		private I3SettingCheckBox receiveFax;
		private I3SettingStringSource alertReasonVMGroupSource;
        private I3SettingRadioButton urgentVM;
		private System.Windows.Forms.GroupBox alertingMethodFrame;
		private I3SettingTextBox pagerID;
		private System.Windows.Forms.Label pagerIDStatic;
		private I3SettingTextBox alertPagerNumber;
		private I3SettingRadioButton alertPager;
		private I3SettingTextBox alertTelephoneNumber;
		private I3SettingRadioButton alertTelephone;
		private I3SettingTextBox alertEMailAddress;
		private I3SettingRadioButton alertEMail;
		private I3SettingRadioButton alertNone;
		private System.Windows.Forms.GroupBox alertTime;
		private I3SettingStringSource alertingTimeSource;
		private I3SettingRadioButton anyTime;
		private I3SettingRadioButton onlyBetween;
		private I3SettingStringSource alertTypeRadioGroupSource;
		private System.Windows.Forms.Label startLabel;
		private System.Windows.Forms.Label endLabel;
		private I3SettingTimePicker startTime;
		private I3SettingTimePicker endTime;
		private I3SettingRadioButton pagerCarrier;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pager ID taken from the second part of the stored pager attribute, or from the pager ID
        /// box as the user types. PagerDSSettingAboutToSave appends it when the pager number is
        /// saved.
        /// </summary>
        private string m_pagerID = "";
		private string m_carrierID = "";

        /// <summary>
        /// Exposes the pager number control so CIDDataManager can save it, which writes the ID as
        /// well.
        /// </summary>
        public I3SettingTextBox AlertPagerControl
        {
            get
            {
                return alertPagerNumber;
            }
        }

        /// <summary>
        /// Reads the voicemail alert group source's current value. It starts from an empty string,
        /// so "" comes back if the source leaves the value unchanged.
        /// </summary>
        public string AlertReason
        {
            get
            {
                string value = "";
                alertReasonVMGroupSource.GetCurrentValue(ref value);
                return value;
            }
        }
		
		/// <summary>
		/// Hook registration comes after InitializeComponent because every control it touches is
		/// created there.
		/// </summary>
		public I3PageVoicemailFax()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Done after InitializeComponent so the pickers' RightToLeft values from resources are
			// already applied.
			SetDateTimePickerRtlLayout();

            // The pager number control's loaded and about-to-save hooks split and rejoin the
            // "number|id" attribute, keeping PagerID in step with it.
            alertPagerNumber.SetStringValueLoadedHook(new StringValueLoaded(PagerDSSettingLoaded));
            alertPagerNumber.SetStringValueAboutToSaveHook(new StringValueAboutToSave(PagerDSSettingAboutToSave));
            alertReasonVMGroupSource.SetStringValueLoadedHook(new StringValueLoaded(AlertingReasonLoaded));
            // The pager ID box uses the Callback setting type and takes its values from this
            // manager. Page must be set before any load, because LoadValue dereferences it.
            CIDDataManager PII = new CIDDataManager();
            PII.Page = this;
            PII.IDToWatch = CIDDataManager.WatchID.Pager;
            pagerID.SetDataManager(PII);

			// Each method radio and its text box both get a hook, so either side can report a
			// missing address or number.
			alertEMail.SetBooleanValueIsValidHook(new BooleanValueIsValid(ValidateAlertEMailRadioButtonHook));
			alertEMailAddress.SetStringValueIsValidHook(new StringValueIsValid(ValidateAlertEMailAddressHook));
			alertTelephone.SetBooleanValueIsValidHook(new BooleanValueIsValid(ValidateAlertTelephoneRadioButtonHook));
			alertTelephoneNumber.SetStringValueIsValidHook(new StringValueIsValid(ValidateAlertTelephoneNumberHook));
			alertPager.SetBooleanValueIsValidHook(new BooleanValueIsValid(ValidateAlertPagerRadioButtonHook));
			alertPagerNumber.SetStringValueIsValidHook(new StringValueIsValid(ValidateAlertPagerNumberHook));
			alertTypeRadioGroupSource.SetStringValueIsValidHook(new StringValueIsValid(ValidateAlertMethodRadioButtonHook));


			
		}

		private void SetDateTimePickerRtlLayout()
		{
			// Mirrors the picker layout only for RightToLeft.Yes; No and Inherit both give false.
			this.startTime.RightToLeftLayout = (this.startTime.RightToLeft == RightToLeft.Yes) ? true : false;
			this.endTime.RightToLeftLayout = (this.endTime.RightToLeft == RightToLeft.Yes) ? true : false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageVoicemailFax));
            this.alertingReasonGroupBox = new System.Windows.Forms.GroupBox();
            this.receiveFax = new I3SettingCheckBox();
            this.urgentVM = new I3SettingRadioButton();
            this.alertReasonVMGroupSource = new I3SettingStringSource(this.components);
            this.anyVM = new I3SettingRadioButton();
            this.receiveVM = new I3SettingCheckBox();
            this.alertingMethodFrame = new System.Windows.Forms.GroupBox();
            this.pagerCarrier = new I3SettingRadioButton();
            this.alertTypeRadioGroupSource = new I3SettingStringSource(this.components);
            this.pagerID = new I3SettingTextBox();
            this.pagerIDStatic = new System.Windows.Forms.Label();
            this.alertPagerNumber = new I3SettingTextBox();
            this.alertPager = new I3SettingRadioButton();
            this.alertTelephoneNumber = new I3SettingTextBox();
            this.alertTelephone = new I3SettingRadioButton();
            this.alertEMailAddress = new I3SettingTextBox();
            this.alertEMail = new I3SettingRadioButton();
            this.alertNone = new I3SettingRadioButton();
            this.alertTime = new System.Windows.Forms.GroupBox();
            this.endTime = new I3SettingTimePicker();
            this.startTime = new I3SettingTimePicker();
            this.endLabel = new System.Windows.Forms.Label();
            this.startLabel = new System.Windows.Forms.Label();
            this.onlyBetween = new I3SettingRadioButton();
            this.alertingTimeSource = new I3SettingStringSource(this.components);
            this.anyTime = new I3SettingRadioButton();
            this.alertingReasonGroupBox.SuspendLayout();
            this.alertingMethodFrame.SuspendLayout();
            this.alertTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // alertingReasonGroupBox
            // 
            this.alertingReasonGroupBox.Controls.Add(this.receiveFax);
            this.alertingReasonGroupBox.Controls.Add(this.urgentVM);
            this.alertingReasonGroupBox.Controls.Add(this.anyVM);
            this.alertingReasonGroupBox.Controls.Add(this.receiveVM);
            this.alertingReasonGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.alertingReasonGroupBox, "alertingReasonGroupBox");
            this.alertingReasonGroupBox.Name = "alertingReasonGroupBox";
            this.alertingReasonGroupBox.TabStop = false;
            // 
            // receiveFax
            // 
            this.receiveFax.DefaultValue = false;
            resources.ApplyResources(this.receiveFax, "receiveFax");
            this.receiveFax.Name = "receiveFax";
            this.receiveFax.SettingIndex = -1;
            this.receiveFax.SettingName = "Alert on Fax";
            this.receiveFax.SettingStringSourceControl = null;
            this.receiveFax.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.receiveFax.StringSourceCheckedSettingValue = "";
            this.receiveFax.StringSourceUncheckedSettingValue = "";
            this.receiveFax.TraceSettingValues = true;
            // 
            // urgentVM
            // 
            this.urgentVM.DefaultValue = false;
            resources.ApplyResources(this.urgentVM, "urgentVM");
            this.urgentVM.Name = "urgentVM";
            this.urgentVM.SettingIndex = 1;
            this.urgentVM.SettingStringSourceControl = this.alertReasonVMGroupSource;
            this.urgentVM.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.urgentVM.StringSourceSettingValue = "Urgent";
            this.urgentVM.CheckedChanged += new System.EventHandler(this.urgentVM_CheckedChanged);
            // 
            // alertReasonVMGroupSource
            // 
            this.alertReasonVMGroupSource.DefaultValue = "";
            this.alertReasonVMGroupSource.SettingName = "Alert on Voicemail";
            this.alertReasonVMGroupSource.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.alertReasonVMGroupSource.StringSeparator = "|";
            this.alertReasonVMGroupSource.TraceSettingValues = true;
            // 
            // anyVM
            // 
            this.anyVM.DefaultValue = false;
            resources.ApplyResources(this.anyVM, "anyVM");
            this.anyVM.Name = "anyVM";
            this.anyVM.SettingIndex = 1;
            this.anyVM.SettingStringSourceControl = this.alertReasonVMGroupSource;
            this.anyVM.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.anyVM.StringSourceSettingValue = "All";
            this.anyVM.CheckedChanged += new System.EventHandler(this.anyVM_CheckedChanged);
            // 
            // receiveVM
            // 
            this.receiveVM.DefaultValue = false;
            resources.ApplyResources(this.receiveVM, "receiveVM");
            this.receiveVM.Name = "receiveVM";
            this.receiveVM.SettingIndex = 0;
            this.receiveVM.SettingName = "";
            this.receiveVM.SettingStringSourceControl = this.alertReasonVMGroupSource;
            this.receiveVM.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.receiveVM.StringSourceCheckedSettingValue = "Yes";
            this.receiveVM.StringSourceUncheckedSettingValue = "No";
            this.receiveVM.TraceSettingValues = true;
            this.receiveVM.CheckedChanged += new System.EventHandler(this.receiveVM_CheckedChanged);
            // 
            // alertingMethodFrame
            // 
            resources.ApplyResources(this.alertingMethodFrame, "alertingMethodFrame");
            this.alertingMethodFrame.Controls.Add(this.pagerCarrier);
            this.alertingMethodFrame.Controls.Add(this.pagerID);
            this.alertingMethodFrame.Controls.Add(this.pagerIDStatic);
            this.alertingMethodFrame.Controls.Add(this.alertPagerNumber);
            this.alertingMethodFrame.Controls.Add(this.alertPager);
            this.alertingMethodFrame.Controls.Add(this.alertTelephoneNumber);
            this.alertingMethodFrame.Controls.Add(this.alertTelephone);
            this.alertingMethodFrame.Controls.Add(this.alertEMailAddress);
            this.alertingMethodFrame.Controls.Add(this.alertEMail);
            this.alertingMethodFrame.Controls.Add(this.alertNone);
            this.alertingMethodFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.alertingMethodFrame.Name = "alertingMethodFrame";
            this.alertingMethodFrame.TabStop = false;
            this.alertingMethodFrame.Enter += new System.EventHandler(this.alertingMethodFrame_Enter);
            // 
            // pagerCarrier
            // 
            this.pagerCarrier.DefaultValue = false;
            resources.ApplyResources(this.pagerCarrier, "pagerCarrier");
            this.pagerCarrier.Name = "pagerCarrier";
            this.pagerCarrier.SettingIndex = -1;
            this.pagerCarrier.SettingStringSourceControl = this.alertTypeRadioGroupSource;
            this.pagerCarrier.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.pagerCarrier.StringSourceSettingValue = "Carrier";
            // 
            // alertTypeRadioGroupSource
            // 
            this.alertTypeRadioGroupSource.DefaultValue = "";
            this.alertTypeRadioGroupSource.SettingName = "Alert Type";
            this.alertTypeRadioGroupSource.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.alertTypeRadioGroupSource.StringSeparator = "";
            this.alertTypeRadioGroupSource.TraceSettingValues = true;
            // 
            // pagerID
            // 
            resources.ApplyResources(this.pagerID, "pagerID");
            this.pagerID.DefaultValue = "";
            this.pagerID.ForceIsModifiedToFalseWhenDisabled = false;
            this.pagerID.Name = "pagerID";
            this.pagerID.SettingIsPhoneNumber = false;
            this.pagerID.SettingName = "";
            this.pagerID.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.Callback;
            this.pagerID.TraceSettingValues = true;
            this.pagerID.TextChanged += new System.EventHandler(this.pagerID_TextChanged_1);
            // 
            // pagerIDStatic
            // 
            resources.ApplyResources(this.pagerIDStatic, "pagerIDStatic");
            this.pagerIDStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.pagerIDStatic.Name = "pagerIDStatic";
            // 
            // alertPagerNumber
            // 
            resources.ApplyResources(this.alertPagerNumber, "alertPagerNumber");
            this.alertPagerNumber.DefaultValue = "";
            this.alertPagerNumber.ForceIsModifiedToFalseWhenDisabled = true;
            this.alertPagerNumber.Name = "alertPagerNumber";
            this.alertPagerNumber.SettingIsPhoneNumber = true;
            this.alertPagerNumber.SettingName = "Alert Pager";
            this.alertPagerNumber.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.alertPagerNumber.TraceSettingValues = true;
            this.alertPagerNumber.TextChanged += new System.EventHandler(this.alertPagerNumber_TextChanged);
            // 
            // alertPager
            // 
            this.alertPager.DefaultValue = false;
            resources.ApplyResources(this.alertPager, "alertPager");
            this.alertPager.Name = "alertPager";
            this.alertPager.SettingIndex = -1;
            this.alertPager.SettingStringSourceControl = this.alertTypeRadioGroupSource;
            this.alertPager.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.alertPager.StringSourceSettingValue = "Pager";
            this.alertPager.CheckedChanged += new System.EventHandler(this.alertPager_CheckedChanged);
            // 
            // alertTelephoneNumber
            // 
            resources.ApplyResources(this.alertTelephoneNumber, "alertTelephoneNumber");
            this.alertTelephoneNumber.DefaultValue = "";
            this.alertTelephoneNumber.ForceIsModifiedToFalseWhenDisabled = true;
            this.alertTelephoneNumber.Name = "alertTelephoneNumber";
            this.alertTelephoneNumber.SettingIsPhoneNumber = true;
            this.alertTelephoneNumber.SettingName = "Alert Phone";
            this.alertTelephoneNumber.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.alertTelephoneNumber.TraceSettingValues = true;
            // 
            // alertTelephone
            // 
            this.alertTelephone.DefaultValue = false;
            resources.ApplyResources(this.alertTelephone, "alertTelephone");
            this.alertTelephone.Name = "alertTelephone";
            this.alertTelephone.SettingIndex = -1;
            this.alertTelephone.SettingStringSourceControl = this.alertTypeRadioGroupSource;
            this.alertTelephone.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.alertTelephone.StringSourceSettingValue = "Phone";
            this.alertTelephone.CheckedChanged += new System.EventHandler(this.alertTelephone_CheckedChanged);
            // 
            // alertEMailAddress
            // 
            resources.ApplyResources(this.alertEMailAddress, "alertEMailAddress");
            this.alertEMailAddress.DefaultValue = "";
            this.alertEMailAddress.ForceIsModifiedToFalseWhenDisabled = true;
            this.alertEMailAddress.Name = "alertEMailAddress";
            this.alertEMailAddress.SettingIsPhoneNumber = false;
            this.alertEMailAddress.SettingName = "Alert Email";
            this.alertEMailAddress.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.alertEMailAddress.TraceSettingValues = true;

            // 
            // alertEMail
            // 
            this.alertEMail.DefaultValue = false;
            resources.ApplyResources(this.alertEMail, "alertEMail");
            this.alertEMail.Name = "alertEMail";
            this.alertEMail.SettingIndex = -1;
            this.alertEMail.SettingStringSourceControl = this.alertTypeRadioGroupSource;
            this.alertEMail.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.alertEMail.StringSourceSettingValue = "Email";
            this.alertEMail.CheckedChanged += new System.EventHandler(this.alertEMail_CheckedChanged);
            // 
            // alertNone
            // 
            this.alertNone.DefaultValue = false;
            resources.ApplyResources(this.alertNone, "alertNone");
            this.alertNone.Name = "alertNone";
            this.alertNone.SettingIndex = -1;
            this.alertNone.SettingStringSourceControl = this.alertTypeRadioGroupSource;
            this.alertNone.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.alertNone.StringSourceSettingValue = "None";
            this.alertNone.CheckedChanged += new System.EventHandler(this.alertNone_CheckedChanged);
            // 
            // alertTime
            // 
            this.alertTime.Controls.Add(this.endTime);
            this.alertTime.Controls.Add(this.startTime);
            this.alertTime.Controls.Add(this.endLabel);
            this.alertTime.Controls.Add(this.startLabel);
            this.alertTime.Controls.Add(this.onlyBetween);
            this.alertTime.Controls.Add(this.anyTime);
            this.alertTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.alertTime, "alertTime");
            this.alertTime.Name = "alertTime";
            this.alertTime.TabStop = false;
            // 
            // endTime
            // 
            resources.ApplyResources(this.endTime, "endTime");
            this.endTime.DefaultValue = new System.DateTime(((long)(0)));
            this.endTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.endTime.Name = "endTime";
            this.endTime.SettingName = "Alert End";
            this.endTime.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.endTime.ShowUpDown = true;
            this.endTime.TraceSettingValues = true;
            this.endTime.ValueChanged += new System.EventHandler(this.endTime_ValueChanged);
            // 
            // startTime
            // 
            resources.ApplyResources(this.startTime, "startTime");
            this.startTime.DefaultValue = new System.DateTime(((long)(0)));
            this.startTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startTime.Name = "startTime";
            this.startTime.SettingName = "Alert Start";
            this.startTime.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.startTime.ShowUpDown = true;
            this.startTime.TraceSettingValues = true;
            this.startTime.ValueChanged += new System.EventHandler(this.startTime_ValueChanged);
            // 
            // endLabel
            // 
            resources.ApplyResources(this.endLabel, "endLabel");
            this.endLabel.Name = "endLabel";
            // 
            // startLabel
            // 
            resources.ApplyResources(this.startLabel, "startLabel");
            this.startLabel.Name = "startLabel";
            // 
            // onlyBetween
            // 
            resources.ApplyResources(this.onlyBetween, "onlyBetween");
            this.onlyBetween.DefaultValue = false;
            this.onlyBetween.Name = "onlyBetween";
            this.onlyBetween.SettingIndex = -1;
            this.onlyBetween.SettingStringSourceControl = this.alertingTimeSource;
            this.onlyBetween.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.onlyBetween.StringSourceSettingValue = "Restricted";
            this.onlyBetween.CheckedChanged += new System.EventHandler(this.onlyBetween_CheckedChanged);
            // 
            // alertingTimeSource
            // 
            this.alertingTimeSource.DefaultValue = "";
            this.alertingTimeSource.SettingName = "Alert Range";
            this.alertingTimeSource.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.alertingTimeSource.StringSeparator = "";
            this.alertingTimeSource.TraceSettingValues = true;
            // 
            // anyTime
            // 
            this.anyTime.DefaultValue = false;
            resources.ApplyResources(this.anyTime, "anyTime");
            this.anyTime.Name = "anyTime";
            this.anyTime.SettingIndex = -1;
            this.anyTime.SettingStringSourceControl = this.alertingTimeSource;
            this.anyTime.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.anyTime.StringSourceSettingValue = "All Day";

            // 
            // I3PageVoicemailFax
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Message Notification Rights";
            this.Controls.Add(this.alertTime);
            this.Controls.Add(this.alertingMethodFrame);
            this.Controls.Add(this.alertingReasonGroupBox);
            this.Name = "I3PageVoicemailFax";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PageVoicemailFax_Load);
            this.alertingReasonGroupBox.ResumeLayout(false);
            this.alertingMethodFrame.ResumeLayout(false);
            this.alertingMethodFrame.PerformLayout();
            this.alertTime.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Valid unless the email method is checked and the address control reports invalid. If the
        /// address check leaves errorReason null, the generic "address needed" message is supplied
        /// here.
        /// </summary>
        protected bool ValidateAlertEMailRadioButtonHook(bool value, ref string errorReason)
        {
            if (alertEMail.Checked && !alertEMailAddress.ValueIsValid(ref errorReason))
            {
                if (errorReason == null)
                {
                    errorReason = Localization.LoadString("ALERT_EMAIL_ADDRESS_NEEDED");
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reentrancy flag: 0 while idle, 1 while an address validation is running.
        /// </summary>
        private int _validatingEmailAddress = 0;
        /// <summary>
        /// Validates the address, then revalidates the email radio so its state matches. Only the
        /// call that moved the flag from 0 to 1 does that revalidation and later resets the flag. A
        /// nested call that arrives while the flag is set returns just its own result. If
        /// ValidateControl leads back into this hook, the nesting therefore stops after one level.
        /// </summary>
        private bool ValidateAlertEMailAddressHook(string number, ref string errorReason)
        {
            bool setValidating = System.Threading.Interlocked.CompareExchange(ref _validatingEmailAddress, 1, 0) == 0;
            try
            {
                bool valid = ValidateAlertEMailAddress(number, ref errorReason);
                // Determine if we set the validating flag.
                if (setValidating)
                {
                    ValidateControl(alertEMail);
                }
                return valid;
            }
            finally
            {
                // Determine if we need to reset the flag.
                if (setValidating)
                {
                    System.Threading.Interlocked.Exchange(ref _validatingEmailAddress, 0);
                }
            }
        }

        /// <summary>
        /// Fails only when email is the chosen method and the box is blank after trimming; e.g. "
        /// " fails while "x" passes. The message is written only when the caller passed a non-null
        /// ErrorReason.
        /// </summary>
        private bool ValidateAlertEMailAddress(string Number, ref string ErrorReason)
        {
            bool ReturnValue = true;
            if (alertEMail.Checked && alertEMailAddress.Text.Trim().Length == 0)
            {
                ReturnValue = false;
                if (ErrorReason != null)
                {
                    ErrorReason = Localization.LoadString("ALERT_EMAIL_ADDRESS_NEEDED");
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Same rule as the email radio hook, applied to the pager radio and pager number.
        /// </summary>
        protected bool ValidateAlertPagerRadioButtonHook(bool value, ref string errorReason)
        {
            if (alertPager.Checked && !alertPagerNumber.ValueIsValid(ref errorReason))
            {
                if (errorReason == null)
                {
                    errorReason = Localization.LoadString("ALERT_PAGER_NUMBER_NEEDED");
                }
                return false;
            }

            return true;
        }

        private int _validatingPagerNumber = 0;
        /// <summary>
        /// Same flag pattern as the email address hook, guarding revalidation of the pager radio.
        /// </summary>
        private bool ValidateAlertPagerNumberHook(string number, ref string errorReason)
        {
            bool setValidating = System.Threading.Interlocked.CompareExchange(ref _validatingPagerNumber, 1, 0) == 0;
            try
            {
                bool valid = ValidateAlertPagerNumber(number, ref errorReason);
                // Determine if we set the validating flag.
                if (setValidating)
                {
                    ValidateControl(alertPager);
                }
                return valid;
            }
            finally
            {
                // Determine if we need to reset the flag.
                if (setValidating)
                {
                    System.Threading.Interlocked.Exchange(ref _validatingPagerNumber, 0);
                }
            }
        }

        /// <summary>
        /// A blank pager number fails only while the pager method is checked; any other state
        /// passes.
        /// </summary>
        private bool ValidateAlertPagerNumber(string Number, ref string ErrorReason)
        {
            bool ReturnValue = true;
            if (alertPager.Checked && alertPagerNumber.Text.Trim().Length == 0)
            {
                ReturnValue = false;
                if (ErrorReason != null)
                {
                    ErrorReason = Localization.LoadString("ALERT_PAGER_NUMBER_NEEDED");
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Same rule as the email radio hook, applied to the telephone radio and number.
        /// </summary>
        protected bool ValidateAlertTelephoneRadioButtonHook(bool value, ref string errorReason)
        {
            if (alertTelephone.Checked && !alertTelephoneNumber.ValueIsValid(ref errorReason))
            {
                if (errorReason == null)
                {
                    errorReason = Localization.LoadString("ALERT_TELEPHONE_NUMBER_NEEDED");
                }
                return false;
            }

            return true;
        }

        private int _validatingTelephoneNumber = 0;
        /// <summary>
        /// Same flag pattern as the email address hook, guarding revalidation of the telephone
        /// radio.
        /// </summary>
        private bool ValidateAlertTelephoneNumberHook(string number, ref string errorReason)
        {
            bool setValidating = System.Threading.Interlocked.CompareExchange(ref _validatingTelephoneNumber, 1, 0) == 0;
            try
            {
                bool valid = ValidateAlertTelephoneNumber(number, ref errorReason);
                // Determine if we set the validating flag.
                if (setValidating)
                {
                    ValidateControl(alertTelephone);
                }
                return valid;
            }
            finally
            {
                // Determine if we need to reset the flag.
                if (setValidating)
                {
                    System.Threading.Interlocked.Exchange(ref _validatingTelephoneNumber, 0);
                }
            }
        }

        /// <summary>
        /// A blank telephone number fails only while the telephone method is checked.
        /// </summary>
        private bool ValidateAlertTelephoneNumber(string Number, ref string ErrorReason)
        {
            bool ReturnValue = true;
            if (alertTelephone.Checked && alertTelephoneNumber.Text.Trim().Length == 0)
            {
                ReturnValue = false;
                if (ErrorReason != null)
                {
                    ErrorReason = Localization.LoadString("ALERT_TELEPHONE_NUMBER_NEEDED");
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Validates the method group by asking each checked method radio in turn: email, then
        /// telephone, then pager. The first failure returns false with its message, falling back to
        /// a default when none was set. None and Carrier always pass.
        /// </summary>
        protected bool ValidateAlertMethodRadioButtonHook(string value, ref string errorReason)
        {
            if (alertEMail.Checked && !alertEMail.ValueIsValid(ref errorReason))
            {
                if (errorReason == null)
                {
                    errorReason = Localization.LoadString("ALERT_EMAIL_ADDRESS_NEEDED");
                }
                return false;
            }

            if (alertTelephone.Checked && !alertTelephone.ValueIsValid(ref errorReason))
            {
                if (errorReason == null)
                {
                    errorReason = Localization.LoadString("ALERT_TELEPHONE_NUMBER_NEEDED");
                }
                return false;
            }

            if (alertPager.Checked && !alertPager.ValueIsValid(ref errorReason))
            {
                if (errorReason == null)
                {
                    errorReason = Localization.LoadString("ALERT_PAGER_NUMBER_NEEDED");
                }
                return false;
            }

            return true;
        }
		#endregion

		private void TC_Chats_Load(object sender, System.EventArgs e)
		{
			
		}

		private void I3PageVoicemailFax_Load(object sender, System.EventArgs e)
		{
		}

		private void alertTelephoneNumber_TextChanged(object sender, System.EventArgs e)
		{

		}

        /// <summary>
        /// Splits the stored attribute at '|': "123|ab" shows "123" in the number box and sets
        /// PagerID to "ab". A value with no '|' only sets the number and leaves PagerID as it was.
        /// Split always returns at least one element, so the first branch is always taken.
        /// </summary>
        private void PagerDSSettingLoaded(ref string LoadedValue)
        {
            string[] PhoneNumbers = LoadedValue.Split('|');
            if (PhoneNumbers.GetLength(0) > 0)
            {
                LoadedValue = PhoneNumbers[0];
                if (PhoneNumbers.GetLength(0) > 1)
                {
                    PagerID = PhoneNumbers[1];
                }
            }
        }

        /// <summary>
        /// Rejoins number and ID: "123" with PagerID "ab" is saved as "123|ab". An empty PagerID
        /// still adds the separator, giving "123|".
        /// </summary>
        private void PagerDSSettingAboutToSave(ref string ValueToSave)
        {
            ValueToSave = ValueToSave + '|' + PagerID;
            ValueToSave.Trim();
        }


        private void AlertingReasonLoaded(ref string LoadedValue)
        {

        }

        /// <summary>
        /// Shared state between the pager ID box, the pager attribute hooks and CIDDataManager.
        /// </summary>
        public string PagerID
        {
            get
            {
                return m_pagerID;
            }
            set
            {
                m_pagerID = value;
            }
        }

        public string CarrierID
        {
            get
            {
                return m_carrierID;
            }
            set
            {
                m_carrierID = value;
            }
        }

        private void pagerID_TextChanged(object sender, EventArgs e)
        {
            PagerID = pagerID.Text;
        }

        private void anyVM_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void urgentVM_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Voicemail reason choices (all or urgent) are usable only while receiving voicemail
        /// alerts is checked.
        /// </summary>
        private void receiveVM_CheckedChanged(object sender, EventArgs e)
        {
            anyVM.Enabled = receiveVM.Checked;
            urgentVM.Enabled = receiveVM.Checked;
        }

        /// <summary>
        /// Enables the address box only for the email method, then refreshes the control's state
        /// and the dependent groups.
        /// </summary>
        private void alertEMail_CheckedChanged(object sender, EventArgs e)
        {
            alertEMailAddress.Enabled = alertEMail.Checked;
            alertEMailAddress.UpdateForState();
            UpdateAlertingReasonAndTime();
        }

        private void alertTelephone_CheckedChanged(object sender, EventArgs e)
        {
            alertTelephoneNumber.Enabled = alertTelephone.Checked;
            alertTelephoneNumber.UpdateForState();
            UpdateAlertingReasonAndTime();
        }

        /// <summary>
        /// The pager method controls three things together: the number box, the pager ID box and
        /// its label.
        /// </summary>
        private void alertPager_CheckedChanged(object sender, EventArgs e)
        {
            alertPagerNumber.Enabled = alertPager.Checked;
            alertPagerNumber.UpdateForState();
            pagerID.Enabled = alertPager.Checked;
            pagerIDStatic.Enabled = alertPager.Checked;
            UpdateAlertingReasonAndTime();
        }

        private void alertNone_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAlertingReasonAndTime();
        }

        /// <summary>
        /// When "None" is the method, the reason and time groups are disabled. The three method
        /// text boxes also have ForceIsModifiedToFalseWhenDisabled set false, and it is set true
        /// again when any other method is chosen.
        /// </summary>
        private void UpdateAlertingReasonAndTime()
        {
            bool Enabled = !alertNone.Checked;
            alertEMailAddress.ForceIsModifiedToFalseWhenDisabled = Enabled;
            alertTelephoneNumber.ForceIsModifiedToFalseWhenDisabled = Enabled;
            alertPagerNumber.ForceIsModifiedToFalseWhenDisabled = Enabled;
            alertingReasonGroupBox.Enabled = Enabled;
            alertTime.Enabled = Enabled;
        }

        /// <summary>
        /// The start and end pickers and their labels are usable only for the restricted range;
        /// "All Day" disables them.
        /// </summary>
        private void onlyBetween_CheckedChanged(object sender, EventArgs e)
        {
            startTime.Enabled = onlyBetween.Checked;
            endTime.Enabled = onlyBetween.Checked;
            startLabel.Enabled = onlyBetween.Checked;
            endLabel.Enabled = onlyBetween.Checked;
        }

        private void alertingMethodFrame_Enter(object sender, EventArgs e)
        {

        }

        private void pagerID_TextChanged_1(object sender, EventArgs e)
        {
            PagerID = pagerID.Text;
        }

        private void alertReasonVMGroupSource_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Changing one end of the range refreshes the other picker's state. The reverse handler
        /// does the same, so each picker is refreshed when its partner changes.
        /// </summary>
        private void startTime_ValueChanged(object sender, EventArgs e)
        {
            endTime.UpdateForState();
        }

        private void endTime_ValueChanged(object sender, EventArgs e)
        {
            startTime.UpdateForState();
        }

        private void alertPagerNumber_TextChanged(object sender, EventArgs e)
        {

        }
	}

    /// <summary>
    /// Data manager for a Callback setting. It reads its value from the page's PagerID instead of
    /// storage, and saves by saving the pager number control, whose hook appends the ID.
    /// </summary>
    class CIDDataManager : IDataManager
    {
        public enum WatchID
        {
            Pager,
            Carrier
        }

        private I3PageVoicemailFax m_page;
        private WatchID m_watchID;
        /// <summary>
        /// Value at the last load or successful save. SaveCurrentValue compares against it, so
        /// saving twice with no edit writes nothing the second time.
        /// </summary>
        private object m_initialValue;

        public I3PageVoicemailFax Page
        {
            get
            {
                return m_page;
            }
            set
            {
                m_page = value;
            }
        }

        public WatchID IDToWatch
        {
            get
            {
                return m_watchID;
            }
            set
            {
                m_watchID = value;
            }
        }

        /// <summary>
        /// The default is always an empty string, whatever the setting info says.
        /// </summary>
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            DefaultValue = "";
            return true;
        }

        /// <summary>
        /// Both watch kinds read PagerID and record it as the baseline for later saves. The value
        /// shown depends on PagerDSSettingLoaded having already filled PagerID from the pager
        /// attribute.
        /// </summary>
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            bool ReturnValue;
            switch (m_watchID)
            {
                case WatchID.Pager:
                    m_initialValue = m_page.PagerID;
                    CurrentValue = m_page.PagerID;
                    ReturnValue = true;
                    break;
                case WatchID.Carrier:
                    m_initialValue = m_page.PagerID;
                    CurrentValue = m_page.PagerID;
                    ReturnValue = true;
                    break;
                default:
                    CurrentValue = "";
                    ReturnValue = false;
                    break;
            }
            return ReturnValue;
        }

        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            return true;
        }

        /// <summary>
        /// Only the Pager kind saves anything; Carrier and a null page return true without writing.
        /// Values are compared as strings after a cast, so a non-string CurrentValue would throw
        /// InvalidCastException.
        /// </summary>
        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            switch (m_watchID)
            {
                case WatchID.Pager:
                    if (m_page != null)
                    {
                        // Saves only when the ID changed since it was loaded or last saved; saving
                        // the pager number control writes "number|id" through
                        // PagerDSSettingAboutToSave.
                        if ((string)m_initialValue != (string)CurrentValue)
                        {
                            // A failed save returns false and leaves the baseline unchanged, so
                            // the next save tries again.
                            if (!m_page.AlertPagerControl.SaveCurrentValue())
                                return false;
                            m_initialValue = CurrentValue;
                        }
                    }                    
                    break;
            }
            return true;
        }
    
        public object InitialLoadedValue
        {
            get
            {
                return m_initialValue;
            }
        }
    }

    /// <summary>
    /// Data manager that reports whether the page's voicemail alert reason contains StringToCheck.
    /// Loading is its only real operation.
    /// </summary>
    class CVMReasonRadio : IDataManager
    {
        I3PageVoicemailFax m_page;
        object m_initialValue;

        public I3PageVoicemailFax Page
        {
            get
            {
                return m_page;
            }
            set
            {
                m_page = value;
            }
        }

        /// <summary>
        /// The default "" makes LoadValue return true for any reason, because IndexOf of an empty
        /// string is 0.
        /// </summary>
        private string m_stringToCheck = "";
        public string StringToCheck
        {
            get
            {
                return m_stringToCheck;
            }
            set
            {
                m_stringToCheck = value;
            }
        }

        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            DefaultValue = false;
            return true;
        }

        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            // True when the reason text contains the check string; e.g. "Urgent" is found in any
            // reason containing that word. IndexOf(string) here uses a culture-sensitive
            // comparison that is case-sensitive.
            CurrentValue = m_page.AlertReason.IndexOf(m_stringToCheck) >= 0;
            m_initialValue = CurrentValue;
            return true;
        }

        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            return true;
        }

        /// <summary>
        /// Always reports failure and writes nothing, so this manager cannot save a value.
        /// </summary>
        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            return false;
        }

        public object InitialLoadedValue
        {
            get
            {
                return m_initialValue;
            }
        }

    }
}
