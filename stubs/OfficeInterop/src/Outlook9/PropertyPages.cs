// Stand-in for the Outlook interop assembly (Outlook9): the pages of the Options dialog; add-ins add a page as an
// object or as the ProgID of a control class, with its tab caption.
using System.Collections.Generic;

namespace Outlook9
{
	public class PropertyPages
	{
		public readonly List<KeyValuePair<object, string>> Pages = new List<KeyValuePair<object, string>>();
		public int Count { get { return Pages.Count; } }
		public void Add(object Page, string Title) { Pages.Add(new KeyValuePair<object, string>(Page, Title)); }
	}
}
