using System;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ProfileStringManager.
    /// 
    /// Implements the IDataManager interface in a way to save and
    /// persist string data to PPS.
    /// </summary>
    public class ProfileStringManager : IDataManager
    {
        /// <summary>
        /// the initial value of the string loaded
        /// </summary>
        private string m_initialValue = string.Empty;

        /// <summary>
        /// the default value for the setting which this will provide.
        /// </summary>
        private string m_defaultValue = string.Empty;


        /// <summary>
        /// method ProfileStringManager
        /// 
        /// Constructor method.
        /// </summary>
        /// <param name="defaultValue">
        /// a valid default value to be used in operations.
        /// </param>
        public ProfileStringManager(string defaultValue)
        {
            // allows for empty string default values.
            if (defaultValue != null)
            {
                // A null default keeps string.Empty, so every value this manager hands out is
                // non-null.
                m_defaultValue = defaultValue;
            }
        }

        /// <summary>
		/// method Initialize
		/// 
		/// called to initialize this object for use with the setting and 
		/// to provide a default value .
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
            // The setting info is not used. Every setting gets this manager's constructor default.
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
            // A stored empty string cannot be told apart from a missing value. Both become the
            // default.
            string tempValue = string.Empty;

            try
            {
                // The key is the setting name inside the optimizer namespace. Managers sharing a
                // setting name share one stored value.
                PELMEDEX.ThinClient.Desktop.ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      out tempValue);

                // check out value key value
                if (0 == tempValue.Length)
                {
                    // Example: a saved "" with default "abc" loads as "abc". It reports success,
                    // and "abc" is also recorded as the initial value.
                    tempValue = m_defaultValue;
                }
            }
            catch (Exception ex)
            {
                // failed
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileStringManager.LoadValue failed");

                // and assigned our default value
                currentValue = m_defaultValue;
                // currentValue is an out parameter and must be assigned on this path too. Callers
                // receive the default along with false.
                m_initialValue = m_defaultValue;

                return false;
            }

            // fill in our current value
            currentValue = tempValue;
            // InitialLoadedValue changes only here and in the catch. Before any load it is
            // string.Empty.
            m_initialValue = tempValue;
            return true;
        }


        /// <summary>
		/// method ValidateValue
		/// 
		/// called to determine if the passed value is valid for this kind
		/// of setting.
		/// 
		/// true if current value is a string.
		/// </summary>
		/// <param name="settingInfo">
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
        public bool ValidateValue(ISettingInfo settingInfo, Object currentValue, ref string errorString)
        {
            // Only a real string passes. Null fails, because the is-check is false for null.
            if (currentValue is string)
            {
                return true;
            }

            // A caller passing null for errorString gets no message back.
            if (null != errorString)
            {

                errorString = OptimizerStrings.Invalid_String;
            }

            return false;
        }


        /// <summary>
        /// method SaveCurrentValue
        /// 
        /// called to save the current value of a setting for whatever
        /// backup storage mechanism is appropriate.
        /// </summary>
        /// <param name="SettingInfo">
        /// the objec that describes various aspects of this setting
        /// </param>
        /// <param name="CurrentValue">
        /// the current value of the setting
        /// </param>
        /// <returns>
        /// true if successful
        /// </returns>
        /// <exclude />
        public bool SaveCurrentValue(ISettingInfo SettingInfo, Object CurrentValue)
        {
            // Never throws. Conversion and storage failures are traced and reported as false.
            try
            {
                // convert the value to a string and save it
                string tempValue = System.Convert.ToString(CurrentValue);

                // Convert.ToString turns a null value into "", which reloads as the default. Other
                // types are stored as their ToString text, for example 5 as "5".
                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      SettingInfo.SettingName,
                                      tempValue);
                return true;
            }
            catch (Exception ex)
            {
                // failed
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileStringManager.SaveValue failed");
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
                return m_initialValue;
            }
        }
        #endregion
    }
}
