/*
 * Builds a settings page of prompt checkboxes and voice-prompt controls, plus a panel whose button
 * sends the digit "1" to the user's connected call. The constructor shows that panel and
 * subscribes to connected-call events only when the connection is up and the station is a SIP
 * softphone; Dispose unsubscribes. Each connected-call event is marshalled to the UI thread by
 * UpdateDisplay, which enables the button and stores the interaction in _intc only when it is a
 * connected call. press1_Click checks that stored interaction again before sending the digit.
 * Prompt record, playback and reset requests start as async BeginManageVoicePrompts calls, and
 * PromptResult completes them on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config 
{
	/// <summary>
	/// Settings page for the personal voice prompts.
	/// </summary>
	internal class I3PagePersonalPrompts : PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage
	{
		#region Private Constructs
		/// <summary>
		/// Action codes handed unchanged to BeginManageVoicePrompts as its Action argument;
		/// StartRecord, StartPreview and StartReset each pass one of them through
		/// StartPromptAction.
		/// </summary>
		private const int PromptActionRecord = 1;
		private const int PromptActionPlayback = 4;
		private const int PromptActionReset = 8;

		private I3SettingCheckBox activateAgentGreeting;
		private I3SettingCheckBox activateOutOfOffice;
		private I3SettingUserPrompt outOfOfficePrompt;
		private I3SettingUserPrompt noAnswerPrompt;
		private I3SettingUserPrompt followMePrompt;
		private I3SettingUserPrompt namePrompt;
		private I3SettingUserPrompt agentGreetingPrompt;
		private I3SettingUserPrompt availableFollowMePrompt;
		private I3SettingUserPrompt quickHoldPrompt;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Label softPhoneHelp;
		/// <summary>
		/// Shown and enabled in the constructor only for a SIP softphone station; otherwise its
		/// state comes from the designer resources.
		/// </summary>
		private System.Windows.Forms.Panel softPhonePanel;
        private System.Windows.Forms.Button press1;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set only when the constructor subscribed to OnConnectedCall, so Dispose removes the
        /// handler only if it was added.
        /// </summary>
        private bool m_bConnectedCallHooked = false;
        #endregion

        #region Mutliple Thread Hack
        /// <summary>
        /// Signature UpdateDisplay needs so that it can re-post itself through BeginInvoke when
        /// called off the UI thread.
        /// </summary>
        delegate void UpdateDisplayDel(Interaction intc);
        #endregion

        #region Ctor
        public I3PagePersonalPrompts()
		{
            using (TraceTopics.UserSettings.scope("I3PagePersonalPrompts (ctor)"))
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                // DocSettings is checked for null before SIPSoftphone is read; if the connection
                // is down, no handler is hooked and the button stays unusable.
                if ((ConnManager.Up) &&  (ConnManager.DocSettings != null))
                {
                    if (ConnManager.DocSettings.SIPSoftphone)
                    {
                        TraceTopics.UserSettings.status("User is logged on with a PC Audio station." +
                            "  Enabling 1 button on configuration dialog.");
                        softPhonePanel.Enabled = true;
                        softPhonePanel.Visible = true;

                        // The handler may run on a non-UI thread, which is why UpdateDisplay
                        // marshals before it touches controls.
                        MonitoredQueuesEvents.Instance.OnConnectedCall += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnConnectedCall);
                        m_bConnectedCallHooked = true;
                    }
                }
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Cleanup runs only on explicit disposal, because it touches the shared event source
            // and managed components.
            if (disposing)
            {
                using (TraceTopics.UserSettings.scope("I3PagePersonalPrompts.Disposing"))
                {
                    try
                    {
                        // Unhooking stops the shared MonitoredQueuesEvents instance from calling
                        // back into a disposed page; a new delegate with the same target and
                        // method matches the one added.
                        if (m_bConnectedCallHooked)
                        {
                            TraceTopics.UserSettings.status("Clearing out OnConnectedCall callback handler.");
                            // Failures here are traced and swallowed so that components are still
                            // disposed and base.Dispose still runs.
                            MonitoredQueuesEvents.Instance.OnConnectedCall -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnConnectedCall);
                            m_bConnectedCallHooked = false;
                        }
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.UserSettings.exception(exc,
                            "Exception caught in I3PagePersonalPrompts dispose.");
                    }

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

	    #endregion

		/// <summary>
		/// Designer required method.  Do not alter code within.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PagePersonalPrompts));
            this.activateOutOfOffice = new I3SettingCheckBox();
            this.activateAgentGreeting = new I3SettingCheckBox();
            this.outOfOfficePrompt = new I3SettingUserPrompt();
            this.noAnswerPrompt = new I3SettingUserPrompt();
            this.followMePrompt = new I3SettingUserPrompt();
            this.namePrompt = new I3SettingUserPrompt();
            this.agentGreetingPrompt = new I3SettingUserPrompt();
            this.availableFollowMePrompt = new I3SettingUserPrompt();
            this.quickHoldPrompt = new I3SettingUserPrompt();
            this.softPhoneHelp = new System.Windows.Forms.Label();
            this.softPhonePanel = new System.Windows.Forms.Panel();
            this.press1 = new System.Windows.Forms.Button();
            this.softPhonePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // activateOutOfOffice
            // 
            resources.ApplyResources(this.activateOutOfOffice, "activateOutOfOffice");
            this.activateOutOfOffice.DefaultValue = false;
            this.activateOutOfOffice.Name = "activateOutOfOffice";
            this.activateOutOfOffice.SettingIndex = -1;
            this.activateOutOfOffice.SettingName = "Extended Absence Prompt";
            this.activateOutOfOffice.SettingStringSourceControl = null;
            this.activateOutOfOffice.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.activateOutOfOffice.StringSourceCheckedSettingValue = "";
            this.activateOutOfOffice.StringSourceUncheckedSettingValue = "";
            this.activateOutOfOffice.TraceSettingValues = true;
            // 
            // activateAgentGreeting
            // 
            resources.ApplyResources(this.activateAgentGreeting, "activateAgentGreeting");
            this.activateAgentGreeting.DefaultValue = false;
            this.activateAgentGreeting.Name = "activateAgentGreeting";
            this.activateAgentGreeting.SettingIndex = -1;
            this.activateAgentGreeting.SettingName = "ACD Agent Greeting";
            this.activateAgentGreeting.SettingStringSourceControl = null;
            this.activateAgentGreeting.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.activateAgentGreeting.StringSourceCheckedSettingValue = "";
            this.activateAgentGreeting.StringSourceUncheckedSettingValue = "";
            this.activateAgentGreeting.TraceSettingValues = true;
            // 
            // outOfOfficePrompt
            // 
            resources.ApplyResources(this.outOfOfficePrompt, "outOfOfficePrompt");
            this.outOfOfficePrompt.Name = "outOfOfficePrompt";
            this.outOfOfficePrompt.SettingName = "";
            this.outOfOfficePrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeOutOfOffice;
            this.outOfOfficePrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // noAnswerPrompt
            // 
            resources.ApplyResources(this.noAnswerPrompt, "noAnswerPrompt");
            this.noAnswerPrompt.Name = "noAnswerPrompt";
            this.noAnswerPrompt.SettingName = "";
            this.noAnswerPrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeNoAnswer;
            this.noAnswerPrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // followMePrompt
            // 
            resources.ApplyResources(this.followMePrompt, "followMePrompt");
            this.followMePrompt.Name = "followMePrompt";
            this.followMePrompt.SettingName = "";
            this.followMePrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeFollowMe;
            this.followMePrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // namePrompt
            // 
            resources.ApplyResources(this.namePrompt, "namePrompt");
            this.namePrompt.Name = "namePrompt";
            this.namePrompt.SettingName = "";
            this.namePrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeName;
            this.namePrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // agentGreetingPrompt
            // 
            resources.ApplyResources(this.agentGreetingPrompt, "agentGreetingPrompt");
            this.agentGreetingPrompt.Name = "agentGreetingPrompt";
            this.agentGreetingPrompt.SettingName = "";
            this.agentGreetingPrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeGreeting;
            this.agentGreetingPrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // availableFollowMePrompt
            // 
            resources.ApplyResources(this.availableFollowMePrompt, "availableFollowMePrompt");
            this.availableFollowMePrompt.Name = "availableFollowMePrompt";
            this.availableFollowMePrompt.SettingName = "";
            this.availableFollowMePrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeAvailableForward;
            this.availableFollowMePrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // quickHoldPrompt
            // 
            resources.ApplyResources(this.quickHoldPrompt, "quickHoldPrompt");
            this.quickHoldPrompt.Name = "quickHoldPrompt";
            this.quickHoldPrompt.SettingName = "";
            this.quickHoldPrompt.SettingPrompt = PELMEDEX.ThinClient.VoicePromptType.eVoicePromptTypeQuickHold;
            this.quickHoldPrompt.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            // 
            // softPhoneHelp
            // 
            resources.ApplyResources(this.softPhoneHelp, "softPhoneHelp");
            this.softPhoneHelp.Name = "softPhoneHelp";
            // 
            // softPhonePanel
            // 
            this.softPhonePanel.Controls.Add(this.press1);
            this.softPhonePanel.Controls.Add(this.softPhoneHelp);
            resources.ApplyResources(this.softPhonePanel, "softPhonePanel");
            this.softPhonePanel.Name = "softPhonePanel";
            // 
            // press1
            // 
            resources.ApplyResources(this.press1, "press1");
            this.press1.Name = "press1";
            this.press1.Click += new System.EventHandler(this.press1_Click);
            // 
            // I3PagePersonalPrompts
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Prompt Pane Allow Change";
            this.Controls.Add(this.softPhonePanel);
            this.Controls.Add(this.quickHoldPrompt);
            this.Controls.Add(this.availableFollowMePrompt);
            this.Controls.Add(this.agentGreetingPrompt);
            this.Controls.Add(this.namePrompt);
            this.Controls.Add(this.followMePrompt);
            this.Controls.Add(this.noAnswerPrompt);
            this.Controls.Add(this.outOfOfficePrompt);
            this.Controls.Add(this.activateAgentGreeting);
            this.Controls.Add(this.activateOutOfOffice);
            this.Name = "I3PagePersonalPrompts";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PagePersonalPrompts_Load);
            this.softPhonePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void I3PagePersonalPrompts_Load(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Out-of-office record, preview and reset handlers; each passes the out-of-office prompt
		/// type to the matching Start method.
		/// </summary>
		private void recordOutOfOffice_Click(object sender, System.EventArgs e)
		{
			StartRecord(VoicePromptType .eVoicePromptTypeOutOfOffice);
		}

		private void previewOutOfOfficeMessage_Click(object sender, System.EventArgs e)
		{
			StartPreview(VoicePromptType .eVoicePromptTypeOutOfOffice);
		}

		private void resetOutOfOffice_Click(object sender, System.EventArgs e)
		{
			StartReset(VoicePromptType .eVoicePromptTypeOutOfOffice);
		}

		
		void StartRecord(VoicePromptType PromptToRecord)
		{
			StartPromptAction(PromptToRecord, PromptActionRecord);
		}

		void StartPreview(VoicePromptType PromptToPreview)
		{
			StartPromptAction(PromptToPreview, PromptActionPlayback);
		}

		void StartReset(VoicePromptType PromptToPreview)
		{
			StartPromptAction(PromptToPreview, PromptActionReset);
		}

		/// <summary>
		/// Fire-and-forget: it only starts the server request, and PromptResult finishes it later;
		/// if the connection does not implement IVoicePrompts, nothing is sent and an error is
		/// traced.
		/// </summary>
		void StartPromptAction(VoicePromptType Prompt, int Action)
		{

            using (TraceTopics.UserSettings.scope("I3PagePersonalPrompts::StartPromptAction"))
            {
			    try
			    {
				    // Cast ConnManager.Connection as IVoicePrompts
				    IVoicePrompts voiceConn = ConnManager.Connection as IVoicePrompts;
				    if (voiceConn != null)
				    {
					    // PromptResult is the completion callback and no state object is passed,
					    // so the result carries no link back to the request.
					    voiceConn.BeginManageVoicePrompts(Prompt, Action, new AsyncCallback(PromptResult), null);
				    }
                    else
                    {
                        TraceTopics.UserSettings.error(
                            "voiceConn returned when casting ConnManager.Connection to IVoicePrompts was null.");
                    }
			    }
			    catch (Exception exc)
			    {
				    TraceTopics.UserSettings.exception(exc, "Exception caught in StartPromptAction");
                }
            }
        }

		/// <summary>
		/// Async completion for BeginManageVoicePrompts; if the page is disposed or disposing, the
		/// result is dropped without EndManageVoicePrompts being called.
		/// </summary>
		protected void PromptResult(IAsyncResult Result)
		{
            using (TraceTopics.UserSettings.scope("I3PagePersonalPrompts::PromptResult"))
            {
			    // Use BeginInvoke because this is an async call
			    if (!this.IsDisposed && !Disposing)
			    {
				    // The callback can arrive on a worker thread, so it re-posts itself with the
				    // same IAsyncResult and the UI-thread pass then does the work.
				    if (this.InvokeRequired)
				    {
                        TraceTopics.UserSettings.note("I3PagePersonalPrompts::PromptResult (invoke)");

					    // Call BeginInvoke and return on original thread
					    AsyncCallback d = new AsyncCallback(PromptResult);
					    object[] objs = { Result };
					    this.BeginInvoke(d, objs);
				    }
				    else
				    {
					    try
					    {
                            TraceTopics.UserSettings.note("I3PagePersonalPrompts::PromptResult processing...");

						    // Cast ConnManager.Connection as IVoicePrompts
						    IVoicePrompts voiceConn = ConnManager.Connection as IVoicePrompts;

						    if (voiceConn != null)
						    {
							    // Completing the async call here surfaces any error from the
							    // prompt operation, which the catch below traces.
							    voiceConn.EndManageVoicePrompts(Result);
						    }
					    }
					    catch (Exception exc)
					    {
                            TraceTopics.UserSettings.exception(exc,
                                "Exception caught in PromptResult processing.");
                        }
					}
				}
			}
		}

        /// <summary>
        /// Relies on _intc, which UpdateDisplay sets from the latest connected-call event; the call
        /// is checked again in case it ended since then.
        /// </summary>
        private void press1_Click(object sender, EventArgs e)
        {
            using (TraceTopics.UserSettings.scope("I3PagePersonalPrompts (ctor)"))
            {
                if ((ConnManager.Up))
                {
                    if (CanPlayDigitsToCall(_intc))
                    {
                        // Digits go asynchronously with no callback, so a failure to play gives
                        // the user no feedback here.
                        ConnManager.Interactions.BeginPlayDigits(_intc, "1", null, null);
                    }
                    else
                    {
                        PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(SettingsMain.MainWindow,
                            Localization.LoadString("UNABLE_TO_PLAY_1_NO_CONNECTED_CALL"),
                            SettingsMain.MessageBoxTitle);
                    }
                }
                else
                {
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(SettingsMain.MainWindow,
                        Localization.LoadString("UNABLE_TO_PLAY_1_NO_SERVER_CONNECTION"),
                        SettingsMain.MessageBoxTitle);
                }
            }
        }
       
        /// <summary>
        /// True only when the connection is up, intc is non-null, and the helper reports it as both
        /// connected and a call; any exception yields false.
        /// </summary>
        private bool CanPlayDigitsToCall(Interaction intc)
        {
            using (TraceTopics.UserSettings.scope("CanPlayDigitsToCall"))
            {
                bool bResult = false;

                try
                {
                    if (ConnManager.Up)
                    {
                        if (intc != null)
                        {
                            TraceTopics.UserSettings.status(
                                "Interaction was not null." +
                                "  Checking to see if interaction is a call and it's connected.");
                            IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
                            // Both conditions must hold; for example, a connected interaction that
                            // is not a call gives false.
                            bResult = helper.IsConnected(intc) && helper.IsCall(intc);
                        }
                        else
                        {
                            TraceTopics.UserSettings.status("Interaction is null.");
                        }
                    }
                    else
                    {
                        TraceTopics.UserSettings.status("Connection to the server is down.");
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.UserSettings.exception(exc,
                        "Exception caught trying to determine if we can play digits to the current interaction.");
                }

                TraceTopics.UserSettings.verbose("Return: {}", bResult);

                return bResult;
            }
        }

        /// <summary>
        /// Enables press1 for a connected call and keeps that interaction for press1_Click; any
        /// other interaction clears _intc and disables the button.
        /// </summary>
        private void UpdateDisplay(Interaction intc)
        {
            // Called from OnConnectedCall, which may run off the UI thread; the marshalled copy
            // repeats this check and then takes the direct path.
            if (this.InvokeRequired)
            {
                // Call BeginInvoke and return on original thread
                UpdateDisplayDel d = new UpdateDisplayDel(UpdateDisplay);
                object[] objs = { intc };
                this.BeginInvoke(d, objs);
                return;
            }

            IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
            press1.Enabled = CanPlayDigitsToCall(intc);

            if (press1.Enabled)
            {
                _intc = intc;
            }
            else
            {
                _intc = null;
            }
        }

        /// <summary>
        /// Last interaction that passed CanPlayDigitsToCall, or null; written only on the UI thread
        /// by UpdateDisplay.
        /// </summary>
        private Interaction _intc;

        private void OnConnectedCall(Interaction intc, EventArgs e)
        {
            UpdateDisplay(intc);
        }
    }
}
