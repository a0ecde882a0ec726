using System;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>HDITEM mask bits: which members of the header item are valid.</summary>
	[Flags]
	public enum HDI
	{
		HDI_WIDTH = 0x0001, HDI_TEXT = 0x0002, HDI_FORMAT = 0x0004, HDI_LPARAM = 0x0008, HDI_BITMAP = 0x0010, HDI_IMAGE = 0x0020, HDI_ORDER = 0x0080
	}
}
