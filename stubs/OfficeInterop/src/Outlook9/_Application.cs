// Stand-in for the Outlook interop assembly (Outlook9): the Outlook application over one mail store, with its
// explorer (main window) and the inspectors opened on items.

namespace Outlook9
{
	public class _Application
	{
		private readonly MailStore m_store;
		private readonly NameSpace m_mapi;
		private Explorer m_explorer;
		private readonly Explorers m_explorers = new Explorers();
		private readonly Inspectors m_inspectors = new Inspectors();

		/// <summary>Loads the mail store from the data file (PELMEDEX_OUTLOOK_DATA, else OutlookData.xml).</summary>
		public _Application() : this(MailStore.DefaultPath()) { }
		public _Application(string DataFile)
		{
			m_store = new MailStore(DataFile);
			m_mapi = new NameSpace(m_store);
			m_store.InspectorOpened = m_inspectors.Opened;
			m_store.UiThread = new System.Windows.Forms.Control();
			m_store.UiThread.Handle.ToString();
		}
		public string Name { get { return "Outlook"; } }
		/// <summary>The Outlook version this store plays (its OutlookVersion attribute, e.g. "12.0.0.6211").</summary>
		public string Version { get { return m_store.Version; } }
		public Explorers Explorers { get { return m_explorers; } }
		public Inspectors Inspectors { get { return m_inspectors; } }
		/// <summary>Closes every inspector and explorer (each raises Close), as Outlook does on exit.</summary>
		public void Quit()
		{
			while (m_inspectors.Count > 0) m_inspectors.Item(m_inspectors.Count).CloseWindow();
			while (m_explorers.Count > 0) m_explorers.Item(m_explorers.Count).CloseWindow();
		}
		public NameSpace GetNamespace(string Type) { return Type == "MAPI" ? m_mapi : null; }
		public object CreateItem(OlItemType ItemType) { return OutlookItem.Create(m_store, ItemType); }
		public Explorer ActiveExplorer()
		{
			if (m_explorer == null || !m_explorers.Contains(m_explorer))
			{
				if (m_explorers.Count > 0) return m_explorers.Item(1);
				m_explorer = new Explorer(m_mapi.GetDefaultFolder("Inbox"));
				m_explorers.Append(m_explorer);
			}
			return m_explorer;
		}
	}
}
