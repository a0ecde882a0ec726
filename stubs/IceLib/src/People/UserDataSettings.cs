// Stand-in for the vendor client SDK (PELMEDEX.IceLib): data kept for the session user (allowed classifications, supervised
// workgroups), read from the user's settings of those names on the stand-in server (comma-separated lists).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class UserDataSettings
    {
        private readonly PeopleManager m_Manager;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public UserDataSettings(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<WatchedAttributesEventArgs> WatchedAttributesChanged;

        public bool IsWatching() { lock (m_Watched) return m_Watched.Count > 0; }

        public void StartWatching(params string[] attributes)
        {
            m_Manager.Session.CheckSession();
            lock (m_Watched) { if (m_Watched.Count == 0) StandInServer.Instance.Changed += OnServerChanged; m_Watched.UnionWith(attributes); }
        }

        public void StopWatching()
        {
            lock (m_Watched) { m_Watched.Clear(); StandInServer.Instance.Changed -= OnServerChanged; }
        }

        public ReadOnlyCollection<string> AllowedClassificationList { get { return List(UserDataAttributes.AllowedClassificationList); } }
        public ReadOnlyCollection<string> SupervisedWorkgroups { get { return List(UserDataAttributes.SupervisedWorkgroups); } }
        /// <summary>The external systems the user is set up for (the user setting of that name: a comma-separated list of system names).</summary>
        public ExternalSystemConfigurationList ExternalSystemConfigurations { get { return new ExternalSystemConfigurationList(List(UserDataAttributes.ExternalSystemConfigurations)); } }

        private ReadOnlyCollection<string> List(string name)
        {
            lock (m_Watched) if (!m_Watched.Contains(name)) throw new NotCachedException("Not watched: " + name);
            string v = StandInServer.Instance.GetSetting(m_Manager.Session.UserId, name) ?? string.Empty;
            return v.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList().AsReadOnly();
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerUser u = e.Item as ServerUser;
            if (e.Change != ServerChange.SettingChanged || u == null || !string.Equals(u.Id, m_Manager.Session.UserId, StringComparison.OrdinalIgnoreCase)) return;
            lock (m_Watched) if (!m_Watched.Contains(e.QueueId)) return;
            WatchedAttributesChanged?.Invoke(this, new WatchedAttributesEventArgs(new[] { e.QueueId }));
        }
    }
}
