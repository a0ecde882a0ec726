using System;

using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for LocalSettingIntManager.
    /// </summary>
    public class LocalSettingIntManager : IDataManager
    {
        private object m_initialValue;
        private Int32 m_iDefaultValue;

        public LocalSettingIntManager(Int32 DefaultValue)
        {
            m_iDefaultValue = DefaultValue;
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
        public bool LoadValue(string SettingName, out object CurrentValue)
        {
            // The stored value is kept so InitialLoadedValue can report what was read before any
            // edits.
            m_initialValue = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(SettingName, m_iDefaultValue);
            CurrentValue = (Int32)m_initialValue;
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
        // Validate that the value is proper.
        //
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // Only a boxed Int32 passes, so a long or a short is rejected; a null ErrorString
            // suppresses the message.
            if (CurrentValue is System.Int32)
            {
                return true;
            }
            if (ErrorString != null)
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
            return SaveCurrentValue(SettingInfo.SettingName, CurrentValue);
        }

        public bool SaveCurrentValue(string SettingName, object CurrentValue)
        {
            // The cast throws if the value is not an Int32, so ValidateValue should be called
            // before saving.
            PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(SettingName, (Int32)CurrentValue);
            return true;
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
