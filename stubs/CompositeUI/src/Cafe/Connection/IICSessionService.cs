// Stand-in for PELMEDEX.Cafe.Interface.Connection.IICSessionService of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System;
using System.ComponentModel;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Cafe.Interface.Connection
{
    /// <summary>The shell's session with the server, and the shell's log-out (cancellable) and disconnection.</summary>
    public interface IICSessionService
    {
        Session Session { get; }
        event EventHandler<CancelEventArgs> LoggingOut;
        event EventHandler<ConnectionStateEventArgs> Disconnected;
    }
}
