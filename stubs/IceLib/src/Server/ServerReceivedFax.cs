// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a fax received for a user (one page image: File, or Text rendered as a page).
using System;

namespace PELMEDEX.IceLib.Server
{
    public class ServerReceivedFax
    {
        public string Id, UserId, From, FromFax, Subject, File, Text;
        public DateTime Received;
        public bool Read;
        public override string ToString() { return Id + " for " + UserId + " from " + From; }
    }
}
