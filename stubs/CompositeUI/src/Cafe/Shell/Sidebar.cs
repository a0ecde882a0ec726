// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a sidebar of a content group: a tab on the right that shows one of its views at a time.
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class Sidebar : ISidebar
    {
        private readonly ContentGroup _group;

        public Sidebar(ContentGroup group, string id, IRegisteredSidebar registeredSidebar)
        {
            _group = group;
            Id = id;
            RegisteredSidebar = registeredSidebar;
            Views = new SidebarViewCollection(this);
            Page = new TabPage(registeredSidebar != null ? registeredSidebar.Title : id) { Name = id };
        }

        public string Id { get; private set; }
        public IRegisteredSidebar RegisteredSidebar { get; private set; }
        public ISidebarViewCollection Views { get; private set; }
        public TabPage Page { get; private set; }

        /// <summary>The view now shown in the sidebar's tab, or null.</summary>
        public ISidebarView Shown { get; private set; }

        internal void Show(SidebarView view)
        {
            if (Shown != view)
            {
                Page.Controls.Clear();
                view.View.Dock = DockStyle.Fill;
                Page.Controls.Add(view.View);
                Shown = view;
            }
            TabLayout.Add(_group.SidebarTabs, Page);
            _group.SidebarTabs.SelectedTab = Page;
        }

        internal void Hide(SidebarView view)
        {
            if (Shown == view)
            {
                Page.Controls.Clear();
                Shown = null;
                _group.SidebarTabs.TabPages.Remove(Page);
            }
        }
    }
}
