using System.Data;
using System.Resources;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// This class provides a convenient interface to the strings resource file.
	/// </summary>
	internal class Localization
	{
		/// <summary>
		/// Created once when the type loads, so every lookup shares one ResourceManager over this
		/// assembly's Strings resources.
		/// </summary>
		private static Localization _instance = new Localization();

		private ResourceManager _resman;

		private Localization()
		{
			_resman = new ResourceManager("PELMEDEX.ThinClient.Common.Strings", GetType().Assembly);
		}	

		/// <summary>
		/// Given the resource ID, returns the string 
		/// </summary>
		/// <param name="p_strResourceID">
		/// Resource ID of the string in the string table resource of this assembly
		/// </param>
		/// <returns>
		/// The string from the string table resource.
		/// </returns>
		public static string LoadString(string p_strResourceID)
		{
			string strResourceString;
			// GetString uses the current UI culture. It returns null for an unknown ID rather than
			// throwing.
			strResourceString = _instance._resman.GetString(p_strResourceID);
			return strResourceString;
		}
	}
}
