// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): answers the raw bridge messages of the client library
// (part 050) from the stand-in server's data, and pushes the server's changes to the client as bridge events.
// Every reply starts with the error block: int code, then the text when the code is negative.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinBridge.Interfaces;
using PELMEDEX.Protocol.Warp;

namespace PELMEDEX.IceLib.Server
{
    public partial class ClientLibAnswers : IMessageServer
    {
        private readonly Connection.Session m_Session;
        private readonly StandInServer m_Server = StandInServer.Instance;
        private LocalBridgeClient m_Client;
        private string m_BoundUser;
        // watched queue -> attribute names; watched directories; user settings watch; voicemail list sent
        private readonly Dictionary<string, string[]> m_Queues = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> m_Directories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool m_WatchSettings, m_WatchVoicemail;

        public ClientLibAnswers(Connection.Session session) { m_Session = session; }

        /// <summary>The user this bridge speaks for: the session's, or the one bound by the logon message.</summary>
        private string UserId
        {
            get
            {
                string u = m_Session != null && m_Session.UserId != null ? m_Session.UserId : m_BoundUser;
                if (u == null) throw new IceLibException("Not logged on.");
                return u;
            }
        }

        public void Attach(LocalBridgeClient client)
        {
            m_Client = client;
            m_Server.Changed += OnServerChanged;
            m_Server.Changed += OnServerChangedForWatches;
        }

        public Message Answer(Message request)
        {
            Message reply = request.CreateReply();
            try
            {
                Answer((int)request.MessageType, request.Payload.Reader, reply.Payload.Writer);
            }
            catch (Exception e)
            {
                reply = request.CreateReply();
                reply.Payload.Writer.Write(e is UnauthorizedAccessException ? Constants.E_NOLICENSE : Constants.E_FAIL).Write(e.Message);
            }
            return reply;
        }

        private static NotifierWriter Ok(NotifierWriter w) { return w.Write(Constants.S_OK); }
        private static NotifierWriter OkList(NotifierWriter w) { return w.Write(Constants.S_OK).Write(0); }
        private static uint Wire(ServerInteraction i) { return (uint)i.Id; }
        private ServerInteraction Int(uint wireId) { return m_Server.Find(wireId) ?? Fail<ServerInteraction>("Unknown interaction " + wireId + "."); }
        private static T Fail<T>(string text) { throw new IceLibException(text); }
        private ServerUser Me { get { return m_Server.FindUser(UserId); } }

        private void Answer(int code, NotifierReader r, NotifierWriter w)
        {
            switch (code)
            {
                case 1: Logon(r, w); return;
                case 40: case 42: WatchQueue(r, w, true); return;
                case 41: WatchQueue(r, w, false); return;
                case 43: QueueContents(r, w); return;
                case 47: OkList(w); return;
                case 70: m_WatchSettings = r.ReadBoolean(); Ok(w); if (m_WatchSettings && r.ReadBoolean()) PushSettings(Me.Settings.Keys.ToArray()); return;
                case 111: DirectoryRows(r, w); return;
                case 211: m_WatchVoicemail = true; Ok(w); PushVoicemails(); return;
                case 212: PlayVoicemail(r, w); return;
                case 213: Ok(w); return;
                case 214: m_Server.DeleteVoicemail(r.ReadString()); Ok(w); PushVoicemails(); return;
                case 250: Licences(r, w); return;
                case 251: LicenceWatch(r, w); return;
                case (int)MessageType.SessionGetUserSettings: GetSettings(r, w); return;
                case (int)MessageTypeCodes.SetUserSettingsRequest: SetSettings(r, w); return;
                case (int)MessageType.MakeCall: MakeCall(r, w); return;
                case (int)AppCmdId.INTERACTION: Action(r, w); return;
                case (int)AppCmdId.CONFIG_INTERACTION: GetAttribute(r, w); return;
                case (int)WarpMessageTypes.SELECTEDINTERACTIONSETATTRIBUTESAPPENDVALUELIST: SetAttributes(r, w); return;
                case (int)AppCmdId.CONFIG_EXTSM: Directories(w); return;
                case (int)NotificationTag.ClientWatchDirectories: WatchDirectories(r, w); return;
            }
            AnswerStations(code, r, w);
        }

