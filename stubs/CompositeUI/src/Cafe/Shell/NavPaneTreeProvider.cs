// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the tree of a navigation pane: selection, double click, context menu (the menu the module builds on the context-menu
// site), renaming in place and dragging.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.Cafe.Shell
{
    public class NavPaneTreeProvider : INavPaneTreeProvider
    {
        private readonly NavTreeItemCollection _items;
        private readonly ImageList _images = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private readonly ContextMenuStrip _contextMenu = new ContextMenuStrip();

        public NavPaneTreeProvider(INavBarGroupPane pane)
        {
            Pane = pane;
            TreeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ShowNodeToolTips = true, ImageList = _images };
            _items = new NavTreeItemCollection(this, null, TreeView.Nodes);
            TreeView.AfterSelect += (s, e) => Raise(ItemSelected, new CafeEventArgs<INavTreeItem>(ItemOf(e.Node)));
            TreeView.NodeMouseDoubleClick += (s, e) => Raise(DoubleClickItemSelected, new NavItemHandledEventArgs<INavTreeItem>(ItemOf(e.Node)));
            TreeView.NodeMouseClick += OnNodeMouseClick;
            TreeView.BeforeLabelEdit += OnBeforeLabelEdit;
            TreeView.AfterLabelEdit += OnAfterLabelEdit;
            TreeView.ItemDrag += OnItemDrag;
            _contextMenu.Closed += (s, e) => Raise(ContextMenuClosed, EventArgs.Empty);
        }

        public INavBarGroupPane Pane { get; private set; }
        public TreeView TreeView { get; private set; }
        public bool AllowDrag { get; set; }

        public INavTreeItemCollection Items
        {
            get { return _items; }
        }

        public event EventHandler<CafeEventArgs<INavTreeItem>> ItemSelected;
        public event EventHandler<NavItemHandledEventArgs<INavTreeItem>> DoubleClickItemSelected;
        public event EventHandler<NavContextItemEventArgs<INavTreeItem>> ContextItemSelected;
        public event EventHandler ContextMenuClosed;
        public event EventHandler<NavItemCancelEventArgs<INavTreeItem>> ItemRenameStarts;
        public event EventHandler<NavItemCancelEventArgs<INavTreeItem>> ItemRenameEnds;
        public event EventHandler<NavStartDragEventArgs> Dragging;

        public void EnableRenaming(bool enable)
        {
            ShellThread.Run(delegate { TreeView.LabelEdit = enable; });
        }

        public void StartRenaming(string id)
        {
            NavTreeItem item = _items.FindNavItem(id) as NavTreeItem;
            if (item != null && TreeView.LabelEdit)
            {
                ShellThread.Run(delegate { item.Node.BeginEdit(); });
            }
        }

        public INavTreeItem GetSelectedItem()
        {
            return ItemOf(TreeView.SelectedNode);
        }

        /// <summary>The image-list key of an icon (added on first use).</summary>
        internal string ImageKey(Icon icon)
        {
            if (icon == null)
            {
                return null;
            }
            string key = icon.GetHashCode().ToString();
            if (!_images.Images.ContainsKey(key))
            {
                _images.Images.Add(key, icon);
            }
            return key;
        }

        /// <summary>
        /// Right click: the item is selected, the module is asked for the context menu (it builds it on the shell's
        /// context-menu site), and that menu is shown at the mouse.
        /// </summary>
        public void ShowContextMenu(INavTreeItem item, Point location)
        {
            NavContextItemEventArgs<INavTreeItem> args = new NavContextItemEventArgs<INavTreeItem>(item);
            Raise(ContextItemSelected, args);
            ICommandManagerService cms = ServicesManager.Get<ICommandManagerService>(false);
            if (cms == null)
            {
                return;
            }
            IMenuBarSiteItem menu = null;
            foreach (ISiteItem siteItem in cms.ContextMenus.SiteItems)
            {
                if (siteItem is IMenuBarSiteItem && ((IMenuBarSiteItem)siteItem).Items != null && (args.ContextMenuId == null || siteItem.Id == args.ContextMenuId))
                {
                    menu = (IMenuBarSiteItem)siteItem;
                    break;
                }
            }
            if (menu == null)
            {
                return;
            }
            SiteItemRenderer.Render(_contextMenu.Items, menu.Items, false);
            if (_contextMenu.Items.Count > 0)
            {
                _contextMenu.Show(TreeView, location);
            }
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeView.SelectedNode = e.Node;
                ShowContextMenu(ItemOf(e.Node), e.Location);
            }
        }

        private void OnBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            NavItemCancelEventArgs<INavTreeItem> args = new NavItemCancelEventArgs<INavTreeItem>(ItemOf(e.Node), e.Node.Text);
            Raise(ItemRenameStarts, args);
            e.CancelEdit = args.Cancel;
        }

        private void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // a null label: the edit was left without a change
            NavItemCancelEventArgs<INavTreeItem> args = new NavItemCancelEventArgs<INavTreeItem>(ItemOf(e.Node), e.Label ?? e.Node.Text);
            Raise(ItemRenameEnds, args);
            e.CancelEdit = args.Cancel;
        }

        private void OnItemDrag(object sender, ItemDragEventArgs e)
        {
            INavTreeItem item = ItemOf(e.Item as TreeNode);
            if (!AllowDrag || item == null)
            {
                return;
            }
            NavStartDragEventArgs args = new NavStartDragEventArgs(item);
            Raise(Dragging, args);
            if (!args.Cancel)
            {
                TreeView.DoDragDrop(item, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private static INavTreeItem ItemOf(TreeNode node)
        {
            return node != null ? node.Tag as INavTreeItem : null;
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void Raise(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
