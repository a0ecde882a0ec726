using System.Windows.Forms;
using PELMEDEX;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Extends ISettingConfiguration with client page categories that can be nested and managed.
	/// </summary>
	public interface ISettingConfiguration2 : PELMEDEX.ThinClient.Config.ISettingConfiguration 
	{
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
		/// <param name="CategoryPageManager">Client page manager interface that a category can implement.</param>
		/// <param name="ParentCategory">Category that contains the category that is being registered.</param>
		IConfigClientPageCategoryInfo2 RegisterClientPageCategory( string CategoryLabel, string CategoryIdentifier, string ContainedItemLabel, string ContainedItemIdentifier, bool LockClientPagesInCategory, ICategoryClientPageManager CategoryPageManager, IConfigClientPageCategoryInfo2 ParentCategory );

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
		/// <param name="CategoryIdentifierEx">Extended identifier for the category.</param>
		/// <param name="ContainedItemLabel">Text identifier for the contained items.</param>
		/// <param name="ContainedItemIdentifier">Identifier for the contained items.</param>
		/// <param name="LockClientPagesInCategory">Value that is true if the user should not be able to use their client page directory management to manage the category.</param>
		/// <param name="CategoryPageManager">Client page manager interface that a category can implement.</param>
		/// <param name="ParentCategory">Category that contains the category that is being registered.</param>
		IConfigClientPageCategoryInfo2 RegisterClientPageCategory( string CategoryLabel, string CategoryIdentifier, string CategoryIdentifierEx, string ContainedItemLabel, string ContainedItemIdentifier, bool LockClientPagesInCategory, ICategoryClientPageManager CategoryPageManager, IConfigClientPageCategoryInfo2 ParentCategory );

		/// <summary>
		/// Returns an existing client page category if one has already been registered, null otherwise.
		/// 
		/// What is returned may be null.
		/// </summary>
		IConfigClientPageCategoryInfo2 GetClientPageCategory( string CategoryIdentifier, string CategoryIdentifierEx );
	}
}
