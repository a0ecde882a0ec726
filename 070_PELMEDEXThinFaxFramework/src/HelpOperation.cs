namespace PELMEDEX.ThinFax.Framework
{
	/// <summary>
	/// The help actions of the fax programs' Help menus.
	/// </summary>
	public enum HelpOperation
	{
		ShowTopics,
		ShowIndex,
		GotoI3Home,
		GotoI3Support,
		GotoI3Community,
		GotoI3Feedback,
		ShowAboutDialog
	}
}
