// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a client memo (general message) sent to one user or to all (User empty).
using System;

namespace PELMEDEX.IceLib.Server
{
    public class ServerMemo
    {
        public string Name, Text, User = string.Empty, Url = string.Empty, Sound = string.Empty, IconFile = string.Empty;
        public int DisplayTime, Expiration;
        public bool Popup;
        public DateTime Created = DateTime.Now;
        public override string ToString() { return Name + ": " + Text; }
    }
}
