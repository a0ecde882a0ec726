// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a user of the company.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Server
{
    public class ServerUser
    {
        public string Id, Password, DisplayName, Extension, StatusId, Notes, ForwardNumber;
        public bool LoggedIn, OnPhone;
        /// <summary>The user's sessions lose their connection when this turns on in the data file (attribute connectionLost="true").</summary>
        public bool ConnectionLost;
        /// <summary>Calls that alert on the user's queue are answered by the server (attribute autoAnswer="true").</summary>
        public bool AutoAnswer;
        /// <summary>When the current status ends (set with it by a status update).</summary>
        public DateTime? UntilDate, UntilTime;
        /// <summary>When the user entered the current status.</summary>
        public DateTime StatusChanged = DateTime.Now;
        /// <summary>The count shown by the message-waiting indicator of the user's phones.</summary>
        public int MessageWaitingCount;
        public List<string> Workgroups = new List<string>();
        /// <summary>Stations the user is logged on to (attribute stations="Station1,...").</summary>
        public List<string> Stations = new List<string>();
        public Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Profile = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string QueueId { get { return "User:" + Id; } }
        public override string ToString() { return Id + " (" + StatusId + ")"; }
    }
}
