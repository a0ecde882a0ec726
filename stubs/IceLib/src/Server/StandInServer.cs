// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): one in-process server over the company in the XML
// file named by PELMEDEX_SERVER_DATA (default: ServerData.xml beside this assembly). It checks logons, keeps
// interactions on queues, user settings and voicemails, re-reads the file when it changes and raises Changed for
// what the file added or changed. Licences are always refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        private static readonly object s_Lock = new object();
        private static StandInServer s_Instance;
        private List<ServerEventArgs> m_Pending = new List<ServerEventArgs>();
        private XDocument m_LastDoc;
        private long m_NextId = 1000;
        private FileSystemWatcher m_Watcher;
        private Timer m_ReloadTimer;

        public static StandInServer Instance
        {
            get { lock (s_Lock) return s_Instance ?? (s_Instance = new StandInServer(DefaultDataFile, true)); }
        }

        public static string DefaultDataFile
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA");
                return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandInServer).Assembly.CodeBase).LocalPath), "ServerData.xml") : env;
            }
        }

        public StandInServer(string dataFile, bool watch)
        {
            DataFile = Path.GetFullPath(dataFile);
            Data = new ServerData();
            Reload();
            if (File.Exists(SettingsFile))
                foreach (XElement u in XDocument.Load(SettingsFile).Root.Elements("User"))
                    foreach (XElement e in u.Elements("Setting"))
                        if (FindUser(ServerData.AttributeValue(u, "id")) != null) FindUser(ServerData.AttributeValue(u, "id")).Settings[ServerData.AttributeValue(e, "name")] = e.Value;
            LoadKept();
            if (!watch) return;
            m_ReloadTimer = new Timer(delegate { try { Reload(); } catch (Exception e) { Tracing.TraceException(e, "Reloading " + DataFile); } });
            m_Watcher = new FileSystemWatcher(Path.GetDirectoryName(DataFile), Path.GetFileName(DataFile));
            FileSystemEventHandler h = delegate { m_ReloadTimer.Change(300, Timeout.Infinite); };
            m_Watcher.Changed += h;
            m_Watcher.Created += h;
            m_Watcher.Renamed += delegate { m_ReloadTimer.Change(300, Timeout.Infinite); };
            m_Watcher.EnableRaisingEvents = true;
        }

        public readonly object SyncRoot = new object();
        public string DataFile { get; private set; }
        public ServerData Data { get; private set; }

        /// <summary>Raised outside the lock. QueueId is the queue for interactions, the setting or parameter name for those changes.</summary>
        public event EventHandler<ServerEventArgs> Changed;

        /// <summary>Re-reads the data file and applies what it added or changed since the last read.</summary>
        public void Reload()
        {
            XDocument doc = null;
            for (int i = 0; doc == null; i++)
            {
                try { doc = ServerData.Read(DataFile); }
                catch (IOException) { if (i > 10) throw; Thread.Sleep(100); }
            }
            Run(() => Merge(m_LastDoc == null ? new ServerData() : ServerData.Parse(m_LastDoc, DataFile), ServerData.Parse(doc, DataFile)));
            MergeChatFile(m_LastDoc, doc);
            m_LastDoc = doc;
        }

        private void Merge(ServerData old, ServerData file)
        {
            ServerData d = Data;
            d.ServerName = file.ServerName;
            d.Stations = file.Stations;
            d.Statuses = file.Statuses;
            foreach (ServerUser f in file.Users)
            {
                ServerUser o = old.Users.Find(x => Same(x.Id, f.Id)), u = FindUser(f.Id);
                if (u == null) { d.Users.Add(u = f); Raise(ServerChange.UserStatusChanged, null, u); continue; }
                u.Password = f.Password; u.DisplayName = f.DisplayName; u.Extension = f.Extension; u.Workgroups = f.Workgroups;
                if (o == null || o.StatusId != f.StatusId || o.Notes != f.Notes || o.ForwardNumber != f.ForwardNumber || o.LoggedIn != f.LoggedIn || !o.Stations.SequenceEqual(f.Stations))
                {
                    if (u.StatusId != f.StatusId) u.StatusChanged = DateTime.Now;
                    u.StatusId = f.StatusId; u.Notes = f.Notes; u.ForwardNumber = f.ForwardNumber; u.LoggedIn = f.LoggedIn; u.Stations = f.Stations;
                    Raise(ServerChange.UserStatusChanged, null, u);
                }
                foreach (KeyValuePair<string, string> s in f.Settings)
                    if (o == null || !o.Settings.ContainsKey(s.Key) || o.Settings[s.Key] != s.Value)
                        SetSettingLocked(u, s.Key, s.Value);
            }
            foreach (ServerWorkgroup f in file.Workgroups)
            {
                ServerWorkgroup o = old.Workgroups.Find(x => Same(x.Id, f.Id)), w = FindWorkgroup(f.Id);
                if (w == null) { d.Workgroups.Add(f); continue; }
                w.Extension = f.Extension; w.Members = f.Members;
                if (o == null || !o.ActiveMembers.SequenceEqual(f.ActiveMembers)) w.ActiveMembers = f.ActiveMembers;
            }
            foreach (KeyValuePair<string, string> p in file.Parameters)
            {
                string v;
                if (!old.Parameters.TryGetValue(p.Key, out v) || v != p.Value) { d.Parameters[p.Key] = p.Value; Raise(ServerChange.ParameterChanged, p.Key, p.Value); }
            }
            foreach (ServerDirectory f in file.Directories)
            {
                ServerDirectory o = old.Directories.Find(x => Same(x.Name, f.Name)), sd = FindDirectory(f.Name);
                if (sd == null) { d.Directories.Add(sd = new ServerDirectory { Name = f.Name, DisplayName = f.DisplayName }); }
                foreach (ServerContact c in f.Contacts)
                    if (o == null || !o.Contacts.Exists(x => x.Id == c.Id)) { sd.Contacts.Add(c); Raise(ServerChange.DirectoryChanged, sd.Name, c); }
            }
            foreach (ServerVoicemail v in file.Voicemails)
                if (!old.Voicemails.Exists(x => x.Id == v.Id)) { d.Voicemails.Add(v); Raise(ServerChange.VoicemailAdded, v.UserId, v); }
            foreach (KeyValuePair<string, XElement> e in file.IncomingInteractions)
                if (!old.IncomingInteractions.ContainsKey(e.Key)) CreateFromFile(e.Value);
            MergeClientLib(old, file);
            MergePeople(old, file);
            MergeFaxes(old, file);
        }

        private void CreateFromFile(XElement e)
        {
            Dictionary<string, string> attrs = new Dictionary<string, string>();
            foreach (XAttribute a in e.Attributes())
                if (a.Name != "id" && a.Name != "type" && a.Name != "queue")
                    attrs["Eic_" + char.ToUpperInvariant(a.Name.LocalName[0]) + a.Name.LocalName.Substring(1)] = a.Value;
            foreach (XElement a in e.Elements("Attribute")) attrs[ServerData.AttributeValue(a, "name")] = ServerData.AttributeValue(a, "value");
            attrs[FileKeyAttribute] = ServerData.AttributeValue(e, "id", e.ToString());
            InteractionKind kind = (InteractionKind)Enum.Parse(typeof(InteractionKind), ServerData.AttributeValue(e, "type", "Call"), true);
            try { CreateInteraction(kind, ServerData.AttributeValue(e, "queue"), attrs); }
            catch (IceLibException x) { Tracing.TraceException(x, "Interaction in " + DataFile); }
        }

        /// <summary>A bridge to this server for a client that logs on over the bridge itself (050's logon message).</summary>
        public PELMEDEX.ThinBridge.IBridgeClient CreateBridgeClient()
        {
            return new PELMEDEX.ThinBridge.LocalBridgeClient(new ClientLibAnswers(null));
        }

        // ---- lookups ----
        private static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
        public ServerUser FindUser(string id) { lock (SyncRoot) return Data.Users.Find(u => Same(u.Id, id)); }
        public ServerStation FindStation(string id) { lock (SyncRoot) return Data.Stations.Find(s => Same(s.Id, id)); }
        public ServerWorkgroup FindWorkgroup(string id) { lock (SyncRoot) return Data.Workgroups.Find(w => Same(w.Id, id)); }
        public ServerStatus FindStatus(string id) { lock (SyncRoot) return Data.Statuses.Find(s => Same(s.Id, id)); }
        public ServerDirectory FindDirectory(string name) { lock (SyncRoot) return Data.Directories.Find(s => Same(s.Name, name)); }
        public ServerInteraction Find(long id) { lock (SyncRoot) return Data.Interactions.Find(i => i.Id == id); }

        private ServerUser User(string id) { return FindUser(id) ?? Fail<ServerUser>("Unknown user '" + id + "'."); }
        private ServerInteraction Get(long id) { return Find(id) ?? Fail<ServerInteraction>("Unknown interaction " + id + "."); }
        private static T Fail<T>(string message) { throw new IceLibException(message); }

        /// <summary>A queue id ("User:x", "Workgroup:x", "Station:x") for a user or workgroup id or extension, or a queue id; null for other numbers.</summary>
        public string ResolveQueue(string target)
        {
            lock (SyncRoot)
            {
                if (string.IsNullOrEmpty(target)) return null;
                int colon = target.IndexOf(':');
                if (colon > 0)
                {
                    string kind = target.Substring(0, colon), id = target.Substring(colon + 1);
                    if (kind.EndsWith(" Queue", StringComparison.OrdinalIgnoreCase)) kind = kind.Substring(0, kind.Length - 6); // the client's scoped names "User Queue:x", "Workgroup Queue:x"
                    if (Same(kind, "System")) kind = "User"; // "System Queue:x" is user x's own queue
                    if (Same(kind, "User") && FindUser(id) != null) return FindUser(id).QueueId;
                    if (Same(kind, "Workgroup") && FindWorkgroup(id) != null) return FindWorkgroup(id).QueueId;
                    if (Same(kind, "Station") && FindStation(id) != null) return "Station:" + FindStation(id).Id;
                    if (Same(kind, "Orbit") && FindUser(id) != null) return "Orbit:" + FindUser(id).Id; // "Orbit Queue:x": the calls x parked in a named orbit (Eic_OrbitName)
                    return null;
                }
                ServerUser u = Data.Users.Find(x => Same(x.Id, target) || x.Extension == target);
                if (u != null) return u.QueueId;
                ServerWorkgroup w = Data.Workgroups.Find(x => Same(x.Id, target) || x.Extension == target);
                return w == null ? null : w.QueueId;
            }
        }

        public List<ServerInteraction> QueueContents(string queueId)
        {
            lock (SyncRoot) return Data.Interactions.Where(i => i.Queues.Exists(q => Same(q, queueId))).ToList();
        }

        // ---- logon, status, settings ----
        public ServerUser Logon(string userId, string password)
        {
            return Run(() =>
            {
                ServerUser u = FindUser(userId);
                if (u == null || u.Password != (password ?? string.Empty))
                    throw new IceLibException("The user name or password is not valid.");
                if (!u.LoggedIn) { u.LoggedIn = true; Raise(ServerChange.UserStatusChanged, null, u); }
                return u;
            });
        }

        /// <summary>Single sign-on: the Windows account name must be a user id.</summary>
        public ServerUser LogonWindows(string account)
        {
            ServerUser u = FindUser(account);
            if (u == null) throw new IceLibException("The Windows account '" + account + "' is not a user of this server.");
            return Logon(u.Id, u.Password);
        }

        public void Logoff(string userId)
        {
            Run(() => { ServerUser u = User(userId); if (u.LoggedIn) { u.LoggedIn = false; Raise(ServerChange.UserStatusChanged, null, u); } });
        }

        public void SetUserStatus(string userId, string statusId)
        {
            Run(() =>
            {
                ServerUser u = User(userId);
                u.StatusId = (FindStatus(statusId) ?? Fail<ServerStatus>("Unknown status '" + statusId + "'.")).Id;
                u.StatusChanged = DateTime.Now;
                Raise(ServerChange.UserStatusChanged, null, u);
            });
        }

        public string GetSetting(string userId, string name)
        {
            lock (SyncRoot) { string v; return User(userId).Settings.TryGetValue(name, out v) ? v : null; }
        }

        /// <summary>Stores a user setting; settings written by clients are kept in <see cref="SettingsFile"/> across restarts.</summary>
        public void SetSetting(string userId, string name, string value)
        {
            Run(() =>
            {
                SetSettingLocked(User(userId), name, value);
                Keep(userId, "Setting", name, value);
            });
        }

        /// <summary>Keeps what a client wrote for a user (a setting, profile item or speed-dial list) in <see cref="SettingsFile"/>; null removes it.</summary>
        private void Keep(string userId, string kind, string name, object value)
        {
            XDocument doc = File.Exists(SettingsFile) ? XDocument.Load(SettingsFile) : new XDocument(new XElement("UserSettings"));
            XElement u = doc.Root.Elements("User").FirstOrDefault(x => Same(ServerData.AttributeValue(x, "id"), userId));
            if (u == null) doc.Root.Add(u = new XElement("User", new XAttribute("id", userId)));
            u.Elements(kind).Where(x => Same(ServerData.AttributeValue(x, "name"), name)).Remove();
            if (value != null) u.Add(new XElement(kind, new XAttribute("name", name), value));
            doc.Save(SettingsFile);
        }

        public string SettingsFile { get { return Path.ChangeExtension(DataFile, ".usersettings.xml"); } }

        private void SetSettingLocked(ServerUser u, string name, string value)
        {
            if (value == null) u.Settings.Remove(name); else u.Settings[name] = value;
            Raise(ServerChange.SettingChanged, name, u);
        }

        public string GetParameter(string name)
        {
            lock (SyncRoot) { string v; return Data.Parameters.TryGetValue(name, out v) ? v : null; }
        }

        /// <summary>The stand-in server holds no licences: every request is refused.</summary>
        public bool RequestLicense(string userId, string licence)
        {
            Tracing.TraceStatus("Licence '" + licence + "' for " + userId + " refused: no licences on this server.");
            return false;
        }

        // ---- voicemail ----
        public List<ServerVoicemail> VoicemailsOf(string userId)
        {
            lock (SyncRoot) return Data.Voicemails.Where(v => Same(v.UserId, userId)).OrderByDescending(v => v.Received).ToList();
        }

        private ServerVoicemail Voicemail(string id)
        {
            return Data.Voicemails.Find(v => v.Id == id) ?? Fail<ServerVoicemail>("Unknown voicemail '" + id + "'.");
        }

        /// <summary>Marks the voicemail played and gives its audio file.</summary>
        public string PlayVoicemail(string id)
        {
            lock (SyncRoot) { ServerVoicemail v = Voicemail(id); v.Played = true; return v.File; }
        }

        public void DeleteVoicemail(string id)
        {
            Run(() => { ServerVoicemail v = Voicemail(id); Data.Voicemails.Remove(v); Raise(ServerChange.VoicemailRemoved, v.UserId, v); });
        }

        // ---- interactions ----
        public ServerInteraction CreateInteraction(InteractionKind kind, string queueId, IDictionary<string, string> attrs)
        {
            return Run(() =>
            {
                string q = ResolveQueue(queueId) ?? Fail<string>("Unknown queue '" + queueId + "'.");
                ServerInteraction i = New(kind, "I", attrs);
                if (kind == InteractionKind.Call) AddReverseWhitepages(i);
                if (i.State != "C") i.State = q.StartsWith("User:") ? "A" : "O"; // state="C" in the data file: a call someone already answered
                Place(i, q);
                return i;
            });
        }

        public ServerInteraction MakeCall(string userId, string number)
        {
            return Run(() =>
            {
                ServerUser u = User(userId);
                string q = ResolveQueue(number);
                ServerInteraction call = New(InteractionKind.Call, "O", new Dictionary<string, string> { { "Eic_RemoteTn", number }, { "Eic_RemoteAddress", number }, { "Eic_RemoteId", number }, { "Eic_UserName", u.Id } });
                if (q == null) call.State = "C";
                else
                {
                    ServerUser tu = q.StartsWith("User:") ? User(q.Substring(5)) : null;
                    call.State = "R";
                    call.Attributes["Eic_RemoteName"] = tu != null ? tu.DisplayName : q.Substring(q.IndexOf(':') + 1);
                    ServerInteraction far = New(InteractionKind.Call, "I", new Dictionary<string, string> { { "Eic_RemoteName", u.DisplayName }, { "Eic_RemoteTn", u.Extension }, { "Eic_RemoteId", u.Id } });
                    far.State = tu != null ? "A" : "O";
                    far.PeerId = call.Id;
                    call.PeerId = far.Id;
                    Place(far, q);
                }
                Place(call, u.QueueId);
                UpdateOnPhone();
                return call;
            });
        }

        public void Pickup(long id, string userId)
        {
            Run(() =>
            {
                ServerInteraction i = Live(id);
                ServerUser u = User(userId);
                MoveTo(i, u.QueueId);
                i.State = "C";
                i.Attributes["Eic_UserName"] = u.Id;
                i.Attributes.Remove("Eic_OrbitName"); // picked up: out of its orbit
                Touch(i);
                ServerInteraction p = Find(i.PeerId);
                if (p != null && p.State == "R") { p.State = "C"; Touch(p); }
                UpdateOnPhone();
            });
        }

        public void Hold(long id, bool on)
        {
            Run(() =>
            {
                ServerInteraction i = Live(id);
                if (i.State != "C" && i.State != "H") throw new IceLibException("Only a connected interaction can be held.");
                i.State = on ? "H" : "C";
                Touch(i);
            });
        }

        public void Mute(long id, bool on)
        {
            Run(() =>
            {
                ServerInteraction i = Live(id);
                if (i.State != "C") throw new IceLibException("Only a connected interaction can be muted.");
                i.Attributes["Eic_Muted"] = on ? "1" : "0";
                Touch(i);
            });
        }

        public void Park(long id, string userId)
        {
            // a call named with an orbit (Eic_OrbitName) also shows on the user's orbit queue
            Run(() => { ServerInteraction i = Live(id); ServerUser u = User(userId); MoveTo(i, u.QueueId); if (i["Eic_OrbitName"].Length > 0) Place(i, "Orbit:" + u.Id); i.State = "P"; Touch(i); UpdateOnPhone(); });
        }

        public void Disconnect(long id)
        {
            Run(() =>
            {
                ServerInteraction i = Get(id);
                if (i.IsDisconnected) return;
                End(i, "I");
                ServerInteraction p = Find(i.PeerId);
                if (p != null && !p.IsDisconnected) End(p, "E");
                UpdateOnPhone();
            });
        }

        /// <summary>Blind transfer to a user or workgroup (id or extension); to any other number the interaction leaves this server.</summary>
        public void Transfer(long id, string target)
        {
            Run(() =>
            {
                ServerInteraction i = Live(id);
                string q = ResolveQueue(target);
                if (q == null) { End(i, "I"); UpdateOnPhone(); return; }
                MoveTo(i, q);
                i.State = q.StartsWith("User:") ? "A" : "O";
                i.Attributes["Eic_UserName"] = q.StartsWith("User:") ? q.Substring(5) : string.Empty;
                Touch(i);
                UpdateOnPhone();
            });
        }

        /// <summary>Sends the interaction to a user's voicemail: it leaves the queues and a new voicemail from its remote party is left.</summary>
        public ServerVoicemail TransferToVoicemail(long id, string userId)
        {
            return Run(() =>
            {
                ServerInteraction i = Live(id);
                ServerUser u = User(userId);
                End(i, "I");
                string from = i["Eic_RemoteName"].Length > 0 ? i["Eic_RemoteName"] : i["Eic_RemoteTn"];
                ServerVoicemail v = new ServerVoicemail { Id = "vm-" + i.Id, UserId = u.Id, From = from, Subject = "Voicemail from " + from, Received = DateTime.Now, File = string.Empty };
                Data.Voicemails.Add(v);
                Raise(ServerChange.VoicemailAdded, u.Id, v);
                UpdateOnPhone();
                return v;
            });
        }

        public void SetAttribute(long id, string name, string value)
        {
            Run(() => { ServerInteraction i = Get(id); i.Attributes[name] = value ?? string.Empty; Touch(i); if (i.IsDisconnected && Same(name, "Eic_WrapUpCode")) End(i, i.State); });
        }

        private ServerInteraction Live(long id)
        {
            ServerInteraction i = Get(id);
            return i.IsDisconnected ? Fail<ServerInteraction>("Interaction " + id + " is disconnected.") : i;
        }

        private ServerInteraction New(InteractionKind kind, string direction, IDictionary<string, string> attrs)
        {
            ServerInteraction i = new ServerInteraction { Id = ++m_NextId, Kind = kind };
            if (attrs != null) foreach (KeyValuePair<string, string> a in attrs) i.Attributes[a.Key] = a.Value;
            i.Attributes["Eic_CallId"] = i.Id.ToString();
            if (!i.Attributes.ContainsKey("Eic_ImmediateAccess")) i.Attributes["Eic_ImmediateAccess"] = "1"; // the agent may act on it without a confirmation (immediateAccess="0" in the data file asks)
            i.Attributes["Eic_ObjectType"] = kind == InteractionKind.WorkItem ? "Work Item" : kind.ToString();
            i.Attributes["Eic_CallDirection"] = direction;
            i.Attributes["Eic_InitiationTime"] = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            Data.Interactions.Add(i);
            return i;
        }

        private void Place(ServerInteraction i, string q)
        {
            if (i.Queues.Contains(q)) return;
            i.Queues.Add(q);
            if (!i.Visited.Contains(q)) i.Visited.Add(q);
            if (q.StartsWith("Workgroup:")) i.Attributes["Eic_WorkgroupName"] = q.Substring(10);
            if (q.StartsWith("Workgroup:")) i.Attributes["Eic_WorkgroupQueueDisplayName"] = q.Substring(10);  // workgroups have no display name of their own
            Raise(ServerChange.InteractionAdded, q, i);
        }

        private void MoveTo(ServerInteraction i, string q)
        {
            foreach (string o in i.Queues.ToArray()) if (o != q) { i.Queues.Remove(o); Raise(ServerChange.InteractionRemoved, o, i); }
            Place(i, q);
        }

        private void End(ServerInteraction i, string state)
        {
            i.State = state;
            i.Attributes["Eic_TerminationTime"] = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            ServerWorkgroup w = FindWorkgroup(i["Eic_WorkgroupName"]); // an ACD interaction of a wrap-up workgroup awaits its agent's wrap-up code
            if (w != null && w.WrapUpActive && i["Eic_UserName"].Length > 0) i.Attributes["Eic_WrapupWorkgroupUserSegments"] = i.Id + "~c" + i.Id + "~d" + i.Id + "~" + w.Id + "~" + i["Eic_UserName"];
            Touch(i);
            if (i.Attributes.ContainsKey("Eic_WrapupWorkgroupUserSegments") && i["Eic_WrapUpCode"].Length == 0) return; // stays on the agent's queue until wrapped up
            foreach (string q in i.Queues.ToArray()) { i.Queues.Remove(q); Raise(ServerChange.InteractionRemoved, q, i); }
        }

        private void Touch(ServerInteraction i)
        {
            foreach (string q in i.Queues) Raise(ServerChange.InteractionChanged, q, i);
        }

        private void UpdateOnPhone()
        {
            foreach (ServerUser u in Data.Users)
            {
                bool on = Data.Interactions.Exists(i => i.Kind == InteractionKind.Call && i.Queues.Contains(u.QueueId) && (i.State == "C" || i.State == "H" || i.State == "R"));
                if (on != u.OnPhone) { u.OnPhone = on; Raise(ServerChange.UserStatusChanged, null, u); }
            }
        }

        // ---- events ----
        /// <summary>Announces that a user (de)activated workgroups, so that activation watches re-read them.</summary>
        public void WorkgroupActivationChanged(string userId) { Run(() => Raise(ServerChange.WorkgroupActivationChanged, null, userId)); }

        private void Raise(ServerChange change, string queueId, object item)
        {
            m_Pending.Add(new ServerEventArgs(change, queueId, item));
        }

        private void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        private T Run<T>(Func<T> func)
        {
            T result;
            List<ServerEventArgs> events;
            lock (SyncRoot)
            {
                try { result = func(); }
                finally { events = m_Pending; m_Pending = new List<ServerEventArgs>(); }
            }
            EventHandler<ServerEventArgs> h = Changed;
            if (h != null) foreach (ServerEventArgs e in events) h(this, e);
            return result;
        }
    }
}
