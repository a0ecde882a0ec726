/*
 * Loads localized UI strings by key from the assembly's Strings resources, through one shared
 * ResourceManager created the first time the class is used.
 */
using System.Reflection;
using System.Resources;

namespace PELMEDEX.ThinClient.Login
{
	/// <summary>
	/// Summary description for Localization.
	/// </summary>
	internal class Localization
	{
		private static readonly Localization _instance = new Localization();

		private ResourceManager	_resman;

		private Localization()
		{
			_resman = new ResourceManager( "PELMEDEX.ThinClient.Login.Strings", this.GetType().Assembly );
		}

		public static string LoadString( string p_strResourceID )
		{
			return _instance._resman.GetString( p_strResourceID );
		}
	}
}
