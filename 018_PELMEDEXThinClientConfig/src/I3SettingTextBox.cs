/*
 * Binds a Windows Forms text box to one string setting. A data manager loads the stored value into
 * a per-control buffer and into Text, user edits flow back into the buffer, and SaveCurrentValue
 * hands the buffer's value back to the manager. Optional hooks can rewrite the value after loading
 * and before saving, and can add their own validation. Change notifications are debounced through
 * a WinForms timer. When the setting is marked as a phone number, leaving the control starts an
 * asynchronous number query whose result replaces the text. LoadInitialValue needs a data manager,
 * from SetDataManager or built from SettingType and DefaultValue; without one it only returns
 * false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Diagnostics;

using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.People;
namespace PELMEDEX.ThinClient.Config
{
    // hooks for validating, loading and saving string settings
    public delegate bool StringValueIsValid(String Value, ref String ErrorReason);
    /// <summary>
    /// The hook gets the loaded string by reference, so it can replace it before it reaches the
    /// buffer and the Text property.
    /// </summary>
    public delegate void StringValueLoaded(ref String Value);
    /// <summary>
    /// The hook gets a local copy by reference just before it goes to the data manager, so it
    /// changes what is stored but not the buffer or the text.
    /// </summary>
    public delegate void StringValueAboutToSave(ref String Value);


	/// <summary>
	/// Text box that implements the setting-control callback interface. Its knowledge of the
	/// setting lives in m_dataBuffer, while m_dataManager does the reading, validating and writing.
	/// </summary>
	public class I3SettingTextBox : TextBox, IUserSettingControlCallback
	{	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Holds the default, current and original values for this setting. The field is never
        /// reassigned, so the control always works on the same buffer.
        /// </summary>
        private DataBuffer.StringSettingData m_dataBuffer = new DataBuffer.StringSettingData();
        /// <summary>
        /// Null until SetDataManager, or the ref argument in UpdateDataManager, supplies one. Load,
        /// save and validation skip the manager while it is null.
        /// </summary>
        private IDataManager m_dataManager;
        private ControlSettingType m_settingType = ControlSettingType.DSAttribute;
        /// <summary>
        /// True only inside LoadInitialValue, so OnTextChanged does not treat Text assignments made
        /// while loading as edits.
        /// </summary>
        private bool m_bLoading;
        private bool m_bIsPhoneNumber;
        /// <summary>
        /// False while a phone number query is outstanding or after one failed, and ValueIsValid
        /// rejects the value in that state. It starts true.
        /// </summary>
        private bool m_bNumberValidated = true;
        /// <summary>
        /// The last number text accepted by validation. ValidateTextAsPhoneNumber compares Text
        /// against it to avoid repeating a query.
        /// </summary>
        private String m_validatedPhoneNumber = "";
        /// <summary>
        /// Created on the first FireEvents call and then reused. Each call restarts it, so only the
        /// last change in a burst raises ControlValueChanged.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Backing delegate for ControlValueChanged. Only RealFireEvents invokes it.
        /// </summary>
        private EventHandler ControlValueChangedEvent;

        public event EventHandler ControlValueChanged
        {
            add
            {
                this.ControlValueChangedEvent += value;
            }

            remove
            {
                this.ControlValueChangedEvent -= value;
            }
        }

        private StringValueLoaded    m_stringValueLoadHook = null;
        /// <summary>
        /// Only one hook of each kind is kept. A later call replaces the earlier one, and null
        /// turns the hook off.
        /// </summary>
        public void SetStringValueIsValidHook(StringValueIsValid SetStringValueIsValidHookFunc)
        {
            m_stringValueValidHook = SetStringValueIsValidHookFunc;
        }
        public void SetStringValueLoadedHook(StringValueLoaded StringValueLoadFunc)
        {
            m_stringValueLoadHook = StringValueLoadFunc;
        }
        private StringValueAboutToSave m_SetStringValueAboutToSaveHook = null;
        public void SetStringValueAboutToSaveHook(StringValueAboutToSave SetStringValueAboutToSaveHookFunc)
        {
            m_SetStringValueAboutToSaveHook = SetStringValueAboutToSaveHookFunc;
        }

        /// <summary>
        /// When true, leaving the control triggers a number query, and ValueIsValid also requires
        /// that query to have succeeded.
        /// </summary>
        public bool SettingIsPhoneNumber
        {
            get { return m_bIsPhoneNumber; }
            set { m_bIsPhoneNumber = value; }
        }
        public bool TraceSettingValues
        {
            get { return m_dataBuffer.TraceSettingValues; }
            set { m_dataBuffer.SetTraceSettingValues(value); }
        }

        private void UpdateDataManager()
        {
            // FixDataManager receives the current type and default. This method therefore runs
            // again whenever either of them changes.
            if (!this.DesignMode)
            {
                // Using the public property due to vb <-> C# enum wierdness
                SettingControlStaticHelpers.FixDataManager(SettingType, DefaultValue, ref m_dataManager);
            }
        }

        public I3SettingTextBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            UpdateDataManager();
        }

        public void UpdateForState()
        {
            // Uses a 50 ms delay rather than the 450 ms used after edits, so a state refresh
            // reaches listeners almost at once.
            FireEvents(50);
        }

        public Object InitialValueLoadedByControl
        {
            get
            {
                if (null != m_dataManager)
                {
                    return m_dataManager.InitialLoadedValue;
                }
                else
                {
                    return null;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Skipped while loading, so the loaded value stays the original. Otherwise listeners
            // are notified only when SetCurrentStringValue returns true.
            if (false == m_bLoading)
            {
                if (m_dataBuffer.SetCurrentStringValue(this.Text))
                {
                    FireEvents();
                }
            }
        }

        public String DefaultValue
        {
            get
            {
                // The empty string is the seed passed by reference, and whatever the buffer writes
                // into it is returned.
                String defaultString = "";

                m_dataBuffer.GetDefaultStringValue(ref defaultString);

                return defaultString;
            }
            set
            {
                m_dataBuffer.SetDefaultStringValue(value);
                // The data manager is built from the default as well, so it is refreshed here.
                UpdateDataManager();
            }
        }
        public String SettingName
        {
            get
            {
                return m_dataBuffer.SettingName;
            }
            set
            {
                m_dataBuffer.SettingName = value;
            }
        }
        public ControlSettingType SettingType
        {
            get
            {
                return m_settingType;
            }
            set
            {
                // Somewhat wierd line to fix a vb <-> C# issue where if I check that m_settingType == ControlSettingType.StringSource it won't work
                // Unknown at this point, but this does fix it.
                ControlSettingType TmpSettingType = value;
                // StringSource is rejected with NotSupportedException before any state changes.
                if (TmpSettingType == ControlSettingType.StringSource)
                {
                    throw new NotSupportedException("This control type does not support StringSource");
                }

                // Assigning the same type again does not rebuild the data manager.
                if (value != m_settingType)
                {
                    m_settingType = value;
                    UpdateDataManager();
                }
            }
        }

        public bool Initialize()
        {
            String defaultString = "";

            // Writes the buffer's own default back into it. If the buffer reports no default,
            // nothing changes and false is returned.
            if (m_dataBuffer.GetDefaultStringValue(ref defaultString))
            {
                m_dataBuffer.SetDefaultStringValue(defaultString);

                return true;
            }

            return false;
        }


        bool _forceIsModifiedToFalseWhenDisabled = false;
        public bool ForceIsModifiedToFalseWhenDisabled
        {
            get
            {
                return _forceIsModifiedToFalseWhenDisabled;
            }
            set
            {
                _forceIsModifiedToFalseWhenDisabled = value;
            }
        }
        public bool IsModified(ref String ModifiedString)
        {
            // With the option on, a disabled control never reports a change, whatever its text.
            if (_forceIsModifiedToFalseWhenDisabled == true && Enabled == false )
            {
                return false;
            }
            // document processor says if it should be saved
            if (m_dataBuffer.ShouldDisplayAsModified(this.Text))
            {
                // A null argument means the caller only wants the flag, so no localized message is
                // loaded.
                if (null != ModifiedString)
                {
                    ModifiedString = Localization.LoadString("TEXT_BOX_VALUE_CHANGED");
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        // Different from SetDataManager because it configures the manager to work with this control.
        public bool LoadInitialValue()
        {
            // Set before any Text assignment below and cleared just before returning.
            m_bLoading = true;
            bool bLoad = false;

            if (null != m_dataManager)
            {
                Object valueRead = null;
                bLoad = m_dataManager.LoadValue(m_dataBuffer, out valueRead);

                if (true == bLoad)
                {
                    String stringRead = String.Empty;

                    try
                    {
                        // If conversion fails, the error is traced and the method moves to the
                        // default branch below.
                        stringRead = Convert.ToString(valueRead);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.UserSettings.exception(e, "Unable to convert value read in to a string in the combobox control.  Setting Name='{}'", m_dataBuffer.SettingName);

                        bLoad = false;
                    }

                    if (true == bLoad)
                    {

						if (null != m_stringValueLoadHook)
						{
							// The hook runs before the buffer is filled, so its rewritten value
							// becomes both the current and the original value.
							m_stringValueLoadHook(ref stringRead);
						}


                        m_dataBuffer.SetCurrentStringValue(stringRead);
                        // Storing the loaded value as the original gives IsModified and
                        // RevertToOriginal a baseline.
                        m_dataBuffer.SaveCurrentToOriginal();

                        try
                        {
                            this.Text = stringRead;
                        }
                        catch (System.Exception)
                        {
                            bLoad = false;
                        }
                    }
                }

                // Reached when the manager load, the conversion or the Text assignment failed. The
                // text shows the default, and OnTextChanged does not copy it into the buffer
                // because m_bLoading is still set.
                if (false == bLoad)
                {
                    String defaultString = DefaultValue;

                    m_dataBuffer.GetDefaultStringValue(ref defaultString);

                    this.Text = defaultString;
                }
            }
            else
            {
                // Without a data manager the text is left as it is and false is returned.
                bLoad = false;
            }

            m_bLoading = false;

            return bLoad;
        }

        private void ValidateTextAsPhoneNumber()
        {
            try
            {
                if (true == m_bIsPhoneNumber)
                {
                    // Nothing is done for non-empty text that was already validated. In that case
                    // the busy indicator is only cleared.
                    if (this.Text.Length == 0 || this.Text != m_validatedPhoneNumber)
                    {
                        // Cancels a pending change notification. One is raised again once
                        // validation completes.
                        if (null != m_timer)
                        {
                            m_timer.Stop();
                        }

                        if (this.Text != "")
                        {
                            // Marks the value as unvalidated until NumberValidated reports
                            // success, so ValueIsValid fails in the meantime.
                            m_bNumberValidated = false;

                            // Set busy bee
                            SettingsMain.MainWindow.SetBusyBee();

                            String[] telNums = { this.Text };
							// The number is sent as a one-element array. NumberValidated is the
							// completion callback and runs off the UI thread.
							ConnManager.Connection.BeginQueryNumberDetails(telNums, new System.AsyncCallback(this.NumberValidated), null);
                        }
                        else
                        {
                            // Clearing the field needs no query, because an empty number counts as
                            // valid.
                            m_validatedPhoneNumber = "";
                            m_bNumberValidated = true;
                            FireEvents();
                        }
                    }
                    else
                    {
                        // Clear busy bee
                        SettingsMain.MainWindow.ClearBusyBee();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is traced and swallowed, so focus loss never throws from here.
                TraceTopics.UserSettings.exception(e, "Exception caught in ValidateTextAsPhoneNumber");
            }
		}

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            // Validation runs after the base handler has raised Leave.
            ValidateTextAsPhoneNumber();
        }

        /// <summary>
        /// Runs twice per query. The first pass is on the callback thread, where InvokeRequired is
        /// true and the result is collected. The second pass runs on the UI thread through
        /// BeginInvoke, where the text is replaced and listeners are notified.
        /// </summary>
        protected void NumberValidated(IAsyncResult Result)
        {
			PhoneNumberInfo[] PhoneDetails = null;

			////////////////////////
			// Trace
			//			
			using (ScopeTrace scopeTrace = TraceTopics.UserSettings.scope("NumberValidated"))
			{
				// If the control was disposed while the query ran, the result is ignored.
				if (false == this.IsDisposed && false == this.Disposing)
				{
					if (this.InvokeRequired)
					{
						try
						{
							
							// Reset first, so if the query fails or throws, the UI pass sets the
							// text to empty.
							m_validatedPhoneNumber = "";
							TraceTopics.UserSettings.note("NumberValidated processing...");

							if (true == ConnManager.Connection.EndQueryNumberDetails(out PhoneDetails, Result))
							{
								m_bNumberValidated = true;

								// Only the display form of the first returned entry is used. An
								// empty result leaves the reset empty string.
								if (PhoneDetails.GetLength(0) > 0)
								{
									m_validatedPhoneNumber = PhoneDetails[0].DisplayNumber;
								}
								else
								{
									TraceTopics.UserSettings.warning("No phone number returned from validation although the call said it succeeded.");
								}
							}
							else
							{
								TraceTopics.UserSettings.note("EndQueryNumberDetails returned false.  Nothing to do.");
								m_bNumberValidated = false;
							}
						}
						catch (Exception e)
						{
							TraceTopics.UserSettings.exception(e, "Exception caught in NumberValidated");
						}
						finally
						{
							// Clear busy bee
							SettingsMain.MainWindow.ClearBusyBee();
						}

						TraceTopics.UserSettings.note("NumberValidated (invoke)");
						// Sits after the try/finally, so a failed or throwing query still gets the
						// UI pass.
						this.BeginInvoke(new System.AsyncCallback(this.NumberValidated), new object[] { Result });
					}
					else
					{
						try
						{
							// This assignment goes through OnTextChanged, which hands the display
							// number to the buffer. Because m_validatedPhoneNumber now equals
							// Text, a later Leave does not query again.
							this.Text = m_validatedPhoneNumber;
							FireEvents();
						}
						catch (Exception e)
						{
							TraceTopics.UserSettings.exception(e, "Exception caught in NumberValidated");
						}
						finally
						{
							// Clear busy bee
							SettingsMain.MainWindow.ClearBusyBee();
						}
					}
				}
			}
		}

        public bool RevertToOriginal()
        {
            // The text is reset only when the buffer reports a revert. The method returns true
            // either way.
            if (m_dataBuffer.RevertToOriginal())
            {
                String defaultValue = DefaultValue;


                // The buffer's current value after the revert, seeded with the default, becomes
                // the text. The assignment then passes through OnTextChanged like an ordinary
                // change.
                m_dataBuffer.GetCurrentStringValue(ref defaultValue);

                this.Text = defaultValue;
            }

            return true;
        }

        public bool SaveCurrentValue()
        {
            bool bSave = false;

            if (null != m_dataManager)
            {
                // With a manager but no current value, nothing is saved and false is returned.
                if (m_dataBuffer.IsCurrentValueSet())
                {
                    String currentValue = DefaultValue;

                    bSave = m_dataBuffer.GetCurrentStringValue(ref currentValue);

                    if (true == bSave)
                    {
						if (null != m_SetStringValueAboutToSaveHook)
						{
							m_SetStringValueAboutToSaveHook(ref currentValue);
						}
						
						bSave = m_dataManager.SaveCurrentValue(m_dataBuffer, currentValue);

                        if (true == bSave)
                        {
                            // After a successful save, the saved value becomes the new original
                            // baseline.
                            m_dataBuffer.SaveCurrentToOriginal();

                            FireEvents();
                        }
                    }
                }
            }
            else
            {
                // No manager means there is nothing to write, which counts as success.
                bSave = true;
            }

            return bSave;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // I3SettingTextBox
            // 
            this.ResumeLayout(false);
		}
		#endregion

        public bool SetDataManager(Object DataManager)
        {
            // Any object that does not implement IDataManager is refused, and the existing manager
            // is kept.
            if (DataManager is IDataManager)
            {
                m_dataManager = (IDataManager)DataManager;
                return true;
            }

            return false;
        }

        private void RealFireEvents(Object state, EventArgs e)
        {
            // A tick that arrives after disposal is ignored.
            if (false == this.IsDisposed && false == this.Disposing)
            {
                // Calls from another thread are marshalled to the UI thread before the event is
                // raised.
                if (this.InvokeRequired)
                {
                    EventHandler realFireEvents = new EventHandler(this.RealFireEvents);
                    this.BeginInvoke(realFireEvents, new object[] { state, e });
                    return;
                }

                if (null != this.ControlValueChangedEvent)
                {
                    this.ControlValueChangedEvent(this, System.EventArgs.Empty);
                }

                // Stopped after firing, so one burst of changes yields a single notification.
                if (null != m_timer)
                {
                    m_timer.Stop();
                }
            }
        }

        protected void FireEvents()
        {
            // Example: three keystrokes 100 ms apart each restart the 450 ms timer, so the event
            // fires once, 450 ms after the last keystroke.
            FireEvents(450);
        }
        
        protected void FireEvents(int MSToWait)
        {
            // In the designer no timer is created and no event is raised.
            if (false == this.DesignMode)
            {
                if (null != m_timer)
                {
                    m_timer.Stop();
                    m_timer.Interval = MSToWait;
                    m_timer.Start();
                }
                else
                {
                    m_timer = new System.Windows.Forms.Timer();

                    m_timer.Interval = MSToWait;

                    m_timer.Tick += new EventHandler(this.RealFireEvents);


                    m_timer.Start();
                }
            }
        }

        private StringValueIsValid m_stringValueValidHook = null;
        /// <summary>
        /// Checks run in order: the manager, then the hook, then the phone-number state. The first
        /// failure returns false, with its reason left in ErrorReason.
        /// </summary>
        public bool ValueIsValid(ref String ErrorReason)
        {
            String currentValue = "";

            if (m_dataBuffer.GetCurrentStringValue(ref currentValue))
            {
                if (null != m_dataManager)
                {
                    if (!m_dataManager.ValidateValue(m_dataBuffer, currentValue, ref ErrorReason))
                    {
                        return false;
                    }
                }

                if (null != m_stringValueValidHook)
                {
                    if (!m_stringValueValidHook(currentValue, ref ErrorReason))
                    {
                        return false;
                    }
                }

                // A pending or failed number query rejects the value even when every other check
                // passed.
                if (true == m_bIsPhoneNumber && false == m_bNumberValidated)
                {
                    if (null != ErrorReason)
                    {
                        ErrorReason = String.Format(Localization.LoadString("ERROR_UNABLE_TO_QUERY_PHONE_NUMBER_DETAILS"), this.Text);
                    }

                    return false;
                }
            }
            else
            {
                // The buffer holds no current value, so validation fails with a generic load
                // message.
                if (null != ErrorReason)
                {
                    ErrorReason = Localization.LoadString("ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT");
                }

                return false;
            }

            return true;
        }
	}
}
