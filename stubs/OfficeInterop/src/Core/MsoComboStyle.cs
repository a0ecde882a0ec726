// Stand-in for the Office interop assembly (Microsoft.Office.Core): how a combo box shows its label.
namespace Microsoft.Office.Core
{
	public enum MsoComboStyle { msoComboNormal = 0, msoComboLabel = 1 }
}
