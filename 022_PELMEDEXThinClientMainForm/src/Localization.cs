/*
 * Returns strings from the MainForm.Strings resources of this assembly through one shared
 * instance. An unknown ID gives null, not an exception.
 */
using System.Resources;
using System.Reflection;

namespace PELMEDEX.ThinClient.MainForm
{
	sealed class Localization 
	{
		private ResourceManager _resman;
		private static Localization _instance = new Localization();
		private Localization()
		{
            _resman = new ResourceManager("PELMEDEX.ThinClient.MainForm.Strings", this.GetType().Assembly);
		}

		public static string LoadString(string p_strResourceID)
		{
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
