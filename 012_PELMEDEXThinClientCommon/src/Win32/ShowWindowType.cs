/*
 * Command values for PInvoke.ShowWindow, whose fallback off Windows only tells SW_HIDE from the
 * rest.
 */
namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>ShowWindow commands.</summary>
	public enum ShowWindowType
	{
		SW_HIDE = 0, SW_SHOWNORMAL = 1, SW_SHOWMINIMIZED = 2, SW_SHOWMAXIMIZED = 3, SW_SHOWNOACTIVATE = 4, SW_SHOW = 5, SW_MINIMIZE = 6, SW_SHOWNA = 8, SW_RESTORE = 9
	}
}
