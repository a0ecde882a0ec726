/*
 * The same SWP bits as PInvoke.SetWindowPosFlags, as a top-level enum combined bitwise.
 */
using System;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>SetWindowPos flags.</summary>
	[Flags]
	public enum SetWindowPos : uint
	{
		SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010, SWP_SHOWWINDOW = 0x0040, SWP_HIDEWINDOW = 0x0080
	}
}
