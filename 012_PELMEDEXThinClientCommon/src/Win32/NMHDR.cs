/*
 * Common leading block of notification payloads: sender window, its control id and the
 * notification code.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>Header of every WM_NOTIFY notification.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NMHDR
	{
		public IntPtr hwndFrom;
		public IntPtr idFrom;
		public int code;
	}
}
