namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// The paper size an imported page is laid out on.
	/// </summary>
	internal enum PageSize
	{
		Letter,
		Legal,
		A4
	}
}
