// Stand-in for the Outlook interop assembly (Outlook9): what every item has (entry ID, named fields, Display/Save).
using System.Collections.Generic;

namespace Outlook9
{
	public abstract class OutlookItem
	{
		private readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();
		private readonly MailStore m_store;
		internal OutlookItem(MailStore store) { m_store = store; EntryID = store.NewEntryID(); }

		internal static OutlookItem Create(MailStore store, OlItemType type)
		{
			if (type == OlItemType.olContactItem) return new ContactItem(store);
			if (type == OlItemType.olJournalItem) return new JournalItem(store);
			if (type == OlItemType.olNoteItem) return new NoteItem(store);
			return new MailItem(store);
		}

		public string EntryID { get; private set; }
		public bool Saved { get; private set; }
		/// <summary>The inspector of the last Display, or null.</summary>
		public Inspector GetInspector { get; private set; }

		internal virtual void SetField(string name, string value) { m_fields[name] = value; Saved = false; }
		internal string GetField(string name)
		{
			string v;
			return m_fields.TryGetValue(name, out v) ? v : "";
		}

		/// <summary>Opens the item in an inspector window (modal if Modal is true).</summary>
		public void Display(object Modal)
		{
			Inspector inspector = GetInspector = new Inspector(this);
			if (m_store.InspectorOpened != null) m_store.InspectorOpened(inspector);
			bool modal = Modal is bool && (bool)Modal;
			// a caller on another thread (another process's worker, over COM) gets the window on Outlook's own thread
			if (m_store.UiThread.InvokeRequired) m_store.UiThread.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate { inspector.Show(modal); });
			else inspector.Show(modal);
		}
		public void Save() { Saved = true; }
		internal virtual string Caption { get { return GetField("Subject"); } }
		internal IEnumerable<KeyValuePair<string, string>> Fields { get { return m_fields; } }
	}
}
