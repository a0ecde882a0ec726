// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactAccessRights, what others than its owner may do with a contact.
using System;

namespace PELMEDEX.IceLib.Directories
{
    [Flags]
    public enum ContactAccessRights { None = 0, Update = 1, Delete = 2 }
}
