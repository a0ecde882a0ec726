/*
 * Pairs a value of generic type T with a tracker annotation and exposes both read-only. Null is
 * rejected for either argument. Because T carries no constraint, a run-time check makes sure the
 * value passed is a delegate.
 */
using System;
namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class InteractionNoteResults<T>
    {
        private T _Delegate;
        private PELMEDEX.IceLib.Tracker.Annotation _Note;

        public InteractionNoteResults(T del, PELMEDEX.IceLib.Tracker.Annotation note)
        {
            PELMEDEX.Guard.ArgumentNotNull(del, "del");
            PELMEDEX.Guard.ArgumentNotNull(note, "note");

            if (!(del is System.Delegate))
            {
                throw new System.ArgumentException("Argument del must be a Delegate type.", "del");
            }

            _Delegate = del;
            _Note = note;
        }

        public T Delegate
        {
            get
            {
                return _Delegate;
            }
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
