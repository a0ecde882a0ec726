namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Which annotation the preferences dialog edits.
	/// </summary>
	internal enum AnnotationEditOptions
	{
		Text,
		Datestamp,
		Stamp,
		Rectangle,
		Line,
		Freehand
	}
}
