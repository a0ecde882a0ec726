// Stand-in for PELMEDEX.Cafe.Interface.Content.SidebarLayout of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Collections.Generic;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>Where sidebars go: a root at one side of the window, of a width, holding groups of sidebars.</summary>
    public class SidebarLayout
    {
        private readonly List<SidebarGroup> _groups = new List<SidebarGroup>();

        private SidebarLayout(SidebarLocation location, int size, SidebarChildStyle childStyle)
        {
            Location = location;
            Size = size;
            ChildStyle = childStyle;
        }

        public static SidebarLayout Root(SidebarLocation location, int size, SidebarChildStyle childStyle)
        {
            return new SidebarLayout(location, size, childStyle);
        }

        public SidebarLocation Location { get; private set; }
        public int Size { get; private set; }
        public SidebarChildStyle ChildStyle { get; private set; }
        public IList<SidebarGroup> Groups { get { return _groups; } }

        public SidebarGroup AddGroup(string name, SidebarChildStyle childStyle)
        {
            SidebarGroup group = new SidebarGroup(this, name, childStyle);
            _groups.Add(group);
            return group;
        }
    }
}
