// Stand-in for the Outlook interop assembly (Outlook9): the window that shows one item (its fields in a list),
// with its command bars. Showing it raises Activate; closing the form raises Close.
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Outlook9
{
	public class Inspector : InspectorEvents_Event
	{
		private Form m_form;
		internal Inspector(OutlookItem item) { CurrentItem = item; CommandBars = new CommandBars(); WindowState = OlWindowState.olNormalWindow; }
		public event System.Action Activate, Deactivate, Close;
		public object CurrentItem { get; private set; }
		public CommandBars CommandBars { get; private set; }
		public OlWindowState WindowState { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		/// <summary>Items here are never edited in Word.</summary>
		public bool IsWordMail() { return false; }
		public string Caption { get { return ((OutlookItem)CurrentItem).Caption; } }

		internal void Show(bool modal)
		{
			m_form = new Form { Text = Caption, Width = 400, Height = 300 };
			ListView lv = new ListView { Dock = DockStyle.Fill, View = View.Details };
			lv.Columns.Add("Field", 170); lv.Columns.Add("Value", 200);
			foreach (var f in ((OutlookItem)CurrentItem).Fields) lv.Items.Add(new ListViewItem(new[] { f.Key, f.Value }));
			m_form.Controls.Add(lv);
			m_form.Activated += (s, e) => { if (Activate != null) Activate(); };
			m_form.Deactivate += (s, e) => { if (Deactivate != null) Deactivate(); };
			m_form.FormClosed += (s, e) => { if (Close != null) Close(); };
			if (modal) m_form.ShowDialog(); else m_form.Show();
		}
		public void CloseWindow() { if (m_form != null) m_form.Close(); else if (Close != null) Close(); }
	}
}
