// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxMonitorUpdateEventArgs.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxMonitorUpdateEventArgs : EventArgs
    {
        public FaxMonitorUpdateEventArgs(FaxStatus status) { FaxStatus = status; }
        public FaxStatus FaxStatus { get; private set; }
    }
}
