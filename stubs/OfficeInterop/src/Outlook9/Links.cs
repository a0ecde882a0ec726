// Stand-in for the Outlook interop assembly (Outlook9): the items (contacts) linked to a journal entry.
using System.Collections;

namespace Outlook9
{
	public class Links : IEnumerable
	{
		private readonly ArrayList m_items = new ArrayList();
		public int Count { get { return m_items.Count; } }
		public object Item(object Index) { return m_items[System.Convert.ToInt32(Index) - 1]; }
		public object Add(object Item) { m_items.Add(Item); return Item; }
		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}
}
