using System;
using System.Globalization;
using System.IO;

namespace PELMEDEX.Windows.Forms.Help
{
	/// <summary>
	/// Finds the help file for the current UI culture: a culture subfolder ("de-DE", then "de")
	/// beside the file wins over the file itself.
	/// </summary>
	public static class HelpUtils
	{
		/// <summary>A bare name is looked for in the application folder; a path in its own folder.</summary>
		public static string GetLocalizedHelpFile(string fileName)
		{
			if (String.IsNullOrEmpty(fileName)) return null;
			string dir = Path.GetDirectoryName(fileName);
			if (String.IsNullOrEmpty(dir)) dir = AppDomain.CurrentDomain.BaseDirectory;
			return GetLocalizedHelpFile(dir, Path.GetFileName(fileName));
		}

		/// <returns>The full path of the file found, or null when there is none.</returns>
		public static string GetLocalizedHelpFile(string directory, string fileName)
		{
			for (CultureInfo c = CultureInfo.CurrentUICulture; !String.IsNullOrEmpty(c.Name); c = c.Parent)
			{
				string localized = Path.Combine(Path.Combine(directory, c.Name), fileName);
				if (File.Exists(localized)) return Path.GetFullPath(localized);
			}
			string path = Path.Combine(directory, fileName);
			return File.Exists(path) ? Path.GetFullPath(path) : null;
		}
	}
}
