/*
 * Shows related interactions for a contact, organization or location, and lets the user pick one
 * to see its notes and details. Searches and detail lookups run in the background and report back
 * through SearchCompleted and RetrieveCompleted, and the handlers then fill the list, count, notes
 * and details views. Two caches sit in between: related-interaction lists keyed by a numeric
 * interaction id, and interaction details keyed by a string id. When WatchMyInteractions is true,
 * My Interactions events drive everything. Resolving an interaction starts a search, and selecting
 * one switches the list to its cached results. Removing an interaction evicts its cache entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class RelatedInteractionsPresenter
    {
        private IRelatedInteractionsView _ListView;
        private ICountView _CountView;
        private INotesView _NotesView;
        private IRelatedInteractionDetailsView _DetailsView;
        private IRelatedInteractionsConfiguration _Configuration;
        private IRelatedInteractionsSearcher _InteractionsSearcher;
        private IInteractionDetailsRetriever _InteractionDetailsRetriever;

        private MyInteractionsWatcher _MyInteractionsWatcher;
        private InteractionNotesManager _NotesManager;
        private RelatedInteractionsCache _RelatedInteractionsCache;
        private InteractionDetailsCache _InteractionDetailsCache;

        /// <summary>
        /// Picks the mode used in SearchCompleted: when true, results reach the views only for the
        /// selected interaction; when false, every result replaces the list.
        /// </summary>
        private bool _IsWatchingMyInteractions;
        /// <summary>
        /// Id of the interaction selected in My Interactions, with 0 meaning none. It is set by
        /// InteractionSelectionChange and reset to 0 when the selected interaction is removed.
        /// </summary>
        private long _SelectedInteractionId;

        /// <summary>
        /// The session's user id, stamped onto each AnnotationView built after a note operation
        /// completes.
        /// </summary>
        private string _ICUserId;
        private string _IndividualId;

        /// <summary>
        /// No My Interactions watcher is created here, so no watcher events arrive until
        /// WatchMyInteractions is set to true. trackerUserRights is not checked in this
        /// constructor; RelatedInteractionsSearcher checks it instead.
        /// </summary>
        public RelatedInteractionsPresenter(IRelatedInteractionsView relatedInteractionsView, INotesView notesView, IRelatedInteractionDetailsView detailsView, ICountView countView, IceLib.Connection.Session session, UserTrackerRightsSettings trackerUserRights, string individualId)
        {
            Guard.ArgumentNotNull(relatedInteractionsView, "relatedInteractionsView");
            Guard.ArgumentNotNull(notesView, "notesView");
            Guard.ArgumentNotNull(detailsView, "detailsView");
            Guard.ArgumentNotNull(countView, "countView");
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNullOrEmptyString(individualId, "individualId");

            _ICUserId = session.UserId;
            _IndividualId = individualId;

            _InteractionDetailsRetriever = new InteractionDetailsRetriever(session, individualId);
            // The completion handler updates the views only if the list still has the same
            // interaction selected.
            _InteractionDetailsRetriever.RetrieveCompleted += new EventHandler<RetrieveInteractionDetailsEventArgs>(_InteractionDetailsRetriever_RetrieveCompleted);

            _RelatedInteractionsCache = new RelatedInteractionsCache();
            _InteractionDetailsCache = new InteractionDetailsCache();

            _InteractionsSearcher = new RelatedInteractionsSearcher(session, trackerUserRights, individualId);
            _InteractionsSearcher.SearchCompleted += new EventHandler<SearchRelatedInteractionsEventArgs>(_InteractionsSearcher_SearchCompleted);

            _ListView = relatedInteractionsView;
            _ListView.SelectedInteractionChanged += new EventHandler<EventArgs<string>>(_InteractionsListView_SelectedInteractionChanged);

            _NotesView = notesView;
            _NotesManager = new InteractionNotesManager(_NotesView, session, _ICUserId, _IndividualId);

            _DetailsView = detailsView;
            _CountView = countView;

            // This settings object is used for every search. It supplies the date range, the
            // maximum number of interactions and, for the watcher-driven search, the entity type
            // to search.
            _Configuration = new TrackerConfigurationSettings();
        }

        public bool WatchMyInteractions
        {
            get
            {
                return _IsWatchingMyInteractions;
            }
            // The setter unhooks any existing watcher before doing anything else, so the old
            // watcher's events stop reaching this presenter. Setting true again replaces the
            // watcher with a new one; setting false drops it and leaves the flag false.
            set
            {
                if (_MyInteractionsWatcher != null)
                {
                    _IsWatchingMyInteractions = false;
                    _MyInteractionsWatcher.InteractionResolved -= new EventHandler<InteractionResolvedEventArgs>(_MyInteractionsWatcher_InteractionResolved);
                    _MyInteractionsWatcher.InteractionSelectionChange -= new EventHandler<InteractionEventArgs>(_MyInteractionsWatcher_InteractionSelectionChange);
                    _MyInteractionsWatcher.InteractionRemoved -= new EventHandler<InteractionEventArgs>(_MyInteractionsWatcher_InteractionRemoved);
                }

                if (value == true)
                {
                    _IsWatchingMyInteractions = true;
                    _MyInteractionsWatcher = new MyInteractionsWatcher();
                    _MyInteractionsWatcher.InteractionResolved += new EventHandler<InteractionResolvedEventArgs>(_MyInteractionsWatcher_InteractionResolved);
                    _MyInteractionsWatcher.InteractionSelectionChange += new EventHandler<InteractionEventArgs>(_MyInteractionsWatcher_InteractionSelectionChange);
                    _MyInteractionsWatcher.InteractionRemoved += new EventHandler<InteractionEventArgs>(_MyInteractionsWatcher_InteractionRemoved);
                }
                else
                {
                    _MyInteractionsWatcher = null;
                }
            }
        }

        /// <summary>
        /// Only starts the background search. The list fills later, in
        /// _InteractionsSearcher_SearchCompleted.
        /// </summary>
        public void InitilizeWithContact(string individualId, bool isIndivToSearchInternal)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Initializing with contact with Id {}", individualId);
                _InteractionsSearcher.SearchAsync(RelatedInteractionsEntityType.Contact, individualId, _Configuration, isIndivToSearchInternal);
            }
        }

        /// <summary>
        /// Organization and location searches always pass false for isIndivToSearchInternal.
        /// </summary>
        public void InitilizeWithOrganization(string organizationId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Initializing with organization with Id {}", organizationId);
                _InteractionsSearcher.SearchAsync(RelatedInteractionsEntityType.Organization, organizationId, _Configuration, false);
            }
        }

        public void InitilizeWithLocation(string locationId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Initializing with location with Id {}", locationId);
                _InteractionsSearcher.SearchAsync(RelatedInteractionsEntityType.Location, locationId, _Configuration, false);
            }
        }

        /// <summary>
        /// Runs when the user picks a related interaction in the list. e.Data is that interaction's
        /// string id, and a null or empty id is ignored.
        /// </summary>
        private void _InteractionsListView_SelectedInteractionChanged(object sender, EventArgs<string> e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null && !String.IsNullOrEmpty(e.Data))
                {
                    try
                    {
                        // Cache hit: the notes view is filled at once from the cached details and
                        // no server call is made.
                        if (_InteractionDetailsCache.ContainsKey(e.Data))
                        {
                            TraceTopics.RelatedInteractions.status("New interaction with id {} was selected in the list view and its details ARE in the cache.  NOT retrieving details for this interaction.", e.Data);

                            InteractionDetails details = _InteractionDetailsCache.GetInteractionDetails(e.Data);
                            if (details != null)
                            {
                                TraceTopics.RelatedInteractions.status("Successfully retrieved the interaction details from the cache.  Updating the notes view.  Selected related interactionId:  {}", e.Data);

                                _NotesView.SetNotes(details.AnnotationViews);
                                _NotesView.InteractionId = details.InteractionSegment.Id;
                            }
                        }
                        else
                        {
                            TraceTopics.RelatedInteractions.status("New interaction with id {} was selected in the list view and its details are NOT in the cache.  Retrieving details for this interaction.", e.Data);
                            // Cache miss: the notes view is filled later by
                            // _InteractionDetailsRetriever_RetrieveCompleted, once the server
                            // answers.
                            _InteractionDetailsRetriever.RetrieveAsync(e.Data);
                        }

                        // The details view is set in both paths from the list's own selected item,
                        // not from the retrieved details.
                        _DetailsView.RelatedInteraction = _ListView.SelectedRelatedInteraction;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Results whose InteractionId is 0 are neither cached nor shown. Because the event comes
        /// from an async callback, this handler runs on the thread that finished the search.
        /// </summary>
        private void _InteractionsSearcher_SearchCompleted(object sender, SearchRelatedInteractionsEventArgs e)
        {
            if (e != null && e.Interactions != null && e.InteractionId != 0)
            {
                _RelatedInteractionsCache.Add(e.InteractionId, e.Interactions);

                // Example: with interaction 42 selected, results for 17 are cached under 17 and
                // the views stay as they are; selecting 17 later loads them from the cache.
                if (_IsWatchingMyInteractions)
                {
                    if (_SelectedInteractionId == e.InteractionId)
                    {
                        _ListView.Interactions = e.Interactions;
                        _CountView.Count = _ListView.Interactions.Count;
                    }
                }
                else
                {
                    _ListView.Interactions = e.Interactions;
                    _CountView.Count = _ListView.Interactions.Count;
                }
            }
        }

        private void _InteractionDetailsRetriever_RetrieveCompleted(object sender, RetrieveInteractionDetailsEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // A cancelled event or one with null details only logs a warning, even if Error is
                // set. An error is logged with its exception only when details are present.
                if (e != null && e.InteractionDetails != null && e.Cancelled == false)
                {
                    if (e.Error == null)
                    {
                        // Drops results for an interaction the user has since moved away from in
                        // the list.
                        if (String.Equals(_ListView.SelectedInteractionId, e.InteractionDetails.InteractionSegment.Id))
                        {
                            TraceTopics.RelatedInteractions.status("Successfully retrieved the interaction details from the server.  Updating the notes view.  Selected related interactionId:  {}", _ListView.SelectedInteractionId);
                            _NotesView.SetNotes(e.InteractionDetails.AnnotationViews);
                            _NotesView.InteractionId = e.InteractionDetails.InteractionSegment.Id;
                            _DetailsView.RelatedInteraction = _ListView.SelectedRelatedInteraction;
                        }
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.exception(e.Error, "The interaction details were not successfully retrieved.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("The interaction details were not successfully retrieved.");
                }
            }
        }

        /// <summary>
        /// Evicts the removed interaction from both caches, and clears the views only if it was the
        /// selected one.
        /// </summary>
        private void _MyInteractionsWatcher_InteractionRemoved(object sender, InteractionEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null && e.Interaction != null)
                {
                    try
                    {
                        TraceTopics.RelatedInteractions.status("Removing interaction details from the interaction details cache for interactions related to interaction with id {}.", e.Interaction.ID);
                        // The related list must be read before the next step removes its entry,
                        // because it names the detail entries to evict.
                        _InteractionDetailsCache.Remove(_RelatedInteractionsCache.GetRelatedInteractions(e.Interaction.ID));

                        TraceTopics.RelatedInteractions.status("Removing interaction with id {} from the related interaction cache.", e.Interaction.ID);
                        _RelatedInteractionsCache.Remove(e.Interaction.ID);

                        if (_SelectedInteractionId == e.Interaction.ID)
                        {
                            TraceTopics.RelatedInteractions.status("Interaction with id {} was removed from My Interactions and it is the selected interaction.  Resetting _SelectedInteractionId to 0 and clearing the views.", e.Interaction.ID);
                            _SelectedInteractionId = 0;
                            _ListView.Clear();
                            _CountView.Clear();
                            _NotesView.SetNotes(null);
                            _NotesView.InteractionId = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while trying to clear the caches after an interaction was removed from My Interactions.");
                    }
                }
            }
        }

        private void _MyInteractionsWatcher_InteractionSelectionChange(object sender, InteractionEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    if (e.Interaction != null)
                    {
                        _SelectedInteractionId = e.Interaction.ID;
                        // On a cache hit the list is switched to the stored results. On a miss the
                        // views are cleared and no search starts here; results come only after an
                        // InteractionResolved event triggers one.
                        if (_RelatedInteractionsCache.ContainsKey(_SelectedInteractionId) == true)
                        {
                            TraceTopics.RelatedInteractions.status("New interaction with Id {} is selected, and it was found in the related interactions cache.  Updating the list view.", _SelectedInteractionId);
                            _ListView.Interactions = _RelatedInteractionsCache.GetRelatedInteractions(_SelectedInteractionId);
                            _CountView.Count = _ListView.Interactions.Count;
                        }
                        else
                        {
                            TraceTopics.RelatedInteractions.status("Selected interaction is not in the related interactions cache.  Clearing the views.");
                            _ListView.Clear();
                            _CountView.Clear();
                            _NotesView.SetNotes(null);
                            _NotesView.InteractionId = null;
                            _DetailsView.RelatedInteraction = null;
                        }
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.status("No interaction is selected.  Clearing the views.");
                        _ListView.Clear();
                        _CountView.Clear();
                        _NotesView.SetNotes(null);
                        _NotesView.InteractionId = null;
                        _DetailsView.RelatedInteraction = null;
                    }
                }
            }
        }

        /// <summary>
        /// Passes all three entity ids to the searcher, which picks one according to
        /// _Configuration.EntityTypeToSearch; the interaction id tags the results for caching.
        /// </summary>
        private void _MyInteractionsWatcher_InteractionResolved(object sender, InteractionResolvedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    TraceTopics.RelatedInteractions.status("New interaction was resolved or an existing interaction was resolved again.  Searching for related interactions.");
                    _InteractionsSearcher.SearchAsync(e.InteractionId, e.IndividualId, e.OrganizationId, e.LocationId, _Configuration, false);
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("New interaction was resolved, but the event args was null.  NOT searching for related interactions.");
                }
            }
        }

        /// <summary>
        /// Turns the completed note into an AnnotationView, using the current session user as
        /// ICUserId, and adds it to the notes view.
        /// </summary>
        private void _NoteOperations_AddNoteCompleted(object sender, InteractionNoteEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    AnnotationView av = new AnnotationView();
                    av.ICUserId = _ICUserId;
                    av.AnnotationId = e.Note.Id;
                    av.IndividualId = e.Note.IndividualId;
                    av.IsPrivate = e.Note.IsPrivate;
                    av.Text = e.Note.Text;
                    av.Version = e.Note.Version;
                    _NotesView.AddNote(av);
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("Add note completed, but the event args was null.  NOT telling the NotesView to add a note.");
                }
            }
        }

        /// <summary>
        /// Builds the same view as the add handler but leaves Version unset, and asks the notes
        /// view to replace the matching note.
        /// </summary>
        private void _NoteOperations_UpdateNoteCompleted(object sender, InteractionNoteEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    AnnotationView av = new AnnotationView();
                    av.ICUserId = _ICUserId;
                    av.AnnotationId = e.Note.Id;
                    av.IndividualId = e.Note.IndividualId;
                    av.IsPrivate = e.Note.IsPrivate;
                    av.Text = e.Note.Text;
                    _NotesView.UpdateNote(av);
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("Update note completed, but the event args was null.  NOT telling the NotesView to update a note.");
                }
            }
        }

        /// <summary>
        /// e.Data is the id of the deleted note.
        /// </summary>
        private void _NoteOperations_DeleteNoteCompleted(object sender, EventArgs<long> e)
        {
            if (e != null)
            {
                _NotesView.DeleteNote(e.Data);
            }
            else
            {
                TraceTopics.RelatedInteractions.warning("Delete note completed, but the event args was null.  NOT telling the NotesView to delete a note.");
            }
        }
    }
}
