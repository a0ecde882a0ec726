// Stand-in for the Outlook interop assembly (Outlook9): the Options dialog's side of a page; a page calls
// OnStatusChange when it becomes dirty, and the dialog then enables its Apply button.
namespace Outlook9
{
	public class PropertyPageSite
	{
		public event System.Action StatusChanged;
		public void OnStatusChange() { if (StatusChanged != null) StatusChanged(); }
	}
}
