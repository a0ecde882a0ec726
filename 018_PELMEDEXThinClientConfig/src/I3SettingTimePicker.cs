/*
 * Binds a DateTimePicker to one date/time setting, using the same load, edit, validate, revert and
 * save cycle as the text box. A data manager loads into a per-control buffer, and user changes are
 * copied from Value into that buffer. SaveCurrentValue hands the buffer's value back to the
 * manager. Optional hooks can rewrite the value after loading and before saving, and can add extra
 * validation. Unlike the text box, ControlValueChanged is raised at once, without a timer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Config
{
    // hook used to check that a date/time value is valid
    public delegate bool DateTimeValueIsValid(DateTime Value, ref String ErrorReason);
    // hook used to adjust a date/time value after it is loaded
    public delegate void DateTimeValueLoaded(ref DateTime Value);
    // hook used to adjust a date/time value before it is saved
    public delegate void DateTimeValueAboutToSave(ref DateTime Value);


	/// <summary>
	/// Date/time picker implementing the setting-control callback interface. Setting state lives in
	/// m_dataBuffer, and storage access goes through m_dataManager.
	/// </summary>
	public class I3SettingTimePicker : DateTimePicker, IUserSettingControlCallback
	{	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Keeps the default, current and original DateTime values. The field is never reassigned.
        /// </summary>
        private DataBuffer.DateTimeSettingData m_dataBuffer = new DataBuffer.DateTimeSettingData();
        /// <summary>
        /// Null until SetDataManager, or the ref argument in UpdateDataManager, supplies one. Every
        /// use below checks it for null first.
        /// </summary>
        private IDataManager m_dataManager;
        private ControlSettingType m_settingType = ControlSettingType.DSAttribute;
        /// <summary>
        /// True only inside LoadInitialValue, so Value changes made while loading are not copied
        /// into the buffer as edits.
        /// </summary>
        private bool m_bLoading;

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
        
        /// <summary>
        /// Each hook field holds one delegate. Setting another replaces it, and null disables it.
        /// </summary>
        DateTimeValueLoaded m_dateTimeValueLoadHook = null;
        public void DateTimeValueIsValidHook(DateTimeValueIsValid DateTimeValueIsValidFunc)
        {
            m_dateTimeValueValidHook = DateTimeValueIsValidFunc;
        }
        public void DateTimeValueLoadedHook(DateTimeValueLoaded DateTimeValueLoadFunc)
        {
            m_dateTimeValueLoadHook = DateTimeValueLoadFunc;
        }
        DateTimeValueAboutToSave m_dateTimeValueAboutToSaveHook = null;
        public void DateTimeValueAboutToSaveHook(DateTimeValueAboutToSave DateTimeValueAboutToSaveFunc)
        {
            m_dateTimeValueAboutToSaveHook = DateTimeValueAboutToSaveFunc;
        }


        public bool TraceSettingValues
        {
            get { return m_dataBuffer.TraceSettingValues; }
            set { m_dataBuffer.SetTraceSettingValues(value); }
        }
		
		private void UpdateDataManager()
		{
			// Skipped in the designer. Otherwise the manager is rebuilt from the current type and
			// default.
			if (false == this.DesignMode)
			{
				// Using the public property due to vb <-> C# enum wierdness
				SettingControlStaticHelpers.FixDataManager(this.SettingType, this.DefaultValue, ref m_dataManager);
			}
		}

		public I3SettingTimePicker()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            UpdateDataManager();
		}

        public void UpdateForState()
        {
            // Notifies listeners immediately, because this control has no delay timer.
            FireEvents();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Reads Value rather than Text, since the buffer stores a DateTime. Listeners are
            // notified only when the buffer accepts the change.
            if (false == m_bLoading)
            {
                if (m_dataBuffer.SetCurrentDateTimeValue(this.Value))
                {
                    FireEvents();
                }
            }
        }

        public DateTime DefaultValue
        {
            get
            {
                // new DateTime() equals DateTime.MinValue and serves as the seed passed by
                // reference.
                DateTime defaultDateTime = new DateTime();

                m_dataBuffer.GetDefaultDateTimeValue(ref defaultDateTime);

                return defaultDateTime;
            }
            set
            {
                m_dataBuffer.SetDefaultDateTimeValue(value);
                // The default also feeds FixDataManager, so the manager is refreshed here.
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
                // StringSource is rejected with NotSupportedException before anything changes.
                if (TmpSettingType == ControlSettingType.StringSource)
                {
                    throw new NotSupportedException("This control type does not support StringSource");
                }

                // Re-assigning the same type leaves the manager as it is.
                if (value != m_settingType)
                {
                    m_settingType = value;
                    UpdateDataManager();
                }
            }
        }

        public bool Initialize()
        {
            DateTime defaultDateTime = new DateTime();

            // Rewrites the buffer's own default into it, or returns false without changes when no
            // default is reported.
            if (m_dataBuffer.GetDefaultDateTimeValue(ref defaultDateTime))
            {
                m_dataBuffer.SetDefaultDateTimeValue(defaultDateTime);

                return true;
            }

            return false;
        }

        public bool IsModified(ref String ModifiedString)
        {
            // document processor says if it should be saved
            if (m_dataBuffer.ShouldDisplayAsModified(this.Value))
            {
                // A null argument skips loading the localized message, and only the flag is
                // returned.
                if (null != ModifiedString)
                {
                    ModifiedString = Localization.LoadString("TIME_PICKER_TIME_CHANGED");
                }
                return true;
            }
            else
            {
                return false;
            }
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

        // Different from SetDataManager because it configures the manager to work with this control.
        public bool LoadInitialValue()
        {
            // Set before any Value assignment below and cleared just before returning.
            m_bLoading = true;
            bool bLoad = false;
			
            if (null != m_dataManager)
            {
                Object valueRead = null;
                bLoad = m_dataManager.LoadValue(m_dataBuffer, out valueRead);

                if (true == bLoad)
                {
                    // The initial DateTime.Now is never used, because the conversion either
                    // overwrites it or sets bLoad to false.
                    DateTime dateTimeRead = System.DateTime.Now;

                    try
                    {
                        // Convert.ToDateTime throws for input it cannot read as a date, such as
                        // arbitrary text. The failure is traced and the default is used instead.
                        dateTimeRead = Convert.ToDateTime(valueRead);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.UserSettings.exception(e, "Unable to convert value of '{}' to DateTime in the datetime picker control.  Setting Name='{}'", valueRead, m_dataBuffer.SettingName);

                        bLoad = false;
                    }

                    if (true == bLoad)
                    {
						if (null != m_dateTimeValueLoadHook)
						{
							// The hook adjusts the value before it becomes both current and
							// original in the buffer.
							m_dateTimeValueLoadHook(ref dateTimeRead);
						}

                        m_dataBuffer.SetCurrentDateTimeValue(dateTimeRead);
                        // The loaded value becomes the original, so IsModified and
                        // RevertToOriginal compare against it.
                        m_dataBuffer.SaveCurrentToOriginal();

                        try
                        {
                            // DateTimePicker throws ArgumentOutOfRangeException outside
                            // MinDate..MaxDate. That case moves to the default branch, although
                            // the buffer already holds the loaded value.
                            this.Value = dateTimeRead;
                        }
                        catch (System.Exception)
                        {
                            bLoad = false;
                        }
                    }
                }

                if (false == bLoad)
                {
                    DateTime defaultDateTime = DefaultValue;

                    m_dataBuffer.GetDefaultDateTimeValue(ref defaultDateTime);

                    // The default can be out of range too. That exception is swallowed and the
                    // picker keeps whatever it showed before.
                    try
                    {
                        this.Value = defaultDateTime;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // Without a manager the picker is left unchanged and the load reports failure.
                bLoad = false;
            }

			m_bLoading = false;

			return bLoad;
        }

        public bool RevertToOriginal()
        {
            // Value is reset only when the buffer reports a revert, and true is returned in all
            // cases. The assignment goes through OnTextChanged like a user change.
            if (m_dataBuffer.RevertToOriginal())
            {
                DateTime currentDateTime = this.DefaultValue;

                m_dataBuffer.GetCurrentDateTimeValue(ref currentDateTime);

                this.Value = currentDateTime;
            }

            return true;
        }

        public bool SaveCurrentValue()
        {
            bool bSave = false;

            if (null != m_dataManager)
            {
                if (m_dataBuffer.IsCurrentValueSet())
                {
                    // DefaultValue seeds the local copy that the buffer overwrites when it holds a
                    // current value.
                    DateTime currentValue = DefaultValue;

                    bSave = m_dataBuffer.GetCurrentDateTimeValue(ref currentValue);

                    if (true == bSave)
                    {
						if (null != m_dateTimeValueAboutToSaveHook)
						{
							// The hook rewrites only the local copy sent to the manager, not the
							// buffer.
							m_dateTimeValueAboutToSaveHook(ref currentValue);
						}
						
						bSave = m_dataManager.SaveCurrentValue(m_dataBuffer, currentValue);

                        if (true == bSave)
                        {
                            // A successful save makes the saved value the new original and then
                            // notifies listeners.
                            m_dataBuffer.SaveCurrentToOriginal();

                            FireEvents();
                        }
                    }
                }
            }
            else
            {
                // With no manager there is nothing to write, and this counts as success.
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
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // I3SettingTimePicker
            // 
            this.ResumeLayout(false);
		}
		#endregion

        public bool SetDataManager(Object DataManager)
        {
            // Objects that are not IDataManager are refused, keeping the existing manager.
            if (DataManager is IDataManager)
            {
                m_dataManager = (IDataManager)DataManager;
                return true;
            }

            return false;
        }

        protected void FireEvents()
        {
            // Raised synchronously on the calling thread. Nothing is raised in the designer.
            if (false == this.DesignMode)
            {
                if (null != this.ControlValueChangedEvent)
                {
                    this.ControlValueChangedEvent(this, System.EventArgs.Empty);
                }
            }
        }

        private DateTimeValueIsValid m_dateTimeValueValidHook = null;		
		/// <summary>
		/// The manager check runs first, then the hook. No range check is made here, because the
		/// picker limits its own Value.
		/// </summary>
		public bool ValueIsValid(ref String ErrorReason)
        {
            DateTime currentValue = new DateTime();

            if (m_dataBuffer.GetCurrentDateTimeValue(ref currentValue))
            {
                if (null != m_dataManager)
                {
                    if (!m_dataManager.ValidateValue(m_dataBuffer, currentValue, ref ErrorReason))
                    {
                        return false;
                    }
				}
				
				if (null != m_dateTimeValueValidHook)
				{
					if (!m_dateTimeValueValidHook(currentValue, ref ErrorReason))
					{
						return false;
					}
				}
            }
            else
            {
                // A missing current value fails validation with the generic load message, if the
                // caller passed a non-null reason.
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
