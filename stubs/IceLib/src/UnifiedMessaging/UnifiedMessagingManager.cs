// Stand-in for the vendor client SDK (PELMEDEX.IceLib): voicemail and fax access of one session (one manager per session).
using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class UnifiedMessagingManager
    {
        private static readonly ConditionalWeakTable<Session, UnifiedMessagingManager> s_Managers = new ConditionalWeakTable<Session, UnifiedMessagingManager>();

        private UnifiedMessagingManager(Session session) { Session = session; }

        public Session Session { get; private set; }

        public static UnifiedMessagingManager GetInstance(Session session)
        {
            return s_Managers.GetValue(session, s => new UnifiedMessagingManager(s));
        }
    }
}
