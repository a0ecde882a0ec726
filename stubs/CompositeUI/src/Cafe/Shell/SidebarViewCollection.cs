// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the views of a sidebar, by id.
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class SidebarViewCollection : ISidebarViewCollection
    {
        private readonly Dictionary<string, ISidebarView> _views = new Dictionary<string, ISidebarView>();
        private readonly Sidebar _sidebar;

        public SidebarViewCollection(Sidebar sidebar)
        {
            _sidebar = sidebar;
        }

        public bool TryGetValue(string id, out ISidebarView view)
        {
            return _views.TryGetValue(id, out view);
        }

        public bool Contains(string id)
        {
            return _views.ContainsKey(id);
        }

        public ISidebarView AddNew(IRegisteredSidebarView registeredView, string id, object tag, Control view)
        {
            Remove(id);
            SidebarView sidebarView = new SidebarView(_sidebar, registeredView, id, tag, view);
            _views.Add(id, sidebarView);
            return sidebarView;
        }

        public bool Remove(string id)
        {
            ISidebarView view;
            if (!_views.TryGetValue(id, out view))
            {
                return false;
            }
            view.Hide();
            _views.Remove(id);
            return true;
        }
    }
}
