// Stand-in for PELMEDEX.Cafe.Interface.Connection.ConnectionStateEventArgs of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Cafe.Interface.Connection
{
    public class ConnectionStateEventArgs : EventArgs
    {
        public ConnectionStateEventArgs(ConnectionState state, string message)
        {
            State = state;
            Message = message;
        }

        public ConnectionState State { get; private set; }
        public string Message { get; private set; }
    }
}
