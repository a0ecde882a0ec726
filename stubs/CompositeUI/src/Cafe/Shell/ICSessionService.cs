// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the session service: the session with the server (stand-in), and Disconnected when the session goes down
// (LoggingOut is declared for the modules that listen to it; this shell has no log-out of its own).
using System;
using System.ComponentModel;
using PELMEDEX.Cafe.Interface.Connection;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Cafe.Shell
{
    public class ICSessionService : IICSessionService
    {
        public ICSessionService(Session session)
        {
            Session = session;
            session.ConnectionStateChanged += (s, e) =>
            {
                EventHandler<ConnectionStateEventArgs> handler = Disconnected;
                if (session.ConnectionState == ConnectionState.Down && handler != null)
                {
                    handler(this, new ConnectionStateEventArgs(session.ConnectionState, string.Empty));
                }
            };
        }

        public Session Session { get; private set; }

        public event EventHandler<CancelEventArgs> LoggingOut;
        public event EventHandler<ConnectionStateEventArgs> Disconnected;
    }
}
