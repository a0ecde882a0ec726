namespace PELMEDEX.ThinClient.Config 
{
	/// <summary>
	/// Any object should implement this interface for the ISettingConfiguration structure to properly issue
	/// a client page registration.
	/// </summary>
	public interface IConfigClientPageInfo 
	{
		/// <summary>
		/// Text identifier for the client page, when users view the client page, this is the text that
		/// appears in their client page directory.
		/// </summary>
		string PageLabel { get; }

		/// <summary>
		/// Identifier for the client page.
		/// 
		/// In order for the category to locate the client page name when the category is retrieved, the category's interface
		/// may request the client page identifier to register and link against.
		/// </summary>
		string PageIdentifier { get; }

		/// <summary>
		/// Contains the category information to register against with the server.
		/// </summary>
		IConfigClientPageCategoryInfo CategoryInformation { get; }
	}
}
