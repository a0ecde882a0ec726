using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>
	/// A Win32 rectangle: left, top, right and bottom edges in pixels.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
