using System;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ProfileBooleanManager.
    /// 
    /// Implements the IDataManager interface in a way to save and persist boolean
    /// data to PPS.
    /// </summary>
    public class ProfileBooleanManager : IDataManager
    {

        /// <summary>
        /// the initial value of the boolean loaded
        /// </summary>
        private bool m_initialValue;
        
        /// <summary>
        /// the default value for the setting which this will provide.
        /// </summary>
        private bool m_defaultValue;


        /// <summary>
		/// method ProfileBooleanManager
		/// 
		/// Constructor method.
		/// </summary>
		/// <param name="defaultValue">
		/// a valid default value to be used in operations.
		/// </param>
        public ProfileBooleanManager(bool defaultValue)
        {
            // Used for a missing key, an empty string and text that cannot be parsed.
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
            // A missing or empty stored string loads as the default and returns true.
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
                    // Accepts "True" or "False" in any case, with surrounding spaces. "1" or "yes"
                    // throws FormatException, and the catch supplies the default.
                    currentValue = Convert.ToBoolean(tempValue);      
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileBooleanManager.LoadValue failed");

                // currentValue is an out parameter, so the default must be assigned before
                // returning false.
                currentValue = m_defaultValue;
                m_initialValue = m_defaultValue;

                return false;
            }

            // Both try branches produce a bool. Before any load, InitialLoadedValue is false.
            m_initialValue = (bool)currentValue;
            return true;            
        }


        /// <summary>
		/// method ValidateValue
		/// 
		/// called to determine if the passed value is valid for this kind
		/// of setting.
		/// 
		/// true if current value is a boolean.
		/// </summary>
		/// <param name="settingInfo">
		/// the object that describes various aspects of this setting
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
        public bool ValidateValue(ISettingInfo settingInfo, Object currentValue, ref string errorString)
        {
            // Only a boxed bool passes. A null value fails.
            if (currentValue is bool)
            {
                return true;            
            }

            // A null errorString gets no message.
            if (null != errorString)
            {

                errorString = OptimizerStrings.Invalid_Boolean;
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
		/// the object that describes various aspects of this setting
		/// </param>
		/// <param name="currentValue">
		/// the current value of the setting
		/// </param>
		/// <returns>
		/// true if successful
		/// </returns>
        public bool SaveCurrentValue(ISettingInfo settingInfo, Object currentValue)
        {
            try
            {
                // convert the boolean to a string and save it as a string
                bool varTempValue = (bool)currentValue;
                // Writes "True" or "False", which the load parses back. A value that is not a bool
                // fails the cast above, and false is returned.
                string tempValue = Convert.ToString(varTempValue);
                
                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      tempValue);
                return true;
            }
            catch (Exception ex)
            {
                // failed
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileBooleanManager.SaveValue failed");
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
                // Boxed per call.
                return m_initialValue;
            }
        }
        #endregion
    }
}
