// Stand-in for the Outlook interop assembly (Outlook9): the window states of explorers and inspectors.
namespace Outlook9
{
	public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
}
