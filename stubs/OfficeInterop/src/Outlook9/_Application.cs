// Stand-in for the Outlook interop assembly (Outlook9): the Outlook application over one mail store, with its
// explorer (main window) and the inspectors opened on items.
using System.Collections.Generic;

namespace Outlook9
{
	public class _Application
	{
		private readonly MailStore m_store;
		private readonly NameSpace m_mapi;
		internal readonly List<Inspector> OpenInspectors = new List<Inspector>();
		private Explorer m_explorer;

		/// <summary>Loads the mail store from the data file (PELMEDEX_OUTLOOK_DATA, else OutlookData.xml).</summary>
		public _Application() : this(MailStore.DefaultPath()) { }
		public _Application(string DataFile)
		{
			m_store = new MailStore(DataFile);
			m_mapi = new NameSpace(m_store);
		}
		public string Name { get { return "Outlook"; } }
		public NameSpace GetNamespace(string Type) { return Type == "MAPI" ? m_mapi : null; }
		public object CreateItem(OlItemType ItemType) { return OutlookItem.Create(m_store, ItemType); }
		public Explorer ActiveExplorer()
		{
			if (m_explorer == null) m_explorer = new Explorer(m_mapi.GetDefaultFolder("Inbox"));
			return m_explorer;
		}
	}
}
