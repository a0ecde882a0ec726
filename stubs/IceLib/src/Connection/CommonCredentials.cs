// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the user's credentials shared by the client applications, kept in a
// per-user file (ApplicationData/PELMEDEX/CommonCredentials.xml); a stored password is protected with the DPAPI stand-in.
using System;
using System.IO;
using System.Xml.Linq;
using Interop.Dpapi;

namespace PELMEDEX.IceLib.Connection
{
    public static class CommonCredentials
    {
        public static string FileName
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PELMEDEX"), "CommonCredentials.xml"); }
        }

        /// <returns>The stored credentials, or null when none are stored.</returns>
        public static StoredCredentials GetCredentials()
        {
            if (!File.Exists(FileName)) return null;
            XElement e = XDocument.Load(FileName).Root;
            Func<string, string> a = n => (string)e.Attribute(n) ?? string.Empty;
            string password = a("password").Length > 0 ? new DataProtector(Store.USE_USER_STORE).Decrypt(a("password")) : string.Empty;
            AuthSettings auth = a("auth") == "Windows" ? new WindowsAuthSettings()
                : a("auth") == "AlternateWindows" ? (AuthSettings)new AlternateWindowsAuthSettings(a("user"), password) : new ICAuthSettings(a("user"), password);
            HostSettings host = new HostSettings(new HostEndpoint(a("host"), int.Parse(a("port"))));
            StationSettings station = a("station").Length > 0 ? (StationSettings)new WorkstationSettings(a("station"), SupportedMedia.Call) : new StationlessSettings();
            return new StoredCredentials(a("application"), new SessionSettings(), host, auth, station, a("password").Length > 0);
        }

        /// <summary>Stores the credentials; when <paramref name="replaceExisting"/> is false, only if none are stored yet.</summary>
        public static void SetCredentials(StoredCredentials credentials, bool replaceExisting)
        {
            if (!replaceExisting && File.Exists(FileName)) return;
            ICAuthSettings ic = credentials.AuthSettings as ICAuthSettings;
            AlternateWindowsAuthSettings alt = credentials.AuthSettings as AlternateWindowsAuthSettings;
            string password = ic != null ? ic.Password : alt != null ? alt.Password : string.Empty;
            HostEndpoint host = credentials.HostSettings.HostEndpoint;
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            new XElement("Credentials",
                new XAttribute("application", credentials.ApplicationName ?? string.Empty),
                new XAttribute("auth", ic != null ? "IC" : alt != null ? "AlternateWindows" : "Windows"),
                new XAttribute("user", ic != null ? ic.UserId : alt != null ? alt.UserName : string.Empty),
                new XAttribute("password", credentials.HasPersistedPassword && password.Length > 0 ? new DataProtector(Store.USE_USER_STORE).Encrypt(password) : string.Empty),
                new XAttribute("host", host.Host), new XAttribute("port", host.Port),
                new XAttribute("station", credentials.StationSettings is StationlessSettings ? string.Empty : credentials.StationSettings.StationId)).Save(FileName);
        }
    }
}
