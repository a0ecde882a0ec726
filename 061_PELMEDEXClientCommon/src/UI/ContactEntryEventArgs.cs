using System;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>A directory grid's event about one contact (a double-click on its row).</summary>
    public class ContactEntryEventArgs : EventArgs
    {
        public ContactEntryEventArgs(ContactEntry contactEntry) { ContactEntry = contactEntry; }

        public ContactEntry ContactEntry { get; private set; }
    }
}
