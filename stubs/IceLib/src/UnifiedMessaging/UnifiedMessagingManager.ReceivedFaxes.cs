// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the received faxes of UnifiedMessagingManager, a cache of the session user's
// faxes on the stand-in server, kept current by the server's fax events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public partial class UnifiedMessagingManager
    {
        private readonly Dictionary<string, FaxMessage> m_ReceivedFaxes = new Dictionary<string, FaxMessage>();
        private bool m_WatchingFaxes;
        private System.Threading.SynchronizationContext m_FaxContext;

        public event EventHandler<FaxEventArgs> NewFax;
        public event EventHandler<FaxEventArgs> FaxUpdated;
        public event EventHandler<FaxEventArgs> FaxDeleted;

        /// <summary>Reads the newest faxes (up to maxFaxes), raising on the caller's synchronization context: NewFax for those not cached yet, FaxUpdated for cached ones, FaxDeleted for those gone.</summary>
        public void RefreshFaxCacheAsync(int maxFaxes, AsyncCompletedEventHandler completed, object userState)
        {
            m_FaxContext = System.Threading.SynchronizationContext.Current ?? m_FaxContext;   // fax events go to the caller's (UI) thread
            Run(() =>
            {
                Session.CheckSession();
                lock (m_ReceivedFaxes)
                    if (!m_WatchingFaxes) { StandInServer.Instance.Changed += OnServerFaxChanged; m_WatchingFaxes = true; }
                List<ServerReceivedFax> faxes = StandInServer.Instance.ReceivedFaxesOf(Session.UserId).Take(maxFaxes).ToList();
                List<FaxMessage> added = new List<FaxMessage>(), updated = new List<FaxMessage>(), deleted;
                lock (m_ReceivedFaxes)
                {
                    deleted = m_ReceivedFaxes.Values.Where(m => !faxes.Exists(f => f.Id == m.Id)).ToList();
                    foreach (FaxMessage m in deleted) m_ReceivedFaxes.Remove(m.Id);
                    foreach (ServerReceivedFax f in faxes)
                    {
                        FaxMessage m;
                        if (m_ReceivedFaxes.TryGetValue(f.Id, out m)) { m.Update(f); updated.Add(m); }
                        else { m_ReceivedFaxes[f.Id] = m = new FaxMessage(Session, f); added.Add(m); }
                    }
                }
                foreach (FaxMessage m in deleted) RaiseFax(FaxDeleted, m);
                foreach (FaxMessage m in added) RaiseFax(NewFax, m);
                foreach (FaxMessage m in updated) RaiseFax(FaxUpdated, m);
            }, completed, userState);
        }

        private void OnServerFaxChanged(object sender, ServerEventArgs e)
        {
            ServerReceivedFax f = e.Item as ServerReceivedFax;
            if (f == null || Session.ConnectionState != Connection.ConnectionState.Up || !string.Equals(f.UserId, Session.UserId, StringComparison.OrdinalIgnoreCase)) return;
            FaxMessage m;
            EventHandler<FaxEventArgs> h;
            lock (m_ReceivedFaxes)
            {
                bool cached = m_ReceivedFaxes.TryGetValue(f.Id, out m);
                switch (e.Change)
                {
                    case ServerChange.FaxAdded: m_ReceivedFaxes[f.Id] = m = new FaxMessage(Session, f); h = NewFax; break;
                    case ServerChange.FaxChanged: if (!cached) return; m.Update(f); h = FaxUpdated; break;
                    case ServerChange.FaxRemoved: if (!cached) return; m_ReceivedFaxes.Remove(f.Id); h = FaxDeleted; break;
                    default: return;
                }
            }
            RaiseFax(h, m);
        }

        private void RaiseFax(EventHandler<FaxEventArgs> handler, FaxMessage message)
        {
            if (handler == null) return;
            if (m_FaxContext != null) m_FaxContext.Post(delegate { handler(this, new FaxEventArgs(message)); }, null);
            else handler(this, new FaxEventArgs(message));
        }
    }
}
