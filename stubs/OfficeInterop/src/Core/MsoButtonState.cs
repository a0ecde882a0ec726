// Stand-in for the Office interop assembly (Microsoft.Office.Core): the pressed state of a button.
namespace Microsoft.Office.Core
{
	public enum MsoButtonState { msoButtonUp = 0, msoButtonDown = -1, msoButtonMixed = 2 }
}
