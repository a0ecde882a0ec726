// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// something a module registered with the content space: a category, a content group, a sidebar (with its views),
// a sidebar view, or a view that the shell can create (File > New).
using System;
using System.Drawing;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class RegisteredItem : IRegisteredCategory, IRegisteredContentGroup, IRegisteredSidebar, IRegisteredSidebarView, IRegisteredView
    {
        private readonly RegisteredItemCollection _views = new RegisteredItemCollection();

        public RegisteredItem(ICafeModule module, IRegisteredCategory category, string id, string title, string description, Icon icon, object tag, ContentAssociation association)
        {
            Module = module;
            Category = category;
            Id = id;
            Title = title;
            Description = description;
            Icon = icon;
            Tag = tag;
            Association = association;
            CreateViewEnabled = true;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public Icon Icon { get; private set; }
        public ICafeModule Module { get; private set; }
        public object Tag { get; private set; }
        public IRegisteredCategory Category { get; private set; }
        public ContentAssociation Association { get; private set; }
        public bool CreateViewEnabled { get; set; }
        public string CreateViewShortCut { get; set; }

        public IRegisteredSidebarViewCollection Views
        {
            get { return _views; }
        }

        public event EventHandler<CafeEventArgs<IContentGroup>> CreateView;

        /// <summary>True when a module listens for the creation of this view (the shell lists it under File > New).</summary>
        public bool CanCreateView
        {
            get { return CreateView != null; }
        }

        public void RaiseCreateView(IContentGroup contentGroup)
        {
            EventHandler<CafeEventArgs<IContentGroup>> handler = CreateView;
            if (handler != null && CreateViewEnabled)
            {
                handler(this, new CafeEventArgs<IContentGroup>(contentGroup));
            }
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
