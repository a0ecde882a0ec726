namespace PELMEDEX.ThinClient
{
    using PELMEDEX.IceLib.Connection;

    /// <summary>
    /// Interface signifying an object that wants to receive connection notifications.
    /// </summary>
    public interface IConnectionCallback
    {
        /// <summary>
        /// Receive notification when connection is down and why
        /// </summary>
        /// <param name="p_DownState">Status of connections failure</param>
        /// <param name="p_Msg">Message describing the failure</param>
        void ConnectionDown(ConnectionState p_DownState, string p_Msg);

        /// <summary>
        /// Receive notification the connection is up
        /// </summary>
        /// <param name="newConn">True if this is a new Connection</param>
        void ConnectionUp(bool newConn);

        /// <summary>
        /// Receive notification that station information has
        /// changed on the connection.
        /// </summary>
        /// <param name="p_Settings">The new station settings.</param>
        void StationChanged(StationSettings p_Settings);

        /// <summary>
        /// Recieeve notification that session settings have changed on the
        /// connection.
        /// </summary>
        /// <param name="p_Parameters">
        /// The new session parameters
        /// </param>
        void SessionChanged(SessionParameters p_Parameters);
    }
}
