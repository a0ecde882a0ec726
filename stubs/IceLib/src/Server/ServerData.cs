// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the company as read from the XML data file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class ServerData
    {
        public string ServerName = "localhost";
        public List<ServerUser> Users = new List<ServerUser>();
        public List<ServerStation> Stations = new List<ServerStation>();
        public List<ServerStatus> Statuses = new List<ServerStatus>();
        public List<ServerWorkgroup> Workgroups = new List<ServerWorkgroup>();
        public List<ServerDirectory> Directories = new List<ServerDirectory>();
        public List<ServerVoicemail> Voicemails = new List<ServerVoicemail>();
        public List<ServerReceivedFax> ReceivedFaxes = new List<ServerReceivedFax>();
        public List<ServerInteraction> Interactions = new List<ServerInteraction>();
        public Dictionary<string, string> Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Interactions listed in the file, by their key (id attribute), not yet created.</summary>
        public Dictionary<string, XElement> IncomingInteractions = new Dictionary<string, XElement>();
        /// <summary>Client memos (general messages), past calls, the plug-in list and files for download (name to element).</summary>
        public List<ServerMemo> Memos = new List<ServerMemo>();
        public List<ServerInteraction> CallHistory = new List<ServerInteraction>();
        public List<XElement> Plugins = new List<XElement>();
        public Dictionary<string, XElement> Files = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        public string Folder = string.Empty;

        /// <summary>Reads the data file without locking it: a person's (or a test's) save while the server reads must not fail,
        /// and Mono truncates the file before it reports the sharing violation. A half-written file throws; the save's own change event reads it again.</summary>
        public static XDocument Read(string file)
        {
            using (FileStream s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) return XDocument.Load(s);
        }

        /// <summary>Reads the company from the data file's document; relative file names are taken from the file's folder.</summary>
        public static ServerData Parse(XDocument doc, string path)
        {
            XElement root = doc.Root;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            ServerData d = new ServerData();
            d.ServerName = A(root, "server", d.ServerName);
            foreach (XElement e in All(root, "Parameters", "Parameter"))
                d.Parameters[A(e, "name")] = A(e, "value");
            foreach (XElement e in All(root, "Statuses", "Status"))
                d.Statuses.Add(new ServerStatus { Id = A(e, "id"), Text = A(e, "text", A(e, "id")), Icon = A(e, "icon"),
                    IsDoNotDisturb = B(e, "dnd"), IsForward = B(e, "forward"), IsAcd = B(e, "acd"), IsAfterCallWork = B(e, "acw"), IsAvailable = B(e, "available") });
            foreach (XElement e in All(root, "Stations", "Station"))
                d.Stations.Add(new ServerStation { Id = A(e, "id"), Extension = A(e, "extension"), Type = A(e, "type", "Workstation") });
            foreach (XElement e in All(root, "Users", "User"))
            {
                ServerUser u = new ServerUser { Id = A(e, "id"), Password = A(e, "password"), DisplayName = A(e, "name", A(e, "id")), Extension = A(e, "extension"),
                    StatusId = A(e, "status", "Available"), Notes = A(e, "notes"), ForwardNumber = A(e, "forward"), LoggedIn = B(e, "loggedIn"), OnPhone = B(e, "onPhone"), ConnectionLost = B(e, "connectionLost"), AutoAnswer = B(e, "autoAnswer"),
                    Workgroups = L(A(e, "workgroups")), Stations = L(A(e, "stations")) };
                foreach (XElement s in e.Elements("Setting")) u.Settings[A(s, "name")] = s.Attribute("value") != null ? A(s, "value") : s.Value;
                foreach (XElement s in e.Elements("Profile")) u.Profile[A(s, "name")] = A(s, "value");
                d.Users.Add(u);
            }
            foreach (XElement e in All(root, "Workgroups", "Workgroup"))
            {
                ServerWorkgroup w = new ServerWorkgroup { Id = A(e, "id"), Extension = A(e, "extension"), ActiveMembers = L(A(e, "active")), Mailboxes = L(A(e, "mailboxes")), QueueType = A(e, "queueType", "ACD"), WorkItems = A(e, "workItems") == "true" };
                w.Members = d.Users.Where(u => u.Workgroups.Contains(w.Id, StringComparer.OrdinalIgnoreCase)).Select(u => u.Id).ToList();
                d.Workgroups.Add(w);
            }
            foreach (XElement e in All(root, "Directories", "Directory"))
            {
                ServerDirectory sd = new ServerDirectory { Name = A(e, "name"), DisplayName = A(e, "displayName", A(e, "name")), Owner = A(e, "owner", null) }; // owner: a user's speed-dial list
                foreach (XElement c in e.Elements("Contact"))
                {
                    ServerContact sc = new ServerContact { Id = A(c, "id") };
                    foreach (XAttribute a in c.Attributes()) if (a.Name != "id") sc.Fields[a.Name.LocalName] = a.Value;
                    sd.Contacts.Add(sc);
                }
                d.Directories.Add(sd);
            }
            foreach (XElement e in All(root, "Voicemails", "Voicemail"))
            {
                string file = A(e, "file");
                d.Voicemails.Add(new ServerVoicemail { Id = A(e, "id"), UserId = A(e, "user"), From = A(e, "from"), Subject = A(e, "subject"),
                    File = file.Length == 0 ? file : Path.Combine(dir, file), Duration = int.Parse(A(e, "duration", "0"), CultureInfo.InvariantCulture),
                    Received = DateTime.Parse(A(e, "received", "2000-01-01T00:00:00"), CultureInfo.InvariantCulture), Played = B(e, "played") });
            }
            foreach (XElement e in All(root, "ReceivedFaxes", "Fax"))
            {
                string file = A(e, "file");
                d.ReceivedFaxes.Add(new ServerReceivedFax { Id = A(e, "id"), UserId = A(e, "user"), From = A(e, "from"), FromFax = A(e, "fromFax"), Subject = A(e, "subject"),
                    File = file.Length == 0 ? file : Path.Combine(dir, file), Text = e.Value, Read = B(e, "read"),
                    Received = DateTime.Parse(A(e, "received", "2000-01-01T00:00:00"), CultureInfo.InvariantCulture) });
            }
            foreach (XElement e in All(root, "Interactions", "Interaction"))
                d.IncomingInteractions[A(e, "id", e.ToString())] = e;
            ParseClientLib(root, d, dir);
            ParsePeople(root, d);
            return d;
        }

        private static IEnumerable<XElement> All(XElement root, string list, string item)
        {
            return root.Elements(list).Elements(item);
        }

        internal static string A(XElement e, string name, string def = "")
        {
            XAttribute a = e.Attribute(name);
            return a == null ? def : a.Value;
        }

        private static bool B(XElement e, string name)
        {
            return string.Equals(A(e, name), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static List<string> L(string list)
        {
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
        }
    }
}
