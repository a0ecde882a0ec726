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
			Folders = new Folders { Store = store, Owner = this }; Items = new Items(store, type);
		}
		public string Name { get { return m_name; } }
		public string EntryID { get; private set; }
		public string StoreID { get; private set; }
		public OlItemType DefaultItemType { get; private set; }
		/// <summary>The parent folder, or the NameSpace for a top-level folder.</summary>
		public object Parent { get; internal set; }
		public Folders Folders { get; private set; }
		public Items Items { get; private set; }
		/// <summary>The folder's home page (web view): shown instead of its items while WebViewOn is true.</summary>
		public string WebViewURL { get; set; }
		public bool WebViewOn { get; set; }
		/// <summary>Moves the folder out of its parent (Outlook moves it to Deleted Items).</summary>
		public void Delete()
		{
			MAPIFolder p = Parent as MAPIFolder;
			if (p != null) p.Folders.List.Remove(this);
			else if (Parent is NameSpace) ((NameSpace)Parent).Folders.List.Remove(this);
		}
	}
}
