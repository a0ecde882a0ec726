using System;
using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for NoSaveIntManager.
    /// </summary>
    public class NoSaveIntManager : IDataManager 
    {
        private object m_initialValue;
        private Int32 m_iDefaultValue;

        public NoSaveIntManager(Int32 Value)
        {
            m_iDefaultValue = Value;
        }

        #region IDataManager Members

        //
        // Initialize the data manager. (set the default value)
        //
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            DefaultValue = m_iDefaultValue;
            return true;
        }

        //
        // Called when the value for the plugin is being loaded.
        //
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            // Any earlier change is discarded because the load always restores the constructor
            // value.
            CurrentValue = m_iDefaultValue;
            m_initialValue = m_iDefaultValue;
            return true;
        }

        //
        // Validate that the value is proper.
        //
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // Only a boxed Int32 passes; a null ErrorString suppresses the message.
            if (CurrentValue is System.Int32)
            {
                return true;
            }
            else if (ErrorString != null)
            {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_AN_INTEGER");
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
