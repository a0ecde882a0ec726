// Stand-in for the Outlook interop assembly (Outlook9): the main Outlook window (an explorer) showing one folder,
// with its command bars. Activate/Close/FolderSwitch raise the events.
using Microsoft.Office.Core;

namespace Outlook9
{
	public class Explorer : ExplorerEvents_Event
	{
		internal Explorer(MAPIFolder folder) { CurrentFolder = folder; CommandBars = new CommandBars(); WindowState = OlWindowState.olNormalWindow; }
		public event System.Action Activate, Deactivate, FolderSwitch, Close;
		public CommandBars CommandBars { get; private set; }
		public OlWindowState WindowState { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public string Caption { get { return "Outlook - " + (CurrentFolder == null ? "" : CurrentFolder.Name); } }
		public MAPIFolder CurrentFolder { get; private set; }
		public void SelectFolder(MAPIFolder Folder) { CurrentFolder = Folder; if (FolderSwitch != null) FolderSwitch(); }
		public void ActivateWindow() { if (Activate != null) Activate(); }
		public void DeactivateWindow() { if (Deactivate != null) Deactivate(); }
		public void CloseWindow() { if (Close != null) Close(); }
	}
}
