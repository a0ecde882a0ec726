// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the process-automation designer's flow catalog. Flow items
// (category, id, name, description, saved / checked-in / published versions with their XML, locks, deleted flag) and each
// user's workspace come from the <Flows> element of the data file; what designers save stays in the server's memory. Every
// change is told to the watchers (Changed: the items added, removed and changed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public class ServerFlowItem
    {
        public string Category, Id, DisplayName, Description = string.Empty;
        public string LockedUser = string.Empty, LockedComputer = string.Empty;
        public DateTime LockedDateUTC;
        public string SavedVersion = string.Empty, CheckedInVersion = string.Empty, PublishedVersion = string.Empty;
        public bool PublishedActive, IsDeleted;
        public string LastChangedUser = string.Empty, LastChangedComputer = string.Empty;
        /// <summary>The XML of each version, by version number.</summary>
        public Dictionary<string, byte[]> Versions = new Dictionary<string, byte[]>();

        public ServerFlowItem Copy()
        {
            ServerFlowItem copy = (ServerFlowItem)MemberwiseClone();
            copy.Versions = new Dictionary<string, byte[]>(Versions);
            return copy;
        }
    }

    public class ServerWorkspace { public string UserId, XmlBlob = string.Empty, LockedComputer = string.Empty; }

    public class ServerFlowsChangedEventArgs : EventArgs
    {
        public List<ServerFlowItem> Added = new List<ServerFlowItem>(), Removed = new List<ServerFlowItem>(), Changed = new List<ServerFlowItem>();
    }

    public class ServerFlows
    {
        private static ServerFlows s_Instance;
        private readonly Dictionary<string, ServerFlowItem> m_Items = new Dictionary<string, ServerFlowItem>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ServerWorkspace> m_Workspaces = new Dictionary<string, ServerWorkspace>(StringComparer.OrdinalIgnoreCase);

        public event EventHandler<ServerFlowsChangedEventArgs> Changed;

        /// <summary>The flows of the stand-in server (read from the data file once).</summary>
        public static ServerFlows Instance
        {
            get
            {
                lock (typeof(ServerFlows))
                {
                    if (s_Instance == null)
                    {
                        s_Instance = new ServerFlows();
                        s_Instance.Load(StandInServer.Instance.DataFile);
                    }
                    return s_Instance;
                }
            }
        }

        private void Load(string file)
        {
            XElement root = File.Exists(file) ? XDocument.Load(file).Root.Element("Flows") : null;
            if (root == null) return;
            foreach (XElement e in root.Elements("FlowItem"))
            {
                ServerFlowItem item = new ServerFlowItem { Category = AttributeValue(e, "category"), Id = AttributeValue(e, "id"), DisplayName = AttributeValue(e, "name"), Description = AttributeValue(e, "description"),
                    LockedUser = AttributeValue(e, "lockedBy"), PublishedActive = AttributeValue(e, "active") == "true", IsDeleted = AttributeValue(e, "deleted") == "true" };
                foreach (XElement v in e.Elements("Version"))
                {
                    string number = AttributeValue(v, "number");
                    XElement content = v.Elements().FirstOrDefault();
                    item.Versions[number] = System.Text.Encoding.UTF8.GetBytes(content != null ? content.ToString() : string.Empty);
                    item.SavedVersion = number;
                    if (AttributeValue(v, "checkedIn") == "true") item.CheckedInVersion = number;
                    if (AttributeValue(v, "published") == "true") item.PublishedVersion = number;
                }
                m_Items[item.Id] = item;
            }
            foreach (XElement w in root.Elements("Workspace"))
                m_Workspaces[AttributeValue(w, "user")] = new ServerWorkspace { UserId = AttributeValue(w, "user"), XmlBlob = w.Elements().Any() ? w.Elements().First().ToString() : string.Empty };
        }

        private static string AttributeValue(XElement e, string name) { XAttribute a = e.Attribute(name); return a != null ? a.Value : string.Empty; }

        /// <summary>Copies of all flow items.</summary>
        public List<ServerFlowItem> List()
        {
            lock (this) return m_Items.Values.Select(i => i.Copy()).ToList();
        }

        public ServerFlowItem Get(string id)
        {
            lock (this) { ServerFlowItem item; return m_Items.TryGetValue(id, out item) ? item.Copy() : null; }
        }

        /// <summary>Saves a new version of a flow item (making the item when it is new); the user must hold its lock. Returns the status name.</summary>
        public string Save(string category, string id, byte[] xml, string name, string user, string computer, out ServerFlowItem saved)
        {
            ServerFlowsChangedEventArgs change = new ServerFlowsChangedEventArgs();
            lock (this)
            {
                saved = null;
                ServerFlowItem item;
                bool isNew = !m_Items.TryGetValue(id, out item);
                if (isNew)
                {
                    item = new ServerFlowItem { Category = category, Id = id, DisplayName = name, LockedUser = user, LockedComputer = computer, LockedDateUTC = DateTime.UtcNow };
                    m_Items[id] = item;
                }
                else if (!string.IsNullOrEmpty(item.LockedUser) && !string.Equals(item.LockedUser, user, StringComparison.OrdinalIgnoreCase))
                {
                    return "FlowItemLockedByAnotherUser";
                }
                int next = string.IsNullOrEmpty(item.SavedVersion) ? 1 : int.Parse(item.SavedVersion, CultureInfo.InvariantCulture) + 1;
                item.SavedVersion = next.ToString(CultureInfo.InvariantCulture);
                item.Versions[item.SavedVersion] = xml;
                if (!string.IsNullOrEmpty(name)) item.DisplayName = name;
                item.LastChangedUser = user; item.LastChangedComputer = computer;
                saved = item.Copy();
                (isNew ? change.Added : change.Changed).Add(item.Copy());
            }
            Raise(change);
            return "NoError";
        }

        /// <summary>Runs one operation on a flow item: Lock, BreakLock, Unlock, CheckIn, Publish, Deactivate, Delete, Undelete, Update. Returns the status name.</summary>
        public string Operate(string id, string operation, string user, string computer, string displayName, string description, out ServerFlowItem result)
        {
            ServerFlowsChangedEventArgs change = new ServerFlowsChangedEventArgs();
            string status = "NoError";
            lock (this)
            {
                result = null;
                ServerFlowItem item;
                if (!m_Items.TryGetValue(id, out item)) return "NoItemMatchesVersionKeys";
                bool lockedByOther = !string.IsNullOrEmpty(item.LockedUser) && !string.Equals(item.LockedUser, user, StringComparison.OrdinalIgnoreCase);
                switch (operation)
                {
                    case "Lock":
                        if (lockedByOther) status = "FlowItemLockedByAnotherUser";
                        else if (string.IsNullOrEmpty(item.SavedVersion)) status = "NoSavedVersionToLock";
                        else { item.LockedUser = user; item.LockedComputer = computer; item.LockedDateUTC = DateTime.UtcNow; }
                        break;
                    case "BreakLock":
                    case "Unlock":
                        if (operation == "Unlock" && lockedByOther) status = "FlowItemLockedByAnotherUser";
                        else { item.LockedUser = string.Empty; item.LockedComputer = string.Empty; }
                        break;
                    case "CheckIn":
                        if (lockedByOther) status = "FlowItemLockedByAnotherUser";
                        else if (string.IsNullOrEmpty(item.SavedVersion)) status = "NoSavedVersionToLock";
                        else { item.CheckedInVersion = item.SavedVersion; item.LockedUser = string.Empty; item.LockedComputer = string.Empty; }
                        break;
                    case "Publish":
                        if (string.IsNullOrEmpty(item.CheckedInVersion)) status = "NoItemMatchesVersionKeys";
                        else { item.PublishedVersion = item.CheckedInVersion; item.PublishedActive = true; }
                        break;
                    case "Delete":
                        if (item.IsDeleted) status = "FlowItemAlreadyDeleted";
                        else if (lockedByOther) status = "FlowItemLockedByAnotherUser";
                        else { item.IsDeleted = true; item.PublishedActive = false; item.LockedUser = string.Empty; }
                        break;
                    case "Undelete":
                        if (!item.IsDeleted) status = "FlowItemHasNotBeenDeleted";
                        else item.IsDeleted = false;
                        break;
                    case "Update":
                        if (lockedByOther) status = "FlowItemLockedByAnotherUser";
                        else
                        {
                            if (displayName != null) item.DisplayName = displayName;
                            if (description != null) item.Description = description;
                        }
                        break;
                    case "Deactivate":
                        item.PublishedActive = false;
                        break;
                    default:
                        status = "NotSupported";
                        break;
                }
                if (status == "NoError")
                {
                    item.LastChangedUser = user; item.LastChangedComputer = computer;
                    change.Changed.Add(item.Copy());
                }
                result = item.Copy();
            }
            if (change.Changed.Count > 0) Raise(change);
            return status;
        }

        /// <summary>The XML of one version of a flow item, or null.</summary>
        public byte[] GetVersion(string id, string version)
        {
            lock (this)
            {
                ServerFlowItem item; byte[] xml;
                return m_Items.TryGetValue(id, out item) && item.Versions.TryGetValue(version ?? string.Empty, out xml) ? xml : null;
            }
        }

        /// <summary>Locks the user's workspace for one computer; false when another computer holds it (its name in lockedComputer).</summary>
        public bool LockWorkspace(string user, string computer, out ServerWorkspace workspace, out string lockedComputer)
        {
            lock (this)
            {
                if (!m_Workspaces.TryGetValue(user, out workspace)) m_Workspaces[user] = workspace = new ServerWorkspace { UserId = user };
                lockedComputer = workspace.LockedComputer;
                if (!string.IsNullOrEmpty(workspace.LockedComputer) && !string.Equals(workspace.LockedComputer, computer, StringComparison.OrdinalIgnoreCase)) return false;
                workspace.LockedComputer = computer;
                return true;
            }
        }

        public void UnlockWorkspace(string user, string computer)
        {
            lock (this)
            {
                ServerWorkspace workspace;
                if (m_Workspaces.TryGetValue(user, out workspace) && string.Equals(workspace.LockedComputer, computer, StringComparison.OrdinalIgnoreCase)) workspace.LockedComputer = string.Empty;
            }
        }

        public string GetWorkspace(string user)
        {
            lock (this) { ServerWorkspace workspace; return m_Workspaces.TryGetValue(user, out workspace) ? workspace.XmlBlob : string.Empty; }
        }

        public void SaveWorkspace(string user, string xml)
        {
            lock (this)
            {
                ServerWorkspace workspace;
                if (!m_Workspaces.TryGetValue(user, out workspace)) m_Workspaces[user] = workspace = new ServerWorkspace { UserId = user };
                workspace.XmlBlob = xml ?? string.Empty;
            }
        }

        private void Raise(ServerFlowsChangedEventArgs change)
        {
            EventHandler<ServerFlowsChangedEventArgs> handler = Changed;
            if (handler != null) handler(this, change);
        }
    }
}
