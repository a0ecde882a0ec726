using System;

namespace PELMEDEX.Client.Common
{
    /// <summary>The SIP soft phone has registered with a station.</summary>
    public class StationRegistrationCompleteEventArgs : EventArgs
    {
        public StationRegistrationCompleteEventArgs(string stationName) { StationName = stationName; }

        public string StationName { get; private set; }
    }
}
