/*
 * Signature for a call that adds an interaction note and returns a long.
 */
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public delegate long AddInteractionNoteDelegate(Annotation note);
}
