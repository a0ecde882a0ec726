// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a place that holds site items: the menu bar, the context menus, or a tool bar.
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public class SiteItemHost : ISiteItemHost, IToolBar
    {
        private readonly SiteItemCollection _items = new SiteItemCollection();

        public SiteItemHost(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public ISiteItemCollection SiteItems
        {
            get { return _items; }
        }

        public ISiteItemCollection Items
        {
            get { return _items; }
        }
    }
}
