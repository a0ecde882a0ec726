// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the statuses of a set of watched users, kept current from the stand-in server.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class UserStatusList
    {
        private readonly PeopleManager m_Manager;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public UserStatusList(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<WatchedObjectsEventArgs<UserStatusProperty>> WatchedObjectsChanged;

        public void StartWatchingAsync(string[] userIds, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { StartWatching(userIds); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        public void StartWatching(string[] userIds)
        {
            m_Manager.Session.CheckSession();
            foreach (string id in userIds)
                if (StandInServer.Instance.FindUser(id) == null) throw new IceLibException("Unknown user '" + id + "'.");
            lock (m_Watched)
            {
                if (m_Watched.Count == 0) StandInServer.Instance.Changed += OnServerChanged;
                m_Watched.UnionWith(userIds);
            }
        }

        /// <summary>Adds and removes watched users; replace drops all others first.</summary>
        public void ChangeWatchedUsersAsync(string[] usersToAdd, string[] usersToRemove, bool replace, AsyncCompletedEventHandler completed, object userState)
        {
            WatchedUsers.ChangeAsync(this, m_Manager.Session, m_Watched, OnServerChanged, usersToAdd, usersToRemove, replace, completed, userState);
        }

        public void StopWatching()
        {
            lock (m_Watched) { m_Watched.Clear(); StandInServer.Instance.Changed -= OnServerChanged; }
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            StopWatching();
            if (completed != null) completed(this, new AsyncCompletedEventArgs(null, false, userState));
        }

        public bool IsWatching() { lock (m_Watched) return m_Watched.Count > 0; }

        public bool IsWatching(string userId) { lock (m_Watched) return m_Watched.Contains(userId); }

        /// <summary>Per status id, the notes and forward number the user last set with that status.</summary>
        public Dictionary<string, UserStatusPreviousInfo> GetPreviousStatusInfo(string userId)
        {
            if (!IsWatching(userId)) throw new IceLibException("The status of '" + userId + "' is not watched.");
            Dictionary<string, UserStatusPreviousInfo> info = new Dictionary<string, UserStatusPreviousInfo>(StringComparer.OrdinalIgnoreCase);
            ServerUser u = StandInServer.Instance.FindUser(userId);
            lock (StandInServer.Instance.SyncRoot)
                foreach (KeyValuePair<string, string> s in u.Settings.Where(s => s.Key.StartsWith(UserStatusPreviousInfo.SettingPrefix, StringComparison.OrdinalIgnoreCase)))
                {
                    string id = s.Key.Substring(UserStatusPreviousInfo.SettingPrefix.Length), v = s.Value ?? "";
                    int nl = v.IndexOf('\n');
                    info[id] = new UserStatusPreviousInfo { StatusId = id, Notes = nl < 0 ? v : v.Substring(0, nl), ForwardNumber = nl < 0 ? "" : v.Substring(nl + 1) };
                }
            return info;
        }

        /// <summary>The status of the user a status URI (user id) names, read once without watching; null for an unknown user.</summary>
        public UserStatus GetUserStatus(string statusUri)
        {
            if (StandInServer.Instance.FindUser(statusUri) == null) return null;
            lock (m_Watched) { if (m_Watched.Contains(statusUri)) return this[statusUri]; m_Watched.Add(statusUri); }
            try { return this[statusUri]; } finally { lock (m_Watched) m_Watched.Remove(statusUri); }
        }

        /// <summary>Reads the status of the user a status URI names on a worker thread; an unknown user completes with an error.</summary>
        public void GetUserStatusAsync(string statusUri, EventHandler<GetUserStatusCompletedEventArgs> completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                UserStatus status = null; Exception error = null;
                try { status = GetUserStatus(statusUri); if (status == null) throw new IceLibException("Unknown user '" + statusUri + "'."); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new GetUserStatusCompletedEventArgs(status, error, userState));
            });
        }

        /// <exception cref="IceLibException">The user is not watched.</exception>
        public UserStatus this[string userId]
        {
            get
            {
                lock (m_Watched) if (!m_Watched.Contains(userId)) throw new IceLibException("The status of '" + userId + "' is not watched.");
                StandInServer server = StandInServer.Instance;
                ServerUser u = server.FindUser(userId);
                ServerStatus s = server.FindStatus(u.StatusId);
                return new UserStatus
                {
                    UserId = u.Id, LoggedIn = u.LoggedIn, UntilDate = u.UntilDate, UntilTime = u.UntilTime, StatusChanged = u.StatusChanged,
                    ICServers = new ReadOnlyCollection<string>(u.LoggedIn ? new List<string> { server.Data.ServerName } : new List<string>()), OnPhone = u.OnPhone, ForwardNumber = u.ForwardNumber, Notes = u.Notes,
                    Stations = new ReadOnlyCollection<string>(u.Stations.ToList()),
                    StatusMessageDetails = s == null ? null : StatusMessageDetails.From(s)
                };
            }
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerUser u = e.Item as ServerUser;
            if (e.Change != ServerChange.UserStatusChanged || u == null) return;
            lock (m_Watched) if (!m_Watched.Contains(u.Id)) return;
            EventHandler<WatchedObjectsEventArgs<UserStatusProperty>> h = WatchedObjectsChanged;
            if (h != null)
                h(this, new WatchedObjectsEventArgs<UserStatusProperty>(null, new Dictionary<string, IList<UserStatusProperty>>
                    { { u.Id, (UserStatusProperty[])Enum.GetValues(typeof(UserStatusProperty)) } }, null));
        }
    }
}
