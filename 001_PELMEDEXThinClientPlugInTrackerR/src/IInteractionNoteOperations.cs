using System;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Defines operations on interaction notes.
    /// <remarks>This interface provides an abstraction for people who do requests to the server so the do not have
    /// to worry about IceLib transactions. They only have to worry about requests to do things and then events to 
    /// respond to the results of those requests.
    /// </remarks>
    /// </summary>
    public interface IInteractionNoteOperations
    {
        /// <summary>
        /// Callers start work with the Async methods and get the results only through these events.
        /// </summary>
        event EventHandler<InteractionNoteEventArgs> AddNoteCompleted;
        event EventHandler<InteractionNoteEventArgs> UpdateNoteCompleted;
        /// <summary>
        /// The delete result carries the id of the deleted note as its data.
        /// </summary>
        event EventHandler<EventArgs<long>> DeleteNoteCompleted;

        void AddNoteAsync(Annotation note);
        void UpdateNoteAsync(Annotation note);
        void DeleteNoteAsync(long noteId);
    }
}
