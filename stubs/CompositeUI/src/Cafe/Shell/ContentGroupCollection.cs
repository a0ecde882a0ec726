// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the live content groups, by id.
using System.Collections.Generic;
using System.Drawing;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class ContentGroupCollection : IContentGroupCollection
    {
        private readonly List<ContentGroup> _groups = new List<ContentGroup>();

        public IContentGroup this[string id]
        {
            get { return _groups.Find(g => g.Id == id); }
        }

        public IEnumerable<ContentGroup> Items
        {
            get { return _groups.ToArray(); }
        }

        public IContentGroup AddNew(IRegisteredContentGroup registeredGroup, ContentGroupType type, string id, string title, string description, Icon icon, object tag)
        {
            ContentGroup group = new ContentGroup(registeredGroup, type, id, title, description, icon, tag);
            _groups.Add(group);
            return group;
        }
    }
}
