// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the status messages each watched user may select (on the stand-in
// server: the company's statuses, less those named in the user's "HiddenStatuses" setting, comma-separated).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class FilteredStatusMessageList
    {
        private readonly PeopleManager m_Manager;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public FilteredStatusMessageList(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<FilteredStatusMessageChangedEventArgs> WatchedObjectsChanged;

        public bool IsWatching(string userId) { lock (m_Watched) return m_Watched.Contains(userId); }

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
                    lock (m_Watched)
                    {
                        if (m_Watched.Count == 0) StandInServer.Instance.Changed += OnServerChanged;
                        m_Watched.UnionWith(userIds);
                    }
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        /// <summary>Adds and removes watched users; replace drops all others first.</summary>
        public void ChangeWatchedUsersAsync(string[] usersToAdd, string[] usersToRemove, bool replace, AsyncCompletedEventHandler completed, object userState)
        {
            WatchedUsers.ChangeAsync(this, m_Manager.Session, m_Watched, OnServerChanged, usersToAdd, usersToRemove, replace, completed, userState);
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            lock (m_Watched) { m_Watched.Clear(); StandInServer.Instance.Changed -= OnServerChanged; }
            if (completed != null) completed(this, new AsyncCompletedEventArgs(null, false, userState));
        }

        public ReadOnlyCollection<StatusMessageDetails> this[string userId]
        {
            get
            {
                if (!IsWatching(userId)) throw new NotCachedException("The statuses of '" + userId + "' are not watched.");
                StandInServer server = StandInServer.Instance;
                string[] hidden = (server.GetSetting(userId, "HiddenStatuses") ?? "").Split(',').Select(s => s.Trim()).ToArray();
                lock (server.SyncRoot)
                    return server.Data.Statuses.Where(s => !hidden.Contains(s.Id, StringComparer.OrdinalIgnoreCase)).Select(StatusMessageDetails.From).ToList().AsReadOnly();
            }
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerUser u = e.Item as ServerUser;
            bool all = e.Change == ServerChange.ParameterChanged;
            if (!all && !(e.Change == ServerChange.SettingChanged && u != null && string.Equals(e.QueueId, "HiddenStatuses", StringComparison.OrdinalIgnoreCase))) return;
            Dictionary<string, ReadOnlyCollection<StatusMessageDetails>> changed = new Dictionary<string, ReadOnlyCollection<StatusMessageDetails>>(StringComparer.OrdinalIgnoreCase);
            string[] ids;
            lock (m_Watched) ids = m_Watched.Where(id => all || string.Equals(id, u.Id, StringComparison.OrdinalIgnoreCase)).ToArray();
            foreach (string id in ids) changed[id] = this[id];
            EventHandler<FilteredStatusMessageChangedEventArgs> h = WatchedObjectsChanged;
            if (changed.Count > 0 && h != null) h(this, new FilteredStatusMessageChangedEventArgs(changed));
        }
    }
}
