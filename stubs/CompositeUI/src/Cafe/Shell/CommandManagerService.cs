// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the command manager: commands, the menu bar, the context menus and the tool bars; RegisterSiteItems is raised once
// when the modules are loaded, for them to put their commands on the menus.
using System;
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public class CommandManagerService : ICommandManagerService
    {
        private readonly CommandItemCollection _commands = new CommandItemCollection();
        private readonly SiteItemHost _menuBar = new SiteItemHost("Cafe.MenuBar");
        private readonly SiteItemHost _contextMenus = new SiteItemHost("Cafe.ContextMenus");
        private readonly Dictionary<string, SiteItemHost> _toolBars = new Dictionary<string, SiteItemHost>();

        public event EventHandler RegisterSiteItems;

        public ICommandItemCollection Commands
        {
            get { return _commands; }
        }

        public ISiteItemHost MenuBar
        {
            get { return _menuBar; }
        }

        public ISiteItemHost ContextMenus
        {
            get { return _contextMenus; }
        }

        public IEnumerable<SiteItemHost> ToolBars
        {
            get { return _toolBars.Values; }
        }

        public IToolBar GetToolBar(string id)
        {
            SiteItemHost toolBar;
            if (!_toolBars.TryGetValue(id, out toolBar))
            {
                toolBar = new SiteItemHost(id);
                _toolBars.Add(id, toolBar);
            }
            return toolBar;
        }

        public void RaiseRegisterSiteItems()
        {
            EventHandler handler = RegisterSiteItems;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
