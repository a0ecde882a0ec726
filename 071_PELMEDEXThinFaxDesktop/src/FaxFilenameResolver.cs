using System.IO;

namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// Turns a fax file name from the command line or a dialog into the full path it is opened and compared by.
	/// </summary>
	public static class FaxFilenameResolver
	{
		public static string Resolve(string faxFilename)
		{
			return string.IsNullOrEmpty(faxFilename) ? faxFilename : Path.GetFullPath(faxFilename.Trim('"'));
		}
	}
}
