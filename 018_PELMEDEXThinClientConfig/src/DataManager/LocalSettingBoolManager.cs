using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for LocalSettingBoolManager.
    /// </summary>
    public class LocalSettingBoolManager : IDataManager
    {
        private object m_initialValue;
        private bool m_bDefaultValue;

        public LocalSettingBoolManager(bool DefaultValue)
        {
            m_bDefaultValue = DefaultValue;
        }

        #region IDataManager Members

        //
        // Initialize the data manager. (set the default value)
        //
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
            return LoadValue(SettingInfo.SettingName, out CurrentValue);
        }

        //
        // Called when the value for the plugin is being loaded.
        //
        public bool LoadValue(string SettingName, out object CurrentValue)
        {
            // The stored value is kept so InitialLoadedValue can report what was read before any
            // edits.
            m_initialValue = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(SettingName, m_bDefaultValue);
            CurrentValue = (bool)m_initialValue;
            return true;
        }

        //
        // Validate that the value is proper.
        //
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // Only a boxed bool passes; a null ErrorString means the caller wants no message.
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
        public bool SaveCurrentValue(string SettingName, object CurrentValue)
        {
            // The cast throws if the value is not a bool, so ValidateValue should be called before
            // saving.
            PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(SettingName, (bool)CurrentValue);
            return true;
        }

        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            return SaveCurrentValue(SettingInfo.SettingName, CurrentValue);
        }

        /// <summary>
        /// Stays null until LoadValue has run.
        /// </summary>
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
