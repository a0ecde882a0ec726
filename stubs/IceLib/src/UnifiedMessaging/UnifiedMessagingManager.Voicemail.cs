// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the voicemails of UnifiedMessagingManager, a cache of the session user's
// voicemails on the stand-in server, kept current by the server's voicemail events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public partial class UnifiedMessagingManager
    {
        private readonly Dictionary<string, VoicemailMessage> m_Voicemails = new Dictionary<string, VoicemailMessage>();
        private bool m_WatchingVoicemails;

        public event EventHandler<VoicemailEventArgs> NewVoicemail;
        public event EventHandler<VoicemailEventArgs> VoicemailUpdated;
        public event EventHandler<VoicemailEventArgs> VoicemailDeleted;
        /// <summary>A refresh has raised the events for every voicemail, or a change from the server its event.</summary>
        public event EventHandler VoicemailUpdateCompleted;

        /// <summary>Reads the newest voicemails (up to maxMessages, -1 for all): NewVoicemail for those not cached yet,
        /// VoicemailUpdated for cached ones, VoicemailDeleted for those gone, then VoicemailUpdateCompleted.</summary>
        public void RefreshVoicemailCacheAsync(int maxMessages, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                Session.CheckSession();
                lock (m_Voicemails)
                    if (!m_WatchingVoicemails) { StandInServer.Instance.Changed += OnServerVoicemailChanged; m_WatchingVoicemails = true; }
                List<ServerVoicemail> list = StandInServer.Instance.VoicemailsOf(Session.UserId).Take(maxMessages < 0 ? int.MaxValue : maxMessages).ToList();
                List<VoicemailMessage> added = new List<VoicemailMessage>(), updated = new List<VoicemailMessage>(), deleted;
                lock (m_Voicemails)
                {
                    deleted = m_Voicemails.Values.Where(m => !list.Exists(v => v.Id == m.Id)).ToList();
                    foreach (VoicemailMessage m in deleted) m_Voicemails.Remove(m.Id);
                    foreach (ServerVoicemail v in list)
                    {
                        VoicemailMessage m;
                        if (m_Voicemails.TryGetValue(v.Id, out m)) { m.Update(v); updated.Add(m); }
                        else { m_Voicemails[v.Id] = m = new VoicemailMessage(Session, v); added.Add(m); }
                    }
                }
                foreach (VoicemailMessage m in deleted) RaiseVoicemail(VoicemailDeleted, m);
                foreach (VoicemailMessage m in added) RaiseVoicemail(NewVoicemail, m);
                foreach (VoicemailMessage m in updated) RaiseVoicemail(VoicemailUpdated, m);
                EventHandler h = VoicemailUpdateCompleted;
                if (h != null) h(this, EventArgs.Empty);
            }, completed, userState);
        }

        private void OnServerVoicemailChanged(object sender, ServerEventArgs e)
        {
            ServerVoicemail v = e.Item as ServerVoicemail;
            if (v == null || Session.ConnectionState != Connection.ConnectionState.Up || !string.Equals(v.UserId, Session.UserId, StringComparison.OrdinalIgnoreCase)) return;
            VoicemailMessage m;
            EventHandler<VoicemailEventArgs> h;
            lock (m_Voicemails)
            {
                bool cached = m_Voicemails.TryGetValue(v.Id, out m);
                switch (e.Change)
                {
                    case ServerChange.VoicemailAdded: m_Voicemails[v.Id] = m = new VoicemailMessage(Session, v); h = NewVoicemail; break;
                    case ServerChange.VoicemailChanged: if (!cached) return; m.Update(v); h = VoicemailUpdated; break;
                    case ServerChange.VoicemailRemoved: if (!cached) return; m_Voicemails.Remove(v.Id); h = VoicemailDeleted; break;
                    default: return;
                }
            }
            RaiseVoicemail(h, m);
            EventHandler completed = VoicemailUpdateCompleted;
            if (completed != null) completed(this, EventArgs.Empty);
        }

        private void RaiseVoicemail(EventHandler<VoicemailEventArgs> handler, VoicemailMessage message)
        {
            if (handler != null) handler(this, new VoicemailEventArgs(message));
        }
    }
}
