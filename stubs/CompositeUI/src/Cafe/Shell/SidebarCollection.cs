// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the sidebars of a content group, by id; a sidebar is made the first time its id is asked for (the default
// sidebars first, so their tabs come first).
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.Cafe.Shell
{
    public class SidebarCollection : ISidebarCollection
    {
        private readonly List<Sidebar> _sidebars = new List<Sidebar>();
        private readonly ContentGroup _group;

        public SidebarCollection(ContentGroup group)
        {
            _group = group;
        }

        public ISidebar this[string id]
        {
            get
            {
                Sidebar sidebar = _sidebars.Find(s => s.Id == id);
                if (sidebar == null)
                {
                    IContentSpaceService css = ServicesManager.Get<IContentSpaceService>(false);
                    IRegisteredSidebar registered = css != null ? css.RegisteredSidebars[id] : null;
                    sidebar = new Sidebar(_group, id, registered);
                    _sidebars.Add(sidebar);
                }
                return sidebar;
            }
        }
    }
}
