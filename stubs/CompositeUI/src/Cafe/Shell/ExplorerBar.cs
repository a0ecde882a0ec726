// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the explorer bar on the left of the main window: one group per content group, each pane a tab with a tree.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class ExplorerBar : IExplorerBar
    {
        private readonly List<INavBarGroup> _groups = new List<INavBarGroup>();
        private readonly TabControl _control = new TabControl { Dock = DockStyle.Fill };

        /// <summary>The control the main window shows (the panes of all groups as tabs).</summary>
        public ExplorerBar()
        {
            _control.SizeChanged += (s, e) => TabLayout.Fit(_control);
        }

        public Control Control
        {
            get { return _control; }
        }

        public ReadOnlyCollection<INavBarGroup> Groups
        {
            get { return _groups.AsReadOnly(); }
        }

        public INavBarGroup AddNew(IContentGroup contentGroup, string id, string title, string description, Icon icon)
        {
            NavBarGroup group = new NavBarGroup(this, contentGroup, id, title);
            _groups.Add(group);
            return group;
        }

        /// <summary>The selected item of the pane whose tab is shown (null if none).</summary>
        public INavTreeItem GetSelectedItem()
        {
            foreach (INavBarGroup group in _groups)
            {
                foreach (NavBarGroupPane pane in group.Panes)
                {
                    if (pane.Page == _control.SelectedTab)
                    {
                        return pane.Tree.GetSelectedItem();
                    }
                }
            }
            return null;
        }

        public INavItem FindNavItem(string id)
        {
            foreach (INavBarGroup group in _groups)
            {
                INavItem item = group.FindNavItem(id);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
