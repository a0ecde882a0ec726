// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a directory entry: an id and its named fields.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Server
{
    public class ServerContact
    {
        public string Id;
        public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string this[string field]
        {
            get { string v; return Fields.TryGetValue(field, out v) ? v : string.Empty; }
        }

        public override string ToString() { return Id + " " + this["FirstName"] + " " + this["LastName"]; }
    }
}
