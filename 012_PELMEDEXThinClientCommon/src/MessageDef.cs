namespace PELMEDEX.ThinClient.Common
{
	/// <summary>Window messages handled by the custom controls.</summary>
	public enum MessageDef
	{
		WM_NOTIFY = 0x004E, WM_MOUSEACTIVATE = 0x0021, WM_USER = 0x0400, WM_REFLECT = WM_USER + 0x1C00
	}
}
