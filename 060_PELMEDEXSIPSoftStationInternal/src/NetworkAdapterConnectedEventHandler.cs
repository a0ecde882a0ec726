/*
 * Delegate type for handlers of an adapter-connected notification.
 */
namespace PELMEDEX.SIPSoftStation.Internal
{
    public delegate void NetworkAdapterConnectedEventHandler(object sender, NetworkAdapterConnectedEventArgs args);
}
