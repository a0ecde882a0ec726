// Stand-in for the Outlook interop assembly (Outlook9): the Application coclass, _Application with the
// application events (the Options dialog asks add-ins for their pages through OptionsPagesAdd).
namespace Outlook9
{

	public class Application : _Application
	{
		public Application() { }
		public Application(string DataFile) : base(DataFile) { }
		public event ApplicationEvents_OptionsPagesAddEventHandler OptionsPagesAdd;

		/// <summary>Opens the Options dialog's page list: the add-ins add their pages to it.</summary>
		public PropertyPages ShowOptionsPages()
		{
			PropertyPages pages = new PropertyPages();
			if (OptionsPagesAdd != null) OptionsPagesAdd(pages);
			return pages;
		}
	}
}
