/*
 * Numbers interaction kinds 0 through 9, with eNone as -1 and eLast aliasing eWorkItem.
 */
namespace PELMEDEX.ThinClient.Resources
{
	/// <summary>
	/// Interaction types.
	/// </summary>
	public enum eIntcType
	{
		eNone		= -1,
		eCall		= 0,
		eCallback	= 1,
		eChat		= 2,
		eEmail		= 3,
		eGeneric	= 4,
		eInstant	= 5,
		eMonitor	= 6,
		eRecorder	= 7,
		eWeb		= 8,
		eWorkItem	= 9,
		eLast		= eWorkItem
	}
}
