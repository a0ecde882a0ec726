using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// An enum class to hold the day type processing
	/// </summary>
	[Flags]
	enum eDayType
	{
		None = 0,
		Sunday = 0x00000001,
		Monday = 0x00000002,
		Tuesday = 0x00000004,
		Wednesday = 0x00000008,
		Thursday = 0x00000010,
		Friday = 0x00000020,
		Saturday = 0x00000040,
		/// <summary>
		/// The optional days sit seven bits above the required ones, so shifting a weekday left by
		/// 7 gives its optional flag.
		/// </summary>
		Sunday_Optional = 0x00000080,	// 128
		Monday_Optional = 0x00000100,
		Tuesday_Optional = 0x00000200,
		Wednesday_Optional = 0x00000400,
		Thursday_Optional = 0x00000800,
		Friday_Optional = 0x00001000,
		Saturday_Optional = 0x00002000, // 8192
	}
}
