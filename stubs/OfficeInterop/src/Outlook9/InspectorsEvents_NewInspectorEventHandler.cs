// Stand-in for the Outlook interop assembly (Outlook9): the handler of Inspectors.NewInspector.
namespace Outlook9
{
	public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
}
