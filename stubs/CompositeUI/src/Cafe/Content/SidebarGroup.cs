// Stand-in for PELMEDEX.Cafe.Interface.Content.SidebarGroup of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Collections.Generic;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A group of sidebars in a sidebar layout; its sidebars are placed by its child style.</summary>
    public class SidebarGroup
    {
        private readonly List<IRegisteredSidebar> _sidebars = new List<IRegisteredSidebar>();

        internal SidebarGroup(SidebarLayout layout, string name, SidebarChildStyle childStyle)
        {
            Layout = layout;
            Name = name;
            ChildStyle = childStyle;
        }

        public SidebarLayout Layout { get; private set; }
        public string Name { get; private set; }
        public SidebarChildStyle ChildStyle { get; private set; }
        public IList<IRegisteredSidebar> Sidebars { get { return _sidebars; } }
    }
}
