namespace PELMEDEX.ThinClient.Desktop.Configuration
{
	/// <summary>
	/// Names of miscellaneous user settings, read through ConfigManager.
	/// </summary>
	public static class MiscSettings
	{
		/// <summary>
		/// The outside line that calls dialled from the client are placed on.
		/// </summary>
		public const string OutsideLine = "OutsideLine";
	}
}
