namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Interface implemented by objects that wish to receive callbacks from
    /// IDirectories.
    /// </summary>
    public interface IDirectoriesCallback
    {
        /// <summary>
        /// Directory Added
        /// </summary>
        /// <param name="p_Directory">Information about an added directory</param>
        void DirectoryAdded(DirectoryInfo p_Directory);

        /// <summary>
        /// Directory Changed
        /// </summary>
        /// <param name="p_Directory">Information about a changed directory</param>
        void DirectoryChanged(DirectoryInfo p_Directory);

        /// <summary>
        /// Directory Removed
        /// </summary>
        /// <param name="p_DirectoryName">Name of removed directory</param>
        void DirectoryRemoved(string p_DirectoryName);
    }
}
