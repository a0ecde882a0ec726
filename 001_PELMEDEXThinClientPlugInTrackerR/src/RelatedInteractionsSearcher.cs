/*
 * Runs related-interaction queries on a background thread and reports each outcome through the
 * SearchCompleted event. Both SearchAsync overloads wrap TrackerI3DBTran.GetEntityInteractions in
 * a delegate and start it with BeginInvoke. They pass a GetInteractionsResults as the async state
 * so the callback can call EndInvoke and recover the interaction id.
 * GetEntityInteractionsCompleted then raises SearchCompleted with either the results or the
 * exception. A search that never starts, because of a null configuration or an empty entity id,
 * raises no event at all.
 */
using System;
using System.Collections.ObjectModel;

using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    internal class RelatedInteractionsSearcher : IRelatedInteractionsSearcher
    {
        private TrackerI3DBTran _Tracker;
        private UserTrackerRightsSettings _TrackerUserRights;
        /// <summary>
        /// Passed as the fourth query argument on every search, apart from the ids of the entity
        /// being searched.
        /// </summary>
        private string _IndividualId;
        public event EventHandler<SearchRelatedInteractionsEventArgs> SearchCompleted;

        public RelatedInteractionsSearcher(IceLib.Connection.Session session, UserTrackerRightsSettings trackerUserRights, string individualId)
        {
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNull(trackerUserRights, "trackerUserRights");
            Guard.ArgumentNotNull(individualId, "individualId");

            _Tracker = new TrackerI3DBTran(session);
            _TrackerUserRights = trackerUserRights;
            _IndividualId = individualId;
        }

        /// <summary>
        /// Copying the event to a local first means a subscriber that unsubscribes between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void OnSearchResultsAvailable(Collection<RelatedInteraction> interactions, long interactionId, Exception e, bool cancel, object o)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                EventHandler<SearchRelatedInteractionsEventArgs> handler = SearchCompleted;

                if (handler != null)
                {
                    TraceTopics.RelatedInteractions.status("Invoking the SearchRelatedInteractions event handlers.");
                    handler(this, new SearchRelatedInteractionsEventArgs(interactions, interactionId, e, cancel, o));
                }
            }
        }

        /// <summary>
        /// The callback runs on a thread-pool thread once the background query ends, so
        /// SearchCompleted handlers run on that thread too.
        /// </summary>
        private void GetEntityInteractionsCompleted(IAsyncResult result)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // AsyncState is the GetInteractionsResults passed as the last argument to
                    // BeginInvoke.
                    GetInteractionsResults gir = result.AsyncState as GetInteractionsResults;
                    if (gir != null && gir.Delegate != null)
                    {
                        Collection<RelatedInteraction> searchResults = null;
                        bool exceptionCaught = false;

                        try
                        {
                            // EndInvoke returns the query results or rethrows any exception the
                            // query raised on the background thread.
                            searchResults = gir.Delegate.EndInvoke(result);
                        }
                        catch (Exception e)
                        {
                            TraceTopics.RelatedInteractions.exception(e, "Caught an exception while calling EndInvoke on the state data delegate.");
                            exceptionCaught = true;
                            // Failures are reported with interaction id 0 and null results.
                            OnSearchResultsAvailable(null, 0, e, false, result.AsyncState);
                        }

                        // The flag makes sure a failed EndInvoke does not raise a second event
                        // with results.
                        if (exceptionCaught == false)
                        {
                            OnSearchResultsAvailable(searchResults, gir.InteractionId, null, false, result.AsyncState);
                        }
                    }
                    else if (gir == null)
                    {
                        TraceTopics.RelatedInteractions.warning("The state data was null");
                        OnSearchResultsAvailable(null, 0, new Exception("The state data was null.  Could not call EndInvoke."), false, result.AsyncState);
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.warning("The delegate in the state data was null");
                        OnSearchResultsAvailable(null, 0, new Exception("The state data delegate was null.  Could not call EndInvoke."), false, result.AsyncState);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.RelatedInteractions.exception(e, "Caught exception in GetEntityInteractionsCompleted callback.");
                }
            }
        }

        /// <summary>
        /// Used for My Interactions: the configured EntityTypeToSearch chooses which of the three
        /// ids is checked. The interaction id travels in the async state to tag the results.
        /// </summary>
        public void SearchAsync(long interactionId, string individualId, string organizationId, string locationId, IRelatedInteractionsConfiguration configuration, bool isIndivToSearchInternal)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (configuration != null)
                {
                    string entityId = string.Empty;
                    // Example: with EntityTypeToSearch set to Organization, entityId becomes
                    // organizationId. Any type not listed leaves entityId empty, so no search
                    // runs.
                    switch (configuration.EntityTypeToSearch)
                    {
                        case RelatedInteractionsEntityType.Contact:
                            entityId = individualId;
                            break;
                        case RelatedInteractionsEntityType.Organization:
                            entityId = organizationId;
                            break;
                        case RelatedInteractionsEntityType.Location:
                            entityId = locationId;
                            break;
                    }

                    try
                    {
                        // With no id to search, no event is raised, so the subscriber sees nothing
                        // for this request.
                        if (string.IsNullOrEmpty(entityId))
                        {
                            TraceTopics.RelatedInteractions.warning("The entityId is null or empty, so the interaction search will not be performed.");
                        }
                        else
                        {
                            GetEntityInteractionsDelegate del = new GetEntityInteractionsDelegate(_Tracker.GetEntityInteractions);
                            GetInteractionsResults gir = new GetInteractionsResults(interactionId, del);


                            TraceTopics.RelatedInteractions.status("Invoking the GetEntityInteractions method on a background thread.  InteractionId={} entityId={}", interactionId, entityId);
                            // The query still receives all three ids, not just entityId, along
                            // with the configured date range, the maximum count and the user's two
                            // tracker rights flags.
                            del.BeginInvoke(individualId, organizationId, locationId, _IndividualId, configuration.EntityTypeToSearch, configuration.StartDate, configuration.EndDate, configuration.MaxNumberInteractions, _TrackerUserRights.CanPerformTrackerAdministration, _TrackerUserRights.CanViewNonParticipantInteractions, isIndivToSearchInternal, new AsyncCallback(GetEntityInteractionsCompleted), gir);
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the GetContactInteractions method on a background thread.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("configuration was null.  Not performing related interactions search.");
                }
            }
        }

        /// <summary>
        /// Used for direct initialization: the caller chooses the entity type, and the one id fills
        /// all three id slots. The state is built without an interaction id.
        /// </summary>
        public void SearchAsync(RelatedInteractionsEntityType entityType, string entityId, IRelatedInteractionsConfiguration configuration, bool isIndivToSearchInternal)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (configuration != null)
                {

                    try
                    {
                        GetEntityInteractionsDelegate del = new GetEntityInteractionsDelegate(_Tracker.GetEntityInteractions);
                        GetInteractionsResults gir = new GetInteractionsResults(del);

                        TraceTopics.RelatedInteractions.status("Invoking the GetEntityInteractions method on a background thread.  EntityId={}", entityId);
                        del.BeginInvoke(entityId, entityId, entityId, _IndividualId, entityType, configuration.StartDate, configuration.EndDate, configuration.MaxNumberInteractions, _TrackerUserRights.CanPerformTrackerAdministration, _TrackerUserRights.CanViewNonParticipantInteractions, isIndivToSearchInternal, new AsyncCallback(GetEntityInteractionsCompleted), gir);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the GetEntityInteractions method on a background thread.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("configuration was null.  Not performing related interactions search.");
                }
            }
        }
    }
}
