namespace PELMEDEX.ThinClient.Config.DataHelper
{
	/// <summary>Values of DirectoryInfo.Access (bit flags: 1 read, 2 insert, 4 change, 8 delete).</summary>
	internal static class DirectoryAccess
	{
		/// <summary>Read right alone: no insert, change or delete.</summary>
		public const int ReadOnly = 1;
	}
}
