// Stand-in for the Outlook interop assembly (Outlook9): the open inspector windows (1-based); an item's Display
// adds its inspector here and raises NewInspector before the window shows.
using System.Collections.Generic;

namespace Outlook9
{
	public class Inspectors : InspectorsEvents_Event
	{
		private readonly List<Inspector> m_list = new List<Inspector>();
		public event InspectorsEvents_NewInspectorEventHandler NewInspector;
		public int Count { get { return m_list.Count; } }
		public Inspector Item(object Index) { return m_list[System.Convert.ToInt32(Index) - 1]; }
		internal void Opened(Inspector i)
		{
			m_list.Add(i);
			((InspectorEvents_Event)i).Close += () => m_list.Remove(i);
			if (NewInspector != null) NewInspector(i);
		}
	}
}
