// Stand-in for the vendor client SDK (PELMEDEX.IceLib): state of an interaction.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public enum InteractionState { None, Initiating, Offering, Alerting, Messaging, Connected, Held, Parked, Proceeding, System, Internal, ExternalDisconnect, InternalDisconnect }
}
