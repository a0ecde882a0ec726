// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): a work item, an interaction of a process instance.
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class WorkItemInteraction : Interaction
    {
        internal WorkItemInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }
        public WorkItemInteraction(ProcessManager processManager, InteractionId id) : base(InteractionsManager.GetInstance(processManager.Session), id) { }

        public string WorkItemDescription { get { return GetWatchedStringAttribute(WorkItemInteractionAttributeName.WorkItemDescription); } }
        public string WorkItemCategory { get { return GetWatchedStringAttribute(WorkItemInteractionAttributeName.WorkItemCategory); } }
        public string ProcessInstanceId { get { return GetWatchedStringAttribute(WorkItemInteractionAttributeName.ProcessInstanceId); } }

        /// <summary>Stores values entered on the work item's page as variables of its process instance.</summary>
        public void SaveProcessVariables(System.Collections.Generic.IDictionary<string, string> values)
        {
            InteractionsManager.Session.CheckSession();
            var pi = PELMEDEX.IceLib.Server.ServerProcesses.Instance.FindInstance(ProcessInstanceId);
            if (pi == null) throw new IceLibException("The work item has no process instance.");
            lock (PELMEDEX.IceLib.Server.ServerProcesses.Instance) foreach (var v in values) pi.Variables[v.Key] = v.Value;
        }

        /// <summary>The page of its process instance's current state; null when the instance has none.</summary>
        public ProcessPage GetCurrentPage()
        {
            InteractionsManager.Session.CheckSession();
            var pi = PELMEDEX.IceLib.Server.ServerProcesses.Instance.FindInstance(ProcessInstanceId);
            var page = pi == null ? null : PELMEDEX.IceLib.Server.ServerProcesses.Instance.PageOf(pi);
            return page == null ? null : new ProcessPage(pi, page);
        }
    }

    public static class WorkItemInteractionAttributeName
    {
        public const string WorkItemDescription = "Eic_WorkItemDescription";
        public const string WorkItemCategory = "Eic_WorkItemCategory";
        public const string ProcessInstanceId = "Eic_ProcessInstanceId";
    }
}
