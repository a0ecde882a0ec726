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

        public string QueueId { get { return "Workgroup:" + Id; } }
        public override string ToString() { return Id; }
    }
}
