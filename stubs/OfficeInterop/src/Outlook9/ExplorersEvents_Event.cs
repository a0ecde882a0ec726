// Stand-in for the Outlook interop assembly (Outlook9): the events of the explorer collection.
namespace Outlook9
{

	public interface ExplorersEvents_Event
	{
		event ExplorersEvents_NewExplorerEventHandler NewExplorer;
	}
}
