// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the session service: the session with the server (stand-in), LoggingOut before the shell logs out, Disconnected
// when the session goes down.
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

        /// <summary>Asks the listeners, then disconnects; false when one of them kept the session.</summary>
        public bool LogOut()
        {
            CancelEventArgs args = new CancelEventArgs();
            EventHandler<CancelEventArgs> handler = LoggingOut;
            if (handler != null)
            {
                handler(this, args);
            }
            if (!args.Cancel)
            {
                Session.Disconnect();
            }
            return !args.Cancel;
        }
    }
}
