using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.GreatPlains
{
	/// <summary>
	/// What identifies this integration to the server: the licence it needs.
	/// </summary>
	[ComVisible(false)]
	internal static class Integration
	{
		public const string LicenseName = Licenses.GREAT_PLAINS;
	}
}
