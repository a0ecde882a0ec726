using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// Log-on and program settings of the user; Language, ShowSplashScreen, Username, Host and WindowsLoginAuthentication
	/// are kept in LocalSettings, the password never.
	/// </summary>
	public class DocSettings
	{
		public DocSettings()
		{
			_language = LocalSettings.GetValue(@"Settings\Language", string.Empty);
			ShowSplashScreen = LocalSettings.GetValue(@"Settings\ShowSplashScreen", true);
			Username = LocalSettings.GetValue(@"Settings\Username", string.Empty);
			Host = LocalSettings.GetValue(@"Settings\Host", "localhost");
			WindowsLoginAuthentication = LocalSettings.GetValue(@"Settings\WindowsLoginAuthentication", false);
		}

		private string _language;
		public string Language
		{
			get { return _language; }
			set { _language = value; LocalSettings.SetValue(@"Settings\Language", value ?? string.Empty); }
		}

		public bool ShowSplashScreen { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		/// <summary>Server name, or name:port.</summary>
		public string Host { get; set; }
		public bool WindowsLoginAuthentication { get; set; }
		public bool RememberPassword { get; set; }
		public StoredCredentials StoredCredentials { get; set; }

		/// <summary>Keeps the log-on choices (not the password) for the next start.</summary>
		public void Save()
		{
			LocalSettings.SetValue(@"Settings\Username", Username ?? string.Empty);
			LocalSettings.SetValue(@"Settings\Host", Host ?? string.Empty);
			LocalSettings.SetValue(@"Settings\WindowsLoginAuthentication", WindowsLoginAuthentication);
			LocalSettings.SetValue(@"Settings\ShowSplashScreen", ShowSplashScreen);
		}
	}
}
