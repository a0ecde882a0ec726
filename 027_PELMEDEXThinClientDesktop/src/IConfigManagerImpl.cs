using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// This interface is implemented by that object that does the work of including
	/// the desired set of config panels and is the final destination point for
	/// config driven displays and activity.
	/// </summary>
	public interface IConfigManagerImpl
	{
		// Configure the config manager with the display page set and show
		ConfigManager.ShowSettingsResult ShowSettingsDialog(Form parentForm,
			string initialPageModule, string initialPageName, ConfigPageCustomAttribute[] initialPageCustomAttributes, bool displayModal);
	}
}
