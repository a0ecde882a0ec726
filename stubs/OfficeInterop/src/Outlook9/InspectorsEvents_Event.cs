// Stand-in for the Outlook interop assembly (Outlook9): the events of the inspector collection.
namespace Outlook9
{

	public interface InspectorsEvents_Event
	{
		event InspectorsEvents_NewInspectorEventHandler NewInspector;
	}
}
