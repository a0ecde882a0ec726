/*
 * Event data carrying the IInteraction an event is about; only the constructor sets it.
 */
using System;

namespace PELMEDEX.InteractionClient.AddIn
{
    public class InteractionEventArgs : EventArgs
    {
        public InteractionEventArgs(IInteraction interaction) { Interaction = interaction; }
        public IInteraction Interaction { get; private set; }
    }
}
