// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the session user's activation in watched workgroups (stand-in server's active members).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class UserWorkgroupActivationList
    {
        private readonly PeopleManager m_Manager;
        private readonly List<string> m_Watched = new List<string>();

        public UserWorkgroupActivationList(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<WatchedObjectsEventArgs<UserWorkgroupActivationProperty>> WatchedObjectsChanged;

        public bool IsWatching() { lock (m_Watched) return m_Watched.Count > 0; }

        public void StartWatching(string[] workgroups)
        {
            m_Manager.Session.CheckSession();
            foreach (string w in workgroups)
                if (StandInServer.Instance.FindWorkgroup(w) == null) throw new IceLibException("Unknown workgroup '" + w + "'.");
            lock (m_Watched) { if (m_Watched.Count == 0) StandInServer.Instance.Changed += OnServerChanged; m_Watched.AddRange(workgroups.Except(m_Watched)); }
        }

        /// <summary>Adds and removes watched workgroups; replace drops all others first.</summary>
        public void ChangeWatchedWorkgroups(string[] workgroupsToAdd, string[] workgroupsToRemove, bool replace)
        {
            lock (m_Watched) { if (replace) m_Watched.Clear(); }
            if (workgroupsToAdd != null) StartWatching(workgroupsToAdd);
            lock (m_Watched) if (workgroupsToRemove != null) m_Watched.RemoveAll(w => workgroupsToRemove.Contains(w, StringComparer.OrdinalIgnoreCase));
        }

        public void StopWatching()
        {
            lock (m_Watched) { m_Watched.Clear(); StandInServer.Instance.Changed -= OnServerChanged; }
        }

        public ReadOnlyCollection<UserWorkgroupActivation> GetList()
        {
            string user = m_Manager.Session.UserId;
            lock (m_Watched)
                return m_Watched.Select(w => StandInServer.Instance.FindWorkgroup(w)).Where(w => w != null)
                    .Select(w => new UserWorkgroupActivation(w.Id, w.ActiveMembers.Contains(user, StringComparer.OrdinalIgnoreCase))).ToList().AsReadOnly();
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            // A re-read of the data file (which holds the active members) re-announces parameters.
            if (e.Change == ServerChange.ParameterChanged || e.Change == ServerChange.WorkgroupActivationChanged)
                WatchedObjectsChanged?.Invoke(this, new WatchedObjectsEventArgs<UserWorkgroupActivationProperty>(null, null, null));
        }
    }
}
