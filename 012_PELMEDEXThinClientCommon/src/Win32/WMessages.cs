/*
 * Off Windows, PInvoke.SendMessage maps exactly these five to managed clipboard and undo calls.
 */
namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>Edit-control window messages.</summary>
	public enum WMessages
	{
		WM_CUT = 0x0300, WM_COPY = 0x0301, WM_PASTE = 0x0302, WM_CLEAR = 0x0303, WM_UNDO = 0x0304
	}
}
