// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): process automation. Definitions (who may launch and view them),
// instances and script pages come from the <Processes> element of the data file; launching adds an instance and, when the
// definition names a page, a work item on the launching user's queue. Saved page values become instance variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public class ServerProcessDefinition { public string Id, Name, Description, Page; public List<string> Launchers = new List<string>(), Viewers = new List<string>(); }
    public class ServerProcessInstance
    {
        public string Id, DefinitionId, Name, Description, Initiator, State, Status, Details;
        public long NumericId;
        public DateTime Started, Ended;
        public Dictionary<string, string> Variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
    public class ServerPageField { public string Name, Label, Pattern; public bool Required; }
    public class ServerPage { public string DefinitionId, Name; public double Width = double.NaN, Height = double.NaN; public List<ServerPageField> Fields = new List<ServerPageField>(); }

    public class ServerProcesses
    {
        private static ServerProcesses s_Instance;
        private DateTime m_Read;
        public readonly List<ServerProcessDefinition> Definitions = new List<ServerProcessDefinition>();
        public readonly List<ServerProcessInstance> Instances = new List<ServerProcessInstance>();
        public readonly List<ServerPage> Pages = new List<ServerPage>();
        /// <summary>The most instances one search returns.</summary>
        public int MaxResults = 100;

        /// <summary>The processes of the stand-in server's data file (read again when the file changed; launched instances stay).</summary>
        public static ServerProcesses Instance
        {
            get
            {
                lock (typeof(ServerProcesses))
                {
                    string file = StandInServer.Instance.DataFile;
                    if (s_Instance == null) s_Instance = new ServerProcesses();
                    if (File.GetLastWriteTimeUtc(file) != s_Instance.m_Read) s_Instance.Load(file);
                    return s_Instance;
                }
            }
        }

        private void Load(string file)
        {
            m_Read = File.GetLastWriteTimeUtc(file);
            XElement root = XDocument.Load(file).Root.Element("Processes") ?? new XElement("Processes");
            Definitions.Clear(); Pages.Clear();
            foreach (XElement e in root.Elements("Definition"))
                Definitions.Add(new ServerProcessDefinition { Id = AttributeValue(e, "id"), Name = AttributeValue(e, "name"), Description = AttributeValue(e, "description"), Page = AttributeValue(e, "page"), Launchers = SplitList(AttributeValue(e, "launch")), Viewers = SplitList(AttributeValue(e, "view")) });
            foreach (XElement e in root.Elements("Page"))
                Pages.Add(new ServerPage { DefinitionId = AttributeValue(e, "definition"), Name = AttributeValue(e, "name"), Width = ParseDouble(AttributeValue(e, "width")), Height = ParseDouble(AttributeValue(e, "height")),
                    Fields = e.Elements("Field").Select(f => new ServerPageField { Name = AttributeValue(f, "name"), Label = AttributeValue(f, "label", AttributeValue(f, "name")), Required = AttributeValue(f, "required") == "true", Pattern = AttributeValue(f, "pattern") }).ToList() });
            foreach (XElement e in root.Elements("Instance"))
            {
                if (Instances.Exists(i => i.Id == AttributeValue(e, "id"))) continue;
                ServerProcessInstance pi = new ServerProcessInstance { Id = AttributeValue(e, "id"), DefinitionId = AttributeValue(e, "definition"), Name = AttributeValue(e, "name"), Description = AttributeValue(e, "description"), Initiator = AttributeValue(e, "initiator"),
                    State = AttributeValue(e, "state"), Status = AttributeValue(e, "status", "Active"), Details = AttributeValue(e, "details"), NumericId = long.Parse(AttributeValue(e, "numericId", "0"), CultureInfo.InvariantCulture),
                    Started = ParseUtcTime(AttributeValue(e, "started")), Ended = ParseUtcTime(AttributeValue(e, "ended")) };
                foreach (XElement v in e.Elements("Variable")) pi.Variables[AttributeValue(v, "name")] = AttributeValue(v, "value");
                Instances.Add(pi);
            }
        }

        private static string AttributeValue(XElement e, string n, string d = "") { XAttribute a = e.Attribute(n); return a == null ? d : a.Value; }
        private static List<string> SplitList(string s) { return s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList(); }
        private static double ParseDouble(string s) { return s.Length == 0 ? double.NaN : double.Parse(s, CultureInfo.InvariantCulture); }
        private static DateTime ParseUtcTime(string s) { return s.Length == 0 ? DateTime.MinValue : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
        private static bool Has(List<string> users, string user) { return users.Contains("*") || users.Contains(user, StringComparer.OrdinalIgnoreCase); }

        public List<ServerProcessDefinition> LaunchableBy(string user) { lock (this) return Definitions.Where(d => Has(d.Launchers, user)).ToList(); }
        public List<ServerProcessDefinition> ViewableBy(string user) { lock (this) return Definitions.Where(d => Has(d.Viewers, user)).ToList(); }
        public ServerProcessInstance FindInstance(string id) { lock (this) return Instances.Find(i => i.Id == id); }
        public ServerPage PageOf(ServerProcessInstance pi) { lock (this) return Pages.Find(p => p.DefinitionId == pi.DefinitionId && p.Name == pi.State); }

        /// <summary>Starts an instance for the user; an associated interaction gets the instance's id and name as attributes.</summary>
        public ServerProcessInstance Launch(string definitionId, string userId, long associatedInteraction)
        {
            ServerProcessDefinition d;
            ServerProcessInstance pi;
            lock (this)
            {
                d = Definitions.Find(x => x.Id == definitionId);
                if (d == null || !Has(d.Launchers, userId)) throw new IceLibException("The process '" + definitionId + "' cannot be launched by " + userId + ".");
                long n = Instances.Count == 0 ? 1001 : Instances.Max(i => i.NumericId) + 1;
                ServerUser u = StandInServer.Instance.FindUser(userId);
                pi = new ServerProcessInstance { Id = "pi-" + n, NumericId = n, DefinitionId = d.Id, Name = d.Name + " " + n, Description = d.Description,
                    Initiator = u == null ? userId : u.DisplayName, State = d.Page.Length > 0 ? d.Page : "Started", Status = "Active", Started = DateTime.UtcNow, Ended = DateTime.MinValue };
                Instances.Add(pi);
            }
            if (associatedInteraction != 0) Associate(associatedInteraction, pi.Id);
            if (d.Page.Length > 0)
                StandInServer.Instance.CreateInteraction(InteractionKind.WorkItem, "User:" + userId, new Dictionary<string, string> {
                    { "Eic_ProcessInstanceId", pi.Id }, { "Eic_WorkItemDescription", pi.Name }, { "Eic_WorkItemCategory", d.Name } });
            return pi;
        }

        /// <summary>Starts an instance of a flow of the designer's catalog at a version (its saved version when none is given).</summary>
        public ServerProcessInstance LaunchFlow(string flowId, string version, string userId, bool isTest)
        {
            ServerFlowItem flow = ServerFlows.Instance.Get(flowId);
            if (flow == null || flow.IsDeleted) throw new IceLibException("The flow '" + flowId + "' does not exist.");
            if (string.IsNullOrEmpty(version)) version = flow.SavedVersion;
            if (ServerFlows.Instance.GetVersion(flowId, version) == null) throw new IceLibException("The flow '" + flow.DisplayName + "' has no version " + version + ".");
            ServerProcessInstance pi;
            lock (this)
            {
                long n = Instances.Count == 0 ? 1001 : Instances.Max(i => i.NumericId) + 1;
                ServerUser u = StandInServer.Instance.FindUser(userId);
                pi = new ServerProcessInstance { Id = "pi-" + n, NumericId = n, DefinitionId = flowId, Name = flow.DisplayName + " " + n, Description = flow.Description,
                    Initiator = u == null ? userId : u.DisplayName, State = "Started", Status = "Active", Started = DateTime.UtcNow, Ended = DateTime.MinValue };
                pi.Variables["Version"] = version;
                pi.Variables["IsTest"] = isTest ? "true" : "false";
                Instances.Add(pi);
            }
            return pi;
        }

        public void Associate(long interactionId, string processInstanceId)
        {
            ServerProcessInstance pi = FindInstance(processInstanceId);
            if (pi == null) throw new IceLibException("Unknown process instance '" + processInstanceId + "'.");
            StandInServer.Instance.SetAttribute(interactionId, "Eic_ProcessInstanceId", pi.Id);
            StandInServer.Instance.SetAttribute(interactionId, "Eic_ProcessInstanceDisplayName", pi.Name);
        }

        public void Disassociate(long interactionId)
        {
            StandInServer.Instance.SetAttribute(interactionId, "Eic_ProcessInstanceId", "");
            StandInServer.Instance.SetAttribute(interactionId, "Eic_ProcessInstanceDisplayName", "");
        }

        /// <summary>Instances matching every given criterion; free text is looked for in name, details, initiator and variable values.</summary>
        public List<ServerProcessInstance> Search(string instanceId, string definitionId, DateTime? from, DateTime? to, string text, out bool limited)
        {
            lock (this)
            {
                List<ServerProcessInstance> found = Instances.Where(i =>
                    (string.IsNullOrEmpty(instanceId) || i.Id == instanceId) && (string.IsNullOrEmpty(definitionId) || i.DefinitionId == definitionId) &&
                    (from == null || i.Started >= from.Value.ToUniversalTime()) && (to == null || i.Started <= to.Value.ToUniversalTime()) &&
                    (string.IsNullOrEmpty(text) || text.Split(' ').All(w => (i.Name + " " + i.Details + " " + i.Initiator + " " + string.Join(" ", i.Variables.Values.ToArray()))
                        .IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))).OrderByDescending(i => i.Started).ToList();
                limited = found.Count > MaxResults;
                return found.Take(MaxResults).ToList();
            }
        }
    }
}
