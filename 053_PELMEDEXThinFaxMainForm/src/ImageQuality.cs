namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// The vertical resolution of an imported page (98 or 196 dpi).
	/// </summary>
	internal enum ImageQuality
	{
		Normal,
		Fine
	}
}
