// Stand-in for the vendor client SDK (PELMEDEX.IceLib): media a station takes.
using System;

namespace PELMEDEX.IceLib.Connection
{
    [Flags]
    public enum SupportedMedia { None = 0, Call = 1, Chat = 2, Email = 4, Generic = 8, Callback = 16, WorkItem = 32, All = 63 }
}
