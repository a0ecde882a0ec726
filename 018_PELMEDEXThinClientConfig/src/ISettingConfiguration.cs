using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Defines the result of a call to RegisterSettingPage().
	/// </summary>
	public enum SettingResult 
	{
		/// <summary>
		/// Setting page was registered successfully.
		/// </summary>
		SETTING_SUCCESS									= 0,

		/// <summary>
		/// No large icon was defined for the setting page.
		/// </summary>
		SETTING_ERR_NO_LARGE_ICON_DEFINED				= -1,

		/// <summary>
		/// No small icon was defined for the setting page.
		/// </summary>
		SETTING_ERR_NO_SMALL_ICON_DEFINED				= -2,

		/// <summary>
		/// The page module parameter passed in was blank.
		/// </summary>
		SETTING_ERR_PAGE_MODULE_BLANK					= -3,

		/// <summary>
		/// The page name parameter passed in was blank.
		/// </summary>
		SETTING_ERR_PAGE_NAME_BLANK						= -4,

		/// <summary>
		/// The page module and page name together are required to be unique
		/// for a page registration.
		/// </summary>
		SETTING_ERR_PAGE_MODULE_PLUS_NAME_NOT_UNIQUE	= -5,

		/// <summary>
		/// The page label parameter passed in was blank.
		/// </summary>
		SETTING_ERR_PAGE_LABEL_BLANK					= -6,

		/// <summary>
		/// The registered page would have created cycles in the tree.  Trees may not have cyclic references in them
		/// for representation purposes.  Cyclic references can also cause an course for the setting UI that can not be resolved.
		/// </summary>
		SETTING_ERR_PARENT_PAGE_CREATES_CYCLIC_REFERENCE = -7,

		/// <summary>
		/// Registered parent page was not registered to this assembly (plug-in).  The parent page must be registered before the child page.
		/// </summary>
		SETTING_ERR_PARENT_NOT_REGISTERED				= -8,

		/// <summary>
		/// Out of memory error.
		/// </summary>
		SETTING_ERR_OUT_OF_MEMORY						= -9,

		/// <summary>
		/// A settings page was expected, but null was passed instead.
		/// </summary>
		SETTING_ERR_PAGE_IS_NULL						= -10
	};

	/// <summary>
	/// Used to configure the client.
	/// 
	/// Any plugin that wishes to configure their settings so that they appear alongside the client's settings should call the
	/// RegisterSettingPage() method.  Doing so passes more information about the setting to the client configuration mechanism.
	/// </summary>
	public interface ISettingConfiguration 
	{
		/// <summary>
		/// Called before plugins get a chance.  Registers the page in the client with the settings button to appear
		/// before the plugins instead of after them.
		/// 
		/// Like RegisterSettingPage() except that the setting page is guaranteed to appear before plugins in the setting tree.  Use
		/// this method only if the parent page is the parent page returned by GetSettingPage().
		/// </summary>
		/// <param name="RegisteredPage">Returned setting page, or null if the registration failed.</param>
		/// <param name="PageModule">Module name.  Together with PageName this unique pair allows a plugin to register more than one page.  Only one format should be supported (not both .DLLs and .EXEs).</param>
		/// <param name="PageName">Page Name (PageModule + PageName together must be unique).</param>
		/// <param name="PageLabel">Friendly Label for the page seen when creating the User Setting Tree.</param>
		/// <param name="LargeIcon">32x32 Icon (must have 32/24 bit depth - no MipMap).  This icon appears on the right panel of the setting dialog on entry.</param>
		/// <param name="SmallIcon">16x16 Icon (must have 32/24 bit depth - no MipMap).  This icon appears on the left panel (tree node).</param>
		/// <param name="ParentPage">Setting page that you want this to branch off of (blank if root).</param>
		/// <param name="SettingControl">Control that implements the setting page.  This control appears on the right panel of the setting dialog.</param>
		SettingResult RegisterSettingPage( out ISettingPage RegisteredPage, string PageModule, string PageName, string PageLabel, Icon LargeIcon, Icon SmallIcon, ISettingPage ParentPage, Config.WinConfig.Pages.AWinFormUserSettingControlPage SettingControl );

		/// <summary>
		/// Called before plugins get a chance.  Gets a setting page registered from this plugin (or an empty one
		/// if the client is loading the root.
		/// 
		/// This method returns the plugins settings page.
		/// </summary>
		/// <param name="PageModule">Name of the page module (only used from user settings in client).</param>
		/// <param name="PageName">Name of the page name (only used from user settings in client).</param>
		/// <returns>Settings page.</returns>
		ISettingPage GetSettingPage( string PageModule, string PageName );

		/// <summary>
		/// Gets the root page of all of the plugins.
		/// </summary>
		/// <returns>Settings page for the loaded plugins.</returns>
		ISettingPage GetSettingPagePlugin();

		/// <summary>
		/// Registers a category for client page management.  A passed in settings page can be registered
		/// to be a client page holder of sorts.
		/// 
		/// If the category is already defined (such as by another settings page's registration, the CategoryLabel, CategoryIdentifier, ContainedItemLabel,
		/// ContainedItemIdentifier, and LockClientPagesInCategory parameters are updated to reflect changed settings.  This means that all categories should
		/// register the same values.
		/// </summary>
		/// <param name="CategoryLabel">Text identifier for the category.</param>
		/// <param name="CategoryIdentifier">Identifier for the category (used to lookup the category's clientpagelink).</param>
		/// <param name="ContainedItemLabel">Text identifier for the contained items.</param>
		/// <param name="ContainedItemIdentifier">Identifier for the contained items.</param>
		/// <param name="LockClientPagesInCategory">Value that is true if the user should not be able to use their client page directory management to manage the category.</param>
		IConfigClientPageCategoryInfo RegisterClientPageCategory( string CategoryLabel, string CategoryIdentifier, string ContainedItemLabel, string ContainedItemIdentifier, bool LockClientPagesInCategory );

		/// <summary>
		/// Registers a specific page to be linked to a category.  The page InstanceLink(PELMEDEX.ThinClient.Desktop.PageDescription)
		/// is set in the call after the client page is registered.
		/// 
		/// If the page identifier has not been registered as a category before, it will report an error.
		/// </summary>
		/// <param name="PageLabel">Text identifier for the client page.</param>
		/// <param name="PageIdentifier">Page identifier for the client page (client pages are registered in PELMEDEX.ThinClient.Desktop.PageContainer.ClientPages).</param>
		/// <param name="Category">Category in which to store the client page (by identifier).  The category must be registered with the client otherwise this method will fail.</param>
		/// <param name="ShowAsPrivate">True if the client page should not be associated with the site client page directory, false if it should.</param>
		IConfigClientPageInfo RegisterClientPage( string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo Category, bool ShowAsPrivate );

		/// <summary>
		/// Returns the array of registered client page categories.
		/// </summary>
		IConfigClientPageCategoryInfo[] RegisteredClientPageCategories { get; }

		/// <summary>
		/// Returns a specific general category for client page management.
		/// </summary>
		IConfigClientPageCategoryInfo GetGeneralPageCategory();
	};
}
