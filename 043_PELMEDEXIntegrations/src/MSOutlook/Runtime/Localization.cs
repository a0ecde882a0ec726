using System.Resources;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Localization internally for this library will be handled by
	/// ResourceManager.  
	/// </summary>
	internal class Localization
	{
		/// <summary>
		/// Created lazily with no locking, so two threads may each build an instance; both read the
		/// same resources.
		/// </summary>
		private static Localization _instance = null;
		private ResourceManager _resman; 

		/// <summary>
		/// Private constructor of this singleton class
		/// Instanciates a resource manager for the string resources
		/// embedded in this assembly
		/// </summary>
		private Localization()
		{
			// The base name must match the namespace-qualified name of the embedded Strings
			// resource, or every lookup fails.
			_resman = new ResourceManager (
				"PELMEDEX.Integrations.MSOutlook.Runtime.Strings",
				GetType().Assembly); 
		}

		/// <summary>
		/// Retrieves a string from the string resource file given a
		/// specified resource ID.
		/// </summary>
		/// <param name="p_strResourceID">The resource ID to localize</param>
		/// <returns>A localized string corresponding to the
		/// specified resource ID</returns>
		public static string LoadString (string p_strResourceID)
		{
			// Initialize the localization system if it has not been.
			if (_instance == null)
			{
				_instance = new Localization();
			} 

			// The format string has no index inside its braces, so the ID may not appear in the
			// trace.
			TraceTopics.Localization.verbose("Loading localized string for ID '{}'", p_strResourceID); 
			// retrieve the localized string using the given resource ID
			return _instance._resman.GetString(p_strResourceID); 
		}
	}
}
