// Stand-in for the Outlook interop assembly (Outlook9): the main Outlook window (an explorer) showing one folder,
// with its command bars. Activate/Close/FolderSwitch raise the events (ExplorerEvents_Event); the method Activate
// brings the window forward and raises the event, as in Outlook.
using Microsoft.Office.Core;

namespace Outlook9
{
	public class Explorer : ExplorerEvents_Event
	{
		private System.Action m_activate;
		internal Explorer(MAPIFolder folder) { m_folder = folder; CommandBars = new CommandBars(); WindowState = OlWindowState.olNormalWindow; }
		event System.Action ExplorerEvents_Event.Activate { add { m_activate += value; } remove { m_activate -= value; } }
		public event System.Action Deactivate, FolderSwitch, Close;
		public CommandBars CommandBars { get; private set; }
		public OlWindowState WindowState { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public string Caption { get { return "Outlook - " + (CurrentFolder == null ? "" : CurrentFolder.Name); } }
		private MAPIFolder m_folder;
		public MAPIFolder CurrentFolder { get { return m_folder; } set { SelectFolder(value); } }
		/// <summary>Shows the explorer (Outlook's Display); it is then activated.</summary>
		public void Display() { ActivateWindow(); }
		public void Activate() { ActivateWindow(); }
		public void SelectFolder(MAPIFolder Folder) { m_folder = Folder; if (FolderSwitch != null) FolderSwitch(); }
		public void ActivateWindow() { if (m_activate != null) m_activate(); }
		public void DeactivateWindow() { if (Deactivate != null) Deactivate(); }
		public void CloseWindow() { if (Close != null) Close(); }
	}
}
