namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>Header control messages (HDM_FIRST = 0x1200, Unicode forms).</summary>
	public enum HDM
	{
		HDM_GETITEM = 0x120B, HDM_SETITEM = 0x120C
	}
}
