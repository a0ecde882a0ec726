// Stand-in for the Outlook interop assembly (Outlook9): the events of an inspector (item) window.
namespace Outlook9
{
	public interface InspectorEvents_Event
	{
		event System.Action Activate;
		event System.Action Deactivate;
		event System.Action Close;
	}
}
