namespace PELMEDEX.ThinClient
{
  
    /// <summary>
    /// Interface defining an object that can be callback for updates on a category directory.
    /// </summary>
    public interface IDirectoryCallback
    {
        /// <summary>
        /// A callback is called when a directory needs to fill the contacts with
        /// new rows.  Normally used when a single contact changes in a directory.
        /// </summary>
        /// <param name="p_DirectoryName">The directory name.</param>
        /// <param name="p_RequestStart">The requested start 0 based index.</param>
        /// <param name="p_RequestCount">The request count of 0 based indexes.</param>
        /// <param name="p_FieldIds">A long value identifying which fields the SDK needs.</param>
        /// <param name="p_ResultContacts">The result contacts.</param>
        /// <returns>True if successful, else false.</returns>
        bool GetContacts(string p_DirectoryName, int p_RequestStart, int p_RequestCount, long p_FieldIds, out DirectoryContact[] p_ResultContacts);

        /// <summary>
        /// Contacts Added
        /// </summary>
        /// <param name="p_DirectoryName">Name of the directory</param>
        /// <param name="p_Contacts">Added contacts</param>
        void ContactsAdded(string p_DirectoryName, DirectoryContact[] p_Contacts);

        /// <summary>
        /// Contacts Changed
        /// </summary>
        /// <param name="p_DirectoryName">Name of the directory</param>
        /// <param name="p_Contacts">Changed contacts</param>
        void ContactsChanged(string p_DirectoryName, DirectoryContact[] p_Contacts);

        /// <summary>
        /// Contacts Removed
        /// </summary>
        /// <param name="p_DirectoryName">Name of the directory</param>
        /// <param name="p_Contacts">Removed contacts</param>
        void ContactsRemoved(string p_DirectoryName, DirectoryContact[] p_Contacts);

    }
}
