// Stand-in for the vendor client SDK (PELMEDEX.IceLib): access to people (statuses) of one session (one manager per session).
using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.IceLib.People
{
    public class PeopleManager
    {
        private static readonly ConditionalWeakTable<Session, PeopleManager> s_Managers = new ConditionalWeakTable<Session, PeopleManager>();

        private PeopleManager(Session session) { Session = session; }

        public Session Session { get; private set; }

        public static PeopleManager GetInstance(Session session)
        {
            return s_Managers.GetValue(session, s => new PeopleManager(s));
        }
    }
}
