/*
 * Carries a contact entry and the directory it came from as the payload of a contact drag. A null
 * entry is rejected, but a null directory is allowed. It also reports whether that directory is a
 * speed-dial directory.
 */
using IceLibEntry = PELMEDEX.IceLib.Directories.ContactEntry;
using DirectoryMetadataCategory = PELMEDEX.IceLib.Directories.DirectoryMetadataCategory;
using ContactDirectory = PELMEDEX.IceLib.Directories.ContactDirectory;

namespace PELMEDEX.ThinClient.Desktop
{
    public class ContactEntryDragInfo
    {
        private IceLibEntry m_entry;
        private ContactDirectory m_contactDirectory;

        public ContactEntryDragInfo(IceLibEntry entry, ContactDirectory contactDirectory)
        {
            if (entry == null)
            {
                throw new System.ArgumentNullException("entry", "The ContactEntry for a ContactEntryDragDrop cannot be null.");
            }

            m_entry = entry;
            // May be null, in which case IsSpeedDialDirectoryContact returns false.
            m_contactDirectory = contactDirectory;
        }

        public IceLibEntry ContactEntry { get { return m_entry; } }

        public ContactDirectory ContactDirectory { get { return m_contactDirectory; } }

        public bool IsSpeedDialDirectoryContact
        {
            get
            {
                // Each link is null-checked, so a missing directory or missing metadata yields
                // false instead of throwing.
                return this.m_contactDirectory != null && this.m_contactDirectory.Metadata != null &&
                    this.m_contactDirectory.Metadata.Category == DirectoryMetadataCategory.SpeedDial;
            }
        }
    }
}
