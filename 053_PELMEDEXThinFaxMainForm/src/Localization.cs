using System.Resources;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Strings of this assembly's Strings table, in the current UI culture.
	/// </summary>
	internal static class Localization
	{
		private static readonly ResourceManager _resman = new ResourceManager("PELMEDEX.ThinFax.MainForm.Strings", typeof(Localization).Assembly);

		public static string LoadString(string p_strResourceID)
		{
			return _resman.GetString(p_strResourceID);
		}
	}
}
