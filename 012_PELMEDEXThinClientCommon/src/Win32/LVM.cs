namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>List-view messages (LVM_FIRST = 0x1000).</summary>
	public enum LVM
	{
		FIRST = 0x1000, GETHEADER = FIRST + 31
	}
}
