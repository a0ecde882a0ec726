// Stand-in for the Outlook interop assembly (Outlook9): the handler of Explorers.NewExplorer.
namespace Outlook9
{
	public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
}
