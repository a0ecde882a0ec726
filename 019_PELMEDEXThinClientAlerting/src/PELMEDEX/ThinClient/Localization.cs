/*
 * Keeps one static ResourceManager over the module's Strings resources in this assembly and
 * returns entries by key; GetString yields null for a missing key.
 */
using System.Resources;
using System.Reflection;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Loads localized strings of the module.
	/// </summary>
	internal class Localization
	{
		private ResourceManager _resman;
		private static Localization _instance = new Localization();
		
		private Localization()
		{
			_resman = new ResourceManager("PELMEDEX.ThinClient.Alerting.Strings", this.GetType().Assembly);
		}


		public static string LoadString(string p_strResourceID)
		{
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
