/*
 * Loads localized strings from the PELMEDEX.ThinClient.PlugIn.Tracker.Strings resources of this
 * assembly through one ResourceManager created when the class is first used.
 */
using System.Resources;
using System.Reflection;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    class Localization {
        private static Localization _instance = new Localization();

        private ResourceManager _resman;

        private Localization() {
            _resman = new ResourceManager("PELMEDEX.ThinClient.PlugIn.Tracker.Strings", GetType().Assembly);
        }

        public static string LoadString(string resourceId) {
            return _instance._resman.GetString(resourceId);
        }
    }
}
