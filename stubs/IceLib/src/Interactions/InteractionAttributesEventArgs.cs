// Stand-in for the vendor client SDK (PELMEDEX.IceLib): attributes of an interaction that changed.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionAttributesEventArgs : EventArgs
    {
        public InteractionAttributesEventArgs(Interaction interaction, IList<string> names) { Interaction = interaction; InteractionAttributeNames = names; }
        public Interaction Interaction { get; private set; }
        public IList<string> InteractionAttributeNames { get; private set; }
    }
}
