using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// This is a combo box that is tied to user/attribute settings/values
    /// </summary>
    public class I3SettingComboBox : ComboBox, IUserSettingControlCallback
    {
        /// <summary>
        /// keep track of if we're loading information... easier
        /// </summary>
        private bool m_bLoading = false;

        /// <summary>
        /// Required component container
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The data manager used to load, validate and save the value
        /// </summary>
        private IDataManager m_dataManager;

        /// <summary>
        /// The buffer holding the current, original and default values
        /// </summary>
        private DataBuffer.StringSettingData m_dataBuffer = new DataBuffer.StringSettingData();

        /// <summary>
        /// this contains an array of the values of the combo box.
        /// <remarks>This could be handled a different way, but this should be the quickest and easiest.</remarks>
        /// </summary>
        string[] m_underlyingValues;

        /// <summary>
        /// this contains an array of the displayed values of the combo box.
        /// </summary>
        string[] m_displayValues;

        /// <summary>
        /// This is the event we want to fire when we change the state of the underlying data
        /// </summary>
        public event EventHandler ControlValueChanged;

        private StringValueLoaded m_stringValueLoadHook          = null;
        private StringValueAboutToSave m_SetStringValueAboutToSaveHook = null;
        private StringValueIsValid ValueValidHook = null;

        public void SetStringValueIsValidHook(StringValueIsValid SetStringValueIsValidHookFunc)
        {
            ValueValidHook = SetStringValueIsValidHookFunc;
        }

        public void SetStringValueLoadedHook(StringValueLoaded StringValueLoadFunc)
        {
            m_stringValueLoadHook = StringValueLoadFunc;
        }
        
        public void SetStringValueAboutToSaveHook(StringValueAboutToSave SetStringValueAboutToSaveHookFunc)
        {
            m_SetStringValueAboutToSaveHook = SetStringValueAboutToSaveHookFunc;
        }

        /// <summary>
        /// Default constructor, needed
        /// </summary>
        public I3SettingComboBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            UpdateDataManager();
        }

        ///<summary>
        /// You cannot refresh the I3SettingComboBox. It is not supported.
        ///</summary>
        public void UpdateForState() { }

        #region Basic Property setting IUserSettingControl

        /// <summary>
        /// Do we trace the data values in this controls DataBuffer
        /// </summary>
        public bool TraceSettingValues
        {
            get {return m_dataBuffer.TraceSettingValues;}
            set {m_dataBuffer.SetTraceSettingValues(value);}
        }
        
        /// <summary>
        /// this is called if the text in the control is changed
        /// </summary>
        /// <param name="e">the passed parameters</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // mark the buffer... becareful when loading...
            if(m_bLoading == false)
            {
                // Listeners are told only when the buffer reports that the stored value actually
                // changed.
                if(m_dataBuffer.SetCurrentStringValue(Text))
                    FireEvents();
            }
        }

        /// <summary>
        /// Set or get the default value of this control
        /// </summary>
        public string DefaultValue
        {
            get 
            { 
                string strDefault = "";
                m_dataBuffer.GetDefaultStringValue(ref strDefault);
                return strDefault;
            }
            set 
            {
                m_dataBuffer.SetDefaultStringValue(value);
                // The data manager is rebuilt because it receives the default value when it is
                // created.
                UpdateDataManager();
            }
        }

        /// <summary>
        /// Get or set the internal name of the setting (used for auditing)
        /// </summary>
        public string SettingName
        {
            get{ return m_dataBuffer.SettingName;}
            set {m_dataBuffer.SettingName = value;}
        }

        /// <summary>
        /// Fix the data manager based on system changes, usually when source type changes
        /// </summary>
        private void UpdateDataManager()
        {
            // The data manager is not built in the designer, so design-time hosting does not reach
            // the setting sources.
            if (this.DesignMode == false)
            {
                SettingControlStaticHelpers.FixDataManager(SettingType, 
                    DefaultValue, ref m_dataManager);
            }
        }

        private ControlSettingType m_settingType = ControlSettingType.DSAttribute; // default init
        public ControlSettingType SettingType
        {
            get {return m_settingType;}
            
            set 
            {
                ControlSettingType eTypeSet = value; // so it's easier to see in debug
                // StringSource is rejected before any change, so the stored type and data manager
                // stay as they were.
                if(eTypeSet == ControlSettingType.StringSource)
                {
                    throw new System.NotSupportedException("This control type does not support StringSource");                    
                }

                // The data manager is rebuilt only on a real type change, because rebuilding may
                // replace m_dataManager through the ref argument.
                if(value != m_settingType)
                {
                    m_settingType = value;
                    UpdateDataManager();
                }
            }
        }

        /// <summary>
        /// Initialize the control, the default string will be stored in the data buffer
        /// </summary>
        public bool Initialize()
        {
            string strDefault = "";
            
            // Returns false and changes nothing when the buffer has no default.
            if(m_dataBuffer.GetDefaultStringValue(ref strDefault))
            {   
                // We go through the m_dataBuffer rather than setting the text directly in case the default
                // string came from an existing value. In that case Initialize acts as something of a 'reset' - 
                // we can still access the original string but use the default (see the 'IsModified' code)
                m_dataBuffer.SetDefaultStringValue(strDefault);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is the text in this control different then the data originally read in by the control?
        /// </summary>
        /// <param name="ModifiedString">If we're modified the string is changed to a description if non-null</param>
        /// <returns>true if modified else otherwise.</returns>
        public bool IsModified(ref string ModifiedString)
        {
            // get current
            string strUnderlyingVal = null;
            bool bModified;
            if(GetCurrentUnderlyingValue(ref strUnderlyingVal))
            {
                // The selected item's underlying value is what gets compared, not the shown text,
                // so a display label that differs from the stored string does not count as a
                // change.
                bModified = m_dataBuffer.ShouldDisplayAsModifiedEx(strUnderlyingVal, !m_bUnderlyingValuesAreCaseSensitive);
            }
            else
            {
                // With no matching selection, the raw text is compared instead. This only happens
                // outside DropDownList style or when nothing is selected.
                bModified = m_dataBuffer.ShouldDisplayAsModifiedEx(Text, !m_bUnderlyingValuesAreCaseSensitive);
            }

            if(bModified && (ModifiedString != null))
            {
                ModifiedString = Localization.LoadString("COMBO_BOX_VALUE_CHANGED");
            }
            return bModified;
        }
                
        /// <summary>
        /// Load the initial value for this setting
        /// </summary>
        public bool LoadInitialValue()
        {		
            // m_bLoading must be reset on every path out of this method. An exception thrown by
            // LoadValue or the load hook would leave it set and silence later text changes.
            m_bLoading = true;

            bool bStatus = false;
            if(m_dataManager != null)
            {
                object loadedValue = null;
                bStatus = m_dataManager.LoadValue(m_dataBuffer, out loadedValue);

                if(bStatus)
                {
                    string stringValue = string.Empty;				
                    try
                    {
                        stringValue = System.Convert.ToString(loadedValue);
                    }
                    catch(System.Exception convertException)
                    {	
                        TraceTopics.UserSettings.exception(convertException, "Unable to convert value read in to a string in the combobox control.  Setting Name='{}'", m_dataBuffer.SettingName);
                        bStatus = false;
                    }
                    
                    if(bStatus)
                    {
                        if(m_stringValueLoadHook != null)
                        {
                            m_stringValueLoadHook(ref stringValue);
                        }
                        
                        // The load hook runs before the value is stored, so the buffer and the
                        // original both hold the adjusted string. Storing it as the original makes
                        // IsModified report false right after a load.
                        m_dataBuffer.SetCurrentStringValue(stringValue);					
                        m_dataBuffer.SaveCurrentToOriginal();

                        try
                        {
                            // Without underlying values the buffer still holds the loaded value,
                            // but nothing in the list is selected.
                            if(m_underlyingValues != null)
                            {
                                SelectItemForUnderlyingValue(stringValue);
                            }
                        }
                        catch(System.Exception)
                        {
                            // A failure while selecting counts as a failed load, so the default
                            // text is shown below even though the buffer already holds the loaded
                            // value.
                            bStatus = false;
                        }
                        
                    }
                    
                }

                // need to set up the default string in case we error out on loaded string
                if(bStatus == false)
                {
                    // The property value is only a starting value; the buffer overwrites it when
                    // it has a default.
                    string strDefault = DefaultValue;
                    m_dataBuffer.GetDefaultStringValue(ref strDefault);
                    // This runs with m_bLoading still true, so it changes the display but not the
                    // buffer.
                    Text = strDefault;
                }			
            }
            else
            {
                bStatus = false;
            }

            // Returns false whenever there is no data manager, even though SaveCurrentValue treats
            // the same case as success.
            m_bLoading = false;
            return bStatus;
        }

        /// <summary>
        /// Provide the data manager for this control.
        /// </summary>
        /// <param name="DataManager">the dataManager given, if not IDataManager type should fail.</param>
        /// <returns>true if setting worked, else otherwise</returns>
        public bool SetDataManager(System.Object DataManager)
        {
            if(DataManager is IDataManager)
            {
                m_dataManager = (IDataManager) DataManager;
                // Any other object leaves the existing data manager in place.
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Fire the value changed event at the right time.
        /// </summary>
        protected void FireEvents()
        {
            // No event is raised in the designer, so design-time edits do not call handlers.
            if(!DesignMode)
            {
                if(ControlValueChanged != null)
                {
                    ControlValueChanged(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Is the string provided valid as a value for this control?
        /// </summary>
        /// <param name="ErrorReason">the error string if applicable</param>
        /// <returns>true if valid else otherwise</returns>
        public bool ValueIsValid(ref string ErrorReason)
        {
            if(m_dataBuffer.IsCurrentValueSet())
            {
                string strLastSelectedEquivalent = null;
                bool bUnderSelectionStatus = GetCurrentUnderlyingValue(ref strLastSelectedEquivalent);

                // this needs to be done before the null return!
                if((DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList) &&
                    (!bUnderSelectionStatus))
                {
                    // Each error message is written only when the caller passes a non-null
                    // ErrorReason, so passing null asks for the result alone.
                    if(ErrorReason != null)
                    {
                        ErrorReason = Localization.LoadString("ERROR_COMBOBOX_VALUE_DOES_NOT_MATCH");
                    }
                    return false;
                }
                
                string strStringValue = "";
                
                if(m_dataBuffer.GetCurrentStringValue(ref strStringValue))
                {                    
                    // validate against the data manager
                    if((m_dataManager != null) && 
                        (m_dataManager.ValidateValue(m_dataBuffer, strStringValue, ref ErrorReason) == false))
                    {
                        return false;
                    }
                    
                    // custom overrides additional require data manager set to the behavior
                    if(ValueValidHook != null)
                    {
                        if (ValueValidHook(strStringValue, ref ErrorReason) == false)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if(ErrorReason != null)
                    {
                        ErrorReason = Localization.LoadString("ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT");
                    }
                    return false;
                }
            }
            else
            {
                if(ErrorReason != null)
                {
                    ErrorReason = Localization.LoadString("ERROR_NO_VALUE_SET");
                }
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// We need this to do proper handling of combo box, will update the buffer from the selected underlying value
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged (e);

            if(SelectedIndex != -1 && m_underlyingValues != null)
            {
                // An index past the end of m_underlyingValues records an empty string rather than
                // throwing. For example, with 3 display items and 2 underlying values, selecting
                // index 2 stores "". Without underlying values the buffer is left to the text
                // change handling.
                if(m_underlyingValues.GetLength(0) > SelectedIndex)
                {
                    m_dataBuffer.SetCurrentStringValue(m_underlyingValues[SelectedIndex]);
                }
                else
                {
                    m_dataBuffer.SetCurrentStringValue("");
                }
            }
            // This fires even while loading or when SelectedIndex is -1, unlike OnTextChanged,
            // which is held back by m_bLoading.
            FireEvents();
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
            // 
            // I3SettingComboBox
            // 
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Setting values this way is not supported
        /// </summary>
        /// <param name="CtrlDisplayValues">User Displayable Values</param>
        /// <param name="CtrlUnderlyingValues">Values that are stored in the attribute - configuration server value</param>
        /// <returns>always false</returns>
        public bool SetValues(string[] CtrlDisplayValues, string[] CtrlUnderlyingValues)
        {
            // This always returns false and ignores its arguments. Use
            // UpdateDisplayAndUnderlyingValueChoices or the two properties instead.
            return false;
        }

        #region Underlying Values Code (involved in of functionality)
        /// <summary>
        /// This is the value the underlying ThinClient Data Source uses, NOT the display
        /// </summary>
        public string[] UnderlyingValues 
        {
            get {return m_underlyingValues;}
            set {m_underlyingValues = value;}
        }

        /// <summary>
        /// This defaults to true; setting it false makes matching, selection and modified checks
        /// ignore case.
        /// </summary>
        private bool m_bUnderlyingValuesAreCaseSensitive = true;
        public bool SettingUnderlyingValuesAreCaseSensitive
        {
            set {m_bUnderlyingValuesAreCaseSensitive = value;}
            get {return m_bUnderlyingValuesAreCaseSensitive;}            
        }
                
        /// <summary>
        /// This is the value the display uses, not the underlying.  You must set this if you want your choices to be displayed
        /// </summary>
        public string[] DisplayValues
        {
            get {return m_displayValues;}
            set 
            {
                m_displayValues = value;
                
                // Clearing Items drops the selection. Existing entries are not kept even when the
                // new array is null.
                Items.Clear();
                
                if (m_displayValues != null)
                {
                    foreach(string strItem in m_displayValues)
                    {
                        Items.Add(strItem);
                    }
                }
            }
        }
        
        /// <summary>
        /// This function can be called to update the Display and Underlying value choices in 
        /// order to allow for choices to change. If the strings do not match in length then
        /// this function will fail
        /// </summary>
        /// <param name="DisplayChoices">The new display choices in an array</param>
        /// <param name="UnderlyingChoices">The new underlying choices in an array</param>
        /// <returns>'true' if successful, 'false' otherwise and the control is left with the existing choices.</returns>
        public bool UpdateDisplayAndUnderlyingValueChoices(  string[] DisplayChoices, string[] UnderlyingChoices)
        {
            // Exactly one null array fails. When both are null the length check below dereferences
            // null.
            if ((UnderlyingChoices == null && DisplayChoices != null) ||
                (DisplayChoices == null && UnderlyingChoices != null))
            {
                return false;
            }

            // Both arrays must be the same length so that index i maps a display string to its
            // stored value.
            if (UnderlyingChoices.GetLength(0) != DisplayChoices.GetLength(0))
            {
                return false;
            }

            // Underlying values are set before display values, because rebuilding Items can raise
            // selection events that read m_underlyingValues.
            UnderlyingValues = UnderlyingChoices;
            DisplayValues = DisplayChoices;
            
            //
            // Reselect current item by underlying matching
            // 
            string strCurrentUnderlying = "";
            // The selection is matched again against the buffered underlying value, not the old
            // index, so the current choice follows its value if the order changes. With no match,
            // the previous text stays.
            m_dataBuffer.GetCurrentStringValue(ref strCurrentUnderlying);
            SelectItemForUnderlyingValue(strCurrentUnderlying);

            return true;
        }
        
        public bool GetCurrentUnderlyingValue(ref string UnderlyingStr)
        {
            bool bGotValue = false;
            if(SelectedIndex != -1)
                bGotValue = GetUnderlyingValueForIndex(SelectedIndex, ref UnderlyingStr);
            
            // Editable styles fall back to the typed text as the stored value. A DropDownList with
            // no valid selection yields "" and false.
            if(!bGotValue && DropDownStyle != ComboBoxStyle.DropDownList)
            {
                UnderlyingStr = Text;
                bGotValue = true;
            }

            if(bGotValue == false)
            {
                UnderlyingStr = "";
            }

            return bGotValue;
        }

        /// <summary>
        /// Get the underlying value for the selected index in the control
        /// </summary>
        /// <param name="Index">The index of the underlying value to fetch</param>
        /// <param name="UnderlyingStr">Where the output string goes</param>
        /// <returns>true if valid value else otherwise and the string provided is set to "" (not null -  actually valid for some things so it is stupid to do this way).</returns>
        private bool GetUnderlyingValueForIndex(int Index, ref string UnderlyingStr)
        {
            if((Index < 0) || (m_underlyingValues == null)
                || (Index >= m_underlyingValues.GetLength(0)))
            {
                UnderlyingStr = "";
                return false;
            }

            UnderlyingStr = m_underlyingValues[Index];

            return true;            
        }

        /// <summary>
        /// I3 Retrieve a specific Value String from SettingData
        /// </summary>
        /// <returns>returns the data that was given to renator on initialization.  This is the loaded value, it will not change.</returns>
        public Object InitialValueLoadedByControl 
        {
            get 
            {
                if(m_dataManager != null)
                    return m_dataManager.InitialLoadedValue;
                else
                    return null;
            }
        }
        #endregion

        #region Select item based on underlying value (internal)
        /// <summary>
        /// Select the item designed as corresponding to the UnderlyingValue
        /// </summary>
        /// <param name="UnderlyingValue">The string TCS stores corresponding to the display stored.</param>
        private void SelectItemForUnderlyingValue(string UnderlyingValue)        
        {
            // Both m_underlyingValues and m_displayValues must be non-null here; the loop and the
            // length check do not test for null. The first case-aware match wins, so duplicate
            // underlying values always resolve to the earliest index.
            for(int i = 0; i < m_underlyingValues.GetLength(0); i++)
            { 
                if(String.Compare(m_underlyingValues[i], UnderlyingValue, !m_bUnderlyingValuesAreCaseSensitive) == 0)
                {
                    if(m_displayValues.GetLength(0) > i)
                    {
                        // Items can be shorter than m_displayValues if Items was changed outside
                        // DisplayValues; then the display text is set directly and nothing becomes
                        // selected.
                        if(i < Items.Count)
                        {
                            SelectedItem = Items[i];
                        }
                        else
                        {
                            Text = m_displayValues[i];
                        }
                        return;
                    }
                    else
                    {
                        // clear the display
                        Text = "";
                        return;                        
                    }
                }
            }
        }
        #endregion        

        /// <summary>
        /// Revert to the underlying attribute value stored during the last load.
        /// </summary>
        /// <returns>true if reverted else otherwise</returns>
        public bool RevertToOriginal()            
        {            
            // Always returns true, even when the buffer had nothing to revert. The text is updated
            // only on a real revert.
            if(m_dataBuffer.RevertToOriginal())
            {
                //get current value
                string strDisplay = DefaultValue;
                m_dataBuffer.GetCurrentStringValue(ref strDisplay);
                // This sets the text while m_bLoading is false, so OnTextChanged also writes the
                // text to the buffer and may fire ControlValueChanged.
                Text = strDisplay;
            }
            return true;            
        }

        /// <summary>
        /// Force a save operation for the value in this control
        /// </summary>
        /// <returns>true if saved, else otherwise</returns>
        public bool SaveCurrentValue()
        {
            bool bStatus = false;
            if(m_dataManager != null)
            {
                if(m_dataBuffer.IsCurrentValueSet())
                {
                    // DefaultValue is used here only as a starting value; the buffer overwrites
                    // it.
                    string strOut = DefaultValue;
                    bStatus = m_dataBuffer.GetCurrentStringValue(ref strOut);
                    if(bStatus)
                    {
                        if(m_SetStringValueAboutToSaveHook != null)
                        {
                            // The save hook changes only the string sent to the data manager. The
                            // buffer keeps the unhooked value.
                            m_SetStringValueAboutToSaveHook(ref strOut);
                        }
                        
                        bStatus = m_dataManager.SaveCurrentValue(m_dataBuffer, strOut);
                        if(bStatus)
                        {
                            // The original is moved forward only after a successful save, so a
                            // failed save still reports the control as modified.
                            m_dataBuffer.SaveCurrentToOriginal();
                            FireEvents();
                        }
                    }
                }
            }
            else
            {
                // With no data manager there is nothing to save, and this counts as success.
                bStatus = true;
            }
            return bStatus;
        }

    }
}
