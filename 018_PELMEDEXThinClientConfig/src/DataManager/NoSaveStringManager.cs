using System;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for NoSaveStringManager.
    /// </summary>

    public class NoSaveStringManager : IDataManager
    {
        private object m_initialValue;
        private string m_sDefaultValue = "";

        public NoSaveStringManager(string Value)
        {
            if (Value == null)
                m_sDefaultValue = "";
            else
                m_sDefaultValue = Value;
        }

        #region IDataManager Members

        //
        // Initialize the data manager. (set the default value)
        //
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            DefaultValue = m_sDefaultValue;
            return true;
        }

        //
        // Called when the value for the plugin is being loaded.
        //
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            // Any earlier change is discarded because the load always restores the constructor
            // value.
            CurrentValue = m_sDefaultValue;
            m_initialValue = m_sDefaultValue;
            return true;
        }

        //
        // Validate that the value is proper.
        //
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // Only a string passes; a null value fails because the type test is false for null.
            if (CurrentValue is System.String)
            {
                return true;
            }
            else if (ErrorString != null)
            {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_STRING");
            }
            return false;
        }

        //
        // Called during save to save off the value to wherever its getting saved off to.
        //
        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            // Nothing is written, and true is returned so the save is treated as having succeeded.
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
