using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PELMEDEX.Collections
{
    /// <summary>Keeps a most-recently-used list under an id and saves/loads it as XML.</summary>
    public class MruManager<TKey, TValue>
    {
        public MruManager(string id, int maxEntries)
        {
            Id = id;
            MostRecentlyUsedList = new MruList<TKey, TValue>(maxEntries);
        }

        public string Id { get; private set; }
        public MruList<TKey, TValue> MostRecentlyUsedList { get; private set; }

        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(List<SerializableKeyValuePair<TKey, TValue>>));

        /// <summary>Writes the list (newest first) to the stream and closes it.</summary>
        public void Save(Stream stream)
        {
            using (stream) _serializer.Serialize(stream, MostRecentlyUsedList.ToList());
        }

        /// <summary>Reads the list from the stream (an empty stream leaves it empty) and closes it.</summary>
        public void Load(Stream stream)
        {
            using (stream)
            {
                if (stream.Length == 0) return;
                var items = (List<SerializableKeyValuePair<TKey, TValue>>)_serializer.Deserialize(stream);
                for (int i = items.Count - 1; i >= 0; i--) MostRecentlyUsedList.Add(items[i].Key, items[i].Value);
            }
        }
    }
}
