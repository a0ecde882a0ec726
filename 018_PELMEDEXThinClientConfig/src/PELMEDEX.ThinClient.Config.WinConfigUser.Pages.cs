/*
 * Holds two user settings pages and an integer data manager. The call coverage page binds check
 * boxes, mode combo boxes, a forwarding number and a voicemail target to directory settings.
 * Editing the number rebuilds the voicemail choices, and toggling a check box re-enables dependent
 * controls. Validation asks the connection for number details, and after loading,
 * InitialValuesLoaded repairs check boxes that were loaded with a mode string. The desktop alerts
 * page stores its duration slider's top position as -1 and refreshes its labels on scroll, while
 * CDesktopAlertTime reads and writes an integer through LocalSettings with a default of 20.
 */
namespace PELMEDEX.ThinClient.Config {
    using System;
    using System.Windows.Forms;
    using PELMEDEX.ThinClient.Config.WinConfig.Pages;

    /// <summary>
    /// Each I3Setting control on this page is tied to a DSAttribute setting through its
    /// SettingName, and the base page does the loading and saving.
    /// </summary>
    internal class I3PageCallCoverage : AWinFormUserSettingControlPage {

        private Label description;
        private System.Windows.Forms.Label callForwardVoiceMailLabel;
        private System.Windows.Forms.Label sendCallsToLabel;

        /// <summary>
        /// First choice of callForwardVoiceMail, pairing a localized label with the current user
        /// name; the constructor fills it before UpdateCallForwardVoiceMail reads it.
        /// </summary>
        private DataHelper.CDualValue m_vmChoice = new PELMEDEX.ThinClient.Config.DataHelper.CDualValue(); 
        
        private System.Windows.Forms.GroupBox coverageOptionsFrame;
        private I3SettingCheckBox forward;
        private I3SettingCheckBox dndForward;
        private I3SettingCheckBox onThePhoneForward;
        private I3SettingCheckBox noAnswerForward;

        private System.Windows.Forms.GroupBox coverageNumberFrame;
        private I3SettingTextBox sendCallsTo;
        private I3SettingComboBox forwardMode;
        private I3SettingComboBox dndForwardMode;
        private I3SettingComboBox onThePhoneForwardMode;
        private I3SettingComboBox noAnswerForwardMode;

        private I3SettingComboBox callForwardVoiceMail;

        private System.ComponentModel.Container components;



        /// <summary>
        /// InitializeComponent must run first because the lines below use the controls it creates
        /// and replace the null value lists it assigns to the mode combos.
        /// </summary>
        public I3PageCallCoverage() {
            // Call designer supported init method
            this.InitializeComponent();

            // The display and underlying arrays are parallel, so picking COVERAGE_EXTERNAL_CALLS
            // at index 1 stores "External". All four mode combos share these same arrays.
            string[] sDisplayChoices = new string[4];
            string[] sUnderlyingChoices = new string[4];
            sDisplayChoices[0] = Localization.LoadString("COVERAGE_ALL_CALLS");
            sDisplayChoices[1] = Localization.LoadString("COVERAGE_EXTERNAL_CALLS");
            sDisplayChoices[2] = Localization.LoadString("COVERAGE_INTERNAL_CALLS");
            sDisplayChoices[3] = Localization.LoadString("COVERAGE_UNKNOWN_CALLS");
            sUnderlyingChoices[0] = "All";  
            sUnderlyingChoices[1] = "External";  
            sUnderlyingChoices[2] = "Internal";  
            sUnderlyingChoices[3] = "Unknown";

            // Set the mode values to appropriate things.
            forwardMode.DisplayValues = sDisplayChoices;
            forwardMode.UnderlyingValues = sUnderlyingChoices;
            dndForwardMode.DisplayValues = sDisplayChoices;
            dndForwardMode.UnderlyingValues = sUnderlyingChoices;
            onThePhoneForwardMode.DisplayValues = sDisplayChoices;
            onThePhoneForwardMode.UnderlyingValues = sUnderlyingChoices;
            noAnswerForwardMode.DisplayValues = sDisplayChoices;
            noAnswerForwardMode.UnderlyingValues = sUnderlyingChoices;

            // Set values used by us later.
            m_vmChoice.DisplayValueString = Localization.LoadString("MY_VOICEMAIL_BOX"); 
            // The user name is the stored value for the own-mailbox choice, which is the same
            // value SendToLoaded substitutes for an empty setting.
            m_vmChoice.UnderlyingValueString = SettingsMain.MainWindow.CurrentUserName;
            
            // Set certain hooks.
            this.sendCallsTo.SetStringValueIsValidHook(new StringValueIsValid(this.ForwardNumberIsValid));
            // Validation of the number and the load-time substitution for the voicemail target
            // both run through these hooks, which the setting controls call.
            this.callForwardVoiceMail.SetStringValueLoadedHook(new StringValueLoaded(this.SendToLoaded));

            // And update coverage options.
            this.UpdateCallForwardVoiceMail();

        }


