using System.Resources;

namespace PELMEDEX.ThinClient
{
    internal class Localization
    {
        private ResourceManager _resman;

        private static Localization _instance = new Localization();

        /// <summary>
        /// Looks up the "PELMEDEX.ThinClient.Config.Strings" resources embedded in this assembly,
        /// using the current UI culture.
        /// </summary>
        private Localization()
        {
            _resman = new ResourceManager("PELMEDEX.ThinClient.Config.Strings", GetType().Assembly);
        }

        public static string LoadString(string p_strResourceID)
        {
            TraceTopics.UserSettings.note("Loading localized string for ID '{}'", p_strResourceID);
            // ResourceManager returns null for an ID that is not in the resources.
            return _instance._resman.GetString(p_strResourceID);
        }
    }
}
