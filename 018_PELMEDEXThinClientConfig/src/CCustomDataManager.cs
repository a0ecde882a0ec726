namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// Setting source that always loads true and discards saves, for settings that must appear on
    /// and cannot be changed.
    /// </summary>
    class CCustomDataManager : IDataManager
    {
        private object m_initialValue;

        /// <summary>
        /// Initializes the settingInfo
        /// </summary>
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            // No default is supplied; LoadValue always provides a value instead.
            DefaultValue = null;
            return true;
        }

        /// <summary>
        /// Loads the setting value, setting it to true
        /// </summary>
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            CurrentValue = true;
            // Remember the loaded value so InitialLoadedValue reports true and a loaded value
            // never counts as changed.
            m_initialValue = true;
            return true;
        }

        /// <summary>
        /// Validates the value, for this class true is valid and false is invalid
        /// </summary>
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // Only true passes; false and values of another type fail.
            if (CurrentValue is bool && (bool)CurrentValue)
            {
                return true;
            }
            else
            {
                // The message is only filled in when the caller passes a non-null string.
                if (ErrorString != null)
                    ErrorString = PELMEDEX.ThinClient.Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_BOOLEAN");
                return false;
            }
        }

        /// <summary>
        /// Saves the current value, not used so just return true
        /// </summary>
        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            // Nothing is written; reporting success keeps the save step from failing on this
            // setting.
            return true;
        }

        /// <summary>
        /// Gets the initial value
        /// </summary>
        public object InitialLoadedValue
        {
            get { return m_initialValue; }
        }
     
    }
}
