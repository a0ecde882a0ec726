// Stand-in for the Outlook interop assembly (Outlook9): the events of an explorer window.
namespace Outlook9
{
	public interface ExplorerEvents_Event
	{
		event System.Action Activate;
		event System.Action Deactivate;
		event System.Action FolderSwitch;
		event System.Action Close;
	}
}
