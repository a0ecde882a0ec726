// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a contact directory.
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Server
{
    public class ServerDirectory
    {
        public string Name, DisplayName, Owner; // Owner: the user of a speed-dial list, else null
        public List<ServerContact> Contacts = new List<ServerContact>();
        public override string ToString() { return Name; }
    }
}
