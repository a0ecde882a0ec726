/*
 * Custom-draw notification layout: the common NMHDR first, then draw stage, device context, item
 * rectangle and item identifiers.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>NM_CUSTOMDRAW notification data.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NMCUSTOMDRAW
	{
		public NMHDR hdr;
		public int dwDrawStage;
		public IntPtr hdc;
		public PELMEDEX.Interop.Windows.RECT rc;
		public IntPtr dwItemSpec;
		public int uItemState;
		public IntPtr lItemlParam;
	}
}