        /// <summary>Message 1: "&lt;PARAMETERLIST&gt;", then userid/passwd (or nt-userid) checked by the server.</summary>
        private void Logon(NotifierReader r, NotifierWriter w)
        {
            r.ReadString();
            System.Collections.Specialized.HybridDictionary p = r.ReadDictionary();
            ServerUser u = p.Contains("userid") ? m_Server.Logon((string)p["userid"], (string)p["passwd"]) : m_Server.LogonWindows((string)p["nt-userid"]);
            m_BoundUser = u.Id;
            Ok(w);
        }

        // ---- queues ----
        private void WatchQueue(NotifierReader r, NotifierWriter w, bool on)
        {
            r.ReadInt32();
            string queue = r.ReadString();
            string q = m_Server.ResolveQueue(queue) ?? Fail<string>("Unknown queue '" + queue + "'.");
            if (!on) { lock (m_Queues) m_Queues.Remove(queue); OkList(w); return; }
            string[] attrs = r.ReadStrings() ?? new string[0];
            lock (m_Queues) m_Queues[queue] = attrs;
            OkList(w);
            foreach (ServerInteraction i in m_Server.QueueContents(q)) PushItem(0x2a, queue, i, attrs);
        }

        /// <summary>An attribute as this user sees it: a connected call on another user's queue may also be listened to,
        /// joined and coached by this user (Eic_Capabilities bits 8, 8192 and 0x80000000).</summary>
        private string Seen(ServerInteraction i, string name)
        {
            string v = i[name];
            uint caps;
            if (!string.Equals(name, "Eic_Capabilities", StringComparison.OrdinalIgnoreCase) || i.State != "C" || Me == null || i.Queues.Contains(Me.QueueId)
                || !uint.TryParse(v, out caps)) return v;
            return (caps | 8u | 8192u | 0x80000000u).ToString();
        }

        private void QueueContents(NotifierReader r, NotifierWriter w)
        {
            string queue = r.ReadString();
            List<ServerInteraction> items = m_Server.QueueContents(m_Server.ResolveQueue(queue) ?? Fail<string>("Unknown queue '" + queue + "'."));
            Ok(w).Write((uint)items.Count);
            foreach (ServerInteraction i in items) w.Write(queue).Write(Wire(i));
        }

        private void PushItem(int eventId, string queue, ServerInteraction i, string[] attrs)
        {
            Message e = Message.CreateEvent(Message.Type.Status_Notify_Event, eventId);
            e.Payload.Writer.Write(queue).Write(Wire(i));
            if (eventId != 0x29)
            {
                lock (m_Server.SyncRoot)
                {
                    e.Payload.Writer.Write((uint)attrs.Length);
                    foreach (string a in attrs) e.Payload.Writer.Write(a).Write(Seen(i, a));
                }
            }
            m_Client.Raise(e);
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            if (m_Session != null ? m_Session.ConnectionState != Connection.ConnectionState.Up : m_BoundUser == null) return;
            switch (e.Change)
            {
                case ServerChange.InteractionAdded: case ServerChange.InteractionChanged: case ServerChange.InteractionRemoved:
                    List<KeyValuePair<string, string[]>> watched;
                    lock (m_Queues) watched = m_Queues.Where(q => string.Equals(m_Server.ResolveQueue(q.Key), e.QueueId, StringComparison.OrdinalIgnoreCase)).ToList();
                    int id = e.Change == ServerChange.InteractionAdded ? 0x2a : e.Change == ServerChange.InteractionChanged ? 0x28 : 0x29;
                    foreach (KeyValuePair<string, string[]> q in watched) PushItem(id, q.Key, (ServerInteraction)e.Item, q.Value);
                    break;
                case ServerChange.SettingChanged:
                    if (m_WatchSettings && ((ServerUser)e.Item).Id == UserId) PushSettings(new[] { e.QueueId });
                    break;
                case ServerChange.VoicemailAdded: case ServerChange.VoicemailRemoved:
                    if (m_WatchVoicemail && string.Equals(e.QueueId, UserId, StringComparison.OrdinalIgnoreCase)) PushVoicemails();
                    break;
                case ServerChange.DirectoryChanged:
                    bool dir;
                    lock (m_Directories) dir = m_Directories.Contains(e.QueueId);
                    if (!dir) break;
                    Message m = Message.CreateEvent(Message.Type.Status_Notify_Event, 0x6f);
                    m.Payload.Writer.Write(e.QueueId);
                    WriteContacts(m.Payload.Writer, m_Server.FindDirectory(e.QueueId), new[] { (ServerContact)e.Item }, -1L);
                    m_Client.Raise(m);
                    break;
                case ServerChange.DirectoryAdded: // to watchers of the directory list: its schema, then its info
                    ServerDirectory added = (ServerDirectory)e.Item;
                    if (m_WatchDirectoryList) Push(Message.Type.Status_Notify_Event, 0x72, x => { lock (m_Server.SyncRoot) { WriteSchemas(x, new List<ServerDirectory> { added }); WriteInfo(x, added); } });
                    break;
                case ServerChange.DirectoryRemoved: if (m_WatchDirectoryList) Push(Message.Type.Status_Notify_Event, 0x74, x => x.Write(e.QueueId)); break;
            }
        }

