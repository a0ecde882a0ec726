// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a received fax that was added, updated or deleted.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxEventArgs : EventArgs
    {
        public FaxEventArgs(FaxMessage message) { Message = message; }
        public FaxMessage Message { get; private set; }
    }
}
