// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the objects of a watched list that were added, changed (with the properties that changed) or removed, by name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib
{
    public class ObjectsChangedEventArgs<T> : EventArgs
    {
        public ObjectsChangedEventArgs(IList<string> added, IDictionary<string, ReadOnlyCollection<T>> changed, IList<string> removed)
        {
            Added = new ReadOnlyCollection<string>(added);
            Changed = new Dictionary<string, ReadOnlyCollection<T>>(changed);
            Removed = new ReadOnlyCollection<string>(removed);
        }

        public ReadOnlyCollection<string> Added { get; private set; }
        public IDictionary<string, ReadOnlyCollection<T>> Changed { get; private set; }
        public ReadOnlyCollection<string> Removed { get; private set; }
    }
}
