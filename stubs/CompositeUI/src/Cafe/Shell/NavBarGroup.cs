// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a group of the explorer bar and its panes.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class NavBarGroup : INavBarGroup
    {
        private readonly List<NavBarGroupPane> _panes = new List<NavBarGroupPane>();
        private readonly ExplorerBar _bar;

        public NavBarGroup(ExplorerBar bar, IContentGroup contentGroup, string id, string title)
        {
            _bar = bar;
            ContentGroup = contentGroup;
            Id = id;
            Title = title;
        }

        public IContentGroup ContentGroup { get; private set; }
        public string Id { get; private set; }
        public string Title { get; private set; }

        public INavBarGroupPane this[string paneId]
        {
            get { return _panes.Find(p => p.Id == paneId); }
        }

        public IEnumerable<INavBarGroupPane> Panes
        {
            get { return _panes.ToArray(); }
        }

        public INavBarGroupPane AddNew(string id, string title, string description, Icon icon, NavBarPaneStyle style)
        {
            return ShellThread.Run(() => AddPane(id, title, icon));
        }

        private INavBarGroupPane AddPane(string id, string title, Icon icon)
        {
            NavBarGroupPane pane = new NavBarGroupPane(this, id, title, icon);
            _panes.Add(pane);
            TabLayout.Add((TabControl)_bar.Control, pane.Page);
            return pane;
        }

        public bool Remove(string paneId)
        {
            return ShellThread.Run(() => RemovePane(paneId));
        }

        private bool RemovePane(string paneId)
        {
            NavBarGroupPane pane = _panes.Find(p => p.Id == paneId);
            if (pane == null)
            {
                return false;
            }
            _panes.Remove(pane);
            ((TabControl)_bar.Control).TabPages.Remove(pane.Page);
            pane.Page.Dispose();
            return true;
        }

        public INavItem FindNavItem(string id)
        {
            foreach (NavBarGroupPane pane in _panes)
            {
                INavItem item = pane.Tree.Items.FindNavItem(id);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
