using System.Drawing;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config 
{
	/// <summary>
	/// Inherited by PELMEDEX.ThinClient.Config.WinConfig.ClientPageCategory2
	/// 
	/// Used so that the ISettingPage interface can provide the client page registration with location / meta data about
	/// where the page should be stored.
	/// 
	/// Differs in that this structure contains an Icon for the category itself.  And that a category may contain sub-categories.
	/// </summary>
	public interface IConfigClientPageCategoryInfo2 : IConfigClientPageCategoryInfo
	{
		/// <summary>
		/// Icon to use on any user interface that requires the category's icon for it.  The icon returned should be a small icon
		/// of 16x16 dimensionality with any transparency required.
		/// </summary>
		System.Drawing.Icon CategoryIcon { get; }

		/// <summary>
		/// True if the category exists to contain more categories and not to contain any client pages (client pages could not be
		/// stored in this category).
		/// 
		/// This is used by implementers when displaying the category to determine whether or not to use tree nodes directly for the
		/// category.
		/// </summary>
		bool IsContainerCategory { get; }

		/// <summary>
		/// Any category that wants to contain sub-categories will be able to access them through this property.
		/// </summary>
		IConfigClientPageCategoryInfo2ArrayList SubCategories { get; }

		/// <summary>
		/// Any sub-categories are contained within this object's list of sub-categories.
		/// </summary>
		/// <param name="SubCategory">Subcategory to add to this object's list of sub-categories.</param>
		void AddSubCategory( IConfigClientPageCategoryInfo2 SubCategory );

		/// <summary>
		/// Accessibility to the client page manager for the contained client pages.
		/// </summary>
		ICategoryClientPageManager ClientPageManager { get; }

		/// <summary>
		/// Contained client pages within a category.  Note that this value assumes that:
		/// 
		/// a - The category is not a container only category (no client pages can be contained within this category).
		/// b - The settings page implements a client page manager (the ClientPageManager shouldn't be null).
		/// 
		/// If either a or b are not true this property could be null.
		/// </summary>
		IConfigClientPageInfo2ArrayList CategoryClientPages { get; }

		/// <summary>
		/// Value that is true if the category exists only by the client, false otherwise.
		/// </summary>
		bool IsInternal { get; }

		/// <summary>
		/// Delete a client page in this category.
		/// 
		/// Only call this for categories that have a client page manager.
		/// </summary>
		/// <returns>True if the client page was removed, false otherwise.</returns>
		bool DeleteClientPage( IConfigClientPageInfo2 Page );

		/// <summary>
		/// Take an input PageDescription and whether it should be private, the PageDescription should have the following values which
		/// are altered by this call:
		/// 
		/// pd.SetClientPageOrLinkCategory( IConfigClientPageInfo2.CategoryInformation2.CategoryIdentifier, IConfigClientPageInfo2.CategoryInformation2.CategoryIdentifierEx );
		/// pd.IsClientPage
		/// pd.IsClientPageLink
		/// pd.PrivateClientPage
		/// pd.PluginModule
		/// 
		/// Only call this on categories that have a client page management engine for them.
		/// </summary>
		/// <param name="pd">Page description for the client page to register.  Any existing PluginModule value is overwritten with settings page name.</param>
		/// <param name="ShowAsPrivate">True if the client page is to only be retrieved when a user connects.</param>
		/// <param name="PageIcon">The icon associated with the page.</param>
		IConfigClientPageInfo2 RegisterClientPage( PageDescription pd, bool ShowAsPrivate, Icon PageIcon );

		/// <summary>
		/// Called by the Speed Dial Dialog when a new Client Page Directory needs to be created within this client page category.
		/// </summary>
		/// <returns>PageDescription with SpeedDialData filled in with all of the required data to create or modify a DS based speed dial.</returns>
		PageDescription GetBlankPageDescriptionForCategory();

		/// <summary>
		/// Extended / public category used to appear in the DS.
		/// </summary>
		string CategoryEx { get; }
	}
}
