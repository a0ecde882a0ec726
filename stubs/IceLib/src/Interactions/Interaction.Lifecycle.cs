// Stand-in for the vendor client SDK (PELMEDEX.IceLib): capabilities by state, and the lifecycle events of an interaction.
using System;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class Interaction
    {
        /// <summary>The interaction changed kind (the stand-in server never changes a kind).</summary>
        public event EventHandler<InteractionEventArgs> Morphed;
        /// <summary>The user may no longer see the interaction.</summary>
        public event EventHandler LostRights;
        /// <summary>The server dropped the interaction (raised while watching).</summary>
        public event EventHandler Deallocated;

        private void OnDeallocated() { EventHandler h = Deallocated; if (h != null) h(this, EventArgs.Empty); }

        /// <summary>Capabilities follow Eic_State: alerting/offering (A,O) may be picked up; connected (C) and held (H) may be
        /// held, transferred, queued, parked, sent to voicemail; nothing may be done to a disconnected one.</summary>
        public bool IsValidCapability(InteractionCapabilities capability)
        {
            ServerInteraction i = StandInServer.Instance.Find(InteractionId.Id);
            if (i == null || i.IsDisconnected) return false;
            InteractionCapabilities caps = InteractionCapabilities.Disconnect | InteractionCapabilities.Listen | InteractionCapabilities.Transfer |
                InteractionCapabilities.Queue | InteractionCapabilities.Voicemail | InteractionCapabilities.EnterQueue;
            switch (i.State)
            {
                case "A": case "O": caps |= InteractionCapabilities.Pickup | InteractionCapabilities.Connect | InteractionCapabilities.Direct; break;
                case "C": caps |= InteractionCapabilities.Hold | InteractionCapabilities.Speak | InteractionCapabilities.Direct | InteractionCapabilities.TransferConsult | InteractionCapabilities.Park; break;
                case "H": case "P": caps |= InteractionCapabilities.Hold | InteractionCapabilities.Pickup | InteractionCapabilities.Connect | InteractionCapabilities.Direct | InteractionCapabilities.TransferConsult | InteractionCapabilities.Park; break;
            }
            return (caps & capability) == capability;
        }

        /// <summary>Every capability the interaction has now (see IsValidCapability).</summary>
        public InteractionCapabilities Capabilities
        {
            get { InteractionCapabilities all = 0; foreach (InteractionCapabilities c in Enum.GetValues(typeof(InteractionCapabilities))) if (c != 0 && IsValidCapability(c)) all |= c; return all; }
        }
    }
}
