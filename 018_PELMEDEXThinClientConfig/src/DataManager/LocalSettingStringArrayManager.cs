using System;
using System.Collections.Generic;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for LocalSettingStringArrayManager.
    /// </summary>
    public class LocalSettingStringArrayManager : IDataManager
    {
        private object m_initialValue;
        private string[] m_sDefaultValue = new string[0];

        public LocalSettingStringArrayManager(string[] DefaultValue)
        {
            if (DefaultValue == null)
                m_sDefaultValue = new string[0];
            else
            {
                // The default is copied so later changes to the caller's array do not alter it.
                m_sDefaultValue = new string[DefaultValue.Length];
                DefaultValue.CopyTo(m_sDefaultValue, 0);
            }
        }

        #region IDataManager Members

        //
        // Initialize the data manager. (set the default value)
        //
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            // A clone is handed out so callers cannot change the stored default through it.
            DefaultValue = m_sDefaultValue.Clone();
            return true;
        }

        //
        // Called when the value for the plugin is being loaded.
        //
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            // This overload reads only by setting info; there is no name-only overload here.
            CurrentValue = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValues(SettingInfo.SettingName, m_sDefaultValue);
            // The loaded array is cloned so edits to the current value leave InitialLoadedValue
            // unchanged.
            if (CurrentValue != null)
                m_initialValue = ((string[])CurrentValue).Clone();

            return true;
        }

        //
        // Validate that the value is proper.
        //
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            if (CurrentValue is System.String[])
            {
                return true;
            }
            else if (ErrorString != null)
            {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_STRING_ARRAY");
            }
            return false;
        }

        //
        // Called during save to save off the value to wherever its getting saved off to.
        //
        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            // The cast throws if the value is not a string array, so validation should come first.
            PELMEDEX.ThinClient.Desktop.LocalSettings.SetValues(SettingInfo.SettingName, (string[])CurrentValue);
            return true;
        }

        public object InitialLoadedValue
        {
            get
            {
                return m_initialValue;
            }
        }

        #endregion
    }
}
