// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a watched interaction changed; the names are the attributes watched.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Interactions
{
    public class AttributesEventArgs : EventArgs
    {
        public AttributesEventArgs(IList<string> interactionAttributeNames)
        {
            InteractionAttributeNames = new ReadOnlyCollection<string>(interactionAttributeNames);
        }

        public ReadOnlyCollection<string> InteractionAttributeNames { get; private set; }
    }
}
