// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the registered categories, content groups, sidebars, sidebar views and views, by id.
using System.Collections.Generic;
using System.Drawing;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class RegisteredItemCollection : IRegisteredCategoryCollection, IRegisteredContentGroupCollection, IRegisteredSidebarCollection,
        IRegisteredViewCollection, IRegisteredSidebarViewCollection
    {
        private readonly List<RegisteredItem> _items = new List<RegisteredItem>();

        public IEnumerable<RegisteredItem> Items
        {
            get { return _items.ToArray(); }
        }

        /// <summary>The item with the id, or null when none is registered.</summary>
        public RegisteredItem Find(string id)
        {
            return _items.Find(i => i.Id == id);
        }

        private RegisteredItem Add(RegisteredItem item)
        {
            _items.RemoveAll(i => i.Id == item.Id);
            _items.Add(item);
            return item;
        }

        IRegisteredCategory IRegisteredCategoryCollection.this[string id] { get { return Find(id); } }
        IRegisteredContentGroup IRegisteredContentGroupCollection.this[string id] { get { return Find(id); } }
        IRegisteredSidebar IRegisteredSidebarCollection.this[string id] { get { return Find(id); } }
        IRegisteredView IRegisteredViewCollection.this[string id] { get { return Find(id); } }
        IRegisteredSidebarView IRegisteredSidebarViewCollection.this[string id] { get { return Find(id); } }

        public IRegisteredCategory Register(ICafeModule module, string id, string title, string description, Icon icon, object tag)
        {
            return Add(new RegisteredItem(module, null, id, title, description, icon, tag, null));
        }

        IRegisteredContentGroup IRegisteredContentGroupCollection.Register(ICafeModule module, IRegisteredCategory category, string id, string title, string description, Icon icon, object tag)
        {
            return Add(new RegisteredItem(module, category, id, title, description, icon, tag, null));
        }

        IRegisteredSidebar IRegisteredSidebarCollection.Register(ICafeModule module, IRegisteredCategory category, string id, string title, string description, Icon icon, object tag)
        {
            return Add(new RegisteredItem(module, category, id, title, description, icon, tag, null));
        }

        public IRegisteredView Register(ICafeModule module, IRegisteredCategory category, string id, string title, string description, Icon icon, object tag, ContentAssociation association)
        {
            return Add(new RegisteredItem(module, category, id, title, description, icon, tag, association));
        }

        public bool TryGetValue(string id, out IRegisteredSidebarView view)
        {
            view = Find(id);
            return view != null;
        }

        public IRegisteredSidebarView Register(ICafeModule module, string id)
        {
            return Register(module, id, null);
        }

        public IRegisteredSidebarView Register(ICafeModule module, string id, object tag)
        {
            return Add(new RegisteredItem(module, null, id, id, string.Empty, null, tag, null));
        }
    }
}
