/*
 * Runs Tracker note add, update and delete calls off the calling thread and reports each outcome
 * through an event. Each public method wraps a TrackerUser method in a delegate, starts it with
 * BeginInvoke and passes the state its callback needs. The matching private callback calls
 * EndInvoke, then raises AddNoteCompleted, UpdateNoteCompleted or DeleteNoteCompleted. Failures
 * when starting or finishing a call are traced and shown as a localized error box over
 * PrimeForm.Form instead of being thrown. Delegate BeginInvoke runs the work on a thread-pool
 * thread, so the callbacks and the three events are raised on that thread, not the caller's.
 */
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

using System;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class InteractionNoteOperations : IInteractionNoteOperations
    {
        /// <summary>
        /// One TrackerUser, built from the session in the constructor, serves every note call made
        /// through this instance.
        /// </summary>
        TrackerUser _TrackerUser;

        public InteractionNoteOperations(Session session)
        {
            PELMEDEX.Guard.ArgumentNotNull(session, "session");
            _TrackerUser = new TrackerUser(session);
        }

        #region Events

        /// <summary>
        /// Raised after a successful add. The note in the args carries the id returned by the add
        /// call.
        /// </summary>
        public event EventHandler<InteractionNoteEventArgs> AddNoteCompleted;

        /// <summary>
        /// Raised after a successful update, with the note that was passed to UpdateNoteAsync.
        /// </summary>
        public event EventHandler<InteractionNoteEventArgs> UpdateNoteCompleted;

        /// <summary>
        /// Raised after a successful delete. It carries only the deleted note's id as a long.
        /// </summary>
        public event EventHandler<PELMEDEX.EventArgs<long>> DeleteNoteCompleted;

        #endregion

        #region IInteractionNoteOperations Members

        public void AddNoteAsync(PELMEDEX.IceLib.Tracker.Annotation note)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // A null note is only traced, so the caller gets no event and no error box.
                if (note == null)
                {
                    TraceTopics.RelatedInteractions.warning("NOT adding note because it was null.");
                    return;
                }

                try
                {
                    AddInteractionNoteDelegate del = _TrackerUser.AddAnnotation;
                    // The delegate and the note travel together as the async state. This lets
                    // AddAnnotationCompleted call EndInvoke on the same delegate and write the
                    // returned id onto the note.
                    InteractionNoteResults<AddInteractionNoteDelegate> returnResults = new InteractionNoteResults<AddInteractionNoteDelegate>(del, note);
                    TraceTopics.RelatedInteractions.status("Invoking TrackerUser.AddAnnotation method asynchronously.");
                    
                    // The catch below covers only failures while starting the call. Errors from
                    // the Tracker call itself surface later, at EndInvoke inside the callback.
                    del.BeginInvoke(note, new AsyncCallback(AddAnnotationCompleted), returnResults);
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while invoking TrackerUser.AddAnnotation method asynchronously.");

                    LocalizedMessageBox.Show(
                        PrimeForm.Form,
                        ResourcesEx.ErrorAddingInteractionNote,
                        ResourcesEx.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        public void UpdateNoteAsync(PELMEDEX.IceLib.Tracker.Annotation note)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (note == null)
                {
                    TraceTopics.RelatedInteractions.warning("NOT updating note because it was null.");
                    return;
                }

                try
                {
                    Action<PELMEDEX.IceLib.Tracker.Annotation> del = _TrackerUser.UpdateAnnotation;
                    TraceTopics.RelatedInteractions.status("Invoking TrackerUser.UpdateAnnotation method asynchronously.");
                    // Unlike add and delete, the note alone is the async state.
                    // UpdateAnnotationCompleted recovers the delegate from the AsyncResult instead
                    // of from a results wrapper.
                    del.BeginInvoke(note, new AsyncCallback(UpdateAnnotationCompleted), note);
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while invoking TrackerUser.UpdateAnnotation method asynchronously.");

                    LocalizedMessageBox.Show(
                        PrimeForm.Form,
                        ResourcesEx.ErrorUpdatingInteractionNote,
                        ResourcesEx.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }
        
        public void DeleteNoteAsync(long noteId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    Action<long> del = _TrackerUser.DeleteAnnotation;
                    // An Annotation holding only the id lets delete use the same
                    // InteractionNoteResults state shape as add. The callback reads the id back
                    // from it.
                    Annotation note = new Annotation();
                    note.Id = noteId;

                    InteractionNoteResults<Action<long>> returnResults = new InteractionNoteResults<Action<long>>(del, note);

                    TraceTopics.RelatedInteractions.status("Invoking TrackerUser.DeleteAnnotation method asynchronously.");
                    
                    del.BeginInvoke(noteId, new AsyncCallback(DeleteAnnotationCompleted), returnResults);
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught an exception while invoking TrackerUser.DeleteAnnotation method asynchronously.");

                    LocalizedMessageBox.Show(
                        PrimeForm.Form,
                        ResourcesEx.ErrorUpdatingInteractionNote,
                        ResourcesEx.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Async Callbacks

        private void AddAnnotationCompleted(IAsyncResult result)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (result != null)
                {
                    InteractionNoteResults<AddInteractionNoteDelegate> returnResult = result.AsyncState as InteractionNoteResults<AddInteractionNoteDelegate>;
                    // If the state has the wrong type or no delegate, the callback returns with no
                    // event and no error box.
                    if (returnResult != null && returnResult.Delegate != null)
                    {
                        try
                        {
                            // EndInvoke returns the id assigned to the new note, and it is stored
                            // before the event fires so handlers see it. Any exception from the
                            // Tracker call is rethrown here by EndInvoke.
                            returnResult.Note.Id = returnResult.Delegate.EndInvoke(result);
                            // Handlers run inside this try. An exception thrown by a subscriber is
                            // therefore shown to the user as a failed add, even though the add
                            // itself completed.
                            OnAddNoteCompleted(returnResult.Note);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.RelatedInteractions.exception(ex, "Caught exception while trying to add an interaction note.");

                            LocalizedMessageBox.Show(
                            PrimeForm.Form,
                            ResourcesEx.ErrorAddingInteractionNote,
                            ResourcesEx.ErrorCaptionTrackerError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
        }

        private void OnAddNoteCompleted(Annotation note)
        {
            // The event is copied to a local first. A handler removed on another thread between
            // the null check and the call then cannot cause a NullReferenceException.
            EventHandler<InteractionNoteEventArgs> handlers = AddNoteCompleted;
            if (handlers != null)
            {
                TraceTopics.RelatedInteractions.status("Invoking AddNoteCompleted event handers.");
                
                handlers(this, new InteractionNoteEventArgs(note));
            }
        }

        private void UpdateAnnotationCompleted(IAsyncResult result)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (result != null)
                {
                    // Delegate BeginInvoke returns a
                    // System.Runtime.Remoting.Messaging.AsyncResult, whose AsyncDelegate is the
                    // Action that was started. This is how the callback gets the delegate without
                    // a wrapper.
                    AsyncResult asyncResult = result as AsyncResult;
                    Action<Annotation> del = asyncResult != null ? asyncResult.AsyncDelegate as Action<Annotation> : null;
                    if (del != null)
                    {
                        try
                        {
                            del.EndInvoke(result);

                            // The event is raised only after EndInvoke succeeds. If the state is
                            // not an Annotation, the event is skipped with no message.
                            Annotation note = result.AsyncState as Annotation;
                            if (note != null)
                            {
                                // As with add, an exception thrown by a handler here leads to the
                                // update error box.
                                OnUpdateNoteCompleted(note);
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.RelatedInteractions.exception(ex, "Caught exception while trying to update an interaction note.");

                            LocalizedMessageBox.Show(
                            PrimeForm.Form,
                            ResourcesEx.ErrorUpdatingInteractionNote,
                            ResourcesEx.ErrorCaptionTrackerError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
        }

        private void OnUpdateNoteCompleted(Annotation note)
        {
            EventHandler<InteractionNoteEventArgs> handlers = UpdateNoteCompleted;
            if (handlers != null)
            {
                TraceTopics.RelatedInteractions.status("Invoking UpdateNoteCompleted event handers.");

                handlers(this, new InteractionNoteEventArgs(note));
            }
        }

        private void DeleteAnnotationCompleted(IAsyncResult result)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (result != null)
                {
                    InteractionNoteResults<Action<long>> stateData = result.AsyncState as InteractionNoteResults<Action<long>>;
                    if (stateData != null && stateData.Delegate != null)
                    {
                        try
                        {
                            TraceTopics.RelatedInteractions.status("Calling EndInvoke on the delete note delegate.");
                            stateData.Delegate.EndInvoke(result);

                            // Id is nullable on Annotation, and DeleteNoteAsync set it from
                            // noteId. If it is missing here, the event is skipped and the delete
                            // error box is shown even though EndInvoke succeeded.
                            if (stateData.Note != null && stateData.Note.Id.HasValue)
                            {
                                TraceTopics.RelatedInteractions.note("Firing the DeleteNoteCompleted event.");
                                OnDeleteNoteCompleted(stateData.Note.Id.Value);
                            }
                            else
                            {
                                TraceTopics.RelatedInteractions.warning("Not firing the DeleteNoteCompleted event because there was an error with the stateData returned from the asynchronous call.");

                                LocalizedMessageBox.Show(
                                PrimeForm.Form,
                                ResourcesEx.ErrorDeletingInteractionNote,
                                ResourcesEx.ErrorCaptionTrackerError,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.RelatedInteractions.exception(ex, "Caught exception while trying to delete an interaction note.");

                            LocalizedMessageBox.Show(
                            PrimeForm.Form,
                            ResourcesEx.ErrorDeletingInteractionNote,
                            ResourcesEx.ErrorCaptionTrackerError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
        }

        private void OnDeleteNoteCompleted(long noteId)
        {
            // Uses the same local-copy pattern as OnAddNoteCompleted. The args wrap the deleted
            // note's id as a long.
            EventHandler<PELMEDEX.EventArgs<long>> handlers = DeleteNoteCompleted;
            if (handlers != null)
            {
                TraceTopics.RelatedInteractions.status("Invoking DeleteNoteCompleted event handers.");

                handlers(this, new PELMEDEX.EventArgs<long>(noteId));
            }
        }

        #endregion
    }
}
