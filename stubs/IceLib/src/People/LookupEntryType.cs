// Stand-in for the vendor client SDK (PELMEDEX.IceLib): kind of a directory lookup entry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public enum LookupEntryType { User, Workgroup, Station, StationGroup, StandAlonePhone, AttendantProfile }
}
