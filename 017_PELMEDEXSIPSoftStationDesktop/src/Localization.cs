/*
 * Lazily created single instance that wraps a ResourceManager over the Strings resources embedded
 * in this assembly and looks up localized strings by ID.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    internal class Localization
    {
        #region Private Methods and Constructor

        private Localization()
        {
            _ResourceManager = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", System.Reflection.Assembly.GetExecutingAssembly());
        }

        #endregion

        #region Public Methods

        public static Localization Instance()
        {
            // Created on the first call only; later calls return the same object.
            if (_ThisInstance == null)
            {
                _ThisInstance = new Localization();
            }
            return _ThisInstance;
        }

        public string GetString(string strStringId)
        {
            string strString = String.Empty;

            if (_ResourceManager != null)
            {
                // ResourceManager.GetString uses the current UI culture, falls back to neutral
                // resources, and returns null for an unknown ID.
                strString = _ResourceManager.GetString(strStringId);
            }

            return strString;
        }

        #endregion

        #region Private Instance Variables

        private static Localization _ThisInstance = null;
        private ResourceManager _ResourceManager;

        #endregion
    }
}
