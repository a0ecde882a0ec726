// Stand-in for the vendor client SDK (PELMEDEX.IceLib): connection state change notice.
using System;

namespace PELMEDEX.IceLib.Connection
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(ConnectionState state, ConnectionStateReason reason, string message)
        {
            State = state;
            Reason = reason;
            Message = message;
        }

        public ConnectionState State { get; private set; }
        public ConnectionStateReason Reason { get; private set; }
        public string Message { get; private set; }
    }
}