        // ---- user settings: several values of one setting are kept as lines of one server value ----
        private static string[] Values(string v) { return v == null ? new string[0] : v.Split('\n'); }

        private void GetSettings(NotifierReader r, NotifierWriter w)
        {
            string[] names = r.ReadStrings();
            Ok(w).Write(names.Length);
            foreach (string n in names) w.Write(n).Write(Values(m_Server.GetSetting(UserId, n)));
        }

        private void SetSettings(NotifierReader r, NotifierWriter w)
        {
            int n = r.ReadInt32();
            for (int k = 0; k < n; k++)
            {
                string name = r.ReadString();
                string[] v = r.ReadStrings();
                m_Server.SetSetting(UserId, name, v == null || v.Length == 0 ? null : string.Join("\n", v));
            }
            Ok(w);
        }

        private void PushSettings(string[] names)
        {
            Message e = Message.CreateEvent(Message.Type.Status_Notify_Event, 70);
            e.Payload.Writer.Write(names.Length);
            foreach (string n in names) e.Payload.Writer.Write(n).Write(Values(m_Server.GetSetting(UserId, n)));
            m_Client.Raise(e);
        }

        // ---- calls and actions ----
        private void MakeCall(NotifierReader r, NotifierWriter w)
        {
            string target = r.ReadString();
            r.ReadString();
            ServerInteraction call = m_Server.MakeCall(UserId, target);
            for (int n = r.ReadInt32(); n > 0; n--) m_Server.SetAttribute(call.Id, r.ReadString(), r.ReadString());
            Ok(w).Write(Wire(call));
        }

        private string UserOf(string target)
        {
            string q = m_Server.ResolveQueue(target);
            return q != null && q.StartsWith("User:") ? q.Substring(5) : Fail<string>("'" + target + "' is not a user.");
        }

        private void Action(NotifierReader r, NotifierWriter w)
        {
            bool custom = r.ReadBoolean();
            uint wire = r.ReadUInt32();
            int action = r.ReadInt32();
            if (custom) { r.ReadString(); if (wire != 0) Int(wire); Ok(w); return; }
            long id = Int(wire).Id;
            switch (action)
            {
                case SecondaryVerbs.Pickup: case SecondaryVerbs.Join: m_Server.Pickup(id, UserId); break;
                case SecondaryVerbs.Disconnect: m_Server.Disconnect(id); break;
                case SecondaryVerbs.Hold: m_Server.Hold(id, r.ReadUInt32() == (uint)AppActionCode.TOGGLE_ON); break;
                case SecondaryVerbs.Mute: m_Server.Mute(id, r.ReadUInt32() == (uint)AppActionCode.TOGGLE_ON); break;
                case SecondaryVerbs.Pause: Toggle(id, "Eic_Paused", r); break;
                case SecondaryVerbs.Private: Toggle(id, "Eic_Private", r); break;
                case SecondaryVerbs.Record: Toggle(id, "Eic_Recorders", r); r.ReadBoolean(); break;
                case SecondaryVerbs.Listen: Toggle(id, "Eic_Monitors", r); r.ReadBoolean(); break;
                case SecondaryVerbs.Coach: // a coach listens and talks to the agent: Eic_Monitors holds "user:Coach"; off goes back to listening
                    m_Server.SetAttribute(id, "Eic_Monitors", r.ReadUInt32() == (uint)AppActionCode.TOGGLE_ON ? UserId + ":Coach" : UserId); r.ReadBoolean(); break;
                case SecondaryVerbs.Park: m_Server.Park(id, UserOf(r.ReadString())); break;
                case SecondaryVerbs.BlindTransfer: m_Server.Transfer(id, r.ReadString()); break;
                case SecondaryVerbs.TransferToVoicemail: m_Server.TransferToVoicemail(id, r.HasMore ? UserOf(r.ReadString()) : UserId); break;
                case (int)InteractionActions.Voicemail: m_Server.TransferToVoicemail(id, UserId); break;
                case SecondaryVerbs.ConsultTransfer:
                    ServerInteraction consult = Int(r.ReadUInt32());
                    m_Server.Disconnect(consult.Id);
                    m_Server.Transfer(id, consult["Eic_RemoteTn"]);
                    break;
                case SecondaryVerbs.RequestHelp: m_Server.SetAttribute(id, "Eic_HelpRequested", UserId + ": " + r.ReadString()); break;
                default: Fail<object>("Unknown action " + action + "."); break;
            }
            Ok(w);
        }

