/*
 * Delegate type for handlers of an adapter-disconnected notification.
 */
namespace PELMEDEX.SIPSoftStation.Internal
{
    public delegate void NetworkAdapterDisconnectedEventHandler(object sender, NetworkAdapterDisconnectedEventArgs args);
}
