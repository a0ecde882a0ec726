namespace PELMEDEX.ThinClient.Common
{
	/// <summary>Icon size for <see cref="IconHelpers.AssociatedFileSystemIcon"/>; the values are the SHGetFileInfo size flags.</summary>
	public enum IconSize : uint
	{
		Large = 0x0, Small = 0x1
	}
}
