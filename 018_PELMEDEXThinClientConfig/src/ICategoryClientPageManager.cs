namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Provides a template to implement a category that contains client pages.
	/// </summary>
	public interface ICategoryClientPageManager
	{
		/// <summary>
		/// Called when a user selects the new button in the client page management system for a category.
		/// If this method returns true, then the button for new will be enabled.  If this method returns
		/// false (or an exception is thrown), then the button for new will be disabled.
		/// </summary>
		/// <returns>True if the button for adding a new client page to the category's list is to be enabled.  False otherwise.</returns>
		bool AllowCategoryClientPageCreate();

		/// <summary>
		/// Called when a user selects the edit button in the client page management system for a category.
		/// If this method returns true, then the button for edit will be enabled.  If this method returns
		/// false (or an exception is thrown), then the button for edit will be disabled.  Note that this method
		/// could be called, even if the category has no pages in it, so check for a null page passed to this method.
		/// </summary>
		/// <returns>True if the button for editing a client page from the category's list is to be enabled.  False otherwise.</returns>
		bool AllowCategoryClientPageEdit( IConfigClientPageInfo2 page );

		/// <summary>
		/// Called when a user selects the delete button in the client page management system for a category.
		/// If this method returns true, then the button for delete will be enabled.  If this method returns
		/// false (or an exception is thrown), then the button for delete will be disabled.  Note that this method
		/// could be called, even if the category has no pages in it, so check for a null page passed to this method.
		/// </summary>
		/// <returns>True if the button for deleting a client page from the category's list is to be enabled.  False otherwise.</returns>
		bool AllowCategoryClientPageDelete( IConfigClientPageInfo2 page );

		/// <summary>
		/// Called when a user selects the new button in the client page management system for a category and 'AllowCategoryClientPageCreate()' returns true.
		/// This allows the server to run a dialog to receive all of the information that it needs to create a new client page within
		/// the category.  If the user cancels the dialog, then this method should return null.  If the user verifies that
		/// they are to use all of the settings that they entered, then this method should return the client page that represents
		/// the information that needs to be send to a server.
		/// </summary>
		/// <returns>The client page that is to be used for creating a new client page in this category, or null if the user cancels out of the operation.</returns>
		IConfigClientPageInfo2 RunCategoryClientPageCreateDialog( System.Windows.Forms.Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory );

		/// <summary>
		/// Called when a user selects the edit button in the client page management system for a category and 'AllowCategoryClientPageEdit()' returns true.
		/// This allows the server to run a dialog to receive all of the information that it needs to edit a new client page within
		/// the category.  If the user cancels the dialog, or an exception is thrown, then this method should return false.
		/// The parameter called PageToEdit is set by the server on delete, or edit.  The page returned by the server will always
		/// be a client page (PageDescription.IsClientPage).  If the user verifies that
		/// they are to use all of the settings that they entered, then this method should return true.  The server will then
		/// request the data in the passed parameter called EditedPageDescription.
		/// </summary>
		/// <returns>True if the user verified all of the data received, false otherwise.</returns>
		bool RunCategoryClientPageEditDialog( System.Windows.Forms.Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory, IConfigClientPageInfo2 PageToEdit, out PELMEDEX.ThinClient.Desktop.PageDescription EditedPageDescription );

		/// <summary>
		/// Called when a user selects the delete button in the client page manager for a category and 'AllowCategoryClientPageDelete()' returns true.
		/// Generally this method should warn the user that the delete operation cannot be undone in order to be sure before deletion.
		/// </summary>
		/// <returns>True if the user deleted the page, false otherwise.</returns>
		bool RunCategoryClientPageDelete( System.Windows.Forms.Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory, IConfigClientPageInfo2 PageToDelete );
	}
}
