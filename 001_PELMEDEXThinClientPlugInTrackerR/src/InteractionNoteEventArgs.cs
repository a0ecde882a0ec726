/*
 * Event data that carries the Tracker annotation affected by an add or update. The constructor
 * guards against a null note before storing it, and the property returns that same reference.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class InteractionNoteEventArgs : EventArgs
    {
        private PELMEDEX.IceLib.Tracker.Annotation _Note;

        public InteractionNoteEventArgs(PELMEDEX.IceLib.Tracker.Annotation note)
        {
            PELMEDEX.Guard.ArgumentNotNull(note, "note");

            _Note = note;
        }

        public PELMEDEX.IceLib.Tracker.Annotation Note
        {
            get
            {
                return _Note;
            }
        }
    }
}
