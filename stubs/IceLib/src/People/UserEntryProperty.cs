// Stand-in for the vendor client SDK (PELMEDEX.IceLib): properties of a user entry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public enum UserEntryProperty { UserId, DisplayName, Extension }
}
