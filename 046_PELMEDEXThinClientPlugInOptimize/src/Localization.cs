using System;
using System.Resources;
using System.Reflection;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Provides access to localized strings.
    /// </summary>
    class Localization
    {
        // The singleton instance
        private static Localization _instance;

        // The main resource manager
        private ResourceManager _resman;

        /// <summary>
        /// Hidden constructor
        /// </summary>
        private Localization()
        {
            // The base name must match the embedded Strings resource. Otherwise lookups throw
            // MissingManifestResourceException.
            _resman = new ResourceManager("PELMEDEX.ThinClient.PlugIn.Optimizer.Strings", GetType().Assembly);
        }

        /// <summary>
        /// Loads the specified string whose resource id is passed in. 
        /// </summary>
        /// <param name="p_strResourceID">Resource id of the string</param>
        /// <returns>The localized string if found, otherwise null.</returns>
        public static String LoadString(String p_strResourceID)
        {
            if (_instance == null)
            {
                // Note that we don't have full synchronization here because it doesn't
                // really cause any damage if two instances are created.
                _instance = new Localization();
            }

            // Load the string from resources
            string strValue = _instance._resman.GetString(p_strResourceID);

            // A missing or empty string is traced but still returned, so callers can receive null
            // or an empty string.
            if (string.IsNullOrEmpty(strValue))
            {
                TraceTopics.InteractionOptimizer.error("Error loading string " + _instance._resman.BaseName + "::" + p_strResourceID);
            }

            return strValue;
        }
    }
}
