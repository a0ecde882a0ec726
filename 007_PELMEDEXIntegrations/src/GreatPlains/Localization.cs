/*
 * Returns strings from the embedded Strings resources through one lazily created ResourceManager;
 * a missing key yields null.
 */
using System.Reflection;
using System.Resources;

namespace PELMEDEX.Integrations.GreatPlains
{
	internal class Localization
	{
		private Localization()
		{
			_resman = new ResourceManager("PELMEDEX.Integrations.GreatPlains.Strings", GetType().Assembly);
		}
		
		public static string LoadString(string p_strResourceID)
		{
			if (_instance == null)
			{
				_instance = new Localization();
			}
			return _instance._resman.GetString(p_strResourceID);
		}
		
		private static Localization _instance;
		private ResourceManager _resman;
	}
}
