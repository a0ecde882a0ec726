using System;
using System.Windows.Forms;
using System.Resources;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// This control implements a CLIENT SIDE user voice prompt.  ie: Out Of Office Prompts, No Answer Prompts...
    /// It should NOT be used to retrieve server prompts.
    /// </summary>
    internal class I3SettingUserPrompt : System.Windows.Forms.UserControl, PELMEDEX.ThinClient.Config.IUserSettingControlCallback
    {
        /// <summary>
        /// SettingValueChanged raised for this control.
        /// </summary>
        public event EventHandler ControlValueChanged;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button previewButton;
        private System.Windows.Forms.Button recordButton;
        /// <summary>
        /// The TypeOfPrompt that we are going to work with when the various action comands are entered
        /// </summary>
        private VoicePromptType m_promptType = default(VoicePromptType);
        private bool m_bActionPending = false;
        private bool m_bActionPerformed = false;

        /// <summary>
        /// The setting prompt that we should be working with on the Client's internal voice prompts.
        /// Setting it also updates the caption of the record button.
        /// </summary>
        public VoicePromptType SettingPrompt
        {
            get
            {
                return m_promptType;
            }
            set
            {
                m_promptType = value;
                if (!DesignMode)
                {
                    string ResourceID;
                    switch (m_promptType)
                    {
                        case VoicePromptType.eVoicePromptTypeOutOfOffice:
                            ResourceID = @"RECORD_OUT_OF_OFFICE";
                            break;
                        case VoicePromptType.eVoicePromptTypeNoAnswer:
                            ResourceID = @"RECORD_NO_ANSWER";
                            break;
                        case VoicePromptType.eVoicePromptTypeFollowMe:
                            ResourceID = @"RECORD_FOLLOW_ME";
                            break;
                        case VoicePromptType.eVoicePromptTypeName:
                            ResourceID = @"RECORD_NAME";
                            break;
                        case VoicePromptType.eVoicePromptTypeGreeting:
                            ResourceID = @"RECORD_AGENT_GREETING";
                            break;
                        case VoicePromptType.eVoicePromptTypeAvailableForward:
                            ResourceID = @"RECORD_AVAILABLE_FORWARD";
                            break;
                        case VoicePromptType.eVoicePromptTypeQuickHold:
                            ResourceID = @"RECORD_QUICK_HOLD";
                            break;
                        default:
                            ResourceID = @"RECORD_UNKNOWN";
                            break;
                    }
                    String strValue;
                    try
                    {
                        strValue = Localization.LoadString(ResourceID);
                        // If the resource for this prompt type is empty, the generic caption is
                        // tried next.
                        if (strValue.Length == 0)
                        {
                            //Didn't find a resource... indicate that we should try Unknown.
                            strValue = Localization.LoadString("RECORD_UNKNOWN");
                        }
                        if (strValue.Length > 0)
                        {
                            recordButton.Text = strValue;
                        }
                        else
                        {
                            // If both lookups are empty, the resource key itself is shown so the
                            // button is never blank.
                            recordButton.Text = ResourceID;
                        }
                    }
                    catch{}
                }//end if !DesignMode
            }
        }//end property SettingPrompt

        /// <summary>
        /// Default constructor.
        /// </summary>
        public I3SettingUserPrompt()
        {
            InitializeComponent();
        }

        public bool SetDataManager(object DataManager)
        {
            return true;
        }

        /// <summary>
        /// Function to cause an update of the visual state of the control.  Called whenever ConnStateMonitor has changed its state.
        /// Takes action to enable or disable modifications based on user's rights.
        /// </summary>
        public void UpdateForState()
        {
        }
        /// <summary>
        /// Causes the ValueChanged event to be fired with a normal time base.
        /// </summary>
        public void FireEvents()
        {
            if (ControlValueChanged != null)
            {
                ControlValueChanged(this, EventArgs.Empty);
            }
        }//end method FireEvents
        /// <summary>
        /// This control does not support SettingNames, so it is ignored.
        /// </summary>
        public string SettingName
        {
            set
            {
                // Only the empty string is accepted. The prompt is chosen through SettingPrompt
                // instead.
                if (value != "")
                {
                    throw new System.NotSupportedException("The setting name property must be left blank on this control.  Set the SettingPrompt property to be the prompt you wish to work with on this control.");
                }
            }
            get
            {
                return "";
            }
        }

        /// <summary>
        /// This control does not support initial value loading - it simply calls local code entirely to perform
        /// its initialization and returns null here..
        /// </summary>
        public object InitialValueLoadedByControl
        {
            get
            {
                return null;
            }
        }//end method InitialValueLoadedByControl

        /// <summary>
        /// This control doesn't support any type other than DSAttribute.
        /// </summary>
        public ControlSettingType SettingType
        {
            set
            {
                // Any type other than DSAttribute is rejected, and the getter always reports
                // DSAttribute.
                if (value != ControlSettingType.DSAttribute)
                {
                    throw new System.NotSupportedException("This control only supports the DSAttribute Setting Type.");
                }
            }
            get
            {
                return ControlSettingType.DSAttribute;
            }
        }

        /// <summary>
        /// This control always achieves this state and cannot fail, assuming that it exists...
        /// </summary>
        /// <returns>True when successful</returns>
        public bool Initialize()
        {
            return true;
        }//end method Initialize

        /// <summary>
        /// Determines if a value is modified.  Return true if modified, false otherwise.
        /// </summary>
        /// <param name="ModifiedString">String on return for what was modified</param>
        /// <returns>True when modified, false otherwise.</returns>
        public bool IsModified(ref string ModifiedString)
        {
            // A pending action also counts as modified, so the dialog treats a running action as a
            // change.
            if (m_bActionPerformed || m_bActionPending)
            {
                if (ModifiedString != null)
                {
                    ModifiedString = Localization.LoadString("USER_PROMPT_CHANGED");
                }
                return true;
            }
            return false;
        }//end method IsModified
        /// <summary>
        /// Returns true for this control, as the value is always loaded...
        /// </summary>
        /// <returns>True always</returns>
        public bool LoadInitialValue()
        {
            return true;
        }//end method LoadInitialValue
        /// <summary>
        /// Revert back to the original value of the control, in this case does nothing...
        /// </summary>
        /// <returns>True always</returns>
        public bool RevertToOriginal()
        {
            //It deactivates intervening actions - revert is pointless.
            return true;
        }//end method RevertToOriginal
        /// <summary>
        /// Save the current state of the control.  This control changes its state by means of the reset
        /// button.  This control will then cause the appropriate action to fire when the control is cleared,
        /// as the SaveCurrent implies that the value will be set.  If no reset has been entered, this control
        /// will not perform this action, of course.
        /// </summary>
        /// <returns>True unless the save is refused because another action is pending</returns>
        public bool SaveCurrentValue()
        {
            // SAVE is sent only after a record or reset. The result arrives later through
            // PromptResult, so this returns true before the server confirms.
            if (m_bActionPerformed)
            {
                bool bRefused = m_bActionPending;
                StartPromptAction(m_promptType, (int)VoicePromptManageActionFlags.SAVE);
                if (bRefused)
                {
                    return false;
                }
            }
            return true;
        }//end method SaveCurrentValue

        /// <summary>
        /// Clean up any resources being used.
        ///
        /// In this control, we need to record out any changes we may have made when we
        /// are killed (if we should).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // If a record or reset was performed but never saved, and nothing is in flight,
                // DONE is sent on disposal. It is sent without a callback because the control will
                // not exist to receive the result.
                if (m_bActionPerformed && !m_bActionPending && PELMEDEX.ThinClient.Desktop.ConnManager.Up)
                {
                    IVoicePrompts theInterface = (IVoicePrompts)PELMEDEX.ThinClient.Desktop.ConnManager.Connection;
                    if (theInterface != null)
                    {
                        theInterface.BeginManageVoicePrompts(m_promptType, (int)VoicePromptManageActionFlags.DONE, null, (int)VoicePromptManageActionFlags.DONE);
                    }
                }
            }
            base.Dispose(disposing);
        }//end method Dispose

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3SettingUserPrompt));
            this.resetButton = new System.Windows.Forms.Button();
            this.previewButton = new System.Windows.Forms.Button();
            this.recordButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // resetButton
            // 
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // previewButton
            // 
            resources.ApplyResources(this.previewButton, "previewButton");
            this.previewButton.Name = "previewButton";
            this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // recordButton
            // 
            resources.ApplyResources(this.recordButton, "recordButton");
            this.recordButton.Name = "recordButton";
            this.recordButton.Click += new System.EventHandler(this.recordButton_Click);
            // 
            // SettingUserPrompt
            // 
            this.Controls.Add(this.recordButton);
            this.Controls.Add(this.previewButton);
            this.Controls.Add(this.resetButton);
            this.Name = "I3SettingUserPrompt";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3SettingUserPrompt_Load);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Determines if the current value is valid...
        /// </summary>
        /// <param name="ErrorReason">Reason for the error (if the value is valid, return empty string)</param>
        /// <returns>True when valid, false otherwise</returns>
        public bool ValueIsValid(ref string ErrorReason)
        {
            // A prompt type must have been chosen. No other validation applies, and ErrorReason is
            // left untouched.
            return m_promptType != default(VoicePromptType);
        }//end method ValueIsValid

        /// <summary>
        /// Handles the start (and second invocation - the stop part) of voice prompt recording.
        /// </summary>
        private void recordButton_Click(object sender, EventArgs e)
        {
            StartPromptAction(m_promptType, (int)VoicePromptManageActionFlags.RECORD);
        }//end handler function recordButton_Click

        private void I3SettingUserPrompt_Load(object sender, EventArgs e)
        {
        }//end handler function I3SettingUserPrompt_Load

        /// <summary>
        /// Implements the "prompt actions" of this control - ie the Play, Record, Reset and the like.
        /// </summary>
        /// <param name="Prompt">Type of voice prompt on this client to manipulate</param>
        /// <param name="Action">Action to take (a VoicePromptManageActionFlags value)</param>
        private void StartPromptAction(VoicePromptType Prompt, int Action)
        {
        using (ScopeTrace scope = TraceTopics.UserSettings.scope("StartPromptAction(Prompt={}, Action={})", Prompt, Action))        {
            try
            {
                IVoicePrompts theInterface = (IVoicePrompts)PELMEDEX.ThinClient.Desktop.ConnManager.Connection;
                if (theInterface != null)
                {
                    // This checks the control's prompt type rather than the Prompt argument,
                    // although all callers pass that same field.
                    if (m_promptType != default(VoicePromptType))
                    {
                        // Only one prompt action may be outstanding. A second request while one is
                        // running is refused with a message rather than queued.
                        if (!m_bActionPending)
                        {
                            m_bActionPending = true;
                            // The action code is passed as the async state, so PromptResult can
                            // tell which action finished.
                            try
                            {
                                theInterface.BeginManageVoicePrompts(Prompt, Action, new AsyncCallback(PromptResult), Action);
                            }
                            catch
                            {
                                m_bActionPending = false;
                                throw;
                            }
                        }
                        else
                        {
                            LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_PROMPT_ACTION_PENDING"), PELMEDEX.ThinClient.Config.SettingsMain.MessageBoxTitle);
                        }
                    }
                    else
                    {
                        LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_PROMPT_ACTION_CANNOT_COMPLETE_NO_PROMPT_SELECTED"), PELMEDEX.ThinClient.Config.SettingsMain.MessageBoxTitle);
                    }
                }
                else
                {
                    LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_PROMPT_ACTION_NO_CONNECTION"), PELMEDEX.ThinClient.Config.SettingsMain.MessageBoxTitle);
                }
            }
            catch (Exception e)
            {
                // Exceptions from starting an action are only traced. No message is shown and the
                // pending flag is cleared if the action could not be started.
                TraceTopics.UserSettings.exception(e, "Exception caught in StartPromptAction", new object[0]);
            }
        }//end using scope
        }//end method StartPromptAction

        /// <summary>
        /// Method invoked when the session has completed its invoked action.
        /// </summary>
        /// <param name="Result">Async Result of the prompt action</param>
        protected void PromptResult(IAsyncResult Result)
        {
        using (ScopeTrace scope = TraceTopics.UserSettings.scope("PromptResult"))        {
            //Protect against firing the events and this thread living past the demise
            //of the control...
            if (!IsDisposed && !Disposing)
            {
                // The completion callback may arrive on a worker thread. It is re-posted to the UI
                // thread before any state or message box is touched.
                if (InvokeRequired)
                {
                    TraceTopics.UserSettings.note("PromptResult (invoke)");
                    this.BeginInvoke(new AsyncCallback(PromptResult), new object[] { Result });
                }
                else
                {
                    try
                    {
                        TraceTopics.UserSettings.note("PromptResult Processing...");
                        IVoicePrompts theInterface = (IVoicePrompts)PELMEDEX.ThinClient.Desktop.ConnManager.Connection;
                        if (theInterface != null)
                        {
                            if (theInterface.EndManageVoicePrompts(Result))
                            {
                                // Record and reset leave an unsaved change on the server side, and
                                // SAVE commits it. A successful PLAY leaves the flag as it was.
                                if ((int)Result.AsyncState == (int)VoicePromptManageActionFlags.RECORD ||
                                    (int)Result.AsyncState == (int)VoicePromptManageActionFlags.RESET)
                                {
                                    m_bActionPerformed = true;
                                }
                                else if ((int)Result.AsyncState == (int)VoicePromptManageActionFlags.SAVE)
                                {
                                    m_bActionPerformed = false;
                                }
                            }//end if successfully ran the prompt action
                            else
                            {
                                LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_PROMPT_ACTION_NO_COMPLETE"), PELMEDEX.ThinClient.Config.SettingsMain.MessageBoxTitle);
                            }
                        }//end there is a connection
                        else
                        {
                            LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_PROMPT_ACTION_NO_CONNECTION"), PELMEDEX.ThinClient.Config.SettingsMain.MessageBoxTitle);
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.UserSettings.exception(e, "Exception caught in prompt action.");
                        LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_PROMPT_EXCEPTION_CAUGHT"), PELMEDEX.ThinClient.Config.SettingsMain.MessageBoxTitle);
                    }
                    // The pending flag is cleared whatever the outcome, including failure or an
                    // exception, so the user can start another action.
                    m_bActionPending = false;
                    // The parent is notified so it re-reads IsModified after the action completes.
                    FireEvents();
                }//end else!invoke
            }//end if not disposed
        }//end using scope
        }//end method PromptResult

        /// <summary>
        /// Handler for the preview button click.  Calls for the Play option for the given prompt type.
        /// The user may click stop afterwards to stop the playing of the prompt when the prompt is playing.
        /// Only one prompt may be playing at a time...
        /// </summary>
        private void previewButton_Click(object sender, EventArgs e)
        {
            StartPromptAction(m_promptType, (int)(VoicePromptManageActionFlags.PLAY));
        }//end method previewButton_Click

        /// <summary>
        /// Handler for the reset button click.  Calls for the Reset option for the given prompt type.
        /// </summary>
        private void resetButton_Click(object sender, EventArgs e)
        {
            StartPromptAction(m_promptType, (int)(VoicePromptManageActionFlags.RESET));
        }//end method resetButton_Click
    }//end class I3SettingUserPrompt
}//end namespace PELMEDEX.ThinClient.Config