        /// <summary>An on/off action kept as an attribute: the acting user while on, empty while off.</summary>
        private void Toggle(long id, string attr, NotifierReader r)
        {
            bool on = r.ReadUInt32() == (uint)AppActionCode.TOGGLE_ON;
            m_Server.SetAttribute(id, attr, on ? (attr == "Eic_Private" || attr == "Eic_Paused" ? "1" : UserId) : string.Empty);
        }

        private void GetAttribute(NotifierReader r, NotifierWriter w)
        {
            ServerInteraction i = Int(r.ReadUInt32());
            r.ReadInt32();
            string name = r.ReadString();
            lock (m_Server.SyncRoot) Ok(w).Write((ushort)0).Write(name).Write(Seen(i, name));
        }

        private void SetAttributes(NotifierReader r, NotifierWriter w)
        {
            ServerInteraction i = Int(r.ReadUInt32());
            int n = r.ReadInt32();
            for (int k = 0; k < n; k++)
            {
                string name = r.ReadString(), value = r.ReadString();
                bool append = r.ReadBoolean();
                string old;
                lock (m_Server.SyncRoot) old = i[name];
                m_Server.SetAttribute(i.Id, name, append ? old + value : value);
            }
            OkList(w);
        }

        // ---- licences: the stand-in server holds none ----
        private void Licences(NotifierReader r, NotifierWriter w)
        {
            int n = r.ReadInt32();
            Ok(w).Write(n);
            for (int k = 0; k < n; k++)
            {
                string name = r.ReadString();
                int flags = r.ReadInt32();
                w.Write(m_Server.RequestLicense(UserId, name) ? Constants.S_OK : Constants.E_NOLICENSE);
            }
        }

        private void LicenceWatch(NotifierReader r, NotifierWriter w)
        {
            r.ReadBoolean();
            string[] names = r.ReadStrings();
            Ok(w).Write(names.Length);
            foreach (string n in names) w.Write(Constants.E_NOLICENSE).Write("No licence '" + n + "' on this server.");
        }

        // ---- directories: one schema per directory, field k of it is column 1 << k ----
        private static List<string> Columns(ServerDirectory d)
        {
            List<string> cols = new List<string>();
            foreach (ServerContact c in d.Contacts) foreach (string f in c.Fields.Keys) if (!cols.Contains(f, StringComparer.OrdinalIgnoreCase)) cols.Add(f);
            return cols;
        }

        private void Directories(NotifierWriter w)
        {
            lock (m_Server.SyncRoot)
            {
                List<ServerDirectory> dirs = m_Server.Data.Directories;
                WriteSchemas(Ok(w), dirs);
                w.Write((uint)dirs.Count);
                foreach (ServerDirectory d in dirs) WriteInfo(w, d);
                w.Write(new string[0]);
            }
        }

        private static void WriteSchemas(NotifierWriter w, List<ServerDirectory> dirs)
        {
            w.Write((uint)dirs.Count);
            foreach (ServerDirectory d in dirs)
            {
                List<string> cols = Columns(d);
                w.Write(d.Name).Write((uint)cols.Count);
                for (int k = 0; k < cols.Count; k++) w.Write(1L << k).Write(cols[k]).Write(true).Write(false).Write(false).Write(true);
            }
        }

