namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// How an imported image is fitted to the page.
	/// </summary>
	internal enum StretchOption
	{
		None,
		MaintainRatio,
		Fill
	}
}
