/*
 * Loads this assembly's localized strings through one shared ResourceManager. It can also turn a
 * string resource into a keyboard shortcut with KeysParser.
 */
using System.Reflection;
using System.Resources;
using PELMEDEX.Client.Common.UI;

namespace PELMEDEX.ThinClient.Directory
{
	internal class Localization
	{
		private ResourceManager m_Resman;
		private static Localization m_Instance = new Localization();
		
		private Localization()
		{
			m_Resman = new ResourceManager("PELMEDEX.ThinClient.Directory.Strings", GetType().Assembly);
		}

		public static string LoadString(string resourceId)
		{
			return m_Instance.m_Resman.GetString(resourceId);
		}
		public static System.Windows.Forms.Keys LoadKeys(string resourceId)
		{
			return KeysParser.Parse(LoadString(resourceId));
		}
	}
}
