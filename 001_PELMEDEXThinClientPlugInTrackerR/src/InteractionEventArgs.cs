/*
 * Event data that carries one Interaction as given. The constructor accepts null, which
 * MyInteractionsWatcher uses to report that no interaction is selected.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class InteractionEventArgs : EventArgs
    {
        private Interaction _Interaction;

        public InteractionEventArgs(Interaction interaction)
        {
            _Interaction = interaction;
        }

        public Interaction Interaction
        {
            get
            {
                return _Interaction;
            }
        }
    }
}
