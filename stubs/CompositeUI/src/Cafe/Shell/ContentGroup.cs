// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a live content group: its views (tabs in the middle of the main window) and its sidebars (tabs on the right).
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class ContentGroup : IContentGroup
    {
        public ContentGroup(IRegisteredContentGroup registeredGroup, ContentGroupType type, string id, string title, string description, Icon icon, object tag)
        {
            RegisteredGroup = registeredGroup;
            Type = type;
            Id = id;
            Title = title;
            Description = description;
            Icon = icon;
            Tag = tag;
            ViewTabs = new TabControl { Dock = DockStyle.Fill };
            SidebarTabs = new TabControl { Dock = DockStyle.Fill };
            ViewTabs.SizeChanged += (s, e) => TabLayout.Fit(ViewTabs);
            SidebarTabs.SizeChanged += (s, e) => TabLayout.Fit(SidebarTabs);
            DefaultSidebars = new DefaultSidebarCollection();
            Sidebars = new SidebarCollection(this);
            Views = new ContentViewCollection(this);
        }

        public IRegisteredContentGroup RegisteredGroup { get; private set; }
        public ContentGroupType Type { get; private set; }
        public string Id { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public Icon Icon { get; private set; }
        public object Tag { get; private set; }
        public IDefaultSidebarCollection DefaultSidebars { get; private set; }
        public ISidebarCollection Sidebars { get; private set; }
        public IContentViewCollection Views { get; private set; }

        /// <summary>The tabs of the group's views and of its sidebars (the main window shows them).</summary>
        public TabControl ViewTabs { get; private set; }
        public TabControl SidebarTabs { get; private set; }

        public IContentView ActiveView
        {
            get { return ((ContentViewCollection)Views).ViewOf(ViewTabs.SelectedTab); }
        }
    }
}
