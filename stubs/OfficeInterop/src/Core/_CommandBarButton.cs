// Stand-in for the Office interop assembly (Microsoft.Office.Core): the button interface.
namespace Microsoft.Office.Core
{
	public interface _CommandBarButton
	{
		bool Enabled { get; set; }
		MsoButtonState State { get; set; }
		string Caption { get; set; }
		string Tag { get; set; }
	}
}
