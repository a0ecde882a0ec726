// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// turns site items into Windows Forms menu and tool-bar items (groups inline between separators, menus as drop-downs,
// commands as items that invoke the command; hidden commands left out, unavailable ones greyed).
using System;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public static class SiteItemRenderer
    {
        public static void Render(ToolStripItemCollection target, ISiteItemCollection items, bool toolBar)
        {
            target.Clear();
            Add(target, items, toolBar);
            // no separator at either end or twice in a row
            for (int i = target.Count - 1; i >= 0; i--)
            {
                if (target[i] is ToolStripSeparator && (i == 0 || i == target.Count - 1 || target[i - 1] is ToolStripSeparator))
                {
                    target.RemoveAt(i);
                }
            }
        }

        private static void Add(ToolStripItemCollection target, ISiteItemCollection items, bool toolBar)
        {
            foreach (ISiteItem item in items)
            {
                IMenuBarSiteItem menu = item as IMenuBarSiteItem;
                if (menu != null && menu.Items == null)
                {
                    menu = null;
                }
                if (item.Command != null && item.Command.State == CommandState.Hidden)
                {
                    continue;
                }
                if (item.Separator == SiteSeparator.Before || item.Separator == SiteSeparator.Both)
                {
                    target.Add(new ToolStripSeparator());
                }
                if (menu == null)
                {
                    target.Add(CommandItem(item, toolBar));
                }
                else if (menu.IsGroup)
                {
                    Add(target, menu.Items, toolBar);
                }
                else
                {
                    ToolStripMenuItem dropDown = new ToolStripMenuItem(menu.Text) { Name = menu.Id, Tag = menu };
                    dropDown.DropDownItems.Add(new ToolStripMenuItem("…"));
                    dropDown.DropDownOpening += (s, e) => Render(dropDown.DropDownItems, menu.Items, false);
                    target.Add(dropDown);
                }
                if (item.Separator == SiteSeparator.After || item.Separator == SiteSeparator.Both)
                {
                    target.Add(new ToolStripSeparator());
                }
            }
        }

        private static ToolStripItem CommandItem(ISiteItem item, bool toolBar)
        {
            ICommandItem command = item.Command;
            ToolStripItem strip = toolBar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
            strip.Name = command.Name;
            strip.Text = command.Title;
            strip.ToolTipText = command.Description;
            strip.Image = command.Icon;
            strip.Tag = command;
            SiteItem siteItem = item as SiteItem;
            if (toolBar && siteItem != null)
            {
                strip.DisplayStyle = siteItem.Style == SiteControlStyle.VisibleImageOnly && command.Icon != null ? ToolStripItemDisplayStyle.Image
                    : siteItem.Style == SiteControlStyle.VisibleTextOnly ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            }
            if (!toolBar && !string.IsNullOrEmpty(command.ShortCut))
            {
                ((ToolStripMenuItem)strip).ShortcutKeyDisplayString = command.ShortCut;
            }
            strip.Enabled = IsAvailable(command);
            strip.Click += (s, e) =>
            {
                if (IsAvailable(command))
                {
                    command.Invoke(null);
                }
            };
            return strip;
        }

        public static bool IsAvailable(ICommandItem command)
        {
            CommandItem item = command as CommandItem;
            return item != null ? item.IsAvailable : command.State == CommandState.Enabled;
        }
    }
}
