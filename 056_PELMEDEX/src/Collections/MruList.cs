/*
 * Keeps key/value pairs ordered from most to least recently written, at most MaxEntries of them.
 * Writes go through Add, which moves the key to the front. Reads through the indexer, Contains or
 * TryGetValue leave the order alone. Every lookup is a linear scan using the key type's default
 * equality.
 */
using System.Collections.Generic;

namespace PELMEDEX.Collections
{
    /// <summary>Most recently used entries, newest first, at most MaxEntries long.</summary>
    public class MruList<TKey, TValue>
    {
        private readonly List<SerializableKeyValuePair<TKey, TValue>> _items = new List<SerializableKeyValuePair<TKey, TValue>>();

        public MruList(int maxEntries) { MaxEntries = maxEntries; }

        public int MaxEntries { get; set; }

        public bool Contains(TKey key) { return IndexOf(key) >= 0; }

        /// <summary>Gets an entry, or sets it and makes it the most recent.</summary>
        public TValue this[TKey key]
        {
            get { int i = IndexOf(key); if (i < 0) throw new KeyNotFoundException(); return _items[i].Value; }
            set { Add(key, value); }
        }

        public void Add(TKey key, TValue value)
        {
            int i = IndexOf(key);
            // An existing key is dropped before the insert, so each key appears once. Entries past
            // MaxEntries then fall off the end, and a MaxEntries of zero or less leaves the list
            // uncapped. Example: with MaxEntries 2 holding B, A, adding C gives C, B.
            if (i >= 0) _items.RemoveAt(i);
            _items.Insert(0, new SerializableKeyValuePair<TKey, TValue>(key, value));
            while (MaxEntries > 0 && _items.Count > MaxEntries) _items.RemoveAt(_items.Count - 1);
        }

        public bool TryGetValue(TKey key, out TValue value) { int i = IndexOf(key); value = i < 0 ? default(TValue) : _items[i].Value; return i >= 0; }

        public bool Remove(TKey key) { int i = IndexOf(key); if (i >= 0) _items.RemoveAt(i); return i >= 0; }

        /// <summary>
        /// A new list, so adding or removing on it leaves this one unchanged.
        /// </summary>
        public List<SerializableKeyValuePair<TKey, TValue>> ToList() { return new List<SerializableKeyValuePair<TKey, TValue>>(_items); }

        private int IndexOf(TKey key) { return _items.FindIndex(p => EqualityComparer<TKey>.Default.Equals(p.Key, key)); }
    }
}
