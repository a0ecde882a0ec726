// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the ordered entries of a menu, group or tool bar, placed by SitePosition (start, end, after/before another site).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public class SiteItemCollection : ISiteItemCollection
    {
        private readonly List<ISiteItem> _items = new List<ISiteItem>();

        public event EventHandler Changed;

        public ReadOnlyCollection<ISiteItem> Items
        {
            get { return _items.AsReadOnly(); }
        }

        public bool Contains(string id)
        {
            return _items.Exists(i => i.Id == id);
        }

        public bool Remove(string id)
        {
            bool removed = _items.RemoveAll(i => i.Id == id) > 0;
            if (removed)
            {
                OnChanged(this, EventArgs.Empty);
            }
            return removed;
        }

        public IMenuBarSiteItem CreateMenu(string id, string text, SitePosition position, SiteSeparator separator)
        {
            return (IMenuBarSiteItem)Add(new SiteItem(id, text, false, null, separator, SiteControlStyle.VisibleTextOnly), position);
        }

        public IMenuBarSiteItem CreateGroup(string id, SitePosition position, SiteSeparator separator)
        {
            return (IMenuBarSiteItem)Add(new SiteItem(id, null, true, null, separator, SiteControlStyle.VisibleTextOnly), position);
        }

        public ISiteItem CreateMenuItem(ICommandItem command, SitePosition position)
        {
            return CreateMenuItem(command, position, SiteSeparator.None);
        }

        public ISiteItem CreateMenuItem(ICommandItem command, SitePosition position, SiteSeparator separator)
        {
            return CreateButton(command, position, separator, SiteControlStyle.VisibleImageAndText);
        }

        public ISiteItem CreateButton(ICommandItem command, SitePosition position, SiteSeparator separator, SiteControlStyle style)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            return Add(new SiteItem(command.Name, null, false, command, separator, style), position);
        }

        private ISiteItem Add(SiteItem item, SitePosition position)
        {
            int index;
            switch (position.Kind)
            {
                case SitePosition.PositionKind.Start:
                    index = 0;
                    break;
                case SitePosition.PositionKind.End:
                    index = _items.Count;
                    item.AtEnd = true;
                    break;
                default:
                    index = position.RelativeTo == null ? -1 : _items.FindIndex(i => i.Id == position.RelativeTo);
                    if (index >= 0 && position.Kind == SitePosition.PositionKind.After)
                    {
                        index++;
                    }
                    if (index < 0)
                    {
                        // after the last item that is not held at the end
                        index = _items.FindIndex(i => i is SiteItem && ((SiteItem)i).AtEnd);
                        index = index < 0 ? _items.Count : index;
                    }
                    break;
            }
            _items.Insert(index, item);
            if (item.Items != null)
            {
                item.Items.Changed += OnChanged;
            }
            OnChanged(this, EventArgs.Empty);
            return item;
        }

        private void OnChanged(object sender, EventArgs e)
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public IEnumerator<ISiteItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
