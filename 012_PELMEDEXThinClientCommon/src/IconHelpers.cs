/*
 * Gets the shell's icon for a file type and returns a copy that does not depend on the native
 * handle the shell handed back.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for IconHelpers.
	/// </summary>
	public abstract class IconHelpers
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool DestroyIcon(IntPtr handle);

		private const uint SHGFI_ICON = 0x100;
		private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
	
		[DllImport("shell32.dll")]
		private static extern IntPtr SHGetFileInfo(String pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

		public static Icon AssociatedFileSystemIcon(string fileOrExtenstion, IconSize Size)
		{
			SHFILEINFO fileInfo = new SHFILEINFO();
			try
			{
				// "report.pdf" gives ".pdf"; a bare "pdf" has no extension, so it is used whole
				// and gets a dot prepended. A null argument throws here and ends in the catch,
				// which returns null.
				string ext = Path.GetExtension(fileOrExtenstion);
				if (ext == string.Empty)
				{
					ext = fileOrExtenstion;
				}
				if (!ext.StartsWith("."))
				{
					ext = '.' + ext;
				}
				// With SHGFI_USEFILEATTRIBUTES the shell answers from the extension alone, so the
				// file need not exist.
				SHGetFileInfo(ext, 0, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), SHGFI_USEFILEATTRIBUTES | SHGFI_ICON | (uint)Size);
				Icon temp = Icon.FromHandle(fileInfo.hIcon);
				return GetManagedIcon(ref temp);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static Icon GetManagedIcon(ref Icon UnmanagedIcon)
		{
			Icon managedIcon = (Icon)UnmanagedIcon.Clone();
			// Icon.FromHandle does not own the handle, so the icon is cloned first and the handle
			// is then freed.
			DestroyIcon(UnmanagedIcon.Handle);
			return managedIcon;
		}
	} // class IconHelpers
} // namespace PELMEDEX.ThinClient.Common
