/*
 * Signature for a call that deletes a note by its id and returns a long.
 */
namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public delegate long DeleteInteractionNoteDelegate(long noteId);
}
