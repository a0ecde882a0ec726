/*
 * Binds a WinForms check box to one boolean setting that is stored in one of two ways. In
 * StringSource mode, the setting is one string slot (SettingIndex) in a shared
 * I3SettingStringSource: the checked state is written there as one of two configured strings, and
 * changes made by the source are read back. In the other modes, an IDataManager loads and saves
 * the value through a BoolSettingData buffer that keeps current, original and default values. The
 * Check handler on CheckedChanged keeps the buffer in step with the box in both modes. Optional
 * hooks can rewrite the value after loading or before saving, and can add a validity rule.
 */
namespace PELMEDEX.ThinClient.Config
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class I3SettingCheckBox : CheckBox, IUserSettingControlCallback
    {
        private Container components;
        public event EventHandler ControlValueChanged;

        private ControlSettingType m_settingType;
        private IDataManager m_dataManager;
        private I3SettingStringSource m_stringSource;
        private PELMEDEX.ThinClient.Config.DataBuffer.BoolSettingData m_dataBuffer;
        /// <summary>
        /// Slot in the string source that holds this setting. -1 is the unset value, and
        /// SettingIndex clamps lower numbers to it.
        /// </summary>
        private int m_settingIndex;
        /// <summary>
        /// Set during LoadInitialValue, so that Checked changes made while loading are not written
        /// back into the string source.
        /// </summary>
        private bool m_bLoading;
        /// <summary>
        /// The string that stands for "checked" in StringSource mode. With its unchecked partner,
        /// it maps the string slot to the check state in both directions.
        /// </summary>
        private string m_stringSourceCheckedSettingValue;
        private string m_stringSourceUncheckedSettingValue;
        private BooleanValueLoaded m_boolValueLoadHook;
        private BooleanValueAboutToSave m_boolValueAboutToSaveHook;
        private BooleanValueIsValid ValueValidHook;

        /// <summary>
        /// UpdateDataManager runs after the buffer exists, because it reads DefaultValue from the
        /// buffer. The CheckedChanged handler is attached last, so construction itself does not
        /// trigger it.
        /// </summary>
        public I3SettingCheckBox()
        {
            this.m_settingType = ControlSettingType.DSAttribute;
            this.m_dataBuffer = new PELMEDEX.ThinClient.Config.DataBuffer.BoolSettingData();
            this.m_settingIndex = -1;
            this.m_stringSourceCheckedSettingValue = "";
            this.m_stringSourceUncheckedSettingValue = "";
            this.InitializeComponent();
            this.UpdateDataManager();
            base.CheckedChanged += new EventHandler(this.Check);
        }

        /// <summary>
        /// Runs on every Checked change, including programmatic ones. In StringSource mode, and
        /// only outside loading, the matching string is written to the slot. The buffer's current
        /// value is always updated, and ControlValueChanged fires only when SetCurrentBoolValue
        /// returns true.
        /// </summary>
        protected void Check(object sender, EventArgs e)
        {
            if ((!this.m_bLoading && (this.m_stringSource != null)) && (this.m_settingType == ControlSettingType.StringSource))
            {
                if (base.Checked)
                {
                    this.m_stringSource.UpdateStringAtIndex(this.m_settingIndex, this.m_stringSourceCheckedSettingValue);
                }
                else
                {
                    this.m_stringSource.UpdateStringAtIndex(this.m_settingIndex, this.m_stringSourceUncheckedSettingValue);
                }
            }
            if (this.m_dataBuffer.SetCurrentBoolValue(base.Checked))
            {
                this.FireEvents();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected void FireEvents()
        {
            if (!base.DesignMode && (this.ControlValueChanged != null))
            {
                this.ControlValueChanged(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The default becomes false, which LoadInitialValue falls back on when loading fails.
        /// </summary>
        public bool Initialize()
        {
            this.m_dataBuffer.SetDefaultBoolValue(false);
            return true;
        }

        /// <summary>
        /// Whenever a string source is attached, whatever the setting type, modification means the
        /// slot's original string differs from the string for the current state. A null mapping
        /// string counts as empty. That branch never fills ModifiedString, and an unreadable
        /// original counts as unmodified.
        /// </summary>
        public bool IsModified(ref string ModifiedString)
        {
            if (this.m_stringSource != null)
            {
                string strSrc = "";
                if (!this.m_stringSource.OrigValueStringAtIndex(this.m_settingIndex, ref strSrc))
                {
                    return false;
                }
                string strB = base.Checked ? this.m_stringSourceCheckedSettingValue : this.m_stringSourceUncheckedSettingValue;
                if (strB == null)
                {
                    strB = string.Empty;
                }
                return (strSrc != strB);
            }
            if (this.m_dataBuffer.ShouldDisplayAsModified(base.Checked))
            {
                if (ModifiedString != null)
                {
                    ModifiedString = Localization.LoadString("CHECKBOX_SETTING_MODIFIED");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// StringSource mode needs both an attached source and that setting type. The checked
        /// string is matched first, so if both mapping strings are equal, the box ends up checked.
        /// </summary>
        public bool LoadInitialValue()
        {
            bool flag = false;
            this.m_bLoading = true;
            if ((this.m_stringSource != null) && (this.m_settingType == ControlSettingType.StringSource))
            {
                string strSrc;
                if (this.m_stringSource.IsCurrentValueSet)
                {
                    strSrc = "";
                    if (!this.m_stringSource.CurrentValueStringAtIndex(this.m_settingIndex, ref strSrc))
                    {
                        // Setting Checked here also runs Check, but m_bLoading stops it from
                        // writing the slot back.
                        base.Checked = false;
                        flag = false;
                    }
                    else if (strSrc == this.m_stringSourceCheckedSettingValue)
                    {
                        base.Checked = true;
                        flag = true;
                    }
                    else if (strSrc == this.m_stringSourceUncheckedSettingValue)
                    {
                        base.Checked = false;
                        flag = true;
                    }
                    else
                    {
                        TraceTopics.UserSettings.error("Unknown value returned in string part of '{}'", new object[] { strSrc });
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }
                // Only the current value is set, not the original, so the buffer's original stays
                // as it was.
                if (flag)
                {
                    this.m_dataBuffer.SetCurrentBoolValue(base.Checked);
                }
            }
            else if (this.m_dataManager != null)
            {
                object obj2;
                flag = this.m_dataManager.LoadValue(this.m_dataBuffer, out obj2);
                if (flag)
                {
                    bool bValue = false;
                    try
                    {
                        // Convert.ToBoolean accepts, for example, "True"/"false" or any number (0
                        // is false). A string like "yes" throws, which is logged and treated as a
                        // failed load.
                        bValue = Convert.ToBoolean(obj2);
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.UserSettings.exception(exception, "Unable to convert value of '{}' to boolean in the checkbox control.  Setting Name='{}'", new object[] { obj2, this.m_dataBuffer.SettingName });
                        flag = false;
                    }
                    if (flag)
                    {
                        // The hook may rewrite the loaded value before it becomes both current and
                        // original.
                        if (this.m_boolValueLoadHook != null)
                        {
                            this.m_boolValueLoadHook(ref bValue);
                        }
                        this.m_dataBuffer.SetCurrentBoolValue(bValue);
                        this.m_dataBuffer.SaveCurrentToOriginal();
                        try
                        {
                            base.Checked = bValue;
                        }
                        catch (Exception)
                        {
                            flag = false;
                        }
                    }
                }
                // On any failure, the box shows the buffer's default. Setting Checked runs Check,
                // which makes that default the current value.
                if (!flag)
                {
                    bool flag2 = false;
                    this.m_dataBuffer.GetDefaultBoolValue(ref flag2);
                    base.Checked = flag2;
                }
            }
            else
            {
                flag = false;
            }
            this.m_bLoading = false;
            return flag;
        }

        /// <summary>
        /// Setting Checked runs Check, which may raise ControlValueChanged. The method reports true
        /// whether or not the buffer reverted.
        /// </summary>
        public bool RevertToOriginal()
        {
            if (this.m_dataBuffer.RevertToOriginal())
            {
                bool flag = false;
                this.m_dataBuffer.GetCurrentBoolValue(ref flag);
                base.Checked = flag;
            }
            return true;
        }

        /// <summary>
        /// The about-to-save hook changes only the value handed to the data manager. The buffer
        /// keeps the unhooked value, which is then copied to original. Without a data manager this
        /// reports success and does nothing.
        /// </summary>
        public bool SaveCurrentValue()
        {
            bool flag = false;
            if (this.m_dataManager != null)
            {
                if (this.m_dataBuffer.IsCurrentValueSet())
                {
                    bool bValue = false;
                    flag = this.m_dataBuffer.GetCurrentBoolValue(ref bValue);
                    if (flag)
                    {
                        if (this.m_boolValueAboutToSaveHook != null)
                        {
                            this.m_boolValueAboutToSaveHook(ref bValue);
                        }
                        flag = this.m_dataManager.SaveCurrentValue(this.m_dataBuffer, bValue);
                        if (flag)
                        {
                            this.m_dataBuffer.SaveCurrentToOriginal();
                            this.FireEvents();
                        }
                    }
                }
                return flag;
            }
            return true;
        }

        public void SetBooleanValueAboutToSaveHook(BooleanValueAboutToSave BooleanValueAboutToSaveFunc)
        {
            this.m_boolValueAboutToSaveHook = BooleanValueAboutToSaveFunc;
        }

        public void SetBooleanValueIsValidHook(BooleanValueIsValid BooleanValueIsValidFunc)
        {
            this.ValueValidHook = BooleanValueIsValidFunc;
        }

        public void SetBooleanValueLoadedHook(BooleanValueLoaded BooleanValueLoadFunc)
        {
            this.m_boolValueLoadHook = BooleanValueLoadFunc;
        }

        public bool SetDataManager(object DataManager)
        {
            if (DataManager is IDataManager)
            {
                this.m_dataManager = (IDataManager) DataManager;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any slot string matching neither mapping, or a slot that can't be read, leaves the box
        /// unchecked. Because m_bLoading is false here, in StringSource mode that unchecked state
        /// makes Check write the unchecked string into the slot.
        /// </summary>
        protected void UpdateCheckFromStringSource()
        {
            string strSrc = "";
            if ((this.m_stringSource != null) && this.m_stringSource.CurrentValueStringAtIndex(this.m_settingIndex, ref strSrc))
            {
                if (strSrc == this.m_stringSourceCheckedSettingValue)
                {
                    base.Checked = true;
                    return;
                }
                if (strSrc == this.m_stringSourceUncheckedSettingValue)
                {
                    base.Checked = false;
                    return;
                }
            }
            base.Checked = false;
        }

        /// <summary>
        /// FixDataManager receives the current DefaultValue. Changing DefaultValue later does not
        /// repeat this call.
        /// </summary>
        private void UpdateDataManager()
        {
            if (!base.DesignMode)
            {
                SettingControlStaticHelpers.FixDataManager(this.SettingType, this.DefaultValue, ref this.m_dataManager);
            }
        }

        /// <summary>
        /// Only raises ControlValueChanged, so listeners re-read the state.
        /// </summary>
        public void UpdateForState()
        {
            this.FireEvents();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: the shared string-source check, a
        /// readable buffer value, the data manager's validation, then the optional hook.
        /// </summary>
        public bool ValueIsValid(ref string ErrorReason)
        {
            if (!SettingControlStaticHelpers.GenericValueIsValidCheck(this.m_stringSource, this.m_settingType, ref ErrorReason))
            {
                return false;
            }
            bool bValue = false;
            if (!this.m_dataBuffer.GetCurrentBoolValue(ref bValue))
            {
                if (ErrorReason != null)
                {
                    ErrorReason = Localization.LoadString("ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT");
                }
                return false;
            }
            if ((this.m_dataManager != null) && !this.m_dataManager.ValidateValue(this.m_dataBuffer, bValue, ref ErrorReason))
            {
                return false;
            }
            if ((this.ValueValidHook != null) && !this.ValueValidHook(bValue, ref ErrorReason))
            {
                return false;
            }
            return true;
        }

        protected void StringSourceValueChanged(object obj, EventArgs e)
        {
            this.UpdateCheckFromStringSource();
        }

        public bool TraceSettingValues
        {
            get
            {
                return this.m_dataBuffer.TraceSettingValues;
            }
            set
            {
                this.m_dataBuffer.SetTraceSettingValues(value);
            }
        }

        public object InitialValueLoadedByControl
        {
            get
            {
                if (this.m_dataManager != null)
                {
                    return this.m_dataManager.InitialLoadedValue;
                }
                return null;
            }
        }

        public bool DefaultValue
        {
            get
            {
                bool flag = false;
                this.m_dataBuffer.GetDefaultBoolValue(ref flag);
                return flag;
            }
            set
            {
                this.m_dataBuffer.SetDefaultBoolValue(value);
            }
        }

        /// <summary>
        /// Values below -1 are clamped. For example, -5 is stored as -1, while 0 and above are kept
        /// as given.
        /// </summary>
        public int SettingIndex
        {
            get
            {
                return this.m_settingIndex;
            }
            set
            {
                this.m_settingIndex = value;
                if (this.m_settingIndex < -1)
                {
                    this.m_settingIndex = -1;
                }
            }
        }

        public string SettingName
        {
            get
            {
                return this.m_dataBuffer.SettingName;
            }
            set
            {
                this.m_dataBuffer.SettingName = value;
            }
        }

        public ControlSettingType SettingType
        {
            get
            {
                return this.m_settingType;
            }
            set
            {
                if (value != this.m_settingType)
                {
                    this.m_settingType = value;
                    this.UpdateDataManager();
                }
            }
        }

        public I3SettingStringSource SettingStringSourceControl
        {
            get
            {
                return this.m_stringSource;
            }
            // Detaches from the previous source before attaching to the new one, so changes are
            // followed from one source at a time. A newly built delegate detaches correctly
            // because delegate equality compares target and method. Assigning null just detaches.
            set
            {
                if (this.m_stringSource != null)
                {
                    this.m_stringSource.ControlValueChanged -= new EventHandler(this.StringSourceValueChanged);
                }
                this.m_stringSource = value;
                if (this.m_stringSource != null)
                {
                    this.m_stringSource.ControlValueChanged += new EventHandler(this.StringSourceValueChanged);
                }
            }
        }

        public string StringSourceCheckedSettingValue
        {
            get
            {
                return this.m_stringSourceCheckedSettingValue;
            }
            set
            {
                this.m_stringSourceCheckedSettingValue = value;
            }
        }

        public string StringSourceUncheckedSettingValue
        {
            get
            {
                return this.m_stringSourceUncheckedSettingValue;
            }
            set
            {
                this.m_stringSourceUncheckedSettingValue = value;
            }
        }
    }
}
