using System.Resources;

namespace PELMEDEX.ThinClient.QueueStats
{
	/// <summary>
	/// Class which allows for access to localized resources.
	/// </summary>
	internal class Localization
	{
		/// <summary>
		/// The singleton instance of the class.
		/// </summary>
		static private Localization _instance;
		
		/// <summary>
		/// The ResourceManager instance for this class.
		/// </summary>
		private System.Resources.ResourceManager _resman;

		/// <summary>
		/// Constructor
		/// </summary>
		private Localization()
		{
			// The base name must match the embedded Strings resource in this assembly's namespace,
			// or every lookup returns null.
			_resman = new System.Resources.ResourceManager("PELMEDEX.ThinClient.QueueStats.Strings", GetType().Assembly);
		}

		/// <summary>
		/// Loads a string resource from the localized resources located in the
		/// assembly.
		/// </summary>
		/// <param name="p_strResourceID">The resource identifier.</param>
		/// <returns>The localized string.</returns>
		static public string LoadString( string p_strResourceID )
		{
			// The instance is created lazily on first use; two threads arriving at once can each
			// build one.
			if( _instance == null )
			{
				_instance = new Localization();
			}

			// Returns null when the identifier is missing for every culture in the fallback chain.
			return _instance._resman.GetString(p_strResourceID);
		}
	}
}
