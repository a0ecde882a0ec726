namespace PELMEDEX.ThinClient.Config 
{
	/// <summary>
	/// Inherited by PELMEDEX.ThinClient.Config.WinConfig.ClientPageCategory
	/// 
	/// Used so that the ISettingPage interface can provide the client page registration with location / meta data about
	/// where the page should be stored.
	/// </summary>
	public interface IConfigClientPageCategoryInfo 
	{
		/// <summary>
		/// Text identifier for the category.
		/// 
		/// This value is displayed with the category panels.
		/// </summary>
		string CategoryLabel { get; }

		/// <summary>
		/// Identifier for the category.
		/// 
		/// This value is stored on the client page directory server.  This value can be used to lookup categories to add pages
		/// or to determine where a page has existed before, etc.
		/// </summary>
		string CategoryIdentifier { get; }

		/// <summary>
		/// Text identifier for the items contained within the category.
		/// 
		/// For example, if this category is 'Site Page' and it contains client page links, then this would be 'Client Page Links'.
		/// 
		/// This is displayed on the category node in the client page directory management dialog.
		/// </summary>
		string ContainedItemLabel { get; }

		/// <summary>
		/// Identifier for the items contained within the category.
		/// 
		/// For example, if this category is 'Site Page' and it contains client page links, then this would be 'clientpage'
		/// so that the PELMEDEX.ThinClient.Desktop.PageDescription.SetClientPageOrLinkCategory() is called with the category
		/// 'site', and the containing category to be 'clientpage' producing an identifier - 'site::clientpage'.
		/// 
		/// This is stored in the server and allows the client to identify what is in a category when stored in a 'site' view.
		/// </summary>
		string ContainedItemIdentifier { get; }

		/// <summary>
		/// Value that is true if the user cannot management their own client page structure within a client page category.
		/// 
		/// This should be disabled for categories that are internal.
		/// </summary>
		bool ClientPagesAreLocked { get; }
	}
}
