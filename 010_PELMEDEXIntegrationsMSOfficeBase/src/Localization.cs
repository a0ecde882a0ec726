using System;
using System.Resources;
using System.Reflection;
using System.Security.Permissions;

namespace PELMEDEX.Integrations.MSOffice.Base
{
    ///<summary>
    /// Class for loading strings from disk for PELMEDEX.Integrations.MSOffice.Base project.
    ///</summary>
    [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
    internal class Localization
    {
        /// <summary>
        /// Lazy singleton without a lock: concurrent first calls may each create an instance, and
        /// the last one assigned is kept.
        /// </summary>
        private static Localization _instance = null;

        private ResourceManager _resman;

        private Localization()
        {
            // The base name must match the embedded .resources name; otherwise GetString throws
            // MissingManifestResourceException.
            _resman = new ResourceManager("PELMEDEX.Integrations.MSOffice.Base.Strings", this.GetType().Assembly);
        }

        ///<summary>
        /// Create or get a 'Localization' singleton, and return a (localized) value for the given resource ID.
        ///</summary>
        ///<param name="p_strResourceID">String ID to find.</param>
        ///<returns>Corresponding value from the resource file for this loca.</returns>
        public static string LoadString(string p_strResourceID)
        {
            if (_instance == null)
            {
                _instance = new Localization();
            }
            TraceTopics.OfficeBase.verbose("Loading localized string for ID '{}'", new object[] { p_strResourceID });
            // Uses the current UI culture and returns null for an ID with no entry.
            return _instance._resman.GetString(p_strResourceID);
        }
    }
}
