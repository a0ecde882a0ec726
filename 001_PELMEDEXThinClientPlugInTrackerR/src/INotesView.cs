using System.Collections.ObjectModel;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// An interface that can be used to define the operations a designated class performs
    /// on behalf of the user when they update the UI for notes.
    /// </summary>
    public interface INoteActions
    {
        /// <summary>
        /// The view calls these when the user asks for a note change, and each acts on the note or
        /// interaction selected in the view.
        /// </summary>
        void AddNote();
        void UpdateNote();
        void DeleteNote();
    }

    /// <summary>
    /// The view class displaying interaction-notes.
    /// </summary>
    public interface INotesView
    {
        /// <summary>
        /// Set notes for a selected interaction.
        /// </summary>
        /// <param name="notes">The notes belonging to the selected interaction.</param>
        void SetNotes(ReadOnlyCollection<AnnotationView> notes);

        /// <summary>
        /// Gets the selected note.
        /// </summary>
        AnnotationView SelectedNote
        {
            // Null when no note is selected; the manager then only traces a warning.
            get;
        }

        /// <summary>
        /// Gets the selected interaction id.
        /// </summary>
        string InteractionId
        {
            get;
            // An empty or null id means no interaction is selected, so no note can be added.
            set;
        }

        /// <summary>
        /// Gets or sets the note actions.
        /// </summary>
        INoteActions NoteActions
        {
            get;
            // The manager sets itself here when it is built, so the view has one handler for its
            // note actions.
            set;
        }

        /// <summary>
        /// Gets whether the note is private.
        /// </summary>
        bool IsPrivate
        {
            get;
        }

        /// <summary>
        /// Tells the notes view to add a note.
        /// </summary>
        void AddNote(AnnotationView note);

        /// <summary>
        /// Tells the notes view to update a note.
        /// </summary>
        void UpdateNote(AnnotationView note);

        /// <summary>
        /// Tells the notes view to delete a note.
        /// </summary>
        void DeleteNote(long noteId);
    }
}
