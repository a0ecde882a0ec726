/*
 * Two event-argument types for the background work. Each carries a result, plus the error,
 * cancelled flag and user state inherited from AsyncCompletedEventArgs. One carries the details of
 * a single interaction with its string id; the other carries a related-interactions list with the
 * numeric id it was searched for.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class RetrieveInteractionDetailsEventArgs : AsyncCompletedEventArgs
    {
        private InteractionDetails _InteractionDetails;
        /// <summary>
        /// The string form of the interaction id, which is also the key used by the details cache.
        /// </summary>
        private string _InteractionId;

        public RetrieveInteractionDetailsEventArgs(InteractionDetails interactionDetails, string interactionId, Exception e, bool cancelled, object state) : base(e, cancelled, state)
        {
            _InteractionDetails = interactionDetails;
            _InteractionId = interactionId;
        }

        public InteractionDetails InteractionDetails
        {
            get { return _InteractionDetails; }
            set { _InteractionDetails = value; }
        }

        public string InteractionId
        {
            get { return _InteractionId; }
            set { _InteractionId = value; }
        }
    }

    public class SearchRelatedInteractionsEventArgs : AsyncCompletedEventArgs
    {
        Collection<RelatedInteraction> _Interactions;
        /// <summary>
        /// The My Interactions id the search ran for; the presenter caches results under it and
        /// ignores 0.
        /// </summary>
        long _InteractionId;

        public SearchRelatedInteractionsEventArgs(Collection<RelatedInteraction> interactions, long interactionId, Exception e, bool cancelled, object state) : base(e, cancelled, state)
        {
            // Only the constructor checks interactions; the Interactions setter accepts any value.
            Guard.ArgumentNotNull(interactions, "interactions");
            _Interactions = interactions;
            _InteractionId = interactionId;
        }

        public Collection<RelatedInteraction> Interactions
        {
            get { return _Interactions; }
            set { _Interactions = value; }
        }

        public long InteractionId
        {
            get { return _InteractionId; }
            set { _InteractionId = value; }
        }
    }
}
