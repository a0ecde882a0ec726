/*
 * Loads localized strings by ID from the Strings resource embedded in this assembly, through one
 * ResourceManager that is created the first time LoadString runs. An unknown ID yields null, so
 * callers supply their own fallback text.
 */
using System.Resources;
using System.Text;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	internal class Localization
	{
		#region Static Fields

		private static Localization _instance;
		#endregion

		#region Non-Public Constructors

		private Localization()
		{
			this._resman = new ResourceManager("PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Strings", this.GetType().Assembly);
		}
		#endregion

		#region Public Static Methods

		public static string LoadString(string p_strResourceID)
		{
			if (_instance == null)
				_instance = new Localization();

			TraceTopics.ContactPopOutlookPlugin.verbose("Loading localized string for ID '{}'", p_strResourceID);

			return _instance._resman.GetString(p_strResourceID);
		}

		#endregion

		#region Fields

		private ResourceManager _resman;
		#endregion
	}
}
