/*
 * Event data for an adapter that disconnected, identified only by its description.
 */
using System;

namespace PELMEDEX.SIPSoftStation.Internal
{
    public class NetworkAdapterDisconnectedEventArgs : EventArgs
    {
        public string AdapterDescription { get; private set; }
        public NetworkAdapterDisconnectedEventArgs(string description) { AdapterDescription = description; }
    }
}
