// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an event about one interaction.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionEventArgs : EventArgs
    {
        public InteractionEventArgs(Interaction interaction) { Interaction = interaction; }
        public Interaction Interaction { get; private set; }
    }
}
