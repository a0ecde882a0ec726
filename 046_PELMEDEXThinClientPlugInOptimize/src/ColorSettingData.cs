using System;
using System.Drawing;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.DataBuffer;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ColorSettingData is derived from SettingData
    /// defines the current implementation for storage of the value
    /// and default value for this class.
    /// 
    /// Allows the actual implementation to change, if need be,
    /// without affecting color setting
    /// </summary>
    public class ColorSettingData : SettingData
    {

        /// <summary>
        /// method ColorSettingData
        /// 
        /// A Constructor
        /// </summary>
		/// <exclude />
        public ColorSettingData()
        {
            // this is the data type that ore ControlSettingData object
            // will use to store the key.
            SetType(typeof(Color));
        }


        #region --------------- PUBLIC METHOD ------------

        /// <summary>
        /// method GetOriginalColorValue
        /// 
        /// returns the color value from the Original
        /// </summary>
        /// <param name="originalValue"></param>
        /// <returns>
        /// true if color was previously set.
        /// </returns>
        public bool GetOriginalColorValue(ref Color originalValue)
        {

            // The plain Object only gives the ref argument a starting value. If the base supplies
            // nothing of type Color, the is-check fails and originalValue keeps the caller's
            // value.
            object tempObjectValue = new Object();
            if (GetOriginalValue(ref tempObjectValue) && tempObjectValue is Color)
            {
                originalValue = (Color)tempObjectValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// method SetCurrentColorValue
        /// 
        /// sets the current value via the color type
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns>
        /// true if successful
        /// </returns>
        public bool SetCurrentColorValue(Color newValue)
        {
                        
            // now set the current value
            return SetCurrentValue(newValue);
        }

        /// <summary>
        /// method GetCurrentColorValue
        /// 
        /// returns the current color value
        /// </summary>
        /// <param name="currentValue"></param>
        /// <returns>
        /// true if it was previously set
        /// </returns>
        public bool GetCurrentColorValue(ref Color currentValue)
        {
            // Same pattern as the original value. On false, currentValue is left as the caller
            // passed it.
            object tempObjectValue = new Object();
            if (GetCurrentValue(ref tempObjectValue) && tempObjectValue is Color)
            {
                currentValue = (Color)tempObjectValue;
                return true;
            }

            return false;

        }

        /// <summary>
        /// method SetDefaultColorValue
        /// 
        /// called to set the default value for this setting
        /// </summary>
        /// <param name="defaultValue">
        /// the default value for the setting based on type
        /// </param>
        /// <returns>
        /// true if it successful
        /// </returns>
        public bool SetDefaultColorValue(Color defaultValue)
        {
            // The base result is returned unchanged. SettingColorTextBox ignores it in its
            // constructor and DefaultValue setter.
            return SetDefaultValue(defaultValue);
        }

        /// <summary>
        /// method GetDefaultColorValue
        /// 
        /// returns the default value for the setting object.
        /// </summary>
        /// <param name="defaultValue">
        /// the value returned
        /// </param>
        /// <returns>
        /// true if the value was returned.
        /// </returns>
        public bool GetDefaultColorValue(ref Color defaultValue)
        {
            // SettingColorTextBox.Initialize depends on this. A default stored as anything other
            // than Color counts as having no default.
            object tempObjectValue = new Object();
            if (GetDefaultValue(ref tempObjectValue) && tempObjectValue is Color)
            {
                defaultValue = (Color)tempObjectValue;
                return true;
            }

            // defaultValue is not reset on failure, so callers see their own starting value.
            return false;

        }

        #endregion
    }
}
