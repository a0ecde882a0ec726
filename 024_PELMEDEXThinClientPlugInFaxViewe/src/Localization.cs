/*
 * Looks up localized strings in the plugin's Strings resources through one shared ResourceManager,
 * created when the type is initialized.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    class Localization
    {
        private Localization()
        {
            this._resman = new ResourceManager("PELMEDEX.ThinClient.PlugIn.FaxViewer.Strings", this.GetType().Assembly);
        }
        private static Localization _instance = new Localization();
        private ResourceManager _resman;

        public static string LoadString(string p_strResourceID)
        {
            // GetString returns null for an unknown id.
            return _instance._resman.GetString(p_strResourceID);
        }
    }
}
