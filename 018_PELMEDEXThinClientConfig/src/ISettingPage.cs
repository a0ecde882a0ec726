using System.Drawing;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Allows a plugin structure to determine information about a client's setting page.
	/// </summary>
	public interface ISettingPage 
	{
		/// <summary>
		/// Represents the name of the module that this setting page belongs to.  Could be the name of a .DLL, .EXE, or any other format
		/// the server supports.
		/// 
		/// This value, together with PageName are used to uniquely identify a page.
		/// </summary>
		string PageModule { get; }

		/// <summary>
		/// Represents the name of the page.  This is unique for an entire configuration instance.  PageModule, and PageName are used
		/// to uniquely identify a page.
		/// </summary>
		string PageName { get; }

		/// <summary>
		/// The page name and module combined (for keying off of).
		/// </summary>
		string PageIdentifier { get; }

		/// <summary>
		/// Text to be displayed to identify a category or setting choice.
		/// </summary>
		string PageLabel { get; }

		/// <summary>
		/// 32x32 icon shown to the user on selecting this setting.
		/// </summary>
		Icon LargeIcon { get; }
		
		/// <summary>
		/// 16x16 icon shown to the user on available to a user in the tree.
		/// </summary>
		Icon SmallIcon { get; }

		/// <summary>
		/// The custom setting user control for this setting.  This could be a composite control, and appears to the user on the right pane when chosen.
		/// 
		/// Must implement interfaces.  Derive from the base classes to keep implementation simple.
		/// </summary>
		PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage SettingControl { get; }

		/// <summary>
		/// The parent page of this setting.  This is the node above it in the tree view.
		/// </summary>
		ISettingPage ParentPage { get; }
	};
}
