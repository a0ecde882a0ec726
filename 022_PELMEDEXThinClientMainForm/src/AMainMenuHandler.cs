using System.Windows.Forms;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Pluggable Module MainMenu Edit handler
	/// </summary>
	public abstract class AMainMenuHandler
	{
		/// <summary>
		/// Gets the MainMenu Top Level Edit menu items.
		/// </summary>
		/// <returns>The menu items.  Must not be an empty array, but must
		/// return the elements IsNull if menu item is not desired</returns>
		public abstract ToolStripMenuItem[] AddMainMenuItems();


		/// <summary>
		/// Gets the MainMenu Edit submenu items and adds them
		/// to the topLevelMenuItem.
		/// </summary>
		/// <param name="topLevelMenuItem">The parent menu item to add
		/// submenu items to</param>
		public abstract void AddSubMenuItems(ToolStripMenuItem topLevelMenuItem);


		/// <summary>
		/// Tells the module to perform an update operation.  This method can be called
		/// on a non-main thread if the Synchronize Window property is not set on the
		/// calling AMainMenuHandler.
		/// </summary>
		public abstract void Update();
	} //class AMainMenuHandler
} //namespace PELMEDEX.ThinClient.MainForm