        /// <summary>A directory's info: the company directory, then public contacts lists; category company, speed dial (with its owner) or general.</summary>
        private void WriteInfo(NotifierWriter w, ServerDirectory d)
        {
            bool first = d == m_Server.Data.Directories[0];
            w.Write(d.Name).Write(d.DisplayName ?? d.Name).Write(first ? 9u : 11u).Write(d.Contacts.Count).Write(false).Write(true).Write(false)
             .Write(first ? 15u : d.Owner != null ? 19u : 17u).Write(d.Owner ?? string.Empty).Write(1).Write(d.Name);
        }

        private void WriteContacts(NotifierWriter w, ServerDirectory d, ICollection<ServerContact> contacts, long fields)
        {
            List<string> cols = Columns(d);
            w.Write((uint)contacts.Count);
            foreach (ServerContact c in contacts)
            {
                List<int> ks = Enumerable.Range(0, cols.Count).Where(k => (fields & (1L << k)) != 0 && c.Fields.ContainsKey(cols[k])).ToList();
                w.Write(c.Id).Write((uint)ks.Count);
                foreach (int k in ks) w.Write(1L << k).Write(c[cols[k]]);
            }
        }

        /// <summary>Message 111: rows Start..Start+NumRows of a directory, with the selected fields.</summary>
        private void DirectoryRows(NotifierReader r, NotifierWriter w)
        {
            r.ReadBoolean();
            string name = r.ReadString();
            int start = r.ReadInt32(), count = r.ReadInt32();
            long fields = r.ReadInt64();
            r.ReadString(); r.ReadString(); r.ReadString();
            bool watch = r.ReadBoolean();
            ServerDirectory d = m_Server.FindDirectory(name) ?? Fail<ServerDirectory>("Unknown directory '" + name + "'.");
            if (watch) lock (m_Directories) m_Directories.Add(d.Name);
            lock (m_Server.SyncRoot)
            {
                List<ServerContact> rows = d.Contacts.Skip(start).Take(count).ToList();
                Ok(w).Write((uint)(start > d.Contacts.Count ? 64 : 62));
                WriteContacts(w, d, rows, fields);
                w.Write(start + rows.Count < d.Contacts.Count);
            }
        }

        private void WatchDirectories(NotifierReader r, NotifierWriter w)
        {
            bool on = r.ReadBoolean();
            foreach (string d in r.ReadStrings())
                lock (m_Directories) { if (on) m_Directories.Add(d); else m_Directories.Remove(d); }
            Ok(w);
        }

        // ---- voicemail: the list goes out as event 211 (voicemail-report XML), a play result as event 212 ----
        private void PushVoicemails()
        {
            StringBuilder x = new StringBuilder("<voicemail-report><msgs>");
            foreach (ServerVoicemail v in m_Server.VoicemailsOf(UserId))
                x.AppendFormat("<msg subject=\"{0}\" date-recv=\"{1:yyyyMMdd'T'HHmmss'Z'}\" importance=\"1\" sensitivity=\"0\" read-flag=\"{2}\" id=\"{3}\" body=\"\"><recipients><recipient type=\"to\" name=\"{4}\" addr=\"{4}\" /></recipients><attachments><attachment name=\"{5}\" id=\"{3}.wav\" /></attachments></msg>",
                    SecurityElement.Escape(v.Subject ?? string.Empty), v.Received.ToUniversalTime(), v.Played ? 1 : 0, SecurityElement.Escape(v.Id),
                    SecurityElement.Escape(v.UserId), SecurityElement.Escape(v.From ?? string.Empty));
            x.Append("</msgs></voicemail-report>");
            Message e = Message.CreateEvent(Message.Type.Voicemail_Notifier_Event, 211);
            e.Payload.Writer.Write(x.ToString());
            m_Client.Raise(e);
        }

        private void PlayVoicemail(NotifierReader r, NotifierWriter w)
        {
            string id = r.ReadString(), attachment = r.ReadString();
            string file = m_Server.PlayVoicemail(id);
            Ok(w);
            Message e = Message.CreateEvent(Message.Type.Voicemail_Notifier_Event, 212);
            e.Payload.Writer.Write(Constants.S_OK).Write("Played " + file).Write(id).Write(attachment);
            m_Client.Raise(e);
            if (m_WatchVoicemail) PushVoicemails();
            PushLight();
        }
    }
}
