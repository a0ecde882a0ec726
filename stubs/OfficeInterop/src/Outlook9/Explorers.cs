// Stand-in for the Outlook interop assembly (Outlook9): the open explorer windows (1-based); Add opens a new one
// on a folder and raises NewExplorer.
using System.Collections.Generic;

namespace Outlook9
{
	public class Explorers : ExplorersEvents_Event
	{
		private readonly List<Explorer> m_list = new List<Explorer>();
		public event ExplorersEvents_NewExplorerEventHandler NewExplorer;
		public int Count { get { return m_list.Count; } }
		public Explorer Item(object Index) { return m_list[System.Convert.ToInt32(Index) - 1]; }
		public Explorer Add(object Folder, object DisplayMode = null)
		{
			Explorer e = new Explorer((MAPIFolder)Folder);
			Append(e);
			if (NewExplorer != null) NewExplorer(e);
			return e;
		}
		internal bool Contains(Explorer e) { return m_list.Contains(e); }
		internal void Append(Explorer e) { m_list.Add(e); ((ExplorerEvents_Event)e).Close += () => m_list.Remove(e); }
	}
}
