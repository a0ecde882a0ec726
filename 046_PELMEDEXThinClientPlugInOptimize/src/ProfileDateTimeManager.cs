using System;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ProfileDateTimeManager.
    /// 
    /// Implements the IDataManager interface in a way to save and 
    /// persist data time data to PPS
    /// 
    /// Handles the method SaveValue, LoadValue and InitialLoadedValue
    /// </summary>
    public class ProfileDateTimeManager : IDataManager
    {

        /// <summary>
        /// the initial value of the datetime loaded
        /// </summary>
        private DateTime m_initialValue;

        /// <summary>
        /// the default value for the setting which this will provide.
        /// </summary>
        private DateTime m_defaultValue;


        /// <summary>
		/// method ProfileDateTimeManager
		/// 
		/// Constructor method.
		/// </summary>
		/// <param name="defaultValue">
		/// a valid default value to be used in operations.
		/// </param>
        public ProfileDateTimeManager(DateTime defaultValue)
        {
            // This same value is used for a missing key, an empty string and a failed parse.
            m_defaultValue = defaultValue;
        }

        /// <summary>
        /// method Initialize
        /// 
        /// called to initialize this object for use with the setting
        /// </summary>
        /// <param name="settingInfo">
        /// The setting info about the current setting
        /// </param>
        /// <param name="defaultValue">
        /// returns the default value for the setting
        /// </param>
        /// <returns>
        /// true if successful 
        /// </returns>
		/// <exclude />
        public bool Initialize(ISettingInfo settingInfo, out Object defaultValue)
        {
            // The setting info is not used. Every setting gets the constructor default.
            defaultValue = m_defaultValue;
            return true;
        }

        /// <summary>
		/// method LoadValue
		/// 
		/// called to read in the current stored value for this setting
		/// </summary>
		/// <param name="settingInfo">
		/// some data info about the setting
		/// </param>
		/// <param name="currentValue">
		/// returns the currently read in value
		/// </param>
		/// <returns>
		/// true if it was able ot read in the value in some manner.
		/// </returns>
		/// <exclude />
        public bool LoadValue(ISettingInfo settingInfo, out Object currentValue)
        {
            // A missing or empty stored string loads as the default and still returns true.
            string tempValue = string.Empty;

            try
            {
                PELMEDEX.ThinClient.Desktop.ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      out tempValue);

                // convert the string to the correct type.
                // check out value key value
                if (0 == tempValue.Length)
                {
                    currentValue = m_defaultValue;

                }
                else
                {
                    // Parses with the current culture. Text saved under a different culture can
                    // fail here, and the catch then supplies the default.
                    currentValue = Convert.ToDateTime(tempValue);
                                        
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileDateTimeManager.LoadValue failed");

                // currentValue is an out parameter, so the default must be assigned before
                // returning false.
                currentValue = m_defaultValue;
                m_initialValue = m_defaultValue;

                return false;
            }

            // Both try branches produce a DateTime, so this cast holds. Before any load,
            // InitialLoadedValue is DateTime.MinValue.
            m_initialValue = (DateTime)currentValue;
            return true;                        
        }


        /// <summary>
		/// method ValidateValue
		/// 
		/// called to determine if the passed value is valid for this kind
		/// of setting.
		/// 
		/// true if current value is a DateTime.
		/// </summary>
		/// <param name="SettingInfo">
		/// the objec that describes various aspects of this setting
		/// </param>
		/// <param name="currentValue">
		/// the current value of the setting
		/// </param>
		/// <param name="errorString">
		/// if the value is not valid, then this string will be filled in.
		/// </param>
		/// <returns>
		/// true if the value is valid
		/// </returns>
		/// <exclude />
        public bool ValidateValue(ISettingInfo SettingInfo, Object currentValue, ref string errorString)
        {
            // Only a boxed DateTime passes. Text that could be parsed is still rejected.
            if (currentValue is DateTime)
            {
                return true;            
            }

            // A null errorString gets no message.
            if (null != errorString)
            {

                errorString = OptimizerStrings.Invalid_DateTime;
            }

            return false;
        }


        /// <summary>
		/// method SaveCurrentValue
		/// 
		/// called to save the current value of a setting for whatever
		/// backup storage mechanism is appropriate.
		/// </summary>
		/// <param name="settingInfo">
		/// the objec that describes various aspects of this setting
		/// </param>
		/// <param name="currentValue">
		/// the current value of the setting
		/// </param>
		/// <returns>
		/// true if successful
		/// </returns>
		/// <exclude />
        public bool SaveCurrentValue(ISettingInfo settingInfo, Object currentValue)
        {
            try
            {
                // convert the datetime to a string formatted correctly and save it as a string
                DateTime tempDateTime = Convert.ToDateTime(currentValue);
                // The current culture's general format drops fractions of a second and the
                // DateTime kind. Example: 08:15:30.750 reloads as 08:15:30. A null value converts
                // to DateTime.MinValue, and a string is parsed, so both save without error.
                string tempValue = Convert.ToString(tempDateTime);

                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      tempValue);
                return true;
            }
            catch (Exception ex)
            {
                // failed
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileDateTimeManager.SaveValue failed");
            }

            return false;
        }

        #region ------------- API PROPERTIES ----------
        /// <summary>
        /// property InitialValue
        /// 
        /// the initial loaded value when it was initialized
        /// </summary>
		/// <exclude />
        public Object InitialLoadedValue
        {
            get
            {
                // Boxed on every call, so callers receive a copy rather than the field.
                return m_initialValue;
            }
        }
        #endregion
    }
}
