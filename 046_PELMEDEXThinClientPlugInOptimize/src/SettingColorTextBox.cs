using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class SettingColorTextBox
    /// 
    /// Overlaods the base TextBox to work with the IUserSettingsControl and 
    /// the IUserSettingsControlCallback interface
    /// </summary>
    public class SettingColorTextBox : TextBox, IUserSettingControlCallback
    {
		/// <summary>
		/// an interface to the persistence class for this control.
		/// </summary>
		private IDataManager m_dataManager = null;

		/// <summary>
		/// indicates that we're to initialize the value and we
		/// don't need events
		/// </summary>
		bool m_loading = false;

        ///<summary>
        /// this is necessary to make the designer work.
        /// The parent must contain it.
        ///</summary> 
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set up our object for use
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        
        
        /// <summary>
        /// a helper class to handle the storage of the color control
        /// settings data.
        /// </summary>
        private ColorSettingData m_dataBuffer = new ColorSettingData();

        /// <summary>
        /// we have a internal variable to return the correct setting type
        /// when request by others.
        /// This currently can only be Callback.
        /// </summary>
        private ControlSettingType m_settingType = ControlSettingType.Callback;

        /// <summary>
        /// method SettingColorTextBox
        /// contructor with default value
        /// </summary>
        /// <param name="defaultValue"></param>
        public SettingColorTextBox(System.Drawing.Color defaultValue)
        {
            // InitializeComponent runs first. The default then goes into the buffer, which
            // Initialize needs before it can report success.
            InitializeComponent();
            m_dataBuffer.SetDefaultColorValue(defaultValue);
        }

        /// <summary>
        /// method SettingColorTextBox
        /// default constructor
        /// </summary>
        public SettingColorTextBox()
        {
            // No default is stored here. Initialize returns false until DefaultValue is set to a
            // Color.
            InitializeComponent();
        }

        /// <summary>
        /// method SettingColorTextBox
        /// constructor
        /// 
        /// @MethodInvokedByDesigner
        /// </summary>
        /// <param name="container"></param>
        public SettingColorTextBox(System.ComponentModel.IContainer container)
        {
            // Adding to the designer container means this control is disposed along with that
            // container.
            container.Add(this);
            InitializeComponent();
        } 




        /// <summary>
        /// method Dispose
        /// 
        /// Cleanup
        /// </summary>
        /// <param name="disposing"></param>
		/// <exclude/>
        protected override void Dispose(bool disposing)
        {

            // Only the private container is released here. The data manager belongs to whoever
            // passed it in and is not disposed.
            if (disposing)
            {
                if (components != null)
                {                
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// method Initialize
        /// 
        /// Called when the user setting data is attempted to be initialized
        /// allows any prerequisite operations to be performed before
        /// done.
        /// </summary>
        /// <returns>
        /// true if successful.
        /// </returns>
		/// <exclude />
        public bool Initialize()
        {

            // we want to validate out values.
            // and make sure things look ok before returning success.

            // let's make sure we have a default value
            System.Drawing.Color defaultValue = new System.Drawing.Color();
            // The load can fall back on the default, so a setting without a Color default is
            // reported as unusable.
            if (m_dataBuffer.GetDefaultColorValue(ref defaultValue))
            {
                return true;
            }

            // else something's wrong. We won't be able to load this setting.
            return false;
        }




		/// <summary>
		/// method LoadInitialValue
		/// 
		/// Called to tell the control to load in its defaults for this setting -
		/// it should load in the current value from a backup storage
		/// method if the key exists and if not 
		/// the value assigned via SetDefaultValue
		/// </summary>
		/// <returns>
		/// true if successful
		/// </returns>
		/// <exclude />
        public bool LoadInitialValue()
        {
            // don't allow site controls to be active yet.
            m_loading = true;

            // let's attempt our load using the IDataManager interface method
            bool bSucessfulLoad = false;
            // Check to be sure we have an IDataManager 
            if (null != m_dataManager)
            {
                // 1) we attempt to read in the stored value.
                object currentValue = null;
                // m_loading is already set, so any BackColor change made during the load does not
                // write to the buffer or raise ControlValueChanged.
                bSucessfulLoad = m_dataManager.LoadValue(m_dataBuffer, out currentValue);
                if (bSucessfulLoad)
                {
                    // Accepts only a boxed Color. Any other type returned by a manager is treated
                    // as a failed load and falls back on the default.
                    if (!(currentValue is Color))
                    {
                        bSucessfulLoad = false; // we can't use it.
                    }

                    if (bSucessfulLoad)
                    {
                        // Current is set before it is copied to original, so IsModified reports no
                        // change straight after a load.
                        Color currentColor = (System.Drawing.Color)currentValue;
                        // 2) set in current value as backup.
                        m_dataBuffer.SetCurrentColorValue(currentColor);
                        // 3) save off this value as the original
                        m_dataBuffer.SaveCurrentToOriginal();
                        // 4) Load it in the proper display format
                        try
                        {
                            // TextBox rejects colors that are not opaque. For example, a stored
                            // "Transparent" throws here. By this point current and original in the
                            // buffer already hold that color, while the display falls back on the
                            // default.
                            BackColor = currentColor;
                        }
                        catch (Exception)
                        {
                            bSucessfulLoad = false;
                        }
                    }
                }

                // Covers a failed read, a non-Color value and a rejected BackColor alike. The
                // display shows the default, but the method still returns false.
                if (false == bSucessfulLoad)
                {
                    // we weren't able to do our load, we 
                    // will assign the default value.
                    Color defaultValue = new Color();
                    // Runs while m_loading is still true, so the buffer's current value is not
                    // changed to the default.
                    m_dataBuffer.GetDefaultColorValue(ref defaultValue);
                    // we assume that our defaults are always valid.
                    this.BackColor = defaultValue;
                }
            }
            else
            {
                // we don't have a data manager. We can't load this setting.
                bSucessfulLoad = false;
            }

            // Must be cleared before returning. While it stays set, user color changes are never
            // recorded or announced.
            m_loading = false;
            return bSucessfulLoad;
        }

        /// <summary>
        /// method UpdateForState
        /// updates the UI for any changes
        /// </summary>
        public void UpdateForState()
        {
            // we only need to fire events here.
            this.FireEvents();
        }

        #region ---------------  API CLASS METHODS AND PROPERTIES -------

        /// <summary>
        /// method OnBackColorChanged
        /// 
        /// overriden so that we can fire off events to our layers above us.
        /// </summary>
        /// <param name="e"></param>
		/// <exclude />
        protected override void OnBackColorChanged(EventArgs e)
        {

            // this will fire off any of our paint methods.
            base.OnBackColorChanged(e);


            // The problem with this is that whenever we change certain aspects... all sorts
            // of events fire off that are only important when we actually change state.
            if (false == m_loading)
            {
                // Events fire only when the buffer accepts the new value.
                if (m_dataBuffer.SetCurrentColorValue(this.BackColor))
                {
                    // updates all the users of this control
                    this.FireEvents();
                }
            }

        }


        /// <summary>
		/// method FireEvents
		/// 
		/// allows notification that the value has changed
		/// </summary>
        protected void FireEvents()
        {
            // go ahead and return if being disposed
            if (!this.IsDisposed && !this.Disposing)
            {
	            // used to mask threading issues - Windows terminal services
	            // can cause the controls to be created in an alternate thread.
	            if (this.InvokeRequired)
	            {
		            // Re-posts this method to the control's UI thread. Disposal is checked again
		            // when the posted call runs, and this call returns before handlers execute.
		            this.BeginInvoke(new MethodInvoker(this.FireEvents));
	            }
	            else
	            {
		            // fire off our value changed delegate
		            if (!(null == ControlValueChanged))
		            {
                        // The sender is always this control, with empty event args.
                        ControlValueChanged(this, System.EventArgs.Empty);
		            }
	            }
            }
        }

        /// <summary>
        /// property DefaultValue
        /// 
        /// default value for the setting as a color
        /// </summary>
        public System.Drawing.Color DefaultValue
        {
            // If no Color default is stored, this returns Color.Empty.
            get
            {
                System.Drawing.Color defaultValue = new System.Drawing.Color();
                m_dataBuffer.GetDefaultColorValue(ref defaultValue);
                return defaultValue;

            }
            // Changes only the fallback value. It does not touch the displayed color or the
            // current value.
            set
            {
                // the reason we are using a set rather than only allowing it at constructor
                // time is so that this can be done through the designer props.
                m_dataBuffer.SetDefaultColorValue(value);
            }
        }

        /// <summary>
        /// property SettingName
        /// name for the setting
        /// </summary>
        public string SettingName
        {
            get
            {
                return m_dataBuffer.SettingName;
            }
            set
            {
                // the reason we are using a set rather than only allowing it at constructor
                // time is so that this can be done through the designer props.
                m_dataBuffer.SettingName = value;
            }
        }



        /// <summary>
		/// property SettingType
		/// 
		/// gets and sets the type for this control
		/// </summary>
        public ControlSettingType SettingType
        {
            get
            {
                return m_settingType;
            }
            set
            {
                // will support Callback type only right now.
                if (value != ControlSettingType.Callback)
                {
                    // A rejected type leaves m_settingType unchanged at Callback.
                    TraceTopics.InteractionOptimizer.warning("SettingColorTextBox.SettingType: tried to set control type to {}", value);
                    throw new NotSupportedException("This control type currently only supports Callback");
                }

                m_settingType = value;
            }
        }



        /// <summary>
        /// method SaveCurrentValue
        /// 
        /// stores the current value for the setting
        /// through the data manager
        /// </summary>
        /// <returns></returns>
		/// <exclude />
        public bool SaveCurrentValue()
        {
            // Returns false without saving when there is no data manager, no current value, or the
            // current value is not a Color.
            bool bRetVal = false;
            if (null != m_dataManager)
            {
                // first ensure there's actually a current value in the buffer.
                if (m_dataBuffer.IsCurrentValueSet())
                {
                    Color currentColor = new Color();
                    if (m_dataBuffer.GetCurrentColorValue(ref currentColor))
                    {
                        // The buffer is passed as the ISettingInfo, so its SettingName decides the
                        // profile key.
                        bRetVal = m_dataManager.SaveCurrentValue(m_dataBuffer, currentColor);
                        if (bRetVal)
                        {
                            // then we need to save the value as the new original
                            m_dataBuffer.SaveCurrentToOriginal();
                            // Fires even though the color did not change, so listeners can see
                            // that IsModified is now false.
                            FireEvents();

                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// method ValueIsValid
        /// 
        /// checks the current value to see if it's valid for this setting
        /// </summary>
        /// <param name="errorReason"></param>
        /// <returns>
        /// true if it's valid
        /// </returns>
		/// <exclude />
        public bool ValueIsValid(ref string errorReason)
        {
            // we want to validate our value since some lethal values
            // could occur.
            Color checkedValue = new Color();

            // we also use the IDataManager interface method to validate the value
            // since it's the most behavior derived and flexable.
            if (m_dataBuffer.GetCurrentColorValue(ref checkedValue) && null != m_dataManager)
            {
                // Validation happens only when both a current Color and a data manager exist.
                // Otherwise the value counts as valid.
                if (!m_dataManager.ValidateValue(m_dataBuffer, checkedValue, ref errorReason))
                {
                    return false;
                }
            }
            // errorReason is written only by the manager, and only on failure.
            return true;
        }

        /// <summary>
		/// method IsModified
        /// 
        /// checks the current value to see if it's changed since loading in or last saving
        /// 
        /// </summary>
        /// <param name="modifiedString"></param>
        /// <returns>
        /// true if it has changed - or modifiedstring is as well.
        /// </returns>
		/// <exclude />
        public bool IsModified(ref string modifiedString)
        {
            
            Color currentValue = new Color();
            Color originalValue = new Color();
            // Any missing value counts as not modified, and modifiedString is then left untouched.
            if (m_dataBuffer.DataType != null && 
                m_dataBuffer.GetCurrentColorValue(ref currentValue) &&
                m_dataBuffer.GetOriginalColorValue(ref originalValue))
            {
                // Color equality compares names as well as ARGB, so Color.Red and
                // Color.FromArgb(255, 0, 0) count as a change.
                if (currentValue != originalValue)
                {
                    modifiedString = SettingsPageStrings.ColorValue_Changed;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// method RevertToOriginal
        /// 
        /// called to revert from the current value to the 
        /// original value - the setting will go back to what
        /// it was prior to the last save.
        /// </summary>
        /// <returns>
        /// true if successful.
        /// </returns>
        public bool RevertToOriginal()
        {
            if (m_dataBuffer.RevertToOriginal())
            {
                Color currentValue = new Color();
                // Setting BackColor here runs OnBackColorChanged with m_loading false, so the
                // buffer is written again and ControlValueChanged fires.
                if (m_dataBuffer.GetCurrentColorValue(ref currentValue))
                {
                    // we set our display back to no color changed.
                    this.BackColor = currentValue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// method SetDataManager
        /// 
        /// called to allow the hooking up of the object
        /// which will enable persistence access.
        /// 
        /// </summary>
        /// <param name="DataManager">
        /// an object that implements the IDataManager interface.
        /// </param>
        /// <returns>
        /// true if successful.
        /// </returns>
        public bool SetDataManager(System.Object DataManager)
        {
            // this is the interface we want to stuff the object into.
            if (DataManager is IDataManager)
            {
                // Anything that does not implement IDataManager, null included, is rejected and
                // the previous manager is kept.
                m_dataManager = (IDataManager)DataManager;
                return true;
            }
            return false;
        }

        /// <summary>
        /// method ControlValueChanged
        /// 
        /// event that fires when the control's value changes
        /// </summary>
        public event System.EventHandler ControlValueChanged;




        /// <summary>
        /// property InitialValueLoadedByControl
        /// 
        /// returns the initial value loaded
        /// by the data manager, or null if there is none.
        /// @Property
        /// </summary>
        public object InitialValueLoadedByControl
        {
            get
            {
                // Null means no data manager is attached. It does not mean nothing was loaded.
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
        #endregion

    }    
}
