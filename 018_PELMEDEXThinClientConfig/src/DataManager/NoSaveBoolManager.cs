using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// A yes/no setting held only in memory: every load returns the constructor value and saving
    /// stores nothing.
    /// </summary>
    public class NoSaveBoolManager : IDataManager
    {
        private object m_initialValue;
        private bool m_bDefaultValue;

        public NoSaveBoolManager(bool Value)
        {
            m_bDefaultValue = Value;
        }

        #region
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            DefaultValue = m_bDefaultValue;
            return true;
        }

        //
        // Called when the value for the plugin is being loaded.
        //
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            // Any earlier change is discarded because the load always restores the constructor
            // value.
            CurrentValue = m_bDefaultValue;
            m_initialValue = m_bDefaultValue;
            return true;
        }

        //
        // Validate that the value is proper.
        //
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // Only a boxed bool passes; a null ErrorString suppresses the message.
            if (CurrentValue is bool)
            {
                return true;
            }
            if (ErrorString != null)
            {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_BOOLEAN");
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
