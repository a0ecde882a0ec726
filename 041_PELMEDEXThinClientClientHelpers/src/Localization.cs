/*
 * A static singleton built when the class is first used, holding a ResourceManager over this
 * assembly's "PELMEDEX.ThinClient.ClientHelpers.Strings" resources. LoadString returns the string
 * for the current UI culture, or null when the key is missing.
 */
namespace PELMEDEX.ThinClient.ClientHelpers
{
	using System.Resources;
	using System.Reflection;

	internal class Localization
	{
		#region Singleton Flavor

		private static Localization _instance = new Localization();
		private Localization()
        {
			_resman = new ResourceManager("PELMEDEX.ThinClient.ClientHelpers.Strings", this.GetType().Assembly);
		}

		#endregion
		#region Public Static Methods

		public static string LoadString(string strResourceID)
		{
			return _instance._resman.GetString(strResourceID);
		}

		#endregion
		#region Private Fields

		private System.Resources.ResourceManager _resman;

		#endregion
	}
}
