using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>Asks for the menu to show on a contact's row; the handler sets ContextMenuStrip (left null, no menu shows).</summary>
    public class DirectoryContextMenuStripNeededEventArgs : ContactEntryEventArgs
    {
        public DirectoryContextMenuStripNeededEventArgs(ContactEntry contactEntry) : base(contactEntry) { }

        public ContextMenuStrip ContextMenuStrip { get; set; }
    }
}
