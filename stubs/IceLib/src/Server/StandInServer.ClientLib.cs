// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): what the client library (part 050) asks of the server besides
// calls and settings: memos, forced logoff, lost connections and switchover, call history, conferences, contact edits, speed dials, filtered
// directories, profiles, voice prompts and user files (kept in the folder <data file>.files beside the data file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        private readonly Dictionary<int, List<long>> m_Conferences = new Dictionary<int, List<long>>();
        private readonly Dictionary<string, string> m_Links = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> m_SpeedDials = new HashSet<string>(StringComparer.OrdinalIgnoreCase), m_Filtered = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> m_PromptsRecorded = new HashSet<string>(StringComparer.OrdinalIgnoreCase), m_PromptsSaved = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private int m_NextConference, m_NextDirectory;

        private void MergeClientLib(ServerData old, ServerData file)
        {
            Data.Plugins = file.Plugins; Data.Files = file.Files; Data.Folder = file.Folder; Data.CallHistory = file.CallHistory;
            if (!System.Xml.Linq.XNode.DeepEquals(old.Responses, file.Responses)) { Data.Responses = file.Responses; Raise(ServerChange.ResponsesChanged, null, file.Responses); }
            foreach (ServerMemo m in file.Memos)
                if (!old.Memos.Exists(x => x.Name == m.Name && x.Text == m.Text)) { Data.Memos.RemoveAll(x => x.Name == m.Name); Data.Memos.Add(m); Raise(ServerChange.MemoAdded, m.User, m); }
            foreach (ServerMemo m in old.Memos)
                if (!file.Memos.Exists(x => x.Name == m.Name) && Data.Memos.RemoveAll(x => x.Name == m.Name) > 0) Raise(ServerChange.MemoRemoved, m.User, m.Name);
            foreach (ServerUser f in file.Users)
                if (old.Users.Exists(x => Same(x.Id, f.Id) && x.LoggedIn) && !f.LoggedIn) Raise(ServerChange.ForcedLogoff, f.Id, "Logged off by the administrator.");
            foreach (ServerUser f in file.Users)
                if (f.ConnectionLost && !old.Users.Exists(x => Same(x.Id, f.Id) && x.ConnectionLost)) Raise(ServerChange.ConnectionLost, f.Id, "The connection to the server was lost.");
            if (old.Users.Count > 0 && !Same(old.ServerName, file.ServerName)) Raise(ServerChange.ServerSwitched, file.ServerName, null);
        }

        // ---- memos, forced logoff ----
        public void PostMemo(ServerMemo m)
        {
            Run(() => { Data.Memos.RemoveAll(x => x.Name == m.Name); Data.Memos.Add(m); Raise(ServerChange.MemoAdded, m.User, m); });
        }

        public void DeleteMemo(string name)
        {
            Run(() =>
            {
                ServerMemo m = Data.Memos.Find(x => x.Name == name) ?? Fail<ServerMemo>("Unknown memo '" + name + "'.");
                Data.Memos.Remove(m);
                Raise(ServerChange.MemoRemoved, m.User, m.Name);
            });
        }

        /// <summary>The administrator logs the user off: every session of the user is told and closed.</summary>
        public void ForceLogoff(string userId, string reason)
        {
            Run(() => { ServerUser u = User(userId); u.LoggedIn = false; Raise(ServerChange.UserStatusChanged, null, u); Raise(ServerChange.ForcedLogoff, u.Id, reason); });
        }

        // ---- history ----
        /// <summary>The user's ended calls, from the data file and from this run, newest first.</summary>
        public List<ServerInteraction> CallHistoryOf(string userId)
        {
            lock (SyncRoot)
                return Data.CallHistory.Concat(Data.Interactions.Where(i => i.Kind == InteractionKind.Call && i.IsDisconnected))
                    .Where(i => i.Visited.Contains("User:" + userId, StringComparer.OrdinalIgnoreCase)).OrderByDescending(i => i["Eic_InitiationTime"]).ToList();
        }

        // ---- conferences ----
        /// <summary>Joins connected or held interactions into conference <paramref name="id"/> (0: a new one) and gives its id.</summary>
        public int Conference(int id, IEnumerable<long> parties)
        {
            return Run(() =>
            {
                List<long> list;
                if (id == 0) m_Conferences[id = ++m_NextConference] = new List<long>();
                if (!m_Conferences.TryGetValue(id, out list)) throw new IceLibException("Unknown conference " + id + ".");
                foreach (long p in parties)
                {
                    ServerInteraction i = Live(p);
                    if (i.State != "C" && i.State != "H") throw new IceLibException("Only connected or held interactions can join a conference.");
                    if (!list.Contains(p)) list.Add(p);
                    i.State = "C";
                    i.Attributes["Eic_ConferenceId"] = id.ToString();
                    Touch(i);
                }
                return id;
            });
        }

        public List<ServerInteraction> ConferenceParties(int id)
        {
            lock (SyncRoot)
            {
                List<long> list;
                if (!m_Conferences.TryGetValue(id, out list)) throw new IceLibException("Unknown conference " + id + ".");
                return list.Select(Find).Where(i => i != null && !i.IsDisconnected).ToList();
            }
        }

        // ---- directories ----
        private ServerDirectory Directory(string name) { return FindDirectory(name) ?? Fail<ServerDirectory>("Unknown directory '" + name + "'."); }

        /// <summary>Changes the given fields of contacts (by id); a contact with an unknown or empty id is added.</summary>
        public void UpdateContacts(string directory, IEnumerable<ServerContact> contacts)
        {
            Run(() =>
            {
                ServerDirectory d = Directory(directory);
                foreach (ServerContact n in contacts)
                {
                    ServerContact c = d.Contacts.Find(x => x.Id == n.Id);
                    if (c == null)
                    {
                        if (string.IsNullOrEmpty(n.Id)) n.Id = d.Name + "-" + (d.Contacts.Count + 1);
                        d.Contacts.Add(n);
                        Raise(ServerChange.DirectoryChanged, d.Name, n);
                        continue;
                    }
                    foreach (KeyValuePair<string, string> f in n.Fields) c.Fields[f.Key] = f.Value;
                    Raise(ServerChange.ContactChanged, d.Name, c);
                }
                KeepSpeedDial(d);
            });
        }

        public void DeleteContacts(string directory, IEnumerable<string> ids)
        {
            Run(() =>
            {
                ServerDirectory d = Directory(directory);
                foreach (string id in ids)
                {
                    ServerContact c = d.Contacts.Find(x => x.Id == id) ?? Fail<ServerContact>("Unknown contact '" + id + "' in " + d.Name + ".");
                    d.Contacts.Remove(c);
                    Raise(ServerChange.ContactRemoved, d.Name, c);
                }
                KeepSpeedDial(d);
            });
        }

        /// <summary>Links a contact to a contact of another directory (and one of its numbers).</summary>
        public void LinkContact(string directory, string id, string linkDirectory, string linkId, string number)
        {
            lock (SyncRoot)
            {
                if (!Directory(directory).Contacts.Exists(x => x.Id == id) || !Directory(linkDirectory).Contacts.Exists(x => x.Id == linkId))
                    throw new IceLibException("Unknown contact to link.");
                m_Links[directory + "/" + id] = linkDirectory + "/" + linkId + "/" + number;
            }
        }

        public string LinkOf(string directory, string id) { lock (SyncRoot) { string l; return m_Links.TryGetValue(directory + "/" + id, out l) ? l : null; } }

        /// <summary>A speed-dial list of the user: a new contacts directory named user/name.</summary>
        public string CreateSpeedDial(string userId, string name)
        {
            return Run(() =>
            {
                string id = User(userId).Id + "/" + name;
                if (FindDirectory(id) != null) throw new IceLibException("The speed-dial list '" + name + "' exists.");
                ServerDirectory d = new ServerDirectory { Name = id, DisplayName = name, Owner = User(userId).Id };
                Data.Directories.Add(d);
                m_SpeedDials.Add(id);
                KeepSpeedDial(d);
                Raise(ServerChange.DirectoryAdded, id, d);
                return id;
            });
        }

        public void RenameSpeedDial(string id, string name)
        {
            lock (SyncRoot) { if (!m_SpeedDials.Contains(id)) throw new IceLibException("No speed-dial list '" + id + "'."); FindDirectory(id).DisplayName = name; KeepSpeedDial(FindDirectory(id)); }
        }

        public void DeleteSpeedDial(string id) { Run(() => { ServerDirectory d = FindDirectory(id); RemoveDirectory(m_SpeedDials, id); Keep(d.Owner, "Directory", id, null); Raise(ServerChange.DirectoryRemoved, id, null); }); }

        /// <summary>Keeps a speed-dial list with its contacts in the settings file, laid out as a Directory of the data file.</summary>
        private void KeepSpeedDial(ServerDirectory d)
        {
            if (m_SpeedDials.Contains(d.Name))
                Keep(d.Owner, "Directory", d.Name, new object[] { new XAttribute("displayName", d.DisplayName),
                    d.Contacts.Select(c => new XElement("Contact", new XAttribute("id", c.Id), c.Fields.Select(f => new XAttribute(f.Key, f.Value)))) });
        }

        /// <summary>Reads back the profile items and speed-dial lists that clients wrote (kept in the settings file).</summary>
        private void LoadKept()
        {
            if (!File.Exists(SettingsFile)) return;
            foreach (XElement u in XDocument.Load(SettingsFile).Root.Elements("User").Where(x => FindUser(ServerData.AttributeValue(x, "id")) != null))
            {
                foreach (XElement e in u.Elements("Profile")) User(ServerData.AttributeValue(u, "id")).Profile[ServerData.AttributeValue(e, "name")] = e.Value;
                foreach (ServerDirectory d in ServerData.Parse(new XDocument(new XElement("Kept", new XElement("Directories", u.Elements("Directory")))), DataFile).Directories)
                    if (FindDirectory(d.Name) == null) { d.Owner = User(ServerData.AttributeValue(u, "id")).Id; Data.Directories.Add(d); m_SpeedDials.Add(d.Name); }
            }
        }

        /// <summary>A directory of the contacts (of all directories) whose fields hold all the given values; gives its id.</summary>
        public string CreateFilteredDirectory(string name, IDictionary<string, string> attributes)
        {
            lock (SyncRoot)
            {
                ServerDirectory d = new ServerDirectory { Name = "Filtered" + ++m_NextDirectory, DisplayName = name };
                d.Contacts = Data.Directories.Where(x => !m_Filtered.Contains(x.Name)).SelectMany(x => x.Contacts)
                    .Where(c => attributes.All(a => string.Equals(c[a.Key], a.Value, StringComparison.OrdinalIgnoreCase))).ToList();
                Data.Directories.Add(d);
                m_Filtered.Add(d.Name);
                return d.Name;
            }
        }

        public void DeleteFilteredDirectory(string id) { lock (SyncRoot) RemoveDirectory(m_Filtered, id); }

        private void RemoveDirectory(HashSet<string> kind, string id)
        {
            if (!kind.Remove(id)) throw new IceLibException("No directory '" + id + "' to delete.");
            Data.Directories.Remove(FindDirectory(id));
        }

        // ---- profile: path "namespace/name", several values kept as lines ----
        /// <summary>Profile entries matching "ns/name", "ns/*" (the names in ns) or "ns/+" (all below ns).</summary>
        public Dictionary<string, string[]> GetProfile(string userId, IEnumerable<string> paths)
        {
            Dictionary<string, string[]> found = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            lock (SyncRoot)
                foreach (string p in paths)
                    foreach (KeyValuePair<string, string> e in User(userId).Profile)
                        if (InProfile(e.Key, p)) found[e.Key] = e.Value.Split('\n');
            return found;
        }

        private static bool InProfile(string key, string path)
        {
            string ns = path.Substring(0, Math.Max(0, path.LastIndexOf('/'))), last = path.Substring(path.LastIndexOf('/') + 1);
            if (last != "*" && last != "+") return Same(key, path);
            return key.StartsWith(ns + "/", StringComparison.OrdinalIgnoreCase) && (last == "+" || key.IndexOf('/', ns.Length + 1) < 0);
        }

        public void SetProfile(string userId, string path, string[] values) { lock (SyncRoot) { User(userId).Profile[path] = string.Join("\n", values ?? new string[0]); Keep(User(userId).Id, "Profile", path, User(userId).Profile[path]); } }

        public void DeleteProfile(string userId, string path)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> p = User(userId).Profile;
                foreach (string k in p.Keys.Where(k => InProfile(k, path)).ToList()) { p.Remove(k); Keep(User(userId).Id, "Profile", k, null); }
            }
        }

        // ---- voice prompts: recorded over the phone, then saved, played, reset ----
        /// <summary>Runs the action bits in order: 1 record, 2 play, 4 reset, 8 save, 16 done (drop what was not saved). Type 999 means all prompts.</summary>
        public void ManagePrompt(string userId, int type, int action)
        {
            lock (SyncRoot)
            {
                string key = User(userId).Id + "/" + type;
                if ((action & 1) != 0) m_PromptsRecorded.Add(key);
                if ((action & 2) != 0 && !m_PromptsRecorded.Contains(key) && !m_PromptsSaved.Contains(key)) throw new IceLibException("No prompt " + type + " has been recorded.");
                if ((action & 4) != 0) { m_PromptsRecorded.RemoveWhere(k => type == 999 ? k.StartsWith(userId + "/") : k == key); m_PromptsSaved.RemoveWhere(k => type == 999 ? k.StartsWith(userId + "/") : k == key); }
                if ((action & 8) != 0) { if (!m_PromptsRecorded.Remove(key)) throw new IceLibException("No new prompt " + type + " to save."); m_PromptsSaved.Add(key); }
                if ((action & 16) != 0) m_PromptsRecorded.Remove(key);
            }
        }

        public bool HasPrompt(string userId, int type) { lock (SyncRoot) return m_PromptsSaved.Contains(userId + "/" + type); }

        // ---- files: the user's stored files first, then the server's files of the data file ----
        private string UserFile(string userId, string name)
        {
            return Path.Combine(Path.ChangeExtension(DataFile, ".files"), User(userId).Id, name.Replace('\\', '/').TrimStart('/'));
        }

        public void PutFile(string userId, string name, byte[] data)
        {
            string path = UserFile(userId, name);
            if (data.Length == 0) { if (File.Exists(path)) File.Delete(path); return; } // an empty file deletes the stored one
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }

        public byte[] GetFile(string userId, string name)
        {
            string path = UserFile(userId, name);
            if (name.EndsWith("\\") || name.EndsWith("/")) // a folder: the names of its files, a line each
                return System.Text.Encoding.UTF8.GetBytes(string.Join("\r\n", System.IO.Directory.Exists(path) ? System.IO.Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(f => f).ToArray() : new string[0]));
            if (File.Exists(path)) return File.ReadAllBytes(path);
            System.Xml.Linq.XElement e;
            lock (SyncRoot) if (Data.Files.TryGetValue(name, out e)) return Data.FileBytes(e);
            throw new IceLibException("No file '" + name + "' on the server.");
        }
    }
}
