namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Handler for notifications about changed configuration settings.
	/// </summary>
	public delegate void ConfigurationSettingsEventHandler(object sender, ConfigurationSettingsEventArgs e);
}
