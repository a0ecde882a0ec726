/*
 * Serves as the base for directory context menus. It holds the contact the menu acts on and the
 * directory control it belongs to, and through that control it reaches the directory's metadata.
 */
using System.Windows.Forms;

// using PELMEDEX.Client.Common.Interactions; (nothing of it is used)
using PELMEDEX.ThinClient.Common;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// Class DirectoryMenuBase.
    /// </summary>
    /// <seealso cref="PELMEDEX.ThinClient.Common.ActionsContextMenuStrip" />
    public class DirectoryMenuBase : ActionsContextMenuStrip
    {
        /// <summary>
        /// The _contact current
        /// </summary>
        ContactEntry _contactCurrent;
        /// <summary>
        /// The _directory control
        /// </summary>
        IContainedDirectoryControl _directoryControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryMenuBase" /> class.
        /// </summary>
        /// <param name="dirControl">The dir control.</param>
        internal DirectoryMenuBase(IContainedDirectoryControl dirControl)
        {
            // The control is kept for the menu's lifetime and may be null, in which case
            // DirectoryMetadata returns null.
            _directoryControl = dirControl;
        }

        /// <summary>
        /// Gets or sets the selected contact.
        /// </summary>
        /// <value>The selected contact.</value>
        public ContactEntry SelectedContact
        {
            get
            {
                return _contactCurrent;
            }
            set
            {
                // The setter stores the contact without checks, and null is accepted.
                _contactCurrent = value;
            }
        }

        /// <summary>
        /// Gets the directory metadata.
        /// </summary>
        /// <value>The directory metadata.</value>
        public DirectoryMetadata DirectoryMetadata
        {
            get
            {
                // Metadata is read through the control's current contact directory on every call,
                // so it follows a directory that loads later. It is null when either the control
                // or the directory is missing.
                if (_directoryControl != null && _directoryControl.ContactDirectory != null)
                {
                    return _directoryControl.ContactDirectory.Metadata;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the directory control.
        /// </summary>
        /// <value>The directory control.</value>
        internal IContainedDirectoryControl DirectoryControl
        {
            get
            {
                return _directoryControl;
            }
        }
    }
}
