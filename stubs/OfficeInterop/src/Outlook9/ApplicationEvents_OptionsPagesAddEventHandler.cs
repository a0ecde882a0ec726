// Stand-in for the Outlook interop assembly (Outlook9): the handler of Application.OptionsPagesAdd.
namespace Outlook9
{
	public delegate void ApplicationEvents_OptionsPagesAddEventHandler(PropertyPages Pages);
}
