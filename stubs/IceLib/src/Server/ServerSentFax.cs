// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): one envelope of a fax the server was asked to send.
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.IceLib.Server
{
    public class ServerSentFax
    {
        public string UserId;
        public FaxEnvelope Envelope;
        public int PageCount;
        public FaxStatus Status;
    }
}
