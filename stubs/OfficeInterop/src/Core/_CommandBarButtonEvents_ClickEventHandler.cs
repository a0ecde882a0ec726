// Stand-in for the Office interop assembly (Microsoft.Office.Core): the Click handler of a button.
namespace Microsoft.Office.Core
{
	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
}
