// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the fax configuration of a user: the server's cover pages and
// fax settings, where the user's own settings (kept at the server) win.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxConfiguration
    {
        private Dictionary<string, string> m_Settings = new Dictionary<string, string>();

        public FaxConfiguration(UnifiedMessagingManager manager) { Manager = manager; CoverPages = new ReadOnlyCollection<string>(new string[0]); }

        public UnifiedMessagingManager Manager { get; private set; }
        public ReadOnlyCollection<string> CoverPages { get; private set; }

        /// <summary>Reads the configuration from the server.</summary>
        public void Refresh()
        {
            Manager.Session.CheckSession();
            CoverPages = ServerFaxes.Instance.CoverPages().AsReadOnly();
            m_Settings = ServerFaxes.Instance.Settings(Manager.Session.UserId);
        }

        /// <returns>The value, or null when neither the user nor the server has one.</returns>
        public string GetSetting(string name) { string v; return m_Settings.TryGetValue(name, out v) ? v : null; }

        /// <summary>Stores the user's own value (null removes it).</summary>
        public void SetSetting(string name, string value)
        {
            Manager.Session.CheckSession();
            StandInServer.Instance.SetSetting(Manager.Session.UserId, "Fax." + name, value);
            m_Settings = ServerFaxes.Instance.Settings(Manager.Session.UserId);
        }
    }
}