        /// <summary>
        /// An empty or null stored voicemail target is rewritten to the user name, so it matches
        /// the underlying value of the first choice.
        /// </summary>
        protected void SendToLoaded(ref string ForwardValue) {

            if ((ForwardValue == null) || (ForwardValue == "")) {

                ForwardValue = SettingsMain.MainWindow.CurrentUserName;

            }

        }

        /// <summary>
        /// A non-empty number is valid only if the connection reports it as internal. When the
        /// voicemail combo is at index 1, which is the typed number itself, the number must also
        /// have voicemail. An empty number is invalid only while some forwarding box is checked: ""
        /// with forward checked gives false and NO_FORWARD_NUMBER, while "" with none checked gives
        /// true. ErrorReason is written only when the caller passes a non-null string.
        /// </summary>
        protected bool ForwardNumberIsValid(string Number, ref string ErrorReason) {
            
            PhoneNumberInfo[] NumberDetails;
            bool RetVal = true;
            
            if (Number.Length > 0) {
				
				string[] Numbers = new string[1];
				Numbers[0] = Number;
                
                // A failed query makes the number invalid, with a message formatted around the
                // number.
                if (PELMEDEX.ThinClient.Desktop.ConnManager.Connection.QueryNumberDetails(Numbers, out NumberDetails)) {

                    // A successful query that returns no details is also treated as invalid.
                    if (NumberDetails.GetLength(0) > 0) {

                        // The internal check comes first; the voicemail check below only runs for
                        // internal numbers.
                        RetVal = NumberDetails[0].IsInternal;

                        if (!RetVal) {

                            if (ErrorReason != null) {
                                ErrorReason = Localization.LoadString("ERROR_ILLEGAL_FORWARD_TARGET");
                            }

                        } else  if (callForwardVoiceMail.SelectedIndex == 1) {
                            
                            // Ok, they've chosen to play greeting insert messages in voice mail.
                            RetVal = NumberDetails[0].HasVoiceMail;
                            if (!RetVal && ErrorReason != null) {
                                ErrorReason = Localization.LoadString("ERROR_FORWARD_VOICEMAIL_ERROR");
                            }
                        }

                    } else {

                        RetVal = false;
                        if (ErrorReason != null) {
                            ErrorReason = string.Format(Localization.LoadString("ERROR_NO_DETAILS_RETURNED_FOR_NUMBER"), Number);
                        }

                    }

                } else {														  

                    RetVal = false;
                    if (ErrorReason != null) {
                        ErrorReason = string.Format(Localization.LoadString("ERROR_UNABLE_TO_QUERY_PHONE_NUMBER_DETAILS"), Number);
                    }

                }

            } else if (forward.Checked || dndForward.Checked || onThePhoneForward.Checked || noAnswerForward.Checked) {
                if (Number.Length == 0) {

                    RetVal = false;
                    if (ErrorReason != null) {
                        ErrorReason = Localization.LoadString("NO_FORWARD_NUMBER");
                    }

                } 
            }

            return RetVal;					  

        }

