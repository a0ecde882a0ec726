/*
 * Looks up localized strings by ID from this assembly's embedded Strings resources through one
 * shared ResourceManager, which the private static instance builds once.
 */
using System.Resources;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
	internal class Localization
	{
        private ResourceManager _resman;

        private static Localization _instance = new Localization();

        private Localization()
        {
            _resman = new ResourceManager("PELMEDEX.ThinClient.PlugIn.Voicemail.Strings", this.GetType().Assembly);
        }

        public static string LoadString(string p_strResourceID)
        {
            // If the ID is not found, GetString returns null rather than throwing an exception.
            string value = _instance._resman.GetString(p_strResourceID);

            return value;
        }
	}
}
