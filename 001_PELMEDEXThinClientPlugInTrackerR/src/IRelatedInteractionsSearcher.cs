/*
 * Starts an asynchronous related-interactions search and reports the results through
 * SearchCompleted. One overload searches from an entity type and id. The other searches from an
 * interaction id plus individual, organization and location ids. Both overloads also take the
 * search configuration and an internal-individual flag.
 */
using System;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public interface IRelatedInteractionsSearcher
    {
        event EventHandler<SearchRelatedInteractionsEventArgs> SearchCompleted;

        void SearchAsync(RelatedInteractionsEntityType entityType, string entityId,
            IRelatedInteractionsConfiguration configuration, bool isIndivToSearchInternal);

        void SearchAsync(long interactionId, string individualId, string organizationId, string locationId, 
            IRelatedInteractionsConfiguration configuration, bool isIndivToSearchInternal);
    }
}
