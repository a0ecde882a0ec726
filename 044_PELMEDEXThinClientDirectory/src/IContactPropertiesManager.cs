using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Contract for the host of contact properties modules.
	/// </summary>
	public interface IContactPropertiesManager
	{
		/// <summary>
		/// Adds in a user control derived from ContactPropertiesControl.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="control"></param>
		void AddUserControl(string title, ContactPropertiesControl control);
	}
}
