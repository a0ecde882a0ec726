/*
 * Connects a notes view to an InteractionNoteOperations object built from the session. The
 * constructor sets itself as the view's NoteActions, so the view's add, update and delete requests
 * come back to AddNote, UpdateNote and DeleteNote here. Those methods read the view's selected
 * interaction and note, build an Annotation or take an id, and start the matching asynchronous
 * operation. When an operation completes, the matching handler turns the returned note, or the
 * deleted id, into a call on the view. Exceptions from the operation calls and from the view
 * updates are caught and traced rather than rethrown.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Manages the interaction notes. This includes wiring up notes UI events with <see cref="InteractionNoteOperations"/>
    /// for sever interaction and then taking the results of the transaction to update the UI with those results.
    /// </summary>
    public class InteractionNotesManager: INoteActions
    {
        /// <summary>
        /// Owned by this manager: it is created in the constructor, and its three completion events
        /// are wired to the handlers below.
        /// </summary>
        private InteractionNoteOperations _NoteOperations;
        
        private INotesView _NotesView;
        
        /// <summary>
        /// Used in the initial text of every new note and set as ICUserId on each AnnotationView
        /// built from a completed add or update.
        /// </summary>
        private string _ICUserId = null;
        
        /// <summary>
        /// Set as IndividualId on each new note that AddNote creates.
        /// </summary>
        private string _IndividualId = null;

        public InteractionNotesManager(INotesView notesView, Session session, string icUserId, string individualId)
        {
            Guard.ArgumentNotNull(notesView, "notesView");
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNullOrEmptyString(icUserId, "icUserId");
            Guard.ArgumentNotNullOrEmptyString(individualId, "individualId");

            _NotesView = notesView;
            _ICUserId = icUserId;
            _IndividualId = individualId;

            // The completion handlers are attached before the view receives this object as
            // NoteActions. Any request the view triggers through NoteActions therefore already has
            // a handler for its result.
            _NoteOperations = new InteractionNoteOperations(session);

            _NoteOperations.AddNoteCompleted += new EventHandler<InteractionNoteEventArgs>(_NoteOperations_AddNoteCompleted);
            _NoteOperations.UpdateNoteCompleted += new EventHandler<InteractionNoteEventArgs>(_NoteOperations_UpdateNoteCompleted);
            _NoteOperations.DeleteNoteCompleted += new EventHandler<EventArgs<long>>(_NoteOperations_DeleteNoteCompleted);

            // Start listening on the NotesView so we can respond to INotesView.NoteActions calls and
            // operate on them.
            _NotesView.NoteActions = this;
        }

        /// <summary>
        /// Adds a note for the currently selected interaction.
        /// </summary>
        public void AddNote()
        {
            // A note has to be tied to the interaction selected in the view. With no selected
            // interaction, only a warning is traced and nothing is sent.
            using (ScopeTrace scope = TraceTopics.RelatedInteractions.scope())
            {
                if (!string.IsNullOrEmpty(_NotesView.InteractionId))
                {
                    try
                    {
                        Annotation note = new Annotation();

                        System.DateTime now = DateTime.Now;
                        // The resource format receives the user id, the local short date, the
                        // local short time and the standard name of the local time zone, as
                        // arguments 0 to 3.
                        string noteText = string.Format(ResourcesEx.InitialInteractionNoteString, _ICUserId, now.ToShortDateString(), now.ToShortTimeString(), TimeZone.CurrentTimeZone.StandardName);

                        note.Text = noteText;
                        note.IndividualId = _IndividualId;

                        // The note is bound to the interaction currently selected in the notes view.
                        note.InteractionId = _NotesView.InteractionId;

                        // New notes start as public with version 1. The resulting note comes back
                        // through AddNoteCompleted and is shown by the handler below.
                        note.IsPrivate = false;
                        note.Version = 1;

                        TraceTopics.RelatedInteractions.status("Adding a new note for interaction with Id: {} Note Text:  {}", _NotesView.InteractionId, noteText);
                        _NoteOperations.AddNoteAsync(note);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught exception while adding a note.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("Could not add a note because the selected interaction id was null or empty.");
                }
            }
        }

        /// <summary>
        /// Updates the currently selected note with any changes the user might have made to it.
        /// </summary>
        public void UpdateNote()
        {
            using (ScopeTrace scope = TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    AnnotationView annotationView = _NotesView.SelectedNote;
                    // All three checks must pass: a selected note, a selected interaction, and an
                    // id on the note. The id check protects the AnnotationId.Value read below. If
                    // any check fails, only a warning is traced.
                    if (annotationView != null && !string.IsNullOrEmpty(_NotesView.InteractionId) && annotationView.AnnotationId != null)
                    {
                        // The interaction id comes from the view, not from the note. Id,
                        // individual, privacy, text and Version are copied from the selected note,
                        // so the user's edits are what gets sent.
                        var note = new Annotation
                        {
                            Id = (annotationView.AnnotationId.Value),
                            IndividualId = annotationView.IndividualId,
                            InteractionId = _NotesView.InteractionId,
                            IsPrivate = annotationView.IsPrivate,
                            Text = annotationView.Text,
                            Version = annotationView.Version
                        };

                        TraceTopics.RelatedInteractions.status("Updating note for interaction with Id: {} Note Text:  {}", _NotesView.InteractionId, annotationView.Text);
                        _NoteOperations.UpdateNoteAsync(note);
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.warning("Could not update the note because the data in _NotesView was not in an expected state.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught exception while updating a note.");
                }
            }
        }

        /// <summary>
        /// Deletes the currently selected interaction note.
        /// </summary>
        public void DeleteNote()
        {
            using (ScopeTrace scope = TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    AnnotationView annotationView = _NotesView.SelectedNote;
                    // Delete only needs a selected note that has an id. Unlike UpdateNote, it does
                    // not check the selected interaction id.
                    if (annotationView != null && annotationView.AnnotationId != null)
                    {
                        _NoteOperations.DeleteNoteAsync(annotationView.AnnotationId.Value);
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.warning("Could not delete the note because the data in _NotesView was not in an expected state.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught exception while deleting a note.");
                }
            }
        }

        #region Event handlers

        /// <summary>
        /// Runs when an add completes. It wraps the returned note in an AnnotationView tagged with
        /// the current user id, including its Version, and passes it to the view to display. A null
        /// argument is only traced.
        /// </summary>
        private void _NoteOperations_AddNoteCompleted(object sender, InteractionNoteEventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    var noteView = new AnnotationView
                    {
                        ICUserId = _ICUserId,
                        AnnotationId = (e.Note.Id),
                        IndividualId = e.Note.IndividualId,
                        IsPrivate = e.Note.IsPrivate,
                        Text = e.Note.Text,
                        Version = e.Note.Version
                    };
                    
                    try
                    {
                        _NotesView.AddNote(noteView);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while instructing the NotesView to add a note.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("Not instructing the NotesView to add a note because the InteractionNoteEventArgs parameter was null.");
                }
            }
        }

        /// <summary>
        /// Runs when an update completes and follows the same path as the add handler, but calls
        /// the view's UpdateNote. The AnnotationView built here copies id, individual, privacy and
        /// text only.
        /// </summary>
        private void _NoteOperations_UpdateNoteCompleted(object sender, InteractionNoteEventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    var noteView = new AnnotationView
                    {
                        ICUserId = _ICUserId,
                        AnnotationId = (e.Note.Id),
                        IndividualId = e.Note.IndividualId,
                        IsPrivate = e.Note.IsPrivate,
                        Text = e.Note.Text
                    };
                    
                    try
                    {
                        _NotesView.UpdateNote(noteView);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while instructing the NotesView to update a note.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("Not instructing the NotesView to update a note because the InteractionNoteEventArgs parameter was null.");
                }
            }
        }

        /// <summary>
        /// Runs when a delete completes. It passes the deleted note's id, carried in e.Data, to the
        /// view so the view can remove that note.
        /// </summary>
        private void _NoteOperations_DeleteNoteCompleted(object sender, EventArgs<long> e)
        {
            if (e != null)
            {
                try
                {
                    _NotesView.DeleteNote(e.Data);
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while instructing the NotesView to delete a note.");
                }
            }
            else
            {
                TraceTopics.RelatedInteractions.warning("Not instructing the NotesView to delete a note because the InteractionNoteEventArgs parameter was null.");
            }
        }
        #endregion

    }
}
