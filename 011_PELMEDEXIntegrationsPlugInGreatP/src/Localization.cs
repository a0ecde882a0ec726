using System.Resources;
//
// Localization.cs
//
namespace PELMEDEX.Integrations.PlugIn.GreatPlains
{
	/// <summary>
	/// Loads localized strings from the assembly's resources.
	/// </summary>
	internal class Localization
	{
		private static Localization _instance = null;
		private ResourceManager _resman;

		private Localization()
		{
			// create the resource manager
			_resman = new ResourceManager("PELMEDEX.Integrations.PlugIn.GreatPlains.Strings", this.GetType().Assembly);
		}

		public static string LoadString(string p_strResourceID)
		{
			// The manager is created on first use and the same instance is reused afterwards.
			if (_instance == null)
				_instance = new Localization();

			// Returns null if no resource has this name.
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
