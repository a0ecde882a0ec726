// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a user's current status.
using System;

namespace PELMEDEX.IceLib.People
{
    public class UserStatus
    {
        public string UserId { get; set; }
        public StatusMessageDetails StatusMessageDetails { get; set; }
        public bool LoggedIn { get; set; }
        public bool OnPhone { get; set; }
        public string ForwardNumber { get; set; }
        public string Notes { get; set; }
        /// <summary>The stations the user is logged on to.</summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Stations { get; set; }
        /// <summary>When the user entered this status.</summary>
        public DateTime StatusChanged { get; set; }
        /// <summary>The servers the user is logged on to.</summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> ICServers { get; set; }
        public DateTime? UntilDate { get; set; }
        public DateTime? UntilTime { get; set; }
    }
}
