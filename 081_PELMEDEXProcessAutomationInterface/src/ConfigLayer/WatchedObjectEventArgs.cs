/*
 * Carries one batch of changes to watched objects: read-only views over the added, removed and
 * changed lists, and a lookup of which properties changed for each object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>What changed among watched objects: the ones added, removed and changed, and which properties of each changed.</summary>
    public class WatchedObjectEventArgs<TObject, TProperty> : EventArgs
    {
        private readonly Dictionary<TObject, ReadOnlyCollection<TProperty>> _changedProperties;

        public WatchedObjectEventArgs(IList<TObject> added, IList<TObject> removed, IList<TObject> changed, Dictionary<TObject, ReadOnlyCollection<TProperty>> changedProperties)
        {
            // The read-only collections wrap the given lists rather than copy them, so later
            // changes to those lists show through.
            Added = new ReadOnlyCollection<TObject>(added);
            Removed = new ReadOnlyCollection<TObject>(removed);
            Changed = new ReadOnlyCollection<TObject>(changed);
            _changedProperties = changedProperties;
        }

        public ReadOnlyCollection<TObject> Added { get; private set; }
        public ReadOnlyCollection<TObject> Removed { get; private set; }
        public ReadOnlyCollection<TObject> Changed { get; private set; }

        public ReadOnlyCollection<TProperty> GetChangedProperties(TObject item)
        {
            ReadOnlyCollection<TProperty> properties;
            // An object with no entry, such as a removed one, gets an empty collection rather than
            // null; the lookup uses the dictionary's own key equality.
            return _changedProperties.TryGetValue(item, out properties) ? properties : new ReadOnlyCollection<TProperty>(new List<TProperty>());
        }
    }
}
