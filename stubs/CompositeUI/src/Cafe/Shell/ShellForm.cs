// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the main window: menu bar and standard tool bar (from the command manager's site items), the explorer bar on the
// left, the active content group's views in the middle and its sidebars on the right, the status bar at the bottom;
// Window > Commands… (the shell's list of registered commands) runs one on the selected navigation item.
using System;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Commands.Standard;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class ShellForm : Form
    {
        private readonly MenuStrip _menuStrip = new MenuStrip();
        private readonly ToolStrip _toolStrip = new ToolStrip();
        private readonly StatusStrip _statusStrip = new StatusStrip();
        private readonly SplitContainer _outer = new SplitContainer { Dock = DockStyle.Fill };
        private readonly SplitContainer _inner = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel2 };

        public ShellForm(string title)
        {
            Text = title;
            Width = 1200;
            Height = 800;
            StartPosition = FormStartPosition.CenterScreen;
            MainMenuStrip = _menuStrip;
            _outer.Panel2.Controls.Add(_inner);
            Controls.Add(_outer);
            Controls.Add(_toolStrip);
            Controls.Add(_menuStrip);
            Controls.Add(_statusStrip);
            StatusReporting = new StatusReportingService(_statusStrip);
            ShellThread.Owner = this;
            Application.Idle += OnIdle;
        }

        public MenuStrip MenuBar { get { return _menuStrip; } }
        public ToolStrip ToolBar { get { return _toolStrip; } }
        public StatusReportingService StatusReporting { get; private set; }
        public CommandManagerService Commands { get; private set; }
        public ContentSpaceService ContentSpace { get; private set; }
        public NavigationService Navigation { get; private set; }

        /// <summary>Joins the window to the shell's services: menus and tool bar follow the site items, the middle and
        /// right follow the active content group, the left shows the explorer bar.</summary>
        public void Attach(CommandManagerService commands, ContentSpaceService contentSpace, NavigationService navigation)
        {
            Commands = commands;
            ContentSpace = contentSpace;
            Navigation = navigation;
            _outer.Panel1.Controls.Add(((ExplorerBar)navigation.ExplorerBar).Control);
            commands.MenuBar.SiteItems.Changed += (s, e) => RenderMenuBar();
            commands.GetToolBar(CafeToolBars.Standard.Id).Items.Changed += (s, e) => RenderToolBar();
            contentSpace.ContentGroupActivated += OnContentGroupActivated;

            // the standard menus: File (its new-operations site, then Exit at the end) and Window (Close)
            IMenuBarSiteItem file = commands.MenuBar.SiteItems.CreateMenu(CafeMenus.FileId, "&File", SitePosition.Start(), SiteSeparator.None);
            file.Items.CreateGroup(CafeMenus.FileNewOperationsId, SitePosition.Start(), SiteSeparator.After);
            ICommandItem exit = commands.Commands.Create("Cafe.Commands.Exit", "E&xit", "Closes the application");
            exit.Execute += (s, e) => Close();
            file.Items.CreateMenuItem(exit, SitePosition.End(), SiteSeparator.Before);
            IMenuBarSiteItem window = commands.MenuBar.SiteItems.CreateMenu(CafeMenus.WindowId, "&Window", SitePosition.End(), SiteSeparator.None);
            ICommandItem closeView = commands.Commands.Create("Cafe.Commands.CloseView", "&Close", "Closes the active view");
            closeView.Execute += (s, e) =>
            {
                IContentGroup group = contentSpace.ActiveContentGroup;
                if (group != null && group.ActiveView != null)
                {
                    group.ActiveView.Close();
                }
            };
            window.Items.CreateMenuItem(closeView, SitePosition.End());
            // Window > Commands…: the command manager's available commands, the chosen one run on the selected
            // navigation item (reaches commands that no module put on a menu, e.g. 047's "View XSD")
            ICommandItem commandList = commands.Commands.Create("Cafe.Commands.CommandList", "Co&mmands…", "Runs a command on the selected navigation item");
            commandList.Execute += (s, e) => RunCommand(commandList, ((ExplorerBar)navigation.ExplorerBar).GetSelectedItem());
            window.Items.CreateMenuItem(commandList, SitePosition.End(), SiteSeparator.Before);
        }

        private void RunCommand(ICommandItem self, INavTreeItem selected)
        {
            using (Form dialog = new Form { Text = "Commands", Width = 380, Height = 420, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, FormattingEnabled = true };
                Button run = new Button { Text = "Run", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                foreach (ICommandItem command in Commands.Commands)
                {
                    if (command != self && SiteItemRenderer.IsAvailable(command))
                    {
                        list.Items.Add(command);
                    }
                }
                list.Format += (s, e) => e.Value = ((ICommandItem)e.ListItem).Title.Replace("&", "") + "   [" + ((ICommandItem)e.ListItem).Name + "]";
                list.DoubleClick += (s, e) => dialog.DialogResult = DialogResult.OK;
                dialog.Controls.Add(list);
                dialog.Controls.Add(run);
                dialog.AcceptButton = run;
                if (dialog.ShowDialog(this) == DialogResult.OK && list.SelectedItem != null)
                {
                    ((ICommandItem)list.SelectedItem).Invoke(selected);
                }
            }
        }

        /// <summary>File > New: one command per view a module can create, raising its CreateView on the active group.</summary>
        public void AddNewMenu()
        {
            IMenuBarSiteItem file = CafeMenus.File.SiteItem;
            IMenuBarSiteItem newOperations = null;
            foreach (ISiteItem item in file.Items)
            {
                if (item.Id == CafeMenus.FileNewOperationsId)
                {
                    newOperations = (IMenuBarSiteItem)item;
                }
            }
            IMenuBarSiteItem newMenu = newOperations.Items.CreateMenu("Cafe.Menus.File.New", "&New", SitePosition.Start(), SiteSeparator.None);
            foreach (RegisteredItem view in ContentSpace.CreatableViews.Items)
            {
                if (!view.CanCreateView)
                {
                    continue;
                }
                RegisteredItem registered = view;
                ICommandItem command = Commands.Commands.Create("Cafe.New." + view.Id, view.Title, view.Description, null, view.CreateViewShortCut);
                command.Execute += (s, e) => registered.RaiseCreateView(ContentSpace.ActiveContentGroup);
                command.ApplyBehavior(new CreateViewBehavior(registered));
                newMenu.Items.CreateMenuItem(command, SitePosition.End());
            }
        }

        public void RenderMenuBar()
        {
            SiteItemRenderer.Render(_menuStrip.Items, Commands.MenuBar.SiteItems, false);
        }

        public void RenderToolBar()
        {
            SiteItemRenderer.Render(_toolStrip.Items, Commands.GetToolBar(CafeToolBars.Standard.Id).Items, true);
        }

        /// <summary>The group's document tabs go in the middle, its sidebars on the right.</summary>
        private void OnContentGroupActivated(object sender, CafeEventArgs<IContentGroup> e)
        {
            ContentGroup group = e.Data as ContentGroup;
            _inner.Panel1.Controls.Clear();
            _inner.Panel2.Controls.Clear();
            if (group != null)
            {
                _inner.Panel1.Controls.Add(group.ViewTabs);
                _inner.Panel2.Controls.Add(group.SidebarTabs);
                foreach (IRegisteredSidebar sidebar in ((DefaultSidebarCollection)group.DefaultSidebars).Items)
                {
                    // the default sidebars are made first so their tabs are there when their views are shown
                    group.Sidebars[sidebar.Id].ToString();
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _outer.SplitterDistance = 260;
            _inner.SplitterDistance = Math.Max(100, _inner.Width - 320);
        }

        /// <summary>Tool-bar buttons follow their commands' state.</summary>
        private void OnIdle(object sender, EventArgs e)
        {
            foreach (ToolStripItem item in _toolStrip.Items)
            {
                ICommandItem command = item.Tag as ICommandItem;
                if (command != null)
                {
                    item.Enabled = SiteItemRenderer.IsAvailable(command);
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            ApplicationService application = PELMEDEX.Cafe.Interface.Services.ServicesManager.Get<PELMEDEX.Cafe.Interface.Application.IApplicationService>(false) as ApplicationService;
            if (application != null && !application.RaiseClosing())
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.Idle -= OnIdle;
            base.OnFormClosed(e);
        }

        private sealed class CreateViewBehavior : ICommandBehavior
        {
            private readonly RegisteredItem _view;

            public CreateViewBehavior(RegisteredItem view)
            {
                _view = view;
            }

            public bool IsAvailable(ICommandItem command)
            {
                return _view.CreateViewEnabled;
            }
        }
    }
}
