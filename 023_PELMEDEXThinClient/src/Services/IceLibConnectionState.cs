/*
 * Adapts an IceLib session's connection state to the client's two-valued ConnectionState. It
 * re-raises the session's change event as ConnectionStateChanged with EventArgs.Empty, sent from
 * this object. The constructor subscribes to the session and Dispose unsubscribes, so an
 * undisposed instance stays referenced by the session.
 */
using System;
using IceLibConnection = PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.Services
{
    public class IceLibConnectionState : IConnectionState
    {
        private readonly IceLibConnection.Session _Session;

        public IceLibConnectionState(IceLibConnection.Session session)
        {
            Guard.ArgumentNotNull(session, "session");

            _Session = session;
            _Session.ConnectionStateChanged += OnSessionConnectionStateChanged;
        }

        #region IConnectionState Members

        public ConnectionState ConnectionState
        {
            get
            {
                return ToConnectionState(_Session.ConnectionState);
            }
        }

        public event EventHandler ConnectionStateChanged;

        #endregion

        private void OnSessionConnectionStateChanged(object sender, IceLibConnection.ConnectionStateChangedEventArgs e)
        {
            // The session's event arguments are dropped; listeners read ConnectionState to learn
            // the new value.
            EventsHelper.Raise(ConnectionStateChanged, this, EventArgs.Empty);
        }

        private static ConnectionState ToConnectionState(IceLibConnection.ConnectionState connectionState)
        {
            // Only Up maps to Up; every other session state value reads as Down.
            switch (connectionState)
            {
                case IceLibConnection.ConnectionState.Up:
                    return ConnectionState.Up;
                default:
                    return ConnectionState.Down;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            _Session.ConnectionStateChanged -= OnSessionConnectionStateChanged;
        }

        #endregion
    }
}
