// Stand-in for PELMEDEX.Cafe.Interface.Commands.ISiteItemCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System;
using System.Collections.Generic;

namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>The items of a menu, a group or a tool bar, in order.</summary>
    public interface ISiteItemCollection : IEnumerable<ISiteItem>
    {
        System.Collections.ObjectModel.ReadOnlyCollection<ISiteItem> Items { get; }
        bool Contains(string id);
        bool Remove(string id);
        IMenuBarSiteItem CreateMenu(string id, string text, SitePosition position, SiteSeparator separator);
        IMenuBarSiteItem CreateGroup(string id, SitePosition position, SiteSeparator separator);
        ISiteItem CreateMenuItem(ICommandItem command, SitePosition position);
        ISiteItem CreateMenuItem(ICommandItem command, SitePosition position, SiteSeparator separator);
        ISiteItem CreateButton(ICommandItem command, SitePosition position, SiteSeparator separator, SiteControlStyle style);
        /// <summary>Raised when an item is added or removed, here or below.</summary>
        event EventHandler Changed;
    }
}
