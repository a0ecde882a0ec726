// Stand-in for the Office interop assembly (Microsoft.Office.Core): a combo box on a command bar.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public class CommandBarComboBox : CommandBarControl
	{
		private readonly List<string> m_items = new List<string>();
		internal CommandBarComboBox(MsoControlType type) : base(type) { }
		public MsoComboStyle Style { get; set; }
		public string Text { get; set; }
		public int ListCount { get { return m_items.Count; } }
		public void AddItem(string Text, object Index) { m_items.Add(Text); }
		public void Clear() { m_items.Clear(); Text = ""; }
	}
}
