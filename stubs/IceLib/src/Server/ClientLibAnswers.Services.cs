// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the client library's (part 050) messages for profiles, prompts,
// files, history, memos, screen pops, statistics, status maps, plug-ins, number details, conferences, chat and directory edits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.IceLib.Server
{
    public partial class ClientLibAnswers
    {
        private bool m_WatchHistory, m_WatchPops, m_WatchLight, m_WatchDirectoryList;
        private readonly HashSet<string> m_Stats = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<uint, byte[]> m_Downloads = new Dictionary<uint, byte[]>();
        private readonly Dictionary<string, MemoryStream> m_Uploads = new Dictionary<string, MemoryStream>(StringComparer.OrdinalIgnoreCase);
        private uint m_NextDownload;

        private bool AnswerServices(int code, NotifierReader r, NotifierWriter w)
        {
            switch (code)
            {
                case (int)MessageTypeCodes.ProfileGetRequest:
                    Dictionary<string, string[]> p = m_Server.GetProfile(UserId, r.ReadStrings());
                    Ok(w).Write(p.Count);
                    foreach (KeyValuePair<string, string[]> e in p) w.Write(e.Key).Write(e.Value);
                    break;
                case (int)MessageTypeCodes.ProfileSetRequest: for (int n = r.ReadInt32(); n > 0; n--) m_Server.SetProfile(UserId, r.ReadString(), r.ReadStrings()); Ok(w); break;
                case (int)MessageTypeCodes.ProfileDeleteRequest: for (int n = r.ReadInt32(); n > 0; n--) m_Server.DeleteProfile(UserId, r.ReadString()); Ok(w); break;
                case (int)MessageTypeCodes.VoicePromptManageRequest: m_Server.ManagePrompt(UserId, r.ReadInt32(), r.ReadInt32()); Ok(w); break;
                case (int)MessageType.SessionUserSettingsPutFeed: PutFeed(r, w); break;
                case 170: Download(r, w); break;
                case 154: DownloadBlock(r, w); break;
                case 52: m_WatchHistory = r.ReadBoolean(); Ok(w); break;
                case 53: m_WatchPops = r.ReadBoolean(); Ok(w); break;
                case 210: m_WatchLight = r.ReadBoolean(); Ok(w); PushLight(); break;
                case (int)MessageType.CallHistoryGet: History(r, w); break;
                case 290: string g = Workgroup(r.ReadString()).Id; lock (m_Stats) m_Stats.Add(g); Ok(w); WriteStats(w, g); break;
                case 291: lock (m_Stats) m_Stats.Remove(r.ReadString()); Ok(w); break;
                case 292: AgentStats(r, w); break;
                case 450: FilteredDirectory(r, w); break;
                case 451: m_Server.DeleteFilteredDirectory(r.ReadString()); Ok(w); break;
                case 521: case 522: StatusMap(code == 521, w); break;
                case 150: Plugins(w); break;
                case (int)Message.Type.Station_Info_Request_2: NumberDetails(r, w); break;
                case (int)MessageType.MakeNewConference:
                    r.ReadString();
                    int id = r.ReadInt32();
                    long[] parties = new long[r.ReadInt32()];
                    for (int k = 0; k < parties.Length; k++) parties[k] = Int(r.ReadUInt32()).Id;
                    Ok(w).Write(m_Server.Conference(id, parties));
                    break;
                case (int)MessageType.GetConferenceParties:
                    r.ReadString();
                    List<ServerInteraction> list = m_Server.ConferenceParties(r.ReadInt32());
                    Ok(w).Write((uint)list.Count);
                    foreach (ServerInteraction i in list) w.Write(Wire(i));
                    break;
                case (int)AppCmdId.MAKE_CHAT: Chat(r.ReadString(), w); break;
                case (int)AppCmdId.CONFIG_EXTSMW: m_WatchDirectoryList = r.ReadBoolean(); Ok(w); break;
                case (int)NotificationTag.ClientDirectoryRefresh: RefreshDirectory(r.ReadString(), w); break;
                case (int)NotificationTag.ClientDirectoryUpdate: UpdateContacts(r, w); break;
                case (int)NotificationTag.ClientDirectoryDelete: m_Server.DeleteContacts(r.ReadString(), r.ReadStrings()); Ok(w); break;
                case (int)NotificationTag.ClientDirectoryUpdateLinked:
                    string dir = r.ReadString();
                    for (int n = r.ReadInt32(); n > 0; n--) m_Server.LinkContact(dir, r.ReadString(), r.ReadString(), r.ReadString(), r.ReadString());
                    Ok(w);
                    break;
                case (int)NotificationTag.ClientDirectoryCompare: CompareKeys(r, w); break;
                case (int)NotificationTag.ClientDirectoryCreateSpeedDial: string name = r.ReadString(); r.ReadInt32(); Ok(w).Write(m_Server.CreateSpeedDial(UserId, name)); break;
                case (int)NotificationTag.ClientDirectoryDeleteSpeedDial: m_Server.DeleteSpeedDial(r.ReadString()); Ok(w); break;
                case (int)NotificationTag.ClientDirectoryRenameSpeedDial: m_Server.RenameSpeedDial(r.ReadString(), r.ReadString()); Ok(w); break;
                default: return false;
            }
            return true;
        }

        private ServerWorkgroup Workgroup(string id) { return m_Server.FindWorkgroup(id) ?? Fail<ServerWorkgroup>("Unknown workgroup '" + id + "'."); }

        private void Push(Message.Type type, int id, Action<NotifierWriter> write)
        {
            Message e = Message.CreateEvent(type, id);
            write(e.Payload.Writer);
            m_Client.Raise(e);
        }

        /// <summary>Server events for the watches of this file; added to the server's Changed in Attach.</summary>
        private void OnServerChangedForWatches(object sender, ServerEventArgs e)
        {
            if (m_Session != null ? m_Session.ConnectionState != Connection.ConnectionState.Up : m_BoundUser == null) return;
            string me = UserId;
            switch (e.Change)
            {
                case ServerChange.ForcedLogoff:
                    if (!Same(e.QueueId, me)) break;
                    m_BoundUser = null;
                    Push(Message.Type.Connection_Event, 3, w => w.Write(1u).Write((string)e.Item));
                    break;
                case ServerChange.ConnectionLost: if (Same(e.QueueId, me) && m_Session != null) m_Session.LoseConnection((string)e.Item); break;
                case ServerChange.ServerSwitched: Push(Message.Type.Connection_Event, 4, w => w.Write(1u).Write(e.QueueId).Write(3952).Write(1)); break;
                case ServerChange.MemoAdded:
                    ServerMemo m = (ServerMemo)e.Item;
                    if (m.User.Length == 0 || Same(m.User, me))
                        Push(Message.Type.Client_Memo_Event, 5, w =>
                        {
                            w.Write(m.Text).Write(m.DisplayTime).Write(0).Write(m.Name).Write(m.Text).Write(m.Url).Write(m.Popup)
                             .Write(m.IconFile.Length > 0 && File.Exists(m.IconFile) ? Convert.ToBase64String(File.ReadAllBytes(m.IconFile)) : string.Empty);
                            WriteTime(w, m.Created);
                            w.Write(m.Sound).Write(m.Expiration);
                        });
                    break;
                case ServerChange.MemoRemoved: if (e.QueueId.Length == 0 || Same(e.QueueId, me)) Push(Message.Type.Client_Memo_Deleted, 7, w => w.Write((string)e.Item)); break;
                case ServerChange.VoicemailAdded: case ServerChange.VoicemailRemoved: if (Same(e.QueueId, me)) PushLight(); break;
                case ServerChange.ContactChanged: case ServerChange.ContactRemoved:
                    bool watched;
                    lock (m_Directories) watched = m_Directories.Contains(e.QueueId);
                    ServerDirectory d = m_Server.FindDirectory(e.QueueId);
                    if (watched && d != null)
                        Push(Message.Type.Status_Notify_Event, e.Change == ServerChange.ContactChanged ? 0x71 : 0x70,
                            w => { w.Write(e.QueueId); lock (m_Server.SyncRoot) WriteContacts(w, d, new[] { (ServerContact)e.Item }, e.Change == ServerChange.ContactChanged ? -1L : 0L); });
                    break;
                case ServerChange.UserStatusChanged:
                    ServerUser u = (ServerUser)e.Item;
                    foreach (string g in WatchedStats()) if (u.Workgroups.Contains(g, StringComparer.OrdinalIgnoreCase)) PushStats(g);
                    break;
                case ServerChange.InteractionAdded: case ServerChange.InteractionChanged: case ServerChange.InteractionRemoved:
                    ServerInteraction i = (ServerInteraction)e.Item;
                    if (e.QueueId.StartsWith("Workgroup:") && WatchedStats().Contains(e.QueueId.Substring(10), StringComparer.OrdinalIgnoreCase)) PushStats(e.QueueId.Substring(10));
                    if (!Same(e.QueueId, "User:" + me)) break;
                    if (e.Change == ServerChange.InteractionAdded && m_WatchPops && i["Eic_ScreenPop"].Length > 0)
                        Push(Message.Type.Screen_Pop_Received_Event, 0x35, w => w.Write(Wire(i)).Write(e.QueueId).Write(i["Eic_ScreenPop"]).Write(i["Eic_RemoteName"])
                            .Write(i["Eic_ScreenPopName"].Length > 0 ? i["Eic_ScreenPopName"] : i["Eic_ScreenPop"]).Write(new[] { i["Eic_RemoteTn"], me }));
                    if (e.Change == ServerChange.InteractionAdded && i.State == "A" && Me != null && Me.AutoAnswer)
                        ThreadPool.QueueUserWorkItem(_ => { m_Server.Pickup(i.Id, me); Push(Message.Type.Connection_Event, 0x33, w => w.Write(Wire(i))); });
                    if (e.Change == ServerChange.InteractionRemoved && m_WatchHistory && i.Kind == InteractionKind.Call && i.IsDisconnected)
                        Push(Message.Type.Call_History_Item_Added_Event, 0x34, w => WriteHistory(w, i, me));
                    break;
            }
        }

        private static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        private void PushLight()
        {
            if (m_WatchLight) Push(Message.Type.Voicemail_Notifier_Event, 210, w => w.Write(m_Server.VoicemailsOf(UserId).Exists(v => !v.Played)));
        }

        // ---- times: a file time as two words, high first; -1 for none ----
        private static DateTime? Time(ServerInteraction i, string attr)
        {
            DateTime t;
            return DateTime.TryParseExact(i[attr], "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out t) ? t : (DateTime?)null;
        }

        private static void WriteTime(NotifierWriter w, DateTime? t)
        {
            long v = t.HasValue ? t.Value.ToFileTimeUtc() : -1L;
            w.Write((uint)((ulong)v >> 32)).Write((uint)v);
        }

        private static long ReadTime(NotifierReader r) { uint hi = r.ReadUInt32(); return ((long)hi << 32) | r.ReadUInt32(); }

        // ---- files ----
        private void PutFeed(NotifierReader r, NotifierWriter w)
        {
            string name = r.ReadString();
            int flags = r.ReadInt32();
            byte[] data = r.GetData(r.ReadInt32());
            MemoryStream s;
            lock (m_Uploads)
            {
                if ((flags & 1) != 0) m_Uploads[name] = new MemoryStream();
                if (!m_Uploads.TryGetValue(name, out s)) throw new IceLibException("No upload of '" + name + "' was started.");
                s.Write(data, 0, data.Length);
                if ((flags & 2) != 0) m_Uploads.Remove(name);
            }
            if ((flags & 2) != 0) m_Server.PutFile(UserId, name, s.ToArray());
            Ok(w);
        }

        /// <summary>Message 170 opens a download: handle and block size go back; 154 gives the next block (a short one ends it).</summary>
        private void Download(NotifierReader r, NotifierWriter w)
        {
            byte[] data = m_Server.GetFile(UserId, r.ReadString());
            uint block = (uint)r.ReadInt32(), id;
            lock (m_Downloads) m_Downloads[id = ++m_NextDownload] = data;
            Ok(w).Write(id).Write(block);
        }

        private void DownloadBlock(NotifierReader r, NotifierWriter w)
        {
            uint id = r.ReadUInt32(), block = r.ReadUInt32();
            byte[] data, chunk;
            lock (m_Downloads)
            {
                if (!m_Downloads.TryGetValue(id, out data)) throw new IceLibException("No download " + id + ".");
                chunk = data.Take((int)block).ToArray();
                if (chunk.Length < block) m_Downloads.Remove(id); else m_Downloads[id] = data.Skip(chunk.Length).ToArray();
            }
            Ok(w).Write((uint)chunk.Length).PutData(chunk, chunk.Length);
        }

        // ---- call history ----
        private void WriteHistory(NotifierWriter w, ServerInteraction i, string me)
        {
            string[] names = { "Eic_CallDirection", "Eic_RemoteName", "Eic_RemoteTn", "Eic_RemoteAddress", "Eic_RemoteId", "Eic_WorkgroupName", "Eic_UserName" };
            lock (m_Server.SyncRoot)
            {
                w.Write((int)i.Id).Write(names.Length);
                foreach (string n in names) w.Write(n).Write(i[n]);
                WriteTime(w, Time(i, "Eic_InitiationTime"));
                WriteTime(w, Time(i, "Eic_TerminationTime"));
                string by = i["Eic_UserName"];
                w.Write(by.Length == 0 ? 0u : Same(by, me) ? 1u : 2u); // connected here, or taken elsewhere (forwarded)
            }
        }

        /// <summary>Message 601: calls begun between the filter's times (0 or -1: open), newest first, within the maximum counts (-1: any).</summary>
        private void History(NotifierReader r, NotifierWriter w)
        {
            long start = ReadTime(r), end = ReadTime(r);
            r.ReadInt32();
            int max = r.ReadInt32(), maxMissed = r.ReadInt32(), maxConnected = r.ReadInt32(), maxIn = r.ReadInt32(), maxOut = r.ReadInt32();
            int all = 0, missed = 0, connected = 0, inbound = 0, outbound = 0;
            List<ServerInteraction> found = new List<ServerInteraction>();
            string me = UserId;
            foreach (ServerInteraction i in m_Server.CallHistoryOf(me))
            {
                DateTime? t = Time(i, "Eic_InitiationTime");
                long ft = t.HasValue ? t.Value.ToFileTimeUtc() : 0;
                if (start > 0 && ft < start || end > 0 && ft > end) continue;
                bool isIn = i["Eic_CallDirection"] != "O", isConnected = Same(i["Eic_UserName"], me);
                if (Full(all, max) || isIn && !isConnected && Full(missed, maxMissed) || isConnected && Full(connected, maxConnected) || isIn && Full(inbound, maxIn) || !isIn && Full(outbound, maxOut)) continue;
                all++; if (isIn && !isConnected) missed++; if (isConnected) connected++; if (isIn) inbound++; else outbound++;
                found.Add(i);
            }
            Ok(w).Write(found.Count);
            foreach (ServerInteraction i in found) WriteHistory(w, i, me);
        }

        private static bool Full(int count, int max) { return max >= 0 && count >= max; }

        // ---- workgroup statistics (schema 2) and agent statistics (schema 4) ----
        private string[] WatchedStats() { lock (m_Stats) return m_Stats.ToArray(); }

        private void PushStats(string g) { Push(Message.Type.Queue_Statistic_Change_Event, 290, w => WriteStats(w, g)); }

        private List<ServerInteraction> CallsVia(string queue)
        {
            return m_Server.Data.CallHistory.Concat(m_Server.Data.Interactions).Where(i => i.Kind == InteractionKind.Call && i.Visited.Contains(queue, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        private void WriteStats(NotifierWriter w, string id)
        {
            lock (m_Server.SyncRoot)
            {
                ServerWorkgroup g = Workgroup(id);
                List<ServerInteraction> waiting = m_Server.QueueContents(g.QueueId).Where(i => i.State == "O" || i.State == "A").ToList();
                List<ServerUser> members = g.Members.Select(m_Server.FindUser).Where(u => u != null && u.LoggedIn).ToList();
                Func<ServerUser, ServerStatus> st = u => m_Server.FindStatus(u.StatusId) ?? new ServerStatus();
                w.Write(g.Id).Write(2).Write(waiting.Count);
                WriteTime(w, waiting.Select(i => Time(i, "Eic_InitiationTime")).Where(t => t.HasValue).Min());
                w.Write(members.Count).Write(members.Count(u => st(u).IsAvailable && !u.OnPhone && g.ActiveMembers.Contains(u.Id, StringComparer.OrdinalIgnoreCase)))
                 .Write(members.Count(u => m_Server.QueueContents(u.QueueId).Exists(i => Same(i["Eic_WorkgroupName"], g.Id) && (i.State == "C" || i.State == "H"))))
                 .Write(members.Count(u => st(u).IsAfterCallWork));
                List<ServerInteraction> calls = CallsVia(g.QueueId);
                int nonAcd = g.Members.Sum(m => CallsVia("User:" + m).Count(i => i["Eic_WorkgroupName"].Length == 0));
                Interval(w, calls, i => i["Eic_UserName"].Length > 0, nonAcd, DateTime.MinValue);
                Interval(w, calls, i => i["Eic_UserName"].Length > 0, nonAcd, DateTime.UtcNow.AddMinutes(-30));
            }
        }

        /// <summary>Eight counts: average talk and wait (hundredths of a second), longest talk and wait, received, answered, completed, non-ACD.</summary>
        private static void Interval(NotifierWriter w, List<ServerInteraction> calls, Func<ServerInteraction, bool> answered, int nonAcd, DateTime since)
        {
            calls = calls.Where(i => (Time(i, "Eic_InitiationTime") ?? DateTime.MinValue) >= since).ToList();
            List<double> talk = calls.Where(i => answered(i) && i.IsDisconnected).Select(i => ((Time(i, "Eic_TerminationTime") ?? DateTime.UtcNow) - (Time(i, "Eic_InitiationTime") ?? DateTime.UtcNow)).TotalSeconds).ToList();
            List<double> wait = calls.Where(i => i.State == "O" || i.State == "A").Select(i => (DateTime.UtcNow - (Time(i, "Eic_InitiationTime") ?? DateTime.UtcNow)).TotalSeconds).ToList();
            w.Write((int)(talk.DefaultIfEmpty().Average() * 100)).Write((int)(wait.DefaultIfEmpty().Average() * 100)).Write((int)talk.DefaultIfEmpty().Max()).Write((int)wait.DefaultIfEmpty().Max())
             .Write(calls.Count).Write(calls.Count(answered)).Write(talk.Count).Write(nonAcd);
        }

        private void AgentStats(NotifierReader r, NotifierWriter w)
        {
            string user = r.ReadString(), g = Workgroup(r.ReadString()).Id;
            lock (m_Server.SyncRoot)
            {
                List<ServerInteraction> calls = CallsVia("User:" + user).Where(i => Same(i["Eic_WorkgroupName"], g)).ToList();
                int nonAcd = CallsVia("User:" + user).Count(i => i["Eic_WorkgroupName"].Length == 0);
                Ok(w).Write(user).Write(g).Write(4);
                Interval(w, calls, i => Same(i["Eic_UserName"], user), nonAcd, DateTime.MinValue);
                Interval(w, calls, i => Same(i["Eic_UserName"], user), nonAcd, DateTime.UtcNow.AddMinutes(-30));
            }
        }

        // ---- presence: each server status maps to the OCS presence its flags imply ----
        private static void Ocs(NotifierWriter w, ServerStatus s)
        {
            int a = s.IsDoNotDisturb ? 9500 : s.IsAvailable ? 3500 : s.IsAfterCallWork ? 6500 : 15500;
            string key = a == 9500 ? "DoNotDisturb" : a == 3500 ? "Online" : a == 6500 ? "Busy" : "Away";
            w.Write(key).Write(a == 9500 ? "Do not disturb" : a == 3500 ? "Available" : key).Write(a).Write(false);
        }

        /// <summary>521: every status with its OCS presence; 522: each OCS presence with the first status that maps to it.</summary>
        private void StatusMap(bool toOcs, NotifierWriter w)
        {
            lock (m_Server.SyncRoot)
            {
                List<ServerStatus> all = m_Server.Data.Statuses;
                List<ServerStatus> list = toOcs ? all : all.GroupBy(s => s.IsDoNotDisturb ? 0 : s.IsAvailable ? 1 : s.IsAfterCallWork ? 2 : 3).Select(x => x.First()).ToList();
                Ok(w).Write((uint)list.Count);
                foreach (ServerStatus s in list)
                    if (toOcs) { w.Write(s.Id); Ocs(w, s); } else { Ocs(w, s); w.Write(s.Id); }
            }
        }

        private void Plugins(NotifierWriter w)
        {
            StringBuilder x = new StringBuilder("<thin-components><plugins>");
            lock (m_Server.SyncRoot) foreach (System.Xml.Linq.XElement p in m_Server.Data.Plugins) x.Append(p.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            Ok(w).Write(x.Append("</plugins></thin-components>").ToString());
        }

        /// <summary>Number details: users and workgroups (by id or extension) are internal; other numbers are normalized to + and digits.</summary>
        private void NumberDetails(NotifierReader r, NotifierWriter w)
        {
            string[] numbers = r.ReadStrings();
            Ok(w).Write((uint)numbers.Length);
            foreach (string n in numbers)
            {
                string q = m_Server.ResolveQueue(n), digits = new string(n.Where(char.IsDigit).ToArray());
                string kind = q == null ? string.Empty : q.Substring(0, q.IndexOf(':')), id = q == null ? string.Empty : q.Substring(q.IndexOf(':') + 1);
                string ext = kind == "User" ? m_Server.FindUser(id).Extension : kind == "Workgroup" ? m_Server.FindWorkgroup(id).Extension : null;
                w.Write(n).Write(ext ?? (n.TrimStart().StartsWith("+") ? "+" : string.Empty) + digits).Write(n.Trim()).Write(q != null ? "Internal" : "External")
                 .Write(q != null || digits.Length > 0).Write(kind).Write(id).Write(kind == "User").Write(q != null);
            }
        }

        private void FilteredDirectory(NotifierReader r, NotifierWriter w)
        {
            string name = r.ReadString();
            for (int n = r.ReadInt32(); n > 0; n--) { r.ReadString(); r.ReadString(); }
            Dictionary<string, string> attrs = new Dictionary<string, string>();
            for (int n = r.ReadInt32(); n > 0; n--) attrs[r.ReadString()] = r.ReadString();
            Ok(w).Write(m_Server.CreateFilteredDirectory(name, attrs));
        }

        /// <summary>A chat with a user: the target is offered the chat, this user's side is connected.</summary>
        private void Chat(string target, NotifierWriter w)
        {
            ServerUser me = Me, to = m_Server.FindUser(UserOf(target));
            ServerInteraction far = m_Server.CreateInteraction(InteractionKind.Chat, to.QueueId, new Dictionary<string, string> { { "Eic_RemoteName", me.DisplayName }, { "Eic_RemoteId", me.Id } });
            ServerInteraction mine = m_Server.CreateInteraction(InteractionKind.Chat, me.QueueId, new Dictionary<string, string> { { "Eic_RemoteName", to.DisplayName }, { "Eic_RemoteId", to.Id } });
            m_Server.SetAttribute(mine.Id, "Eic_CallDirection", "O");
            m_Server.Pickup(mine.Id, me.Id);
            lock (m_Server.SyncRoot) { mine.PeerId = far.Id; far.PeerId = mine.Id; }
            Ok(w).Write(Wire(mine));
        }

        // ---- directory edits: field 1 << k is column k of the directory ----
        private void UpdateContacts(NotifierReader r, NotifierWriter w)
        {
            ServerDirectory d = m_Server.FindDirectory(r.ReadString()) ?? Fail<ServerDirectory>("Unknown directory.");
            List<string> cols;
            lock (m_Server.SyncRoot) cols = Columns(d);
            List<ServerContact> list = new List<ServerContact>();
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                ServerContact c = new ServerContact { Id = r.ReadString() };
                for (int f = r.ReadInt32(); f > 0; f--)
                {
                    long bit = r.ReadInt64();
                    int k = Enumerable.Range(0, cols.Count).FirstOrDefault(x => 1L << x == bit);
                    string v = r.ReadString();
                    if (1L << k == bit && k < cols.Count) c.Fields[cols[k]] = v;
                }
                list.Add(c);
            }
            m_Server.UpdateContacts(d.Name, list);
            Ok(w);
        }

        /// <summary>The client's keys against the directory: keys gone, contacts from <c>start</c> on that the client lacks, and the count of keys still there.</summary>
        private void CompareKeys(NotifierReader r, NotifierWriter w)
        {
            ServerDirectory d = m_Server.FindDirectory(r.ReadString()) ?? Fail<ServerDirectory>("Unknown directory.");
            int start = r.ReadInt32();
            string[] keys = r.ReadStrings();
            lock (m_Server.SyncRoot)
            {
                string[] gone = keys.Where(k => !d.Contacts.Exists(c => c.Id == k)).ToArray();
                Ok(w).Write(gone);
                WriteContacts(w, d, d.Contacts.Skip(start).Where(c => !keys.Contains(c.Id)).ToList(), -1L);
                w.Write(keys.Length - gone.Length);
            }
        }

        /// <summary>Sends the directory's contacts again to this client as changed, if it watches the directory.</summary>
        private void RefreshDirectory(string name, NotifierWriter w)
        {
            ServerDirectory d = m_Server.FindDirectory(name) ?? Fail<ServerDirectory>("Unknown directory '" + name + "'.");
            Ok(w);
            bool watched;
            lock (m_Directories) watched = m_Directories.Contains(d.Name);
            if (watched) Push(Message.Type.Status_Notify_Event, 0x71, x => { x.Write(d.Name); lock (m_Server.SyncRoot) WriteContacts(x, d, d.Contacts, -1L); });
        }
    }
}
