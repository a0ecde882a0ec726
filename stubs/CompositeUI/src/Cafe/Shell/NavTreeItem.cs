// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// an item of a navigation tree (a tree node).
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class NavTreeItem : INavTreeItem
    {
        private readonly NavPaneTreeProvider _tree;
        private Icon _icon;

        public NavTreeItem(NavPaneTreeProvider tree, NavTreeItem parent, string id, string title, string description, Icon icon, object tag)
        {
            _tree = tree;
            Parent = parent;
            Id = id;
            Tag = tag;
            Node = new TreeNode(title) { Name = id, ToolTipText = description, Tag = this };
            Items = new NavTreeItemCollection(tree, this, Node.Nodes);
            Icon = icon;
            AutoExpand = true;
        }

        public TreeNode Node { get; private set; }
        public string Id { get; private set; }
        public object Tag { get; set; }
        public INavTreeItem Parent { get; private set; }
        public INavTreeItemCollection Items { get; private set; }
        public bool AutoExpand { get; set; }

        public string Title
        {
            get { return Node.Text; }
            set { ShellThread.Run(delegate { Node.Text = value; }); }
        }

        public string Description
        {
            get { return Node.ToolTipText; }
            set { ShellThread.Run(delegate { Node.ToolTipText = value; }); }
        }

        public Icon Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                ShellThread.Run(delegate { Node.ImageKey = Node.SelectedImageKey = _tree.ImageKey(value); });
            }
        }

        public bool Selected
        {
            get { return _tree.TreeView.SelectedNode == Node; }
            set
            {
                ShellThread.Run(delegate
                {
                    if (value)
                    {
                        _tree.TreeView.SelectedNode = Node;
                    }
                    else if (_tree.TreeView.SelectedNode == Node)
                    {
                        _tree.TreeView.SelectedNode = null;
                    }
                });
            }
        }

        public INavBarGroupPane Pane
        {
            get { return _tree.Pane; }
        }

        public bool IsExpanded()
        {
            return Node.IsExpanded;
        }

        public void Expand()
        {
            ShellThread.Run(delegate { Node.Expand(); });
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
