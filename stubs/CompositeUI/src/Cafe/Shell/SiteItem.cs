// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// an entry of a menu bar, tool bar or context menu: a command, a sub-menu (with text) or a group (items shown inline);
// a menu or group has a command of its own that holds its state.
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public class SiteItem : IMenuBarSiteItem
    {
        public SiteItem(string id, string text, bool isGroup, ICommandItem command, SiteSeparator separator, SiteControlStyle style)
        {
            Id = id;
            Text = text;
            IsGroup = isGroup;
            Command = command ?? new CommandItem(id, text, null, null, null);
            Separator = separator;
            Style = style;
            if (command == null)
            {
                Items = new SiteItemCollection();
            }
        }

        public string Id { get; private set; }
        public string Text { get; private set; }
        public bool IsGroup { get; private set; }
        public ICommandItem Command { get; private set; }
        public SiteSeparator Separator { get; private set; }
        public SiteControlStyle Style { get; private set; }

        /// <summary>The sub-items of a menu or group; null for a command placed on the site.</summary>
        public ISiteItemCollection Items { get; private set; }

        /// <summary>Set by the collection that took the item with position End; items placed "after" stay before it.</summary>
        internal bool AtEnd { get; set; }
    }
}
