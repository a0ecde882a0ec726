namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// This defines the known directory access rights for access to any directory.
	/// </summary>
	public class DirectoryAccessType
	{
		public const int eDirectoryAccessNone = 0x00000000;
		/// <summary>
		/// The rights are bit flags that can be combined, for example Read | Update = 0x5. None is
		/// zero and cannot be tested with &amp;.
		/// </summary>
		public const int eDirectoryAccessRead = 0x00000001;
		public const int eDirectoryAccessInsert = 0x00000002;
		public const int eDirectoryAccessUpdate = 0x00000004;
		public const int eDirectoryAccessDelete = 0x00000008;
		public const int eDirectoryAccessRename = 0x00000010;

        /// <summary>
        /// This flag is at bit 14 (0x4000), well apart from the access right bits 0x01 to 0x10.
        /// </summary>
        public const int eDirectoryAccessPrimaryNo = 0x00004000;
    }
}
