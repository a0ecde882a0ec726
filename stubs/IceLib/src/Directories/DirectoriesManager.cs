// Stand-in for the vendor client SDK (PELMEDEX.IceLib): directories of one session (one manager per session).
using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.IceLib.Directories
{
    public class DirectoriesManager
    {
        private static readonly ConditionalWeakTable<Session, DirectoriesManager> s_Managers = new ConditionalWeakTable<Session, DirectoriesManager>();
        private DirectoriesManager(Session session) { Session = session; }
        public Session Session { get; private set; }
        public static DirectoriesManager GetInstance(Session session) { return s_Managers.GetValue(session, s => new DirectoriesManager(s)); }
    }
}