        ///<summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The mode combos get null value lists here, and the constructor fills
        /// them. Each check box's CheckedChanged is wired to a handler that calls UpdateButtons,
        /// and the text box's TextChanged rebuilds the voicemail choices.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageCallCoverage));
            this.description = new Label();
            this.coverageOptionsFrame = new System.Windows.Forms.GroupBox();
            this.noAnswerForwardMode = new PELMEDEX.ThinClient.Config.I3SettingComboBox();
            this.onThePhoneForwardMode = new PELMEDEX.ThinClient.Config.I3SettingComboBox();
            this.dndForwardMode = new PELMEDEX.ThinClient.Config.I3SettingComboBox();
            this.forwardMode = new PELMEDEX.ThinClient.Config.I3SettingComboBox();
            this.noAnswerForward = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.onThePhoneForward = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.dndForward = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.forward = new I3SettingCheckBox();
            this.coverageNumberFrame = new System.Windows.Forms.GroupBox();
            this.callForwardVoiceMail = new PELMEDEX.ThinClient.Config.I3SettingComboBox();
            this.callForwardVoiceMailLabel = new Label();
            this.sendCallsToLabel = new System.Windows.Forms.Label();
            this.sendCallsTo = new PELMEDEX.ThinClient.Config.I3SettingTextBox();
            this.coverageOptionsFrame.SuspendLayout();
            this.coverageNumberFrame.SuspendLayout();
            this.SuspendLayout();
            // description
            resources.ApplyResources(this.description, "description");
            this.description.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.description.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.description.Name = "description";
            // coverageOptionsFrame
            resources.ApplyResources(this.coverageOptionsFrame, "coverageOptionsFrame");
            this.coverageOptionsFrame.Controls.Add(this.noAnswerForwardMode);
            this.coverageOptionsFrame.Controls.Add(this.onThePhoneForwardMode);
            this.coverageOptionsFrame.Controls.Add(this.dndForwardMode);
            this.coverageOptionsFrame.Controls.Add(this.forwardMode);
            this.coverageOptionsFrame.Controls.Add(this.noAnswerForward);
            this.coverageOptionsFrame.Controls.Add(this.onThePhoneForward);
            this.coverageOptionsFrame.Controls.Add(this.dndForward);
            this.coverageOptionsFrame.Controls.Add(this.forward);
            this.coverageOptionsFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.coverageOptionsFrame.Name = "coverageOptionsFrame";
            this.coverageOptionsFrame.TabStop = false;
            this.coverageOptionsFrame.Enter += new System.EventHandler(this.coverageOptionsFrame_Enter);
            // noAnswerForwardMode
            resources.ApplyResources(this.noAnswerForwardMode, "noAnswerForwardMode");
            this.noAnswerForwardMode.DefaultValue = "";
            this.noAnswerForwardMode.DisplayValues = null;
            this.noAnswerForwardMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.noAnswerForwardMode.Name = "noAnswerForwardMode";
            this.noAnswerForwardMode.SettingName = "Call Fwd Ring No Ans Mode";
            this.noAnswerForwardMode.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.noAnswerForwardMode.SettingUnderlyingValuesAreCaseSensitive = true;
            this.noAnswerForwardMode.TraceSettingValues = true;
            this.noAnswerForwardMode.UnderlyingValues = null;
            // onThePhoneForwardMode
            resources.ApplyResources(this.onThePhoneForwardMode, "onThePhoneForwardMode");
            this.onThePhoneForwardMode.DefaultValue = "";
            this.onThePhoneForwardMode.DisplayValues = null;
            this.onThePhoneForwardMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.onThePhoneForwardMode.Name = "onThePhoneForwardMode";
            this.onThePhoneForwardMode.SettingName = "Call Fwd Busy Mode";
            this.onThePhoneForwardMode.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.onThePhoneForwardMode.SettingUnderlyingValuesAreCaseSensitive = true;
            this.onThePhoneForwardMode.TraceSettingValues = true;
            this.onThePhoneForwardMode.UnderlyingValues = null;
            // dndForwardMode
            resources.ApplyResources(this.dndForwardMode, "dndForwardMode");
            this.dndForwardMode.DefaultValue = "";
            this.dndForwardMode.DisplayValues = null;
            this.dndForwardMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dndForwardMode.Name = "dndForwardMode";
            this.dndForwardMode.SettingName = "Call Fwd DND Mode";
            this.dndForwardMode.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.dndForwardMode.SettingUnderlyingValuesAreCaseSensitive = true;
            this.dndForwardMode.TraceSettingValues = true;
            this.dndForwardMode.UnderlyingValues = null;
            // forwardMode
            resources.ApplyResources(this.forwardMode, "forwardMode");
            this.forwardMode.DefaultValue = "";
            this.forwardMode.DisplayValues = null;
            this.forwardMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.forwardMode.Name = "forwardMode";
            this.forwardMode.SettingName = "Call Fwd All Mode";
            this.forwardMode.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.forwardMode.SettingUnderlyingValuesAreCaseSensitive = true;
            this.forwardMode.TraceSettingValues = true;
            this.forwardMode.UnderlyingValues = null;
            // noAnswerForward
            this.noAnswerForward.DefaultValue = false;
            resources.ApplyResources(this.noAnswerForward, "noAnswerForward");
            this.noAnswerForward.Name = "noAnswerForward";
            this.noAnswerForward.SettingIndex = -1;
            this.noAnswerForward.SettingName = "Call Fwd Ring No Ans";
            this.noAnswerForward.SettingStringSourceControl = null;
            this.noAnswerForward.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.noAnswerForward.StringSourceCheckedSettingValue = "";
            this.noAnswerForward.StringSourceUncheckedSettingValue = "";
            this.noAnswerForward.TraceSettingValues = true;
            this.noAnswerForward.CheckedChanged += new System.EventHandler(this.noAnswerForward_CheckedChanged);
            // onThePhoneForward
            this.onThePhoneForward.DefaultValue = false;
            resources.ApplyResources(this.onThePhoneForward, "onThePhoneForward");
            this.onThePhoneForward.Name = "onThePhoneForward";
            this.onThePhoneForward.SettingIndex = -1;
            this.onThePhoneForward.SettingName = "Call Fwd Busy";
            this.onThePhoneForward.SettingStringSourceControl = null;
            this.onThePhoneForward.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.onThePhoneForward.StringSourceCheckedSettingValue = "";
            this.onThePhoneForward.StringSourceUncheckedSettingValue = "";
            this.onThePhoneForward.TraceSettingValues = true;
            this.onThePhoneForward.CheckedChanged += new System.EventHandler(this.onThePhoneForward_CheckedChanged);
            // dndForward
            this.dndForward.DefaultValue = false;
            resources.ApplyResources(this.dndForward, "dndForward");
            this.dndForward.Name = "dndForward";
            this.dndForward.SettingIndex = -1;
            this.dndForward.SettingName = "Call Fwd DND";
            this.dndForward.SettingStringSourceControl = null;
            this.dndForward.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.dndForward.StringSourceCheckedSettingValue = "";
            this.dndForward.StringSourceUncheckedSettingValue = "";
            this.dndForward.TraceSettingValues = true;
            this.dndForward.CheckedChanged += new System.EventHandler(this.dndForward_CheckedChanged);
            // forward
            this.forward.DefaultValue = false;
            resources.ApplyResources(this.forward, "forward");
            this.forward.Name = "forward";
            this.forward.SettingIndex = -1;
            this.forward.SettingName = "Call Fwd All";
            this.forward.SettingStringSourceControl = null;
            this.forward.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.forward.StringSourceCheckedSettingValue = "";
            this.forward.StringSourceUncheckedSettingValue = "";
            this.forward.TraceSettingValues = true;
            this.forward.CheckedChanged += new System.EventHandler(this.forward_CheckedChanged);
            // coverageNumberFrame
            resources.ApplyResources(this.coverageNumberFrame, "coverageNumberFrame");
            this.coverageNumberFrame.Controls.Add(this.callForwardVoiceMail);
            this.coverageNumberFrame.Controls.Add(this.callForwardVoiceMailLabel);
            this.coverageNumberFrame.Controls.Add(this.sendCallsToLabel);
            this.coverageNumberFrame.Controls.Add(this.sendCallsTo);
            this.coverageNumberFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.coverageNumberFrame.Name = "coverageNumberFrame";
            this.coverageNumberFrame.TabStop = false;
            // callForwardVoiceMail
            resources.ApplyResources(this.callForwardVoiceMail, "callForwardVoiceMail");
            this.callForwardVoiceMail.DefaultValue = "";
            this.callForwardVoiceMail.DisplayValues = null;
            this.callForwardVoiceMail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.callForwardVoiceMail.Name = "callForwardVoiceMail";
            this.callForwardVoiceMail.SettingName = "Call Fwd Voice Mail";
            this.callForwardVoiceMail.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.callForwardVoiceMail.SettingUnderlyingValuesAreCaseSensitive = false;
            this.callForwardVoiceMail.TraceSettingValues = true;
            this.callForwardVoiceMail.UnderlyingValues = null;
            this.callForwardVoiceMail.SelectedIndexChanged += new System.EventHandler(this.callForwardVoiceMail_SelectedIndexChanged);
            // callForwardVoiceMailLabel
            this.callForwardVoiceMailLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.callForwardVoiceMailLabel, "callForwardVoiceMailLabel");
            this.callForwardVoiceMailLabel.Name = "callForwardVoiceMailLabel";
            // sendCallsToLabel
            this.sendCallsToLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.sendCallsToLabel, "sendCallsToLabel");
            this.sendCallsToLabel.Name = "sendCallsToLabel";
            // sendCallsTo
            resources.ApplyResources(this.sendCallsTo, "sendCallsTo");
            this.sendCallsTo.DefaultValue = "";
            this.sendCallsTo.ForceIsModifiedToFalseWhenDisabled = false;
            this.sendCallsTo.Name = "sendCallsTo";
            this.sendCallsTo.SettingIsPhoneNumber = true;
            this.sendCallsTo.SettingName = "Call Fwd Phone Number";
            this.sendCallsTo.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.sendCallsTo.TraceSettingValues = true;
            this.sendCallsTo.TextChanged += new System.EventHandler(this.sendCallsTo_TextChanged);
            // I3PageCallCoverage
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Call Fwd Allow Change";
            this.Controls.Add(this.coverageNumberFrame);
            this.Controls.Add(this.coverageOptionsFrame);
            this.Controls.Add(this.description);
            this.Name = "I3PageCallCoverage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PageCallCoverage_Load);
            this.coverageOptionsFrame.ResumeLayout(false);
            this.coverageNumberFrame.ResumeLayout(false);
            this.coverageNumberFrame.PerformLayout();
            this.ResumeLayout(false);

        }
		
        private void I3PageCallCoverage_Load(object sender, System.EventArgs e) {
        }

        private void coverageOptionsFrame_Enter(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// Index 0 is always the own mailbox, and the typed number is added as index 1 only when
        /// its trimmed text is non-empty. For example, "   " yields one choice, while "1234" yields
        /// two, with "1234" as both display and stored value. The untrimmed text is what gets
        /// stored.
        /// </summary>
        private void UpdateCallForwardVoiceMail() {
            
            int numOptions = 1;

            if (sendCallsTo.Text.Trim().Length > 0) {
                numOptions = 2;
            }

            string[] sDisplayChoices = new string[numOptions];
            string[] sUnderlyingChoices = new string[numOptions];

            sDisplayChoices[0] = m_vmChoice.DisplayValueString;
            sUnderlyingChoices[0] = m_vmChoice.UnderlyingValueString;
            
            if (numOptions == 2) {
                sDisplayChoices[1] = sendCallsTo.Text;
                sUnderlyingChoices[1] = sendCallsTo.Text;
            }

            this.callForwardVoiceMail.UpdateDisplayAndUnderlyingValueChoices(sDisplayChoices, sUnderlyingChoices);
			
        }
        
        /// <summary>
        /// Keeps the selection across the rebuild. If index 1 was selected and the text is cleared,
        /// only one item remains, so the selection falls back to 0. An index of -1 means nothing
        /// was selected, and it is left alone.
        /// </summary>
        private void sendCallsTo_TextChanged(object sender, System.EventArgs e) {
            
            int oldIndex = callForwardVoiceMail.SelectedIndex;
            
            UpdateCallForwardVoiceMail();

            if (oldIndex >= callForwardVoiceMail.Items.Count) {
                oldIndex = 0;
            }

            if (oldIndex != -1) {
                callForwardVoiceMail.SelectedIndex = oldIndex;
            }

        }
		
        /// <summary>
        /// A checked forward-all box disables the other three boxes and their modes without
        /// unchecking them. The number and voicemail controls are enabled while any box is checked,
        /// disabled ones included, and UpdateForState then lets the text box react to its new
        /// state.
        /// </summary>
        private void UpdateButtons() {
            dndForward.Enabled = !forward.Checked;
            dndForwardMode.Enabled = dndForward.Enabled;
			
            onThePhoneForward.Enabled = !forward.Checked;
            onThePhoneForwardMode.Enabled = onThePhoneForward.Enabled;
			
            noAnswerForward.Enabled = !forward.Checked;
            noAnswerForwardMode.Enabled = noAnswerForward.Enabled;

            // Handle the call forward phone number thing.
            bool bEnabled = forward.Checked || dndForward.Checked || onThePhoneForward.Checked || noAnswerForward.Checked;
            sendCallsTo.Enabled = bEnabled;
            sendCallsToLabel.Enabled = bEnabled;
            callForwardVoiceMail.Enabled = bEnabled;
            callForwardVoiceMailLabel.Enabled = bEnabled;
            sendCallsTo.UpdateForState();
        }

        private void forward_CheckedChanged(object sender, System.EventArgs e) {
            UpdateButtons();
        }

        private void dndForward_CheckedChanged(object sender, System.EventArgs e) {
            UpdateButtons();
        }

        private void onThePhoneForward_CheckedChanged(object sender, System.EventArgs e) {
            UpdateButtons();
        }

        private void noAnswerForward_CheckedChanged(object sender, System.EventArgs e) {
            UpdateButtons();
        }

        /// <summary>
        /// ForwardNumberIsValid depends on whether index 1 is selected, so the text box re-checks
        /// its state whenever the choice changes.
        /// </summary>
        private void callForwardVoiceMail_SelectedIndexChanged(object sender, EventArgs e) {
            this.sendCallsTo.UpdateForState();
        }

        /// <summary>
        /// Repairs run only after the base page has loaded every value. If no voicemail target
        /// matched the loaded value, the own mailbox at index 0 is selected.
        /// </summary>
        public override void InitialValuesLoaded(bool LoadValue) {

            base.InitialValuesLoaded(LoadValue);

            this.CorrectModeBug(forward, forwardMode);
            this.CorrectModeBug(dndForward, dndForwardMode);
            this.CorrectModeBug(onThePhoneForward, onThePhoneForwardMode);
            this.CorrectModeBug(noAnswerForward, noAnswerForwardMode);

            if (this.callForwardVoiceMail.SelectedIndex == -1 && this.callForwardVoiceMail.Items.Count > 0) {
                TraceTopics.UserSettings.error("Nothing was selected for where to send caller on call coverage form.  Setting to My Voicemail Box.");
                this.callForwardVoiceMail.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Handles a check box whose raw loaded value is a string array with a first entry other
        /// than yes or no, compared in lower case. That entry is treated as a mode: the box is
        /// unchecked and the combo entry with the same lowercased underlying value is selected. For
        /// example, "External" becomes "external", the box is cleared and the combo moves to index
        /// 1. With no match, the combo is left unchanged. This reads the UnderlyingValues that the
        /// constructor sets.
        /// </summary>
        private void CorrectModeBug(I3SettingCheckBox CheckBox, I3SettingComboBox ComboBox) {

            object loadValue = CheckBox.InitialValueLoadedByControl;
            
            if (loadValue is string[]) {

                string[] valueList = (string[]) loadValue;

                if (valueList.Length > 0) {

                    string setting = valueList[0];
                    if ((setting != null) && (setting.Length > 0)) {
                        setting = setting.ToLower();
                        if ((setting != "yes") && (setting != "no") && (setting != "")) {
                            TraceTopics.UserSettings.error("The {} setting held the value of '{}' which is not valid.  Correcting.", CheckBox.SettingName, setting);
                            CheckBox.Checked = false;
                            for (int i = 0; i < ComboBox.UnderlyingValues.Length; i++) {
                                if ((ComboBox.UnderlyingValues[i] != null) && (ComboBox.UnderlyingValues[i].ToLower() == setting)) {
                                    ComboBox.SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                    }

                }
 
            }
        }
    }
    /// <summary>
    /// Alert settings page with an on/off check box, a duration slider stored in the directory, and
    /// a transparency slider stored through a local data manager.
    /// </summary>
    internal class I3PageDesktopAlerts : AWinFormUserSettingControlPage {
        private PELMEDEX.ThinClient.Config.I3SettingCheckBox displayDesktopAlerts;
        private System.Windows.Forms.Label timeDisplayStatic;
        private System.Windows.Forms.Label longStatic;
        private System.Windows.Forms.Label label1;
        private PELMEDEX.ThinClient.Config.I3SettingTrackBar desktopAlertDisplayTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private PELMEDEX.ThinClient.Config.I3SettingTrackBar desktopAlertDisplayTransparency;
        private System.Windows.Forms.Label typeDisplayStatic;
        private System.Windows.Forms.GroupBox durationFrame;
        private System.Windows.Forms.GroupBox transparencyFrame;
        private System.ComponentModel.Container components;

        public I3PageDesktopAlerts() {

            this.InitializeComponent();

            // Only when the connection is not VermillionOrHigher does the duration frame follow
            // the check box; otherwise it stays enabled.
            if(!PELMEDEX.ThinClient.Desktop.ConnManager.VermillionOrHigher) {
                this.durationFrame.Enabled = this.displayDesktopAlerts.Checked;
            }
            // Transparency uses SettingType Callback, so its value goes through this
            // LocalSettingIntManager, seeded with the default of 5 that the designer set.
            this.desktopAlertDisplayTransparency.SetDataManager(new PELMEDEX.ThinClient.Config.DataManager.LocalSettingIntManager(this.desktopAlertDisplayTransparency.DefaultValue));
            // These two hooks convert between the slider position and the stored value in opposite
            // directions, so a value survives a load and save round trip.
            this.desktopAlertDisplayTime.Int32ValueLoadedHook(new Int32ValueLoaded(this.LifetimeLoaded));
            this.desktopAlertDisplayTime.Int32ValueAboutToSaveHook(new Int32ValueAboutToSave(this.LifetimeAboutToSave));


        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// A stored -1 is shown as the slider's maximum position, which is 121.
        /// </summary>
        public void LifetimeLoaded(ref int DisplayTime) {
            if (DisplayTime == -1) {
                DisplayTime = this.desktopAlertDisplayTime.Maximum;
            } 
        }

        /// <summary>
        /// Saving at the maximum stores -1, so 121 becomes -1 while 30 stays 30.
        /// </summary>
        public void LifetimeAboutToSave(ref int DisplayTime) {
            if (DisplayTime == this.desktopAlertDisplayTime.Maximum) {
                DisplayTime = -1;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageDesktopAlerts));
            this.displayDesktopAlerts = new I3SettingCheckBox();
            this.durationFrame = new System.Windows.Forms.GroupBox();
            this.timeDisplayStatic = new Label();
            this.longStatic = new Label();
            this.label1 = new Label();
            this.desktopAlertDisplayTime = new I3SettingTrackBar();
            this.transparencyFrame = new System.Windows.Forms.GroupBox();
            this.typeDisplayStatic = new Label();
            this.desktopAlertDisplayTransparency = new I3SettingTrackBar();
            this.label2 = new Label();
            this.label3 = new Label();
            this.durationFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.desktopAlertDisplayTime)).BeginInit();
            this.transparencyFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.desktopAlertDisplayTransparency)).BeginInit();
            this.SuspendLayout();
            // displayDesktopAlerts
            this.displayDesktopAlerts.DefaultValue = true;
            resources.ApplyResources(this.displayDesktopAlerts, "displayDesktopAlerts");
            this.displayDesktopAlerts.Name = "displayDesktopAlerts";
            this.displayDesktopAlerts.SettingIndex = -1;
            this.displayDesktopAlerts.SettingName = "Desktop Alerts Display";
            this.displayDesktopAlerts.SettingStringSourceControl = null;
            this.displayDesktopAlerts.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.displayDesktopAlerts.StringSourceCheckedSettingValue = "";
            this.displayDesktopAlerts.StringSourceUncheckedSettingValue = "";
            this.displayDesktopAlerts.TraceSettingValues = true;
            this.displayDesktopAlerts.CheckedChanged += new System.EventHandler(this.displayDesktopAlerts_CheckedChanged);
            // durationFrame
            resources.ApplyResources(this.durationFrame, "durationFrame");
            this.durationFrame.Controls.Add(this.timeDisplayStatic);
            this.durationFrame.Controls.Add(this.longStatic);
            this.durationFrame.Controls.Add(this.label1);
            this.durationFrame.Controls.Add(this.desktopAlertDisplayTime);
            this.durationFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.durationFrame.Name = "durationFrame";
            this.durationFrame.TabStop = false;
            // timeDisplayStatic
            resources.ApplyResources(this.timeDisplayStatic, "timeDisplayStatic");
            this.timeDisplayStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.timeDisplayStatic.Name = "timeDisplayStatic";
            // longStatic
            resources.ApplyResources(this.longStatic, "longStatic");
            this.longStatic.Name = "longStatic";
            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // desktopAlertDisplayTime
            resources.ApplyResources(this.desktopAlertDisplayTime, "desktopAlertDisplayTime");
            this.desktopAlertDisplayTime.DefaultValue = 30;
            this.desktopAlertDisplayTime.Maximum = 121;
            this.desktopAlertDisplayTime.Name = "desktopAlertDisplayTime";
            this.desktopAlertDisplayTime.SettingName = "Desktop Alerts Duration";
            this.desktopAlertDisplayTime.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.desktopAlertDisplayTime.TickFrequency = 11;
            this.desktopAlertDisplayTime.TraceSettingValues = true;
            this.desktopAlertDisplayTime.Scroll += new System.EventHandler(this.desktopAlertDisplayTime_Scroll_1);
            // transparencyFrame
            resources.ApplyResources(this.transparencyFrame, "transparencyFrame");
            this.transparencyFrame.Controls.Add(this.typeDisplayStatic);
            this.transparencyFrame.Controls.Add(this.desktopAlertDisplayTransparency);
            this.transparencyFrame.Controls.Add(this.label2);
            this.transparencyFrame.Controls.Add(this.label3);
            this.transparencyFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.transparencyFrame.Name = "transparencyFrame";
            this.transparencyFrame.TabStop = false;
            // typeDisplayStatic
            resources.ApplyResources(this.typeDisplayStatic, "typeDisplayStatic");
            this.typeDisplayStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.typeDisplayStatic.Name = "typeDisplayStatic";
            // desktopAlertDisplayTransparency
            resources.ApplyResources(this.desktopAlertDisplayTransparency, "desktopAlertDisplayTransparency");
            this.desktopAlertDisplayTransparency.DefaultValue = 5;
            this.desktopAlertDisplayTransparency.Maximum = 80;
            this.desktopAlertDisplayTransparency.Name = "desktopAlertDisplayTransparency";
            this.desktopAlertDisplayTransparency.SettingName = "Desktop Alert Display Transparency";
            this.desktopAlertDisplayTransparency.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.Callback;
            this.desktopAlertDisplayTransparency.TickFrequency = 10;
            this.desktopAlertDisplayTransparency.TraceSettingValues = true;
            this.desktopAlertDisplayTransparency.Scroll += new System.EventHandler(this.desktopAlertDisplayTransparency_Scroll);
            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // label3
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // I3PageDesktopAlerts
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Desktop Alerts Allow Change";
            this.Controls.Add(this.transparencyFrame);
            this.Controls.Add(this.durationFrame);
            this.Controls.Add(this.displayDesktopAlerts);
            this.Name = "I3PageDesktopAlerts";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PageDesktopAlerts_Load);
            this.durationFrame.ResumeLayout(false);
            this.durationFrame.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.desktopAlertDisplayTime)).EndInit();
            this.transparencyFrame.ResumeLayout(false);
            this.transparencyFrame.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.desktopAlertDisplayTransparency)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void label1_Click(object sender, System.EventArgs e) {

        }

        /// <summary>
        /// The labels are filled from the loaded slider values, because the scroll handlers only
        /// fire on user movement.
        /// </summary>
        private void I3PageDesktopAlerts_Load(object sender, System.EventArgs e) {
            this.UpdateDisplayTime();
            this.UpdateDisplayTransparency();
        }

        private void timeDisplayStatic_Click(object sender, System.EventArgs e) {

        }

        private void label1_Click_1(object sender, System.EventArgs e) {

        }

        private void UpdateDisplayTransparency() {
            // Shows the slider value, which runs from the track bar minimum to 80, through the
            // PERCENT_TRANSPARENT format string.
            this.typeDisplayStatic.Text = string.Format(Localization.LoadString("PERCENT_TRANSPARENT"),(this.desktopAlertDisplayTransparency.Value));
        }

        /// <summary>
        /// The maximum shows the lifetime text, a value of 1 gets the singular wording, and any
        /// other value such as 30 goes into the SECONDS_AFTER_ALERTING format.
        /// </summary>
        private void UpdateDisplayTime() {
            if (this.desktopAlertDisplayTime.Value == this.desktopAlertDisplayTime.Maximum) {
                this.timeDisplayStatic.Text = Localization.LoadString("INTERACTION_LIFETIME");
            } else if (this.desktopAlertDisplayTime.Value == 1) {
                this.timeDisplayStatic.Text = Localization.LoadString("ONE_SECOND_AFTER_ALERTING");
            } else {
                this.timeDisplayStatic.Text = string.Format(Localization.LoadString("SECONDS_AFTER_ALERTING"),(this.desktopAlertDisplayTime.Value));
            }

        }

        private void desktopAlertDisplayTime_Scroll_1(object sender, System.EventArgs e) {
            this.UpdateDisplayTime();
        }

        private void desktopAlertDisplayTransparency_Scroll(object sender, System.EventArgs e) {
            this.UpdateDisplayTransparency();
        }

        /// <summary>
        /// The transparency frame always follows the check box, while the duration frame does so
        /// only under the same connection condition as in the constructor.
        /// </summary>
        private void displayDesktopAlerts_CheckedChanged(object sender, System.EventArgs e) {
            if(!PELMEDEX.ThinClient.Desktop.ConnManager.VermillionOrHigher) {
                this.durationFrame.Enabled = this.displayDesktopAlerts.Checked;
            }
            this.transparencyFrame.Enabled = this.displayDesktopAlerts.Checked;
        }
    }
}

namespace PELMEDEX.ThinClient.Config {
    /// <summary>
    /// IDataManager that keeps an integer under the setting's name in LocalSettings. The value read
    /// by LoadValue is kept for InitialLoadedValue.
    /// </summary>
    internal class CDesktopAlertTime : IDataManager {

        private object m_initialValue;

        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue) {
            DefaultValue = 20;
            return true;
        }

        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue) {

            // Falls back to 20 when nothing is stored, matching the default from Initialize; the
            // result is cast to int for the control.
            this.m_initialValue = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(SettingInfo.SettingName, 20);
            CurrentValue = (int) this.m_initialValue;

            return true;
        }

        /// <summary>
        /// Only a boxed int passes, and the error text is written only when the caller supplies a
        /// non-null string.
        /// </summary>
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString) {

            if (CurrentValue is int) {
                return true;
            }

            if (ErrorString != null) {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_AN_INTEGER");
            }
            return false;
        }

        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue) {
           
            // The value is cast to int and written straight to LocalSettings, and the method
            // reports success.
            PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(SettingInfo.SettingName,(int) CurrentValue);
            return true;
        }

        public object InitialLoadedValue {
            get {
                return this.m_initialValue;
            }

        }

    }


}
