// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the server's status messages, read from the stand-in server's statuses.
using System;
using System.ComponentModel;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class StatusMessageList
    {
        private readonly PeopleManager m_Manager;
        private volatile bool m_Watching;

        public StatusMessageList(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<WatchedObjectsEventArgs<StatusMessageProperty>> WatchedObjectsChanged;

        public bool IsWatching() { return m_Watching; }

        public void StartWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { m_Manager.Session.CheckSession(); if (!m_Watching) StandInServer.Instance.Changed += OnServerChanged; m_Watching = true; }
                catch (Exception e) { error = e; }
                completed?.Invoke(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            StandInServer.Instance.Changed -= OnServerChanged;
            m_Watching = false;
            completed?.Invoke(this, new AsyncCompletedEventArgs(null, false, userState));
        }

        public bool IsValidStatus(string id) { return StandInServer.Instance.FindStatus(id) != null; }

        public StatusMessageDetails this[string id]
        {
            get
            {
                if (!m_Watching) throw new NotCachedException("The status messages are not watched.");
                ServerStatus s = StandInServer.Instance.FindStatus(id);
                if (s == null) throw new IceLibException("Unknown status '" + id + "'.");
                return StatusMessageDetails.From(s);
            }
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            // Statuses change only when the data file is re-read; a reload re-announces parameters.
            if (e.Change == ServerChange.ParameterChanged)
                WatchedObjectsChanged?.Invoke(this, new WatchedObjectsEventArgs<StatusMessageProperty>(null, null, null));
        }
    }
}
