/*
 * Binds a TrackBar to one integer setting, using the same buffer, data manager and hook cycle as
 * the other setting controls. Only user movement reaches the buffer, through OnScroll. Values set
 * in code during load or revert have their buffer updates made explicitly. The slider's range
 * shapes the defaults. The default getter falls back to Minimum, Initialize sets it to Maximum,
 * and loading replaces an out-of-range default with Minimum. ValueIsValid rejects a buffered value
 * outside the range.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{
    // hooks for validating, loading and saving integer settings
    public delegate bool Int32ValueIsValid(int Value, ref String ErrorReason);
    /// <summary>
    /// The hook gets the converted integer by reference, so it can change it before it enters the
    /// buffer and the slider.
    /// </summary>
    public delegate void Int32ValueLoaded(ref int Value);
    /// <summary>
    /// The hook gets a local copy by reference just before saving, so the stored value can differ
    /// from the buffer.
    /// </summary>
    public delegate void Int32ValueAboutToSave(ref int Value);


	/// <summary>
	/// Track bar implementing the setting-control callback interface, with its state in
	/// m_dataBuffer and storage access through m_dataManager.
	/// </summary>
	public class I3SettingTrackBar : TrackBar, IUserSettingControlCallback
	{	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Keeps the default, current and original Int32 values. The field is never reassigned.
        /// </summary>
        private DataBuffer.Int32SettingData m_dataBuffer = new DataBuffer.Int32SettingData();
        private IDataManager m_dataManager;
        private ControlSettingType m_settingType = ControlSettingType.DSAttribute;
        /// <summary>
        /// True only inside LoadInitialValue.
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
        public bool TraceSettingValues
        {
            get { return m_dataBuffer.TraceSettingValues; }
            set { m_dataBuffer.SetTraceSettingValues(value); }
        }

        /// <summary>
        /// One delegate per hook kind. A later setter call replaces the hook, and null disables it.
        /// </summary>
        Int32ValueLoaded m_int32ValueLoadHook = null;
        public void Int32ValueIsValidHook(Int32ValueIsValid Int32ValueIsValidFunc)
        {
            m_int32ValueValidHook = Int32ValueIsValidFunc;
        }
        public void Int32ValueLoadedHook(Int32ValueLoaded Int32ValueLoadFunc)
        {
            m_int32ValueLoadHook = Int32ValueLoadFunc;
        }
        Int32ValueAboutToSave m_int32ValueAboutToSaveHook = null;
        public void Int32ValueAboutToSaveHook(Int32ValueAboutToSave Int32ValueAboutToSaveFunc)
        {
            m_int32ValueAboutToSaveHook = Int32ValueAboutToSaveFunc;
        }


		private void UpdateDataManager()
		{
			// Skipped in the designer. The manager depends on both SettingType and DefaultValue.
			if (false == this.DesignMode)
			{
				// Using the public property due to vb <-> C# enum wierdness
				SettingControlStaticHelpers.FixDataManager(this.SettingType, this.DefaultValue, ref m_dataManager);
			}
		}

		public I3SettingTrackBar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            UpdateDataManager();
		}

        public void UpdateForState()
        {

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

        /// <summary>
        /// Scroll is raised for mouse or keyboard movement, so Value assignments made in code never
        /// pass through here.
        /// </summary>
        protected override void OnScroll(EventArgs e)
        {
            base.OnScroll(e);

            // During loading the buffer is filled directly. Afterwards listeners hear about a move
            // only when the buffer accepts the new value.
            if (false == m_bLoading)
            {
                if (m_dataBuffer.SetCurrentInt32Value(this.Value))
                {
                    FireEvents();
                }
            }
        }

        public int DefaultValue
        {
            get
            {
                // Minimum is the seed, and it is returned unchanged if the buffer writes nothing
                // into it.
                int defaultInt = MinimumAsInt32;

                m_dataBuffer.GetDefaultInt32Value(ref defaultInt);

                return defaultInt;
            }
            set
            {
                m_dataBuffer.SetDefaultInt32Value(value);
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
                // StringSource is rejected with NotSupportedException before any state changes.
                if (TmpSettingType == ControlSettingType.StringSource)
                {
					throw new NotSupportedException("This control type does not support StringSource");
				}

				// Only a real change of type rebuilds the manager.
				if (value != m_settingType)
				{
					m_settingType = value;
					UpdateDataManager();
				}
			}
		}

        // Need this function because marshaling functions don't like returning Int64 values.
		private int MinimumAsInt32
		{
			get
			{
				return this.Minimum;
			}
		}
        private int MaximumAsInt32
		{
			get
			{
				return this.Maximum;
			}
		}


        public bool Initialize()
        {
            // Always sets the default to the current Maximum and reports success. For example, a
            // 0..10 slider gets a default of 10.
            m_dataBuffer.SetDefaultInt32Value(MaximumAsInt32);

            return true;
        }

        public bool IsModified(ref String ModifiedString)
        {
            // document processor says if it should be saved
            if (m_dataBuffer.ShouldDisplayAsModified(this.Value))
            {
                // When the caller passes null, only the flag is returned and no message is loaded.
                if (null != ModifiedString)
                {
                    ModifiedString = Localization.LoadString("TRACKBAR_SETTING_CHANGED");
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
            // Set before any Value assignment below and cleared just before returning.
            m_bLoading = true;
            bool bLoad = false;

            if (null != m_dataManager)
            {
                Object valueRead = null;
                bLoad = m_dataManager.LoadValue(m_dataBuffer, out valueRead);

                if (true == bLoad)
                {
                    int trackBarValue = 0;

                    try
                    {
                        // Convert.ToInt32 throws on non-numeric text or on values beyond Int32,
                        // such as 3000000000. A null value converts to 0. Failures are traced and
                        // the default branch is taken.
                        trackBarValue = Convert.ToInt32(valueRead);

                    }
                    catch (Exception e)
                    {
                        TraceTopics.UserSettings.exception(e, "Unable to convert value of '{}' to an Int32 in the track bar control.  Setting Name='{}'", valueRead, m_dataBuffer.SettingName);

                        bLoad = false;
                    }

                    if (true == bLoad)
                    {
						if (null != m_int32ValueLoadHook)
						{
							// The hook may change the value before it becomes both current and
							// original in the buffer.
							m_int32ValueLoadHook(ref trackBarValue);
						}
						
						m_dataBuffer.SetCurrentInt32Value(trackBarValue);
                        m_dataBuffer.SaveCurrentToOriginal();

                        try
                        {
                            // TrackBar throws ArgumentOutOfRangeException outside
                            // Minimum..Maximum. For example, a stored 25 on a 0..10 slider lands
                            // here, the slider falls back to the default, and the buffer keeps 25.
                            this.Value = trackBarValue;
                        }
                        catch (System.Exception)
                        {
                            bLoad = false;
                        }
                    }
                }

                if (false == bLoad)
                {
                    // Fallback after any failed step. The default is read from the buffer with
                    // Minimum as the seed.
                    int defaultInt = MinimumAsInt32;

                    m_dataBuffer.GetDefaultInt32Value(ref defaultInt);

                    // If the default value is out of range then use the minimum
                    if (defaultInt < this.MinimumAsInt32 || defaultInt > this.MaximumAsInt32)
                    {
                        // Example: on a 0..10 slider a default of 15, or of -3, becomes 0.
                        defaultInt = MinimumAsInt32;
                    }

                    // Needs no try block, because after the clamp the value is always within
                    // range.
                    this.Value = defaultInt;
                }
            }
            else
            {
                // Without a manager the slider is left alone and false is returned.
                bLoad = false;
            }

            m_bLoading = false;

            return bLoad;

        }




        public bool RevertToOriginal()
        {
            // Setting Value here does not raise Scroll, so the reverted buffer is not touched
            // again and no ControlValueChanged is raised.
            if (m_dataBuffer.RevertToOriginal())
            {
                // Maximum seeds the local copy that the buffer overwrites with its current value.
                int currentValue = this.MaximumAsInt32;

                m_dataBuffer.GetCurrentInt32Value(ref currentValue);

                this.Value = currentValue;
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
                    // Maximum seeds the value that GetCurrentInt32Value replaces. Without a
                    // current value nothing is saved and false is returned.
                    int currentValue = this.MaximumAsInt32;

                    bSave = m_dataBuffer.GetCurrentInt32Value(ref currentValue);

                    if (true == bSave)
                    {
						if (null != m_int32ValueAboutToSaveHook)
						{
							// Only the local copy sent to the manager is rewritten. The buffer
							// keeps its value.
							m_int32ValueAboutToSaveHook(ref currentValue);
						}
						
						bSave = m_dataManager.SaveCurrentValue(m_dataBuffer, currentValue);

                        if (true == bSave)
                        {
                            // The saved value becomes the new original before listeners are
                            // notified.
                            m_dataBuffer.SaveCurrentToOriginal();

                            FireEvents();
                        }
                    }
                }
            }
            else
            {
                // No manager means nothing to write, which counts as success.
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
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			//
			// I3SettingTrackBar
			//
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();			
            this.ResumeLayout(false);
		}
		#endregion

        public bool SetDataManager(Object DataManager)
        {
            // Objects that are not IDataManager are refused, and the current manager stays.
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

        Int32ValueIsValid m_int32ValueValidHook = null;
        /// <summary>
        /// Checks run in order: the slider range, then the manager, then the hook. The first
        /// failure returns false.
        /// </summary>
        public bool ValueIsValid(ref String ErrorReason)
        {
            int currentValue = 0;

            if (m_dataBuffer.GetCurrentInt32Value(ref currentValue))
            {
                // The buffer can hold a value the slider cannot show, for example one that failed
                // to load into Value.
                if (currentValue >= this.MinimumAsInt32 && currentValue <= this.MaximumAsInt32)
                {
                    if (null != m_dataManager)
                    {
                        if (!m_dataManager.ValidateValue(m_dataBuffer, currentValue, ref ErrorReason))
                        {
                            return false;
                        }
                    }
					
					if (null != m_int32ValueValidHook)
					{
						if (!m_int32ValueValidHook(currentValue, ref ErrorReason))
						{
							return false;
						}
					}
                }
                else
                {
                    if (null != ErrorReason)
                    {
                        // Example: range 0..10, buffer 25, slider showing 0 gives the not-in-range
                        // message with the values 25, 0, 10 and 0.
                        if (this.Value != currentValue)
                        {
                            ErrorReason = String.Format(Localization.LoadString("ERROR_CURRENT_INT_VALUE_NOT_IN_RANGE"), currentValue, this.MinimumAsInt32, this.MaximumAsInt32, this.Value);
                        }
                        else
                        {
                            ErrorReason = String.Format(Localization.LoadString("ERROR_INTEGER_VALUE_NOT_IN_CONTROL_RANGE"), currentValue, this.MinimumAsInt32, this.MaximumAsInt32);
                        }
                    }

                    return false;
                }
            }
            else
            {
                // A missing current value fails with the generic load message, if the caller
                // passed a non-null reason.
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
