// Stand-in for the Office interop assembly (Microsoft.Office.Core): a popup (sub-menu) with controls of its own.
namespace Microsoft.Office.Core
{
	public class CommandBarPopup : CommandBarControl
	{
		internal CommandBarPopup() : base(MsoControlType.msoControlPopup) { Controls = new CommandBarControls(null); }
		public CommandBarControls Controls { get; private set; }
		public CommandBar CommandBar { get { return null; } }
	}
}
