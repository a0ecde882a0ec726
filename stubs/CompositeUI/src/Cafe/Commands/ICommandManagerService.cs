// Stand-in for PELMEDEX.Cafe.Interface.Commands.ICommandManagerService of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*),
// the host of the process-automation modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>The shell's command manager: its commands, menu bar, context menus and tool bars.</summary>
    public interface ICommandManagerService
    {
        ICommandItemCollection Commands { get; }
        ISiteItemHost MenuBar { get; }
        ISiteItemHost ContextMenus { get; }
        /// <summary>The tool bar with the id (made when first asked for).</summary>
        IToolBar GetToolBar(string id);

        /// <summary>Raised once, when the shell builds its menus and tool bars.</summary>
        event EventHandler RegisterSiteItems;
    }
}
