/*
 * Reads and writes BindingList of Guid and BindingList of string as XML in the XmlSerializer
 * layout. The layout is a root ArrayOfGuid with guid children, or a root ArrayOfString with string
 * children, all in the empty namespace. The writer class emits these documents and the reader
 * class parses them. The abstract base hands each serializer fresh reader and writer instances,
 * and the two sealed serializers route Serialize and Deserialize to the matching method. The
 * contract class lists, under type-name keys, which method and which serializer instance handle
 * each of the two list types.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace System.ComponentModel {
    
    /// <remarks/>
    internal class XmlSerializationWriter11894779639 : System.Xml.Serialization.XmlSerializationWriter {
        
        /// <remarks/>
        /// <remarks/>
        public void Write1_ArrayOfGuid(object o) {
            // A null list is written as an ArrayOfGuid element marked nil. Otherwise each Guid
            // becomes one guid child element in XmlConvert's text form.
            WriteStartDocument();
            if (o == null) {
                WriteNullTagLiteral(@"ArrayOfGuid", @"");
                return;
            }
            TopLevelElement();
            System.ComponentModel.BindingList<System.Guid> a = (System.ComponentModel.BindingList<System.Guid>) o;
            if (((System.ComponentModel.BindingList<System.Guid>) a) == null) { WriteNullTagLiteral(@"ArrayOfGuid", @""); return; }
            WriteStartElement(@"ArrayOfGuid", @"", null, false);
            // Iterates by index up to the ICollection count, writing the elements in list order.
            for (int ia = 0; ia < ((System.Collections.ICollection)a).Count; ia++) {
                {
                    WriteElementStringRaw(@"guid", @"", ((System.Xml.XmlConvert.ToString(((System.ComponentModel.BindingList<System.Guid>)a)[((int)ia)]))));
                }
            }
            WriteEndElement();
        }
        
        /// <remarks/>
        /// <remarks/>
        public void Write2_ArrayOfString(object o) {
            // Same layout as the Guid writer, but with string children under ArrayOfString.
            WriteStartDocument();
            if (o == null) {
                WriteNullTagLiteral(@"ArrayOfString", @"");
                return;
            }
            TopLevelElement();
            System.ComponentModel.BindingList<string> a = (System.ComponentModel.BindingList<string>) o;
            if (((System.ComponentModel.BindingList<string>) a) == null) { WriteNullTagLiteral(@"ArrayOfString", @""); return; }
            WriteStartElement(@"ArrayOfString", @"", null, false);
            for (int ia = 0; ia < ((System.Collections.ICollection)a).Count; ia++) {
                {
                    // A null entry is written as a string element marked nil, which the reader
                    // turns back into null. An empty string becomes an ordinary empty element.
                    WriteNullableStringLiteral(@"string", @"", ((String)((System.ComponentModel.BindingList<string>)a)[((int)ia)]));
                }
            }
            WriteEndElement();
        }
        
        /// <summary>
        /// These list types need no reference callbacks, so nothing is registered.
        /// </summary>
        protected override void InitCallbacks() {
        }
    }
    
    /// <remarks/>
    internal class XmlSerializationReader11894779639 : System.Xml.Serialization.XmlSerializationReader {
        
        /// <remarks/>
        /// <remarks/>
        public object Read1_ArrayOfGuid() {
            object o = null;
            // MoveToContent skips the XML declaration, whitespace and comments, so the checks
            // below see the root element.
            Reader.MoveToContent();
            if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                // Names are compared by reference, which works because InitIDs adds them to the
                // reader's name table and the reader returns atomised names from that same table.
                if (((object) Reader.LocalName == (object)id1_ArrayOfGuid)&&((object) Reader.NamespaceURI == (object)id2_Item)) {
                    // A root marked nil still yields a new empty list, so a null list written by
                    // Write1_ArrayOfGuid reads back as an empty list, not null.
                    if (!ReadNull()) {
                        if (o == null) o = new System.ComponentModel.BindingList<System.Guid>();
                        System.ComponentModel.BindingList<System.Guid> list = (System.ComponentModel.BindingList<System.Guid>)o;
                        // An empty root element such as <ArrayOfGuid/> is skipped and gives an
                        // empty list.
                        if ((Reader.IsEmptyElement)) {
                            Reader.Skip(); 
                        }
                        else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations0 = 0;
                            int readerCount0 = ReaderCount;
                            // Reads children until the root's end tag or the end of input.
                            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                    if (((object) Reader.LocalName == (object)id3_guid)&&((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        // XmlConvert.ToGuid throws a FormatException when the
                                        // element text is not a valid GUID.
                                        list.Add(System.Xml.XmlConvert.ToGuid(Reader.ReadElementString()));
                                    }
                                    else {
                                        // Any other element, or a non-element node such as text,
                                        // is handed to UnknownNode, which reports it and moves
                                        // past it.
                                        UnknownNode((object)null, @":guid");
                                    }
                                }
                                else {
                                    UnknownNode((object)null, @":guid");
                                }
                                Reader.MoveToContent();
                                // CheckReaderCount detects an iteration that left the reader in
                                // the same place, which guards against an endless loop.
                                CheckReaderCount(ref whileIterations0, ref readerCount0);
                            }
                            ReadEndElement();
                        }
                    }
                    else {
                        if (o == null) o = new System.ComponentModel.BindingList<System.Guid>();
                    }
                }
                else {
                    // An element with the wrong name or namespace at the root throws, whereas a
                    // non-element root node returns null.
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode((object)null, @":ArrayOfGuid");
            }
            return o;
        }
        
        /// <remarks/>
        /// <remarks/>
        public object Read2_ArrayOfString() {
            // Same structure as Read1_ArrayOfGuid, with string children and null entries allowed.
            object o = null;
            Reader.MoveToContent();
            if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                if (((object) Reader.LocalName == (object)id4_ArrayOfString)&&((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        if (o == null) o = new System.ComponentModel.BindingList<string>();
                        System.ComponentModel.BindingList<string> list = (System.ComponentModel.BindingList<string>)o;
                        if ((Reader.IsEmptyElement)) {
                            Reader.Skip(); 
                        }
                        else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations1 = 0;
                            int readerCount1 = ReaderCount;
                            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                    if (((object) Reader.LocalName == (object)id5_string)&&((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        // A nil child adds null, while <string/> goes through
                                        // ReadElementString and adds the empty string, so the two
                                        // stay distinct.
                                        if (ReadNull()) {
                                            list.Add(null);
                                        }
                                        else {
                                            list.Add(Reader.ReadElementString());
                                        }
                                    }
                                    else {
                                        UnknownNode((object)null, @":string");
                                    }
                                }
                                else {
                                    UnknownNode((object)null, @":string");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations1, ref readerCount1);
                            }
                            ReadEndElement();
                        }
                    }
                    else {
                        if (o == null) o = new System.ComponentModel.BindingList<string>();
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode((object)null, @":ArrayOfString");
            }
            return o;
        }
        
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Adds each name to the reader's name table so the reference comparisons above match;
        /// id2_Item holds the empty namespace.
        /// </summary>
        protected override void InitIDs() {
            id1_ArrayOfGuid = Reader.NameTable.Add(@"ArrayOfGuid");
            id5_string = Reader.NameTable.Add(@"string");
            id4_ArrayOfString = Reader.NameTable.Add(@"ArrayOfString");
            id3_guid = Reader.NameTable.Add(@"guid");
            id2_Item = Reader.NameTable.Add(@"");
        }
        
        private string id1_ArrayOfGuid;
        
        private string id5_string;
        
        private string id4_ArrayOfString;
        
        private string id3_guid;
        
        private string id2_Item;
    }
    
    public abstract class XmlSerializer11894779639 : System.Xml.Serialization.XmlSerializer {
        /// <summary>
        /// Each serialize or deserialize call gets its own new reader or writer, so no state is
        /// carried between calls.
        /// </summary>
        protected override System.Xml.Serialization.XmlSerializationReader CreateReader() {
            return new XmlSerializationReader11894779639();
        }
        protected override System.Xml.Serialization.XmlSerializationWriter CreateWriter() {
            return new XmlSerializationWriter11894779639();
        }
    }
    
    /// <remarks/>
    public sealed class BindingListOfGuidSerializer : XmlSerializer11894779639 {
        
        /// <summary>
        /// IsStartElement moves to content first, so a leading declaration or whitespace does not
        /// stop a match on ArrayOfGuid in the empty namespace.
        /// </summary>
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement(@"ArrayOfGuid", @"");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter11894779639)writer).Write1_ArrayOfGuid(objectToSerialize);
        }
        
        /// <summary>
        /// The cast holds because CreateReader in the base always returns this reader type.
        /// </summary>
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader11894779639)reader).Read1_ArrayOfGuid();
        }
    }
    
    /// <remarks/>
    public sealed class BindingListOfStringSerializer : XmlSerializer11894779639 {
        
        /// <summary>
        /// The same routing as the Guid serializer, for ArrayOfString and the string read and write
        /// methods.
        /// </summary>
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement(@"ArrayOfString", @"");
        }
        
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriter11894779639)writer).Write2_ArrayOfString(objectToSerialize);
        }
        
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReader11894779639)reader).Read2_ArrayOfString();
        }
    }
    
    /// <summary>
    /// Supplies fresh readers and writers, plus three lookup tables that pair each list type's key
    /// with its read method name, write method name and serializer instance.
    /// </summary>
    internal class XmlSerializerContract1894779639 : global::System.Xml.Serialization.XmlSerializerImplementation {
        public override global::System.Xml.Serialization.XmlSerializationReader Reader { get { return new XmlSerializationReader11894779639(); } }
        public override global::System.Xml.Serialization.XmlSerializationWriter Writer { get { return new XmlSerializationWriter11894779639(); } }
        
        private System.Collections.Hashtable readMethods = null;

        public override System.Collections.Hashtable ReadMethods {
            get {
                // The table is filled in a local first and only then assigned, so the field never
                // holds a partly filled table.
                if (readMethods == null) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    _tmp[@"System.ComponentModel.BindingList`1[[System.Guid, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]::"] = @"Read1_ArrayOfGuid";
                    _tmp[@"System.ComponentModel.BindingList`1[[System.String, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]::"] = @"Read2_ArrayOfString";
                    if (readMethods == null) readMethods = _tmp;
                }
                return readMethods;
            }
        }

        private System.Collections.Hashtable writeMethods = null;

        public override System.Collections.Hashtable WriteMethods {
            get {
                // The write-method table is built the same way as ReadMethods, with the same two
                // keys.
                if (writeMethods == null) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    _tmp[@"System.ComponentModel.BindingList`1[[System.Guid, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]::"] = @"Write1_ArrayOfGuid";
                    _tmp[@"System.ComponentModel.BindingList`1[[System.String, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]::"] = @"Write2_ArrayOfString";
                    if (writeMethods == null) writeMethods = _tmp;
                }
                return writeMethods;
            }
        }

        private System.Collections.Hashtable typedSerializers = null;

        public override System.Collections.Hashtable TypedSerializers {
            get {
                if (typedSerializers == null) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    // Add would throw on a repeated key, but the two keys differ in their element
                    // type.
                    _tmp.Add(@"System.ComponentModel.BindingList`1[[System.Guid, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]::", new BindingListOfGuidSerializer());
                    _tmp.Add(@"System.ComponentModel.BindingList`1[[System.String, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]::", new BindingListOfStringSerializer());
                    if (typedSerializers == null) typedSerializers = _tmp;
                }
                return typedSerializers;
            }
        }
        
        /// <summary>
        /// Answers false for every type and gives no serializer from GetSerializer, so these two
        /// calls never produce a serializer; only the tables above pair types with serializers.
        /// </summary>
        public override System.Boolean CanSerialize(System.Type type) {
            return false;
        }

        public override System.Xml.Serialization.XmlSerializer GetSerializer(System.Type type) {
            return null;
        }
        
    }
}
