/*
 * Keeps a DateTime setting in the local settings store as a 14-digit text stamp, converting both
 * ways with DTToString and DTFromString. Initialize hands out the constructor default. LoadValue
 * reads the stored text, with the default's text as the fallback, and keeps the parsed result as
 * the initial value. SaveCurrentValue writes a DateTime back in the same format. Load and parse
 * failures are logged and fall back to a DateTime, so callers get a usable value either way.
 */
using System;
using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    /// <summary>
    /// Summary description for LocalSettingDateTimeManager.
    /// </summary>
    public class LocalSettingDateTimeManager : IDataManager
    {
        /// <summary>
        /// Until LoadValue succeeds, InitialLoadedValue reports the moment this object was
        /// constructed, not the default or a stored value.
        /// </summary>
        private DateTime m_initialValue = DateTime.Now;
        private DateTime m_dtDefaultValue = DateTime.Now;

        public LocalSettingDateTimeManager(DateTime DefaultValue)
        {
            m_dtDefaultValue = DefaultValue;
        }

        #region IDataManager Members

        /// <summary>
        /// Initialize the data manager (set the default value)
        /// </summary>
        public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
        {
            DefaultValue = m_dtDefaultValue;
            return true;
        }

        /// <summary>
        /// Load the current value for the plugin either from SettingInfo or SettingName
        /// </summary>
        public bool LoadValue(string SettingName, out object CurrentValue)
        {
            // Load never reports failure; a problem shows only in the trace log and in
            // CurrentValue staying at the default.
            bool bRetVal = true;

            // Set before the try so the out parameter holds the default even if reading the store
            // throws.
            CurrentValue = m_dtDefaultValue;
            try
            {
                // The default is passed in its text form, so a missing entry parses back to the
                // default itself; a stored entry that is not 14 characters becomes DateTime.Now
                // instead.
                m_initialValue = DTFromString(PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(SettingName, DTToString(m_dtDefaultValue)));
                CurrentValue = m_initialValue;
            }
            catch (Exception eInst)
            {
                TraceTopics.UserSettings.exception(eInst, "Exception thrown while loading value.");
            }

            return bRetVal;
        }

        /// <summary>
        /// Load the current value for the plugin either from SettingInfo or SettingName
        /// </summary>
        public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
        {
            return LoadValue(SettingInfo.SettingName, out CurrentValue);
        }

        /// <summary>
        /// Validate that the value is proper for this setting
        /// </summary>
        public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
        {
            // This accepts only a DateTime, as SaveCurrentValue does.
            if (CurrentValue is DateTime)
            {
                return true;
            }
            if (ErrorString != null)
            {
                ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_STRING");
            }
            return false;
        }

        /// <summary>
        /// Save off the current value for the setting
        /// </summary>
        public bool SaveCurrentValue(string SettingName, object CurrentValue)
        {
            // Starts false so that both a wrong type and a failed write report failure.
            bool bRetVal = false;
            
            if ( CurrentValue is DateTime )
            {
                try
                {
                    PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(SettingName, DTToString((System.DateTime)(CurrentValue)));
                    bRetVal = true;
                }
                catch (Exception eInst)
                {
                    TraceTopics.UserSettings.exception(eInst, "Exception thrown while saving datetime value.");
                }
            }
            else
            {
                // Values that are not a DateTime, including null, are logged and not written.
                TraceTopics.UserSettings.error("Unable to save datetime because value sent in was not a System.DateTime.  Values was '{}'", CurrentValue);
            }
 
            return bRetVal;
        }

        /// <summary>
        /// Save off the current value for the setting
        /// </summary>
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

        #region local

        string DTToString(DateTime dt)
        {
            // Fourteen digits: 4 for the year, then 2 each for month, day, hour (24-hour), minute
            // and second; milliseconds are dropped, so a saved value reloads cut to the whole
            // second.
            return dt.ToString("yyyyMMddHHmmss");
        }

        DateTime DTFromString(string ds)
        {
            DateTime d = DateTime.Now;
            try
            {
                // Only text of exactly 14 characters is parsed; null or any other length yields
                // DateTime.Now without a log entry.
                if (ds != null && ds.Length == 14)
                {
                    // Substrings follow DTToString's layout, at offsets 0, 4, 6, 8, 10 and 12 with
                    // lengths 4, 2, 2, 2, 2 and 2 (total 14); non-digit text or a field out of
                    // range, such as month 13, throws and is caught below.
                    d = new DateTime(
                        Convert.ToInt32(ds.Substring(0, 4)),
                        Convert.ToInt32(ds.Substring(4, 2)),
                        Convert.ToInt32(ds.Substring(6, 2)),
                        Convert.ToInt32(ds.Substring(8, 2)),
                        Convert.ToInt32(ds.Substring(10, 2)),
                        Convert.ToInt32(ds.Substring(12, 2))
                        );
                }
            }
            catch (Exception e)
            {
                TraceTopics.UserSettings.exception(e, "Exception caught converting string of '{}' to a datetime.  Returning System.DateTime.Now.", ds);
            }
            return d;
        }

        #endregion
    }
}
