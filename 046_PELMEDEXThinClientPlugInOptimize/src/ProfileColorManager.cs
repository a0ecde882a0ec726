using System;
using System.Drawing;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ProfileColorManager.
    /// 
    /// Implements the IDataManager interface in a way to save and persist color 
    /// data to PPS.
    /// </summary>
    public class ProfileColorManager : IDataManager
    {

        /// <summary>
        /// the initial value of the color loaded
        /// </summary>
        private Color m_initialValue;
        
        /// <summary>
        /// the default value for the setting which this will provide.
        /// </summary>
        private Color m_defaultValue;


        /// <summary>
		/// method ProfileColorManager
		/// 
		/// Constructor method.
		/// </summary>
		/// <param name="defaultValue">
		/// a valid default value to be used in operations.
		/// </param>
        public ProfileColorManager(Color defaultValue)
        {
            // Used for a missing key, an empty string and an unparsable stored string.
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
                PELMEDEX.ThinClient.Desktop.ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      out tempValue);

                // convert the string to the correct type.
                // check out value key value
                if (0 == tempValue.Length)
                {
                    // Color.Empty is saved as "" by ToHtml, so it reloads as this default rather
                    // than as Empty.
                    currentValue = m_defaultValue;

                }
                else
                {
                    // Accepts both "#RRGGBB" text and color names. Unrecognized text throws, and
                    // the catch supplies the default.
                    currentValue = ColorTranslator.FromHtml(tempValue);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileColorManager.LoadValue failed");

                // currentValue is an out parameter, so the default must be assigned before
                // returning false.
                currentValue = m_defaultValue;
                m_initialValue = m_defaultValue;

                return false;
            }

            // Both try branches produce a Color. Before any load, InitialLoadedValue is
            // Color.Empty.
            m_initialValue = (Color)currentValue;
            return true;            
        }


        /// <summary>
		/// method ValidateValue
		/// 
		/// called to determine if the passed value is valid for this kind
		/// of setting.
		/// 
		/// true if current value is a color.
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
            // Only a boxed Color passes. A null value fails.
            if (currentValue is Color)
            {
                return true;            
            }

            // A null errorString gets no message.
            if (null != errorString)
            {

                errorString = OptimizerStrings.Invalid_Color;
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
                // convert the color to an html string and save it as a string
                Color tempColor = (Color)currentValue;
                // Alpha is not stored. Example: FromArgb(128, 255, 0, 0) saves as "#FF0000" and
                // reloads opaque. Named colors are stored by name, for example "Red". A value that
                // is not a Color fails the cast and returns false.
                string tempValue =  ColorTranslator.ToHtml(tempColor);
                
                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                      settingInfo.SettingName,
                                      tempValue);
                return true;
            }
            catch (Exception ex)
            {
                // failed
                TraceTopics.InteractionOptimizer.exception(ex, "ProfileColorManager.SaveValue failed");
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
                // Boxed per call, so callers cannot change the stored field through it.
                return m_initialValue;
            }
        }
        #endregion

    }
}
