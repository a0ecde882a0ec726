// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the children of a navigation tree or tree item, kept in the order of the sorter if one is set.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class NavTreeItemCollection : INavTreeItemCollection
    {
        private readonly List<INavTreeItem> _items = new List<INavTreeItem>();
        private readonly NavPaneTreeProvider _tree;
        private readonly NavTreeItem _parent;
        private readonly TreeNodeCollection _nodes;
        private IComparer<INavTreeItem> _sorter;

        public NavTreeItemCollection(NavPaneTreeProvider tree, NavTreeItem parent, TreeNodeCollection nodes)
        {
            _tree = tree;
            _parent = parent;
            _nodes = nodes;
        }

        public ReadOnlyCollection<INavTreeItem> Items
        {
            get { return _items.AsReadOnly(); }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>Orders this level; the sorter is handed down to the levels below.</summary>
        public IComparer<INavTreeItem> Sorter
        {
            get { return _sorter ?? (_parent != null ? _parent.Parent == null ? _tree.Items.Sorter : _parent.Parent.Items.Sorter : null); }
            set { ShellThread.Run(delegate { SetSorter(value); }); }
        }

        private void SetSorter(IComparer<INavTreeItem> value)
        {
            {
                _sorter = value;
                if (value != null)
                {
                    _items.Sort(value);
                    _nodes.Clear();
                    foreach (NavTreeItem item in _items)
                    {
                        _nodes.Add(item.Node);
                    }
                }
            }
        }

        public INavTreeItem AddNew(string id, string title, string description, Icon icon)
        {
            return AddNew(id, title, description, icon, null);
        }

        public INavTreeItem AddNew(string id, string title, string description, Icon icon, object tag)
        {
            return ShellThread.Run(() => Add(id, title, description, icon, tag));
        }

        private INavTreeItem Add(string id, string title, string description, Icon icon, object tag)
        {
            NavTreeItem item = new NavTreeItem(_tree, _parent, id, title, description, icon, tag);
            int index = _items.Count;
            IComparer<INavTreeItem> sorter = Sorter;
            if (sorter != null)
            {
                index = _items.FindIndex(i => sorter.Compare(item, i) < 0);
                index = index < 0 ? _items.Count : index;
            }
            _items.Insert(index, item);
            _nodes.Insert(index, item.Node);
            if (_parent != null && _parent.AutoExpand)
            {
                _parent.Expand();
            }
            return item;
        }

        public bool Remove(string id)
        {
            return ShellThread.Run(() => RemoveItem(id));
        }

        private bool RemoveItem(string id)
        {
            INavTreeItem item = _items.Find(i => i.Id == id);
            if (item == null)
            {
                return false;
            }
            _items.Remove(item);
            _nodes.Remove(((NavTreeItem)item).Node);
            return true;
        }

        /// <summary>Finds the item with the id at this level or below.</summary>
        public INavTreeItem FindNavItem(string id)
        {
            foreach (INavTreeItem item in _items)
            {
                if (item.Id == id)
                {
                    return item;
                }
                INavTreeItem found = item.Items.FindNavItem(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
