/*
 * Loads localized strings from the assembly's embedded Strings resources through one
 * ResourceManager, created once in a static instance; LoadString returns null when the ID is not
 * found.
 */
using System.Resources;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
    // Wrapper around fetching strings for easy localization.

    internal class Localization
    {
        private static Localization _instance = new Localization();
        private ResourceManager _resman;

        private Localization()
        {
            _resman = new ResourceManager("PELMEDEX.ThinClient.PlugIn.AutoStatusChanger.Strings", GetType().Assembly);
        }

        public static string LoadString(string p_strResourceID)
        {
            return _instance._resman.GetString(p_strResourceID);
        }
    }
}
