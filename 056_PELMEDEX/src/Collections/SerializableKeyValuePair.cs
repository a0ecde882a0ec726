using System;

namespace PELMEDEX.Collections
{
    /// <summary>A key/value pair that XmlSerializer can write and read.</summary>
    [Serializable]
    public class SerializableKeyValuePair<TKey, TValue>
    {
        public SerializableKeyValuePair() { }
        public SerializableKeyValuePair(TKey key, TValue value) { Key = key; Value = value; }
        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
