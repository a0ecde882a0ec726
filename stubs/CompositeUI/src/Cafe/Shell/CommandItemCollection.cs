// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the command manager's commands, by id.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public class CommandItemCollection : ICommandItemCollection
    {
        private readonly List<ICommandItem> _items = new List<ICommandItem>();

        public ICommandItem this[string id]
        {
            get { return _items.Find(c => c.Name == id); }
        }

        public bool Contains(string id)
        {
            return this[id] != null;
        }

        public ICommandItem Create(string id, string text, string description)
        {
            return Create(id, text, description, null, null);
        }

        public ICommandItem Create(string id, string text, string description, Image image)
        {
            return Create(id, text, description, image, null);
        }

        /// <summary>Makes the command (an id made twice gives the one made first).</summary>
        public ICommandItem Create(string id, string text, string description, Image image, string shortCut)
        {
            ICommandItem item = this[id];
            if (item == null)
            {
                item = new CommandItem(id, text, description, image, shortCut);
                _items.Add(item);
            }
            return item;
        }

        public IEnumerator<ICommandItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
