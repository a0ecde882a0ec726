namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// How an imported page is turned on the paper.
	/// </summary>
	internal enum Orientation
	{
		Portrait,
		Landscape
	}
}
