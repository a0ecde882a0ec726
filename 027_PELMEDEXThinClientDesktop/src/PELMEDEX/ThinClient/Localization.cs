/*
 * Loads localized strings from the desktop string resources in this assembly, through one
 * ResourceManager held by a single private instance.
 */
using System.Reflection;
using System.Resources;

namespace PELMEDEX.ThinClient 
{
	internal class Localization
	{
		private static Localization _instance = new Localization();

		private Localization()
		{
			_resman = new ResourceManager("PELMEDEX.ThinClient.Desktop.Strings", GetType().Assembly);
		}

		private ResourceManager _resman;

		public static string LoadString(string p_strResourceID) 
		{
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
