/*
 * Starts drag tracking for a contact entry by handing the drag info to the docking base handler,
 * tagged with one fixed data identifier.
 */
namespace PELMEDEX.ThinClient.Desktop
{
    public class ContactEntryDragDropHandler : Docking.DragDropHandler
    {
        /// <summary>
        /// Passed as the data identifier on every drag this handler starts.
        /// </summary>
        public static readonly string DataObjectIdentifier = "PELMEDEX.IceLib.Directories.ContactEntry";

        public bool StartTrackingMouseDown(ContactEntryDragInfo ContactEntryInfo, System.Windows.Forms.Control OriginalControl, System.Windows.Forms.MouseEventArgs OriginalMouseDown, System.Windows.Forms.DragDropEffects AllowedDragDropEffects)
        {
            return base.StartTrackingMouseDown(ContactEntryInfo, OriginalControl, OriginalMouseDown, DataObjectIdentifier, AllowedDragDropEffects);
        }
    }
}
