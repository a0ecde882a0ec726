// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a user of the company.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Server
{
    public class ServerUser
    {
        public string Id, Password, DisplayName, Extension, StatusId, Notes, ForwardNumber;
        public bool LoggedIn, OnPhone;
        public List<string> Workgroups = new List<string>();
        public Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Profile = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string QueueId { get { return "User:" + Id; } }
        public override string ToString() { return Id + " (" + StatusId + ")"; }
    }
}
