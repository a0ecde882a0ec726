// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): a process instance as the server reported it.
using System;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessInstance
    {
        internal ProcessInstance(ServerProcessInstance i)
        {
            Id = i.Id; DefinitionId = i.DefinitionId; Name = i.Name; Description = i.Description; NumericId = i.NumericId;
            LaunchingUserDisplayName = i.Initiator; StateName = i.State; DynamicDetails = i.Details; Status = new ProcessInstanceStatus(i.Status);
            StartTime = DateTime.SpecifyKind(i.Started, DateTimeKind.Utc); EndTime = DateTime.SpecifyKind(i.Ended, DateTimeKind.Utc);
        }

        public string Id { get; private set; }
        public string DefinitionId { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public long NumericId { get; private set; }
        public string LaunchingUserDisplayName { get; private set; }
        public string StateName { get; private set; }
        public string DynamicDetails { get; private set; }
        public ProcessInstanceStatus Status { get; private set; }
        /// <summary>UTC.</summary>
        public DateTime StartTime { get; private set; }
        /// <summary>UTC; MinValue while it runs.</summary>
        public DateTime EndTime { get; private set; }
    }

    public class ProcessInstanceStatus
    {
        public ProcessInstanceStatus(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }
}
