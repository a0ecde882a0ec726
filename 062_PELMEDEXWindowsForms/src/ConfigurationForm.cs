/*
 * Settings dialog. Register walks each provider and its children into the tree and records them
 * all. Selecting a node brings that provider's page to the front of the page panel, and closing
 * with OK calls CommitChanges on every recorded provider. Pages are stacked in one panel and shown
 * by z-order, so the control at index 0 of the panel is the visible page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>
    /// A settings dialog: a tree of the registered providers on the left and the chosen page on the right.
    /// OK commits every registered provider; Help asks the shown page.
    /// </summary>
    public class ConfigurationForm : Form
    {
        readonly TreeView _Tree = new TreeView { Dock = DockStyle.Left, Width = 160, HideSelection = false, ImageList = new System.Windows.Forms.ImageList() };
        readonly Panel _PagePanel = new Panel { Dock = DockStyle.Fill };
        readonly List<IPropertyProvider> _Providers = new List<IPropertyProvider>();
        readonly List<PropertyPage> _Pages = new List<PropertyPage>();

        public ConfigurationForm()
        {
            Width = 560; Height = 380; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = false; MinimizeBox = false; HelpButton = true;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // The fill panel is added first, so the left tree and bottom buttons dock before it
            // and it takes the remaining space.
            Controls.Add(_PagePanel); Controls.Add(_Tree); Controls.Add(buttons);
            AcceptButton = ok; CancelButton = cancel;
            _Tree.AfterSelect += (s, e) => ShowPage(((IPropertyProvider)e.Node.Tag).Page);
            // Cancel stops the default help-cursor mode. Help goes to Controls[0], the page
            // currently in front.
            HelpButtonClicked += (s, e) => { e.Cancel = true; if (_PagePanel.Controls.Count > 0) ((PropertyPage)_PagePanel.Controls[0]).OnHelp(); };
        }

        /// <summary>Adds the provider and its children to the tree.</summary>
        public void Register(IPropertyProvider provider) { Add(_Tree.Nodes, provider); }

        void Add(TreeNodeCollection nodes, IPropertyProvider provider)
        {
            _Providers.Add(provider);
            if (provider.Image != null) _Tree.ImageList.Images.Add(provider.Image);
            // The image was just appended, so its index is the last one; -1 when the provider has
            // none.
            int image = provider.Image != null ? _Tree.ImageList.Images.Count - 1 : -1;
            TreeNode node = nodes.Add(provider.Name ?? string.Empty);
            node.Tag = provider; node.ImageIndex = node.SelectedImageIndex = image;
            // The recursion records nested providers too, so OK commits every level of the tree.
            if (provider.Children != null) foreach (IPropertyProvider child in provider.Children) Add(node.Nodes, child);
        }

        /// <summary>Adds a page to the dialog; every page is loaded with the dialog, the first one added is in front.</summary>
        public void AddPage(PropertyPage page)
        {
            _Pages.Add(page);
            page.Dock = DockStyle.Fill;
            _PagePanel.Controls.Add(page);
            // Each new page is sent to the back, so the earliest added page stays in front until
            // another is shown.
            page.SendToBack();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Selecting the first node raises AfterSelect, which shows that provider's page.
            if (_Tree.Nodes.Count > 0) _Tree.SelectedNode = _Tree.Nodes[0];
            else if (_Pages.Count > 0) ShowPage(_Pages[0]);
            base.OnLoad(e);
        }

        void ShowPage(PropertyPage page)
        {
            if (page == null) return;
            if (!_PagePanel.Controls.Contains(page)) AddPage(page);
            page.BringToFront();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close with DialogResult OK calls CommitChanges; Cancel or the close box skip
            // it.
            if (DialogResult == DialogResult.OK) foreach (IPropertyProvider p in _Providers) p.CommitChanges();
            base.OnFormClosing(e);
        }
    }
}
