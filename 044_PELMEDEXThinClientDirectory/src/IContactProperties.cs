using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Contract for a contact properties module.
	/// </summary>
	public interface IContactProperties
	{
		/// <summary>
		/// Loads in contact and contact directory.
		/// </summary>
		/// <param name="contactEntry"></param>
		/// <param name="directoryMetadata"></param>
		/// <param name="contactPropertiesManager"></param>
		void LoadContact(ContactEntry contactEntry, DirectoryMetadata directoryMetadata, IContactPropertiesManager contactPropertiesManager);

		/// <summary>
		/// Applies all changes to the object
		/// </summary>
		void Save();

		/// <summary>
		/// Cancels any changes
		/// </summary>
		void Cancel();
	}
}
