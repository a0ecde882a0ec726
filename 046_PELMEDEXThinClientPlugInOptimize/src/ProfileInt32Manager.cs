using System;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ProfileInt32Manager.
    /// 
    /// Implements the IDataManager interface in a way to save and
    /// persist data int32 data to PPS
    /// 
    /// Handles the method SaveValue, LoadValue and InitialLoadedValue
    /// </summary>
    public class ProfileInt32Manager : IDataManager
    {

        /// <summary>
        /// the initial value of the integer loaded
        /// </summary>
        private int m_initialValue;
        
        /// <summary>
        /// the default value for the setting which this will provide.
        /// </summary>
        private int m_defaultValue;


        /// <summary>
		/// method ProfileInt32Manager
		/// 
		/// Constructor method.
		/// </summary>
		/// <param name="defaultValue">
		/// a valid default value to be used in operations.
		/// </param>
        public ProfileInt32Manager(int defaultValue)
        {
            // Used for a missing key, an empty string, bad text and out-of-range numbers.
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
            string tempValue = string.Empty;

            try
            {
                // A missing or empty stored string loads as the default and returns true.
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
                    // Parses with the current culture and allows a sign and surrounding spaces, so
                    // " -42 " gives -42. "1,000" throws FormatException, and "2147483648" throws
                    // OverflowException. Both fall back on the default.
                    currentValue = Convert.ToInt32(tempValue);                   
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileInt32Manager.LoadValue failed");

                // currentValue is an out parameter, so the default must be assigned before
                // returning false.
                currentValue = m_defaultValue;
                m_initialValue = m_defaultValue;

                return false;
            }

            // Both try branches produce an int. Before any load, InitialLoadedValue is 0.
            m_initialValue = (int)currentValue;
            return true;            
        }


        /// <summary>
		/// method ValidateValue
		/// 
		/// called to determine if the passed value is valid for this kind
		/// of setting.
		/// 
		/// true if current value is an int.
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
            // Only a boxed int passes. A boxed long or short is rejected even when its value fits.
            if (currentValue is int)
            {
                return true;            
            }

            // A null errorString gets no message.
            if (null != errorString)
            {

                errorString = OptimizerStrings.Invalid_Integer;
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
		/// <exclude />
        public bool SaveCurrentValue(ISettingInfo settingInfo, Object currentValue)
        {
            try
            {
                // convert the int32 to a string and save it as a string
                int iTempValue = (int)currentValue;
                // The cast above accepts only a boxed int. Any other type throws
                // InvalidCastException and returns false.
                string tempValue = Convert.ToString(iTempValue);
                
                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      tempValue);
                return true;
            }
            catch (Exception ex)
            {
                // failed
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileInt32Manager.SaveValue failed");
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
