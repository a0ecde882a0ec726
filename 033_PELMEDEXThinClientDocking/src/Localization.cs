using System.Resources;
using System.Security;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// Provides access to the localized strings of this assembly.
	/// </summary>
	internal class Localization
	{
		private ResourceManager _resman;
		/// <summary>
		/// Created once when the type is initialized and shared by every LoadString call.
		/// </summary>
		private static Localization _instance = new Localization();

		private Localization()
		{
			_resman = new ResourceManager("PELMEDEX.ThinClient.Docking.Strings", this.GetType().Assembly);
		}

		public static string LoadString(string p_strResourceID)
		{
			// Looks up using the current UI culture; an unknown ID yields null rather than an
			// exception.
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
