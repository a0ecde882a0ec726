// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the sidebars a content group shows from the start, with their place in the sidebar layout.
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class DefaultSidebarCollection : IDefaultSidebarCollection
    {
        private readonly List<IRegisteredSidebar> _sidebars = new List<IRegisteredSidebar>();

        public IEnumerable<IRegisteredSidebar> Items
        {
            get { return _sidebars.ToArray(); }
        }

        public void Add(IRegisteredSidebar sidebar, SidebarGroup group)
        {
            if (sidebar == null)
            {
                return;
            }
            _sidebars.Add(sidebar);
            if (group != null && !group.Sidebars.Contains(sidebar))
            {
                group.Sidebars.Add(sidebar);
            }
        }
    }
}
