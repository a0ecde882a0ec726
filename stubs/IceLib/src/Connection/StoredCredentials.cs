// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the settings of a successful logon, kept for other applications of the user.
namespace PELMEDEX.IceLib.Connection
{
    public class StoredCredentials
    {
        public StoredCredentials(string applicationName, SessionSettings sessionSettings, HostSettings hostSettings, AuthSettings authSettings, StationSettings stationSettings, bool persistPassword)
        {
            ApplicationName = applicationName;
            SessionSettings = sessionSettings;
            HostSettings = hostSettings;
            AuthSettings = authSettings;
            StationSettings = stationSettings;
            HasPersistedPassword = persistPassword && (authSettings is ICAuthSettings || authSettings is AlternateWindowsAuthSettings);
        }

        public string ApplicationName { get; private set; }
        public SessionSettings SessionSettings { get; private set; }
        public HostSettings HostSettings { get; private set; }
        public AuthSettings AuthSettings { get; private set; }
        public StationSettings StationSettings { get; private set; }
        /// <summary>The password is stored with the credentials (only when asked and the logon has one).</summary>
        public bool HasPersistedPassword { get; private set; }
    }
}
