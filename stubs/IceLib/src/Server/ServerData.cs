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
            d.ServerName = AttributeValue(root, "server", d.ServerName);
            foreach (XElement e in All(root, "Parameters", "Parameter"))
                d.Parameters[AttributeValue(e, "name")] = AttributeValue(e, "value");
            foreach (XElement e in All(root, "Statuses", "Status"))
                d.Statuses.Add(new ServerStatus { Id = AttributeValue(e, "id"), Text = AttributeValue(e, "text", AttributeValue(e, "id")), Icon = AttributeValue(e, "icon"),
                    IsDoNotDisturb = BoolAttribute(e, "dnd"), IsForward = BoolAttribute(e, "forward"), IsAcd = BoolAttribute(e, "acd"), IsAfterCallWork = BoolAttribute(e, "acw"), IsAvailable = BoolAttribute(e, "available") });
            foreach (XElement e in All(root, "Stations", "Station"))
                d.Stations.Add(new ServerStation { Id = AttributeValue(e, "id"), Extension = AttributeValue(e, "extension"), Type = AttributeValue(e, "type", "Workstation") });
            foreach (XElement e in All(root, "Users", "User"))
            {
                ServerUser u = new ServerUser { Id = AttributeValue(e, "id"), Password = AttributeValue(e, "password"), DisplayName = AttributeValue(e, "name", AttributeValue(e, "id")), Extension = AttributeValue(e, "extension"),
                    StatusId = AttributeValue(e, "status", "Available"), Notes = AttributeValue(e, "notes"), ForwardNumber = AttributeValue(e, "forward"), LoggedIn = BoolAttribute(e, "loggedIn"), OnPhone = BoolAttribute(e, "onPhone"), ConnectionLost = BoolAttribute(e, "connectionLost"), AutoAnswer = BoolAttribute(e, "autoAnswer"),
                    Workgroups = SplitList(AttributeValue(e, "workgroups")), Stations = SplitList(AttributeValue(e, "stations")) };
                foreach (XElement s in e.Elements("Setting")) u.Settings[AttributeValue(s, "name")] = s.Attribute("value") != null ? AttributeValue(s, "value") : s.Value;
                foreach (XElement s in e.Elements("Profile")) u.Profile[AttributeValue(s, "name")] = AttributeValue(s, "value");
                d.Users.Add(u);
            }
            foreach (XElement e in All(root, "Workgroups", "Workgroup"))
            {
                ServerWorkgroup w = new ServerWorkgroup { Id = AttributeValue(e, "id"), Extension = AttributeValue(e, "extension"), ActiveMembers = SplitList(AttributeValue(e, "active")), Mailboxes = SplitList(AttributeValue(e, "mailboxes")), QueueType = AttributeValue(e, "queueType", "ACD"), WorkItems = AttributeValue(e, "workItems") == "true" };
                w.Members = d.Users.Where(u => u.Workgroups.Contains(w.Id, StringComparer.OrdinalIgnoreCase)).Select(u => u.Id).ToList();
                d.Workgroups.Add(w);
            }
            foreach (XElement e in All(root, "Directories", "Directory"))
            {
                ServerDirectory sd = new ServerDirectory { Name = AttributeValue(e, "name"), DisplayName = AttributeValue(e, "displayName", AttributeValue(e, "name")), Owner = AttributeValue(e, "owner", null) }; // owner: a user's speed-dial list
                foreach (XElement c in e.Elements("Contact"))
                {
                    ServerContact sc = new ServerContact { Id = AttributeValue(c, "id") };
                    foreach (XAttribute a in c.Attributes()) if (a.Name != "id") sc.Fields[a.Name.LocalName] = a.Value;
                    sd.Contacts.Add(sc);
                }
                d.Directories.Add(sd);
            }
            foreach (XElement e in All(root, "Voicemails", "Voicemail"))
            {
                string file = AttributeValue(e, "file");
                d.Voicemails.Add(new ServerVoicemail { Id = AttributeValue(e, "id"), UserId = AttributeValue(e, "user"), From = AttributeValue(e, "from"), Subject = AttributeValue(e, "subject"),
                    File = file.Length == 0 ? file : Path.Combine(dir, file), Duration = int.Parse(AttributeValue(e, "duration", "0"), CultureInfo.InvariantCulture),
                    Received = DateTime.Parse(AttributeValue(e, "received", "2000-01-01T00:00:00"), CultureInfo.InvariantCulture), Played = BoolAttribute(e, "played") });
            }
            foreach (XElement e in All(root, "ReceivedFaxes", "Fax"))
            {
                string file = AttributeValue(e, "file");
                d.ReceivedFaxes.Add(new ServerReceivedFax { Id = AttributeValue(e, "id"), UserId = AttributeValue(e, "user"), From = AttributeValue(e, "from"), FromFax = AttributeValue(e, "fromFax"), Subject = AttributeValue(e, "subject"),
                    File = file.Length == 0 ? file : Path.Combine(dir, file), Text = e.Value, Read = BoolAttribute(e, "read"),
                    Received = DateTime.Parse(AttributeValue(e, "received", "2000-01-01T00:00:00"), CultureInfo.InvariantCulture) });
            }
            foreach (XElement e in All(root, "Interactions", "Interaction"))
                d.IncomingInteractions[AttributeValue(e, "id", e.ToString())] = e;
            ParseClientLib(root, d, dir);
            ParsePeople(root, d);
            return d;
        }

        private static IEnumerable<XElement> All(XElement root, string list, string item)
        {
            return root.Elements(list).Elements(item);
        }

        internal static string AttributeValue(XElement e, string name, string def = "")
        {
            XAttribute a = e.Attribute(name);
            return a == null ? def : a.Value;
        }

        private static bool BoolAttribute(XElement e, string name)
        {
            return string.Equals(AttributeValue(e, name), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static List<string> SplitList(string list)
        {
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
        }
    }
}
