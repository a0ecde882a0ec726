/*
 * Sequential layout of a header item passed by reference to SendMessage; mask selects which fields
 * the header control reads or fills.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>Header control item (HDITEMW).</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct HDITEM
	{
		public HDI mask;
		public int cxy;
		public IntPtr pszText;
		public IntPtr hbm;
		public int cchTextMax;
		public HDF fmt;
		public IntPtr lParam;
		public int iImage;
		public int iOrder;
	}
}
