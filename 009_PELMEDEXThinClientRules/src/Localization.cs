using System;
using System.Text;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// Easy access to Resource Manager without having to instantiate a new
    /// object each time.
    /// </summary>
    class Localization
    {
        private static Localization _instance = new Localization();
        private System.Resources.ResourceManager _resman;
        private Localization()
        {
            // The base name must match the embedded resource's full manifest name,
            // "PELMEDEX.ThinClient.Rules.UI.Strings", in this class's assembly, or every lookup
            // throws MissingManifestResourceException.
            _resman = new System.Resources.ResourceManager("PELMEDEX.ThinClient.Rules.UI.Strings", this.GetType().Assembly);
        }

        /// <summary>
        /// Easy access to a static Resource Manager object, so that you don't have to keep creating one
        /// </summary>
        public static string LoadString(String p_strResourceID)
        {
            // Returns null when the key is absent; the current UI culture picks the translation.
            return _instance._resman.GetString(p_strResourceID);
        }

    }
}
