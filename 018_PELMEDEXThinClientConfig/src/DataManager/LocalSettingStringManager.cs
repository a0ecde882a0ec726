/*
 * Keeps a string setting in the local settings store, with the constructor default (null turned
 * into an empty string) offered by Initialize and used as the fallback when loading. LoadValue
 * records what was read as the initial value, and SaveCurrentValue writes a string back; each
 * catches exceptions and logs them instead of throwing.
 */
using System;
using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for LocalSettingStringManager.
    /// </summary>
    public class LocalSettingStringManager : IDataManager
    {
        private object m_initialValue;
        private string m_sDefaultValue = "";

        public LocalSettingStringManager(string DefaultValue)
        {
            if (DefaultValue == null)
                m_sDefaultValue = "";
            else
                m_sDefaultValue = DefaultValue;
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
        public bool LoadValue(string SettingName, out object CurrentValue)
        {
            bool bReturn = true;

            // Set before the try so the caller receives the default if the store read or the cast
            // throws; the method still returns true.
            CurrentValue = m_sDefaultValue;

            try
            {
                // If GetValue throws, m_initialValue keeps its previous value, which is null
                // before any successful load.
                m_initialValue = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(SettingName, m_sDefaultValue);
                CurrentValue = (string)m_initialValue;
            }
            catch (Exception eInst)
            {
                TraceTopics.UserSettings.exception(eInst, "Exception thrown while loading value.");
            }

            return bReturn;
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
            if (CurrentValue is System.String)
            {
                return true;
            }
            // The localized message is written only when the caller passes a non-null ErrorString;
            // a null CurrentValue fails the is-test and is rejected.
            if (ErrorString != null)
            {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_STRING");
            }
            return false;
        }

        //
        // Called during save to save off the value to wherever its getting saved off to.
        //
        public bool SaveCurrentValue(string SettingName, object CurrentValue)
        {
            bool bRet = true;
            // A CurrentValue that is not a string makes the cast throw inside the try, so it is
            // reported as false rather than escaping; null casts without error and reaches
            // SetValue.
            try
            {
                PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(SettingName, (string)CurrentValue);
            }
            catch (Exception eInst)
            {
                bRet = false;
                TraceTopics.UserSettings.exception(eInst, "Exception thrown while saving value.");
            }
            return bRet;
        }

        public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
        {
            return SaveCurrentValue(SettingInfo.SettingName, CurrentValue);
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
