// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the directory entries of a set of watched users, from the stand-in server.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class UserEntryList
    {
        private readonly PeopleManager m_Manager;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public UserEntryList(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<WatchedObjectsEventArgs<UserEntryProperty>> WatchedObjectsChanged;

        public bool IsWatching() { lock (m_Watched) return m_Watched.Count > 0; }

        public void StopWatching()
        {
            lock (m_Watched) { m_Watched.Clear(); StandInServer.Instance.Changed -= OnServerChanged; }
        }

        public void StartWatchingAsync(string[] userIds, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    m_Manager.Session.CheckSession();
                    foreach (string id in userIds)
                        if (StandInServer.Instance.FindUser(id) == null) throw new IceLibException("Unknown user '" + id + "'.");
                    lock (m_Watched) { if (m_Watched.Count == 0) StandInServer.Instance.Changed += OnServerChanged; m_Watched.UnionWith(userIds); }
                }
                catch (Exception e) { error = e; }
                completed?.Invoke(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        /// <exception cref="IceLibException">The user is not watched.</exception>
        public UserEntry this[string userId]
        {
            get
            {
                lock (m_Watched) if (!m_Watched.Contains(userId)) throw new IceLibException("The entry of '" + userId + "' is not watched.");
                ServerUser u = StandInServer.Instance.FindUser(userId);
                if (u == null) throw new IceLibException("Unknown user '" + userId + "'.");
                // The stand-in company is one site: every user's home is this server.
                return new UserEntry(u.Id, StandInServer.Instance.Data.ServerName);
            }
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerUser u = e.Item as ServerUser;
            if (e.Change != ServerChange.UserStatusChanged || u == null) return;
            lock (m_Watched) if (!m_Watched.Contains(u.Id)) return;
            WatchedObjectsChanged?.Invoke(this, new WatchedObjectsEventArgs<UserEntryProperty>(null, new Dictionary<string, IList<UserEntryProperty>>
                { { u.Id, (UserEntryProperty[])Enum.GetValues(typeof(UserEntryProperty)) } }, null));
        }
    }
}
