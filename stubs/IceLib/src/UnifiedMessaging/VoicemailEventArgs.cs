// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a voicemail that was added, updated or deleted.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class VoicemailEventArgs : EventArgs
    {
        public VoicemailEventArgs(VoicemailMessage message) { Message = message; }
        public VoicemailMessage Message { get; private set; }
    }
}
