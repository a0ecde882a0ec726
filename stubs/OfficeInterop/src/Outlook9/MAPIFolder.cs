// Stand-in for the Outlook interop assembly (Outlook9): a folder of the mail store.
namespace Outlook9
{
	public class MAPIFolder
	{
		private readonly string m_name;
		internal MAPIFolder(MailStore store, string name, OlItemType type, object parent)
		{
			m_name = name; DefaultItemType = type; Parent = parent;
			StoreID = store.StoreID; EntryID = store.NewEntryID();
			Folders = new Folders(); Items = new Items(store, type);
		}
		public string Name { get { return m_name; } }
		public string EntryID { get; private set; }
		public string StoreID { get; private set; }
		public OlItemType DefaultItemType { get; private set; }
		/// <summary>The parent folder, or the NameSpace for a top-level folder.</summary>
		public object Parent { get; internal set; }
		public Folders Folders { get; private set; }
		public Items Items { get; private set; }
	}
}
