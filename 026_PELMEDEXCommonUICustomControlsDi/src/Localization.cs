using System.Text;
using System.Resources;
using System.Reflection;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Lazy singleton around one ResourceManager for the dial-pad string table.
    /// </summary>
    class Localization
    {
        #region F I E L D S

        private static Localization _ThisInstance;
        private ResourceManager _ResourceManager;

        #endregion
        #region C O N S T R U C T O R

        /// <summary>
        /// Private constructor.
        /// </summary>
        private Localization()
        {
            // The base name must match the embedded resource's full name, or lookups throw
            // MissingManifestResourceException.
            _ResourceManager = new System.Resources.ResourceManager(
                "PELMEDEX.Common.UI.CustomControls.DialPad.Strings",
                System.Reflection.Assembly.GetExecutingAssembly());
        }
        #endregion

        #region M E T H O D S

        /// <summary>
        /// Gets a singleton instance of the strings class for use with
        /// grabbing localized resource strings.
        /// </summary>
        public static Localization Instance()
        {
            if (_ThisInstance == null)
            {
                _ThisInstance = new Localization();
            }
            return _ThisInstance;
        }

        /// <summary>
        /// Gets the localized string with the specified key or
        /// empty string if a localized version cannot be found.
        /// </summary>
        /// <param name="strStringResource">Key to the string defined in a local resource file.</param>
        public string GetString(string strStringResource)
        {
            string strReturn = string.Empty;
            if (_ResourceManager != null)
            {
                // ResourceManager.GetString returns null for a key it cannot find, so callers can
                // receive null as well as text.
                strReturn = _ResourceManager.GetString(strStringResource);
            }
            return strReturn;
        }
        #endregion
    }
}
