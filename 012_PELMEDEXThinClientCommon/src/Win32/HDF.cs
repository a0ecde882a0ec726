/*
 * Values for HDITEM.fmt: alignment in the low bits, image and text presence higher.
 */
using System;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>Header item format bits.</summary>
	[Flags]
	public enum HDF
	{
		HDF_LEFT = 0x0000, HDF_RIGHT = 0x0001, HDF_CENTER = 0x0002, HDF_IMAGE = 0x0800, HDF_BITMAP_ON_RIGHT = 0x1000, HDF_BITMAP = 0x2000, HDF_STRING = 0x4000
	}
}
