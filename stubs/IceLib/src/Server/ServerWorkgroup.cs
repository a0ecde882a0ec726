// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a workgroup with its members and the members activated in it.
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Server
{
    public class ServerWorkgroup
    {
        public string Id, Extension;
        /// <summary>"ACD" (default), "Custom", "Group", ... (attribute queueType).</summary>
        public string QueueType = "ACD";
        public List<string> Members = new List<string>();
        public List<string> ActiveMembers = new List<string>();
        public List<string> Mailboxes = new List<string>();
        /// <summary>Wrap-up: attributes wrapUpActive and wrapUpTimeout (seconds), codes from <WrapUpCode id description/> (id to description).</summary>
        public bool WrapUpActive;
        public int WrapUpTimeout;
        public List<KeyValuePair<string, string>> WrapUpCodes = new List<KeyValuePair<string, string>>();
        /// <summary>Whether work items (process automation) may be routed to this workgroup (attribute workItems="true").</summary>
        public bool WorkItems;

        public string QueueId { get { return "Workgroup:" + Id; } }
        public override string ToString() { return Id; }
    }
}
