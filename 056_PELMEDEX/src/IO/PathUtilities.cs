using System;
using System.IO;

namespace PELMEDEX.IO
{
	/// <summary>
	/// File path helpers.
	/// </summary>
	public static class PathUtilities
	{
		/// <summary>Creates a new empty file of a unique name in the user's temporary folder.</summary>
		/// <returns>false (and a null name) when no file could be created.</returns>
		public static bool TryGetSafeTempFileName(out string fileName)
		{
			try
			{
				fileName = Path.GetTempFileName();
				return true;
			}
			catch (IOException)
			{
				fileName = null;
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				fileName = null;
				return false;
			}
		}
	}
}
