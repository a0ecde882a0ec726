// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the content space: what modules registered, the live content groups and which one is active.
using System;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class ContentSpaceService : IContentSpaceService
    {
        private readonly RegisteredItemCollection _categories = new RegisteredItemCollection();
        private readonly RegisteredItemCollection _contentGroups = new RegisteredItemCollection();
        private readonly RegisteredItemCollection _sidebars = new RegisteredItemCollection();
        private readonly RegisteredItemCollection _views = new RegisteredItemCollection();
        private readonly ContentGroupCollection _groups = new ContentGroupCollection();

        public IRegisteredCategoryCollection RegisteredCategories { get { return _categories; } }
        public IRegisteredContentGroupCollection RegisteredContentGroups { get { return _contentGroups; } }
        public IRegisteredSidebarCollection RegisteredSidebars { get { return _sidebars; } }
        public IRegisteredViewCollection RegisteredViews { get { return _views; } }
        public IContentGroupCollection ContentGroups { get { return _groups; } }
        public IContentGroup ActiveContentGroup { get; private set; }

        /// <summary>The views a module can create (File > New), in order of registration.</summary>
        public RegisteredItemCollection CreatableViews
        {
            get { return _views; }
        }

        public ContentGroupCollection Groups
        {
            get { return _groups; }
        }

        public event EventHandler<CafeEventArgs<IContentGroup>> ContentGroupActivated;

        /// <summary>Makes the group the active one (the main window shows its views and sidebars).</summary>
        public void Activate(IContentGroup group)
        {
            if (ActiveContentGroup == group)
            {
                return;
            }
            ActiveContentGroup = group;
            EventHandler<CafeEventArgs<IContentGroup>> handler = ContentGroupActivated;
            if (handler != null)
            {
                handler(this, new CafeEventArgs<IContentGroup>(group));
            }
        }
    }
}
