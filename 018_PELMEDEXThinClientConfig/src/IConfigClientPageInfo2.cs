using System.Drawing;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config 
{
	/// <summary>
	/// Any object should implement this interface for the ISettingConfiguration structure to properly issue
	/// a client page registration.
	/// </summary>
	public interface IConfigClientPageInfo2 : IConfigClientPageInfo
	{
		/// <summary>
		/// Icon for the client page made public through registration.
		/// 
		/// This icon should be a small icon of 16x16 dimensionality with any transparency desired.
		/// </summary>
		Icon PageIcon { set; get; }

		/// <summary>
		/// ClientPageDescription that is set by the settings pages after their settings pages are loaded.  The client page
		/// description is the finalized client page.
		/// 
		/// This method should only be accessed if the settings page has already called ISettingConfiguration2.RegisterPage().
		/// </summary>
		PageDescription ClientPageDescription { get; }

		/// <summary>
		/// True if the page should only exist for the connected user (not stored under something like a site page), false otherwise.
		/// </summary>
		bool Private { get; }

		/// <summary>
		/// The registered client page for the user configuration.  This contains all of the information that is available about
		/// the parent category and managerial objects (namely a category might have an object that understands how to create,
		/// and edit client pages / links).
		/// </summary>
		IConfigClientPageCategoryInfo2 CategoryInformation2 { get; }
	}
}
