using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common.UI
{
	/// <summary>
	/// Helpers for controls that make the computer do something (dial, send) when clicked.
	/// </summary>
	public static class UI
	{
		/// <summary>
		/// Enables or disables a link that starts a computer action. A disabled link is shown
		/// grey, can't be clicked or tabbed to, and shows the normal cursor.
		/// </summary>
		public static void SetAbleComputerLinkState( LinkLabel link, bool able )
		{
			link.Enabled = able;
			link.TabStop = able;
			link.Cursor = able ? Cursors.Hand : Cursors.Default;
		}
	}
}
