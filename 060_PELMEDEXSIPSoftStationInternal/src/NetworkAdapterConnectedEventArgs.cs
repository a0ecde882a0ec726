/*
 * Event data for an adapter that connected: its description and IP address, both fixed by the
 * constructor.
 */
using System;

namespace PELMEDEX.SIPSoftStation.Internal
{
    public class NetworkAdapterConnectedEventArgs : EventArgs
    {
        public string AdapterDescription { get; private set; }
        public string AdapterIPAddress { get; private set; }
        public NetworkAdapterConnectedEventArgs(string description, string ipAddress) { AdapterDescription = description; AdapterIPAddress = ipAddress; }
    }
}
