/*
 * Stores names with one or more string values, as NameValueCollection does, and turns them into
 * XML and back. ToXmlString and FromXmlString go through
 * SerializableNameValueCollectionSerializer, which uses WriteXml and ReadXml to write and read the
 * entry elements. CheckKey feeds the typed getters, which return the caller's default when a value
 * is missing or cannot be converted.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>
    /// Name/value collection that can be serialized to and from XML.
    /// </summary>
    [Serializable()]
    public class SerializableNameValueCollection : NameValueCollection, IXmlSerializable
    {
        public SerializableNameValueCollection()
        {
            // Default Constructor
        }

        public SerializableNameValueCollection(int capacity) : base(capacity)
        {
        }

        public SerializableNameValueCollection(SerializableNameValueCollection source) : base(source)
        {
        }

        public SerializableNameValueCollection(IHashCodeProvider hash, IComparer compare) : base(hash, compare)
        {
        }

        public SerializableNameValueCollection (int capacity, SerializableNameValueCollection source) : base(capacity, source)
        {
        }

        public SerializableNameValueCollection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public SerializableNameValueCollection(int capacity, IHashCodeProvider hash, IComparer compare) : base(capacity, hash, compare)
        {
        }

        ///<summary>
        /// Returns object to be synchronized.
        ///</summary>
        ///
        ///<returns>
        ///Object to be synchronized.
        ///</returns>
        ///<filterpriority>2</filterpriority>
	    public object SyncRoot 
        {
		    // Returns the collection itself, so callers that lock on SyncRoot lock on this
		    // instance.
		    get 
            {
			    return this;
		    }
	    }

        public string ToXmlString()
        {
            XmlSerializer serializer = new SerializableNameValueCollectionSerializer();
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            System.IO.StringWriter writer = new StringWriter(result);

            serializer.Serialize(writer, this);
            return result.ToString();
        }

        public void FromXmlString(string xml)
        {
            XmlSerializer serializer = new SerializableNameValueCollectionSerializer();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            // DTDs are prohibited and no resolver is set, so input with a DOCTYPE throws an
            // XmlException instead of being processed.
            XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

            SerializableNameValueCollection values = serializer.Deserialize(reader) as SerializableNameValueCollection;

            if (values != null)
            {
                // Existing entries are replaced only if deserialization returns this type;
                // otherwise the collection is left as it was.
                this.Clear();
                this.Add(values);
            }
        }

        #region IXmlSerializable Members

        public virtual void WriteXml(XmlWriter writer)
        {
            foreach (string currentKey in Keys)
            {
                // Each value of a key is written as its own entry, so a key holding "a" and "b"
                // is read back with both values.
                string[] currentValues = GetValues(currentKey);
                // GetValues returns null for a key added with a null value. Writing null gives an
                // empty entry element, so the key is still written, and after reading it back its
                // value is an empty string.
                if (currentValues == null)
                    currentValues = new string[] { null };

                foreach (string currentValue in currentValues)
                {
                    writer.WriteStartElement("entry");
                    writer.WriteAttributeString("name", currentKey);
                    writer.WriteString(currentValue);
                    writer.WriteEndElement();
                }
            }
        }

        public virtual System.Xml.Schema.XmlSchema GetSchema()
        {
            /// Seems to only be used in schema validation scenario's. We're not using any.
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            this.Clear();

            while (reader.Read())
            {
                // ReadString reads the entry's text and leaves the reader on the entry's end
                // element, which the next check ignores because its name is entry.
                if (string.Compare(reader.Name, "entry") == 0) // Does the element equal entry?
                {
                    // It does, now get name and value.
                    string key = reader.GetAttribute("name");
                    string value = reader.ReadString();

                    // A missing name attribute skips the entry; the Add calls keep duplicate
                    // names, which collect several values under one key.
                    if ((key != null) && (value != null))
                        this.Add(key, value);
                }

                // Any end element not named entry, normally the wrapper's closing tag, ends the
                // read.
                if ((string.Compare(reader.Name, "entry") != 0) && (reader.NodeType == XmlNodeType.EndElement))
                {
                    return;
                }
            }
        }
        #endregion

        private string CheckKey(string Key)
        {
            if (Key == null)
                throw new ArgumentNullException("The key cannot be null.");

            if (Key.Length == 0)
                throw new ArgumentException("The key cannot be blank", "Key");

            // The indexer joins several values with commas, so a key holding "1" and "2" gives
            // "1,2".
            return this[Key];
        }

        public bool GetValueAsBool(string Key, bool DefaultValue)
        {

            string value = CheckKey(Key);

            if (value != null)
                try
                {
                    // Conversion accepts "True" or "false" in any case; "1" or "yes" throws, and
                    // the catch falls through to DefaultValue.
                    return Convert.ToBoolean(value);
                }
                catch
                { }

            return DefaultValue;
        }

        public int GetValueAsInt32(string Key, int DefaultValue)
        {
            string value = CheckKey(Key);

            if (value != null)
                try
                {
                    // A value such as "1,2" from a repeated key, or one outside the Int32 range,
                    // throws, and the caller's default is returned.
                    return Convert.ToInt32(value);
                }
                catch
                { }

            return DefaultValue;
        }

        public string GetValueAsString(string Key, string DefaultValue)
        {
            string value = CheckKey(Key);

            if (value != null)
                return value;

            return DefaultValue;
        }
    }
}
