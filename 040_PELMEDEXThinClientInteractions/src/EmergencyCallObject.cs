/*
 * Builds a display snapshot from an interaction event's watched attributes and keeps that
 * interaction, so the provider can query its state and send record or listen requests on it.
 */
using System;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions {
    //Provides Access to the Actual Iclib Call Object
    class EmergencyCallObject :EmergencyCallInteraction{
        private PELMEDEX.IceLib.Interactions.Interaction _interaction;
        public PELMEDEX.IceLib.Interactions.Interaction Interacton {
            get {return _interaction; }
           }
        
        public EmergencyCallObject(InteractionAttributesEventArgs e) {
            this.EmergencyName = e.Interaction.GetWatchedStringAttribute(InteractionAttributeName.StationEmergencyCustomerName);
            this.LocalName = e.Interaction.LocalName;
            // Formatted as "address - name", for example "5551234 - Front Desk".
            this.RemoteNumber = String.Format("{0} - {1}", e.Interaction.RemoteAddress, e.Interaction.RemoteName);
            // Uses only the first station queue name.
            this.StationName = e.Interaction.StationQueueNames[0];
            this.StationLocation = e.Interaction.GetWatchedStringAttribute(InteractionAttributeName.StationLocationDescription);
            this.CallStateDescription = e.Interaction.StateDescription;
            this.CallState = e.Interaction.State.ToString();
            this.InitiationTime = e.Interaction.InitiationTime;
            this.Duration = e.Interaction.Duration;
            this.EmergencyAni = e.Interaction.GetWatchedStringAttribute(InteractionAttributeName.StationEmergencyOutboundAni);
            // The same value InteractionAdded compares when checking for duplicates.
            this.CallId = e.Interaction.InteractionId.ToString();
            _interaction = e.Interaction;
        }
    }
}
