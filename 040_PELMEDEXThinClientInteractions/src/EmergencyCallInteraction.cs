/*
 * Holds a plain snapshot of one emergency call's display fields, with CallId serving as the
 * identity the provider uses to match list entries.
 */
using System;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
    public class EmergencyCallInteraction
    {
        private string emergencyName;
        private string localName;
        private string remoteNumber;
        private string stationName;
        private string stationLocation;
        private string callState;
        private string callStateDescription;
        private TimeSpan duration;
        private DateTime initiationTime;
        private string emergencyAni;
        private string callId;

        public EmergencyCallInteraction()
        {
        }

        //copy constructor
        public EmergencyCallInteraction(EmergencyCallInteraction other) {
            if (other == null)
                return;
            Copy(other);
        }

        /// <summary>
        /// Copies all eleven properties from other through their setters. A null other leaves this
        /// instance unchanged.
        /// </summary>
        public void Copy(EmergencyCallInteraction other) {
            if (other == null)
                return;
            EmergencyName = other.EmergencyName;
            LocalName = other.LocalName;
            RemoteNumber = other.RemoteNumber;
            StationName = other.StationName;
            StationLocation = other.StationLocation;
            CallState = other.CallState;
            CallStateDescription = other.CallStateDescription;
            InitiationTime = other.InitiationTime;
            Duration = other.Duration;
            EmergencyAni = other.EmergencyAni;
            CallId = other.CallId;
        }

        public string EmergencyName {
            get { return emergencyName; }
            set { emergencyName = value; }
        }

        public string LocalName {
            get { return localName; }
            set { localName = value; }
        }
        
        public string RemoteNumber {
            get { return remoteNumber; }
            set { remoteNumber = value; }
        }

        public string StationName {
            get { return stationName; }
            set { stationName = value; }
        }

        public string StationLocation {
            get { return stationLocation; }
            set { stationLocation = value; }
        }
        
        public string CallState {
            get { return callState; }
            set { callState = value; }
        }

        public string CallStateDescription {
            get { return callStateDescription; }
            set { callStateDescription = value; }
        }

        /// <summary>
        /// Stores only the value it is given and does not update itself as time passes.
        /// </summary>
        public TimeSpan Duration {
            get { return duration; }
            set { duration = value; }
        }

        public DateTime InitiationTime {
            get { return initiationTime; }
            set{ initiationTime = value; }
        }

        public string EmergencyAni {
            get { return emergencyAni; }
            set { emergencyAni = value; }
        }

        /// <summary>
        /// Compared with string equality by the provider to find, replace and remove entries, so
        /// two snapshots of one interaction share the same value.
        /// </summary>
        public string CallId {
            get { return callId; }
            set { callId = value; }
        }
    }
}
