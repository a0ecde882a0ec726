/*
 * Looks up localized strings by resource ID through one ResourceManager bound to this assembly's
 * RemotingPlugin.Strings resources. That instance is created on the first LoadString call.
 */
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace PELMEDEX.Integrations
{
	class Localization
	{
		private static Localization _instance;
		private ResourceManager _resman;

		private Localization()
		{
			_resman = new ResourceManager("PELMEDEX.Integrations.RemotingPlugin.Strings", GetType().Assembly);
		}

		/// <summary>
		/// Returns whatever GetString gives for the ID under the current UI culture.
		/// </summary>
		public static string LoadString(string p_strResourceID)
		{
			// ensure we have an instance
			if (_instance == null) { _instance = new Localization(); };

			// load the requsted resource string
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
