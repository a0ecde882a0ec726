// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): searching process instances on the stand-in server.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessMonitor
    {
        public ProcessMonitor(ProcessManager manager) { Manager = manager; }
        public ProcessManager Manager { get; private set; }

        public ProcessInstanceSearchResults SearchForProcesses(ProcessInstanceSearchSettings settings)
        {
            Manager.Session.CheckSession();
            bool limited;
            var found = ServerProcesses.Instance.Search(settings.ProcessInstanceId, settings.ProcessDefinitionId, settings.StartTime, settings.EndTime, settings.FreeText, out limited);
            return new ProcessInstanceSearchResults(found.Select(i => new ProcessInstance(i)).ToList().AsReadOnly(), limited);
        }

        /// <summary>The instance's variables (values saved from its pages).</summary>
        public ReadOnlyCollection<DataObjects.ProcessVariable> GetVariables(string processInstanceId)
        {
            Manager.Session.CheckSession();
            ServerProcessInstance i = ServerProcesses.Instance.FindInstance(processInstanceId);
            if (i == null) throw new IceLibException("Unknown process instance '" + processInstanceId + "'.");
            lock (ServerProcesses.Instance) return i.Variables.Select(v => new DataObjects.ProcessVariable(v.Key, v.Value)).ToList().AsReadOnly();
        }
    }

    public class ProcessInstanceSearchSettings
    {
        public string ProcessInstanceId { get; set; }
        public string ProcessDefinitionId { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string FreeText { get; set; }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(ProcessInstanceId) && string.IsNullOrEmpty(ProcessDefinitionId) && StartTime == null && EndTime == null && string.IsNullOrEmpty(FreeText);
        }
    }

    public class ProcessInstanceSearchResults
    {
        public ProcessInstanceSearchResults(ReadOnlyCollection<ProcessInstance> found, bool limited) { ProcessInstancesFound = found; MaxResultsLimitReached = limited; }
        public ReadOnlyCollection<ProcessInstance> ProcessInstancesFound { get; private set; }
        public bool MaxResultsLimitReached { get; private set; }
    }
}
