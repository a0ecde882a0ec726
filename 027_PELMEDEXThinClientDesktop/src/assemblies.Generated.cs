/*
 * Reads and writes PageDescription objects as XML, with a PageDescription element holding eight
 * child text elements. The writer always emits the children in one fixed order, while the reader
 * accepts them in any order and takes each at most once. The contract class exposes both sides
 * through tables keyed by type. PageDescriptionSerializer connects them to XmlSerializer: its
 * abstract base creates a fresh reader or writer for each call, and Serialize and Deserialize cast
 * to those concrete types.
 */
using System.Xml.Serialization;
namespace PELMEDEX.ThinClient.Desktop {
    
    /// <remarks/>
    internal class XmlSerializationWriterPageDescription506780821 : global::System.Xml.Serialization.XmlSerializationWriter {
        
        /// <summary>
        /// Writes the document start first. A null object becomes a nil PageDescription element.
        /// Otherwise the element is marked top level and written as nullable, without xsi:type.
        /// </summary>
        public void Write3_PageDescription(object o) {
            WriteStartDocument();
            if (((object)(o) == null)) {
                WriteNullTagLiteral(@"PageDescription", @"");
                return;
            }
            TopLevelElement();
            Write2_PageDescription(@"PageDescription", @"", ((global::PELMEDEX.ThinClient.Desktop.PageDescription)(o)), true, false);
        }
        
        /// <summary>
        /// Writes element n in namespace ns with the eight properties as child elements. A null
        /// object writes a nil element only when isNullable is set, and otherwise writes nothing.
        /// </summary>
        private void Write2_PageDescription(string n, string ns, global::PELMEDEX.ThinClient.Desktop.PageDescription o, bool isNullable, bool needType) {
            if ((object)(o) == null) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            System.Type type;
            // When no xsi:type will be written, a subclass could not be told apart on reading. So
            // any runtime type other than exactly PageDescription throws instead.
            if (!needType) {
            type = o.GetType();
            if ((type != typeof(global::PELMEDEX.ThinClient.Desktop.PageDescription))) { throw CreateUnknownTypeException(o); }
            
            }
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(@"PageDescription", @"");
            // The children are written in this order; Read2_PageDescription matches each by name,
            // so it does not depend on the order.
            WriteElementString(@"Category", @"", ((global::System.String)o.@Category));
            WriteElementString(@"CategoryEx", @"", ((global::System.String)o.@CategoryEx));
            WriteElementString(@"PageID", @"", ((global::System.String)o.@PageID));
            WriteElementString(@"Label", @"", ((global::System.String)o.@Label));
            // Locked is written raw through XmlConvert, giving lowercase "true" or "false", which
            // the reader parses back with XmlConvert.ToBoolean.
            WriteElementStringRaw(@"Locked", @"", System.Xml.XmlConvert.ToString((global::System.Boolean)((global::System.Boolean)o.@Locked)));
            WriteElementString(@"OriginalDescrption", @"", ((global::System.String)o.@OriginalDescrption));
            WriteElementString(@"Shortcut", @"", ((global::System.String)o.@Shortcut));
            WriteElementString(@"Configuration", @"", ((global::System.String)o.@Configuration));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// No callbacks are registered; only string and bool members are written.
        /// </summary>
        protected override void InitCallbacks() {
        }
    }
    
    /// <remarks/>
    internal class XmlSerializationReaderPageDescription506780821 : global::System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// These name strings are filled by InitIDs from the reader's NameTable. The read methods
        /// compare element names to them by reference, which holds only because the reader returns
        /// the same atomized instances from that table.
        /// </summary>
        private string id8_OriginalDescrption;
        
        private string id7_Locked;
        
        private string id4_CategoryEx;
        
        private string id10_Configuration;
        
        private string id5_PageID;
        
        /// <summary>
        /// The namespace every matched element must carry; it is registered by InitIDs like the
        /// names.
        /// </summary>
        private string id2_Item;
        
        private string id6_Label;
        
        private string id3_Category;
        
        private string id9_Shortcut;
        
        private string id1_PageDescription;
        
        /// <summary>
        /// Skips to the first content node. The root must be PageDescription in namespace id2_Item,
        /// or CreateUnknownNodeException is thrown. A non-element, such as the end of input, goes
        /// to UnknownNode and the method returns null.
        /// </summary>
        public object Read3_PageDescription() {
            object o = null;
            Reader.MoveToContent();
            if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
            if (((object) Reader.LocalName == (object)id1_PageDescription) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                // Both flags true: an xsi:nil root returns null, and an xsi:type naming another
                // type throws.
                o = Read2_PageDescription(true, true);
            }
            else {
                throw CreateUnknownNodeException();
            }
            }
            else {
            UnknownNode(null, @":PageDescription");
            }
            return (object)o;
        }
        
        private global::PELMEDEX.ThinClient.Desktop.PageDescription Read2_PageDescription(bool isNullable, bool checkType) {
            // The xsi:type is read only when checkType is set. ReadNull reports and consumes a nil
            // element when isNullable is set.
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            // The type check runs before the null return, so a nil element carrying a foreign
            // xsi:type still throws.
            if (checkType && !(xsiType == null) && ((xsiType.Name != id1_PageDescription) || (xsiType.Namespace != id2_Item))) throw CreateUnknownTypeException(xsiType);
            if (isNull) return null;
            global::PELMEDEX.ThinClient.Desktop.PageDescription o;
            o = new global::PELMEDEX.ThinClient.Desktop.PageDescription();
            // paramsRead records which children were already read, indexed in the order of the if
            // chain (0 Category through 7 Configuration). A second Category element fails its test
            // and falls through to UnknownNode, so the first value wins.
            bool[] paramsRead = new bool[8];
            // Any attribute other than a namespace declaration is passed to UnknownNode; reading
            // then goes on.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            // An empty <PageDescription/> returns a new object whose eight properties keep their
            // constructor defaults.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // These counters feed CheckReaderCount, which stops the loop if an iteration fails to
            // advance the reader.
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            // The loop runs until the parent's end tag or the end of input.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object) Reader.LocalName == (object)id3_Category) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@Category = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object) Reader.LocalName == (object)id4_CategoryEx) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@CategoryEx = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object) Reader.LocalName == (object)id5_PageID) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@PageID = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if (!paramsRead[3] && ((object) Reader.LocalName == (object)id6_Label) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@Label = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if (!paramsRead[4] && ((object) Reader.LocalName == (object)id7_Locked) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // XmlConvert.ToBoolean accepts true, false, 1 or 0 and throws
                        // FormatException on anything else, which aborts the whole read.
                        o.@Locked = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if (!paramsRead[5] && ((object) Reader.LocalName == (object)id8_OriginalDescrption) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@OriginalDescrption = Reader.ReadElementString();
                        paramsRead[5] = true;
                    }
                    else if (!paramsRead[6] && ((object) Reader.LocalName == (object)id9_Shortcut) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@Shortcut = Reader.ReadElementString();
                        paramsRead[6] = true;
                    }
                    else if (!paramsRead[7] && ((object) Reader.LocalName == (object)id10_Configuration) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o.@Configuration = Reader.ReadElementString();
                        paramsRead[7] = true;
                    }
                    else {
                        // This branch handles an unexpected name or namespace, or a repeat of a
                        // child already read. The node goes to UnknownNode along with the list of
                        // expected names.
                        UnknownNode((object)o, @":Category, :CategoryEx, :PageID, :Label, :Locked, :OriginalDescrption, :Shortcut, :Configuration");
                    }
                }
                else {
                    // Non-element content between children, such as text, is handled the same way
                    // as an unknown element.
                    UnknownNode((object)o, @":Category, :CategoryEx, :PageID, :Label, :Locked, :OriginalDescrption, :Shortcut, :Configuration");
                }
                // This skips whitespace and comments so the next test sees an element or the end
                // tag.
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes the closing PageDescription tag so the caller's reader sits past this
            // element.
            ReadEndElement();
            return o;
        }
        
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Each Add returns the atomized instance kept in the name table. These must be stored
        /// before any read method runs, or the reference comparisons would never match.
        /// </summary>
        protected override void InitIDs() {
            id8_OriginalDescrption = Reader.NameTable.Add(@"OriginalDescrption");
            id7_Locked = Reader.NameTable.Add(@"Locked");
            id4_CategoryEx = Reader.NameTable.Add(@"CategoryEx");
            id10_Configuration = Reader.NameTable.Add(@"Configuration");
            id5_PageID = Reader.NameTable.Add(@"PageID");
            id2_Item = Reader.NameTable.Add(@"");
            id6_Label = Reader.NameTable.Add(@"Label");
            id3_Category = Reader.NameTable.Add(@"Category");
            id9_Shortcut = Reader.NameTable.Add(@"Shortcut");
            id1_PageDescription = Reader.NameTable.Add(@"PageDescription");
        }
    }
    
    /// <remarks/>
    internal abstract class XmlSerializer1506780821 : System.Xml.Serialization.XmlSerializer {
        /// <summary>
        /// Each call returns a new reader, so no per-document state such as paramsRead or the ID
        /// fields is shared between deserializations.
        /// </summary>
        protected override System.Xml.Serialization.XmlSerializationReader CreateReader() {
            return new XmlSerializationReaderPageDescription506780821();
        }
        protected override System.Xml.Serialization.XmlSerializationWriter CreateWriter() {
            return new XmlSerializationWriterPageDescription506780821();
        }
    }
    
    /// <remarks/>
    internal sealed class PageDescriptionSerializer : XmlSerializer1506780821 {
        
        /// <summary>
        /// True only when the next content is a PageDescription start element in the namespace the
        /// reader matches; IsStartElement first moves past whitespace and comments.
        /// </summary>
        public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
            return xmlReader.IsStartElement(@"PageDescription", @"");
        }
        
        /// <summary>
        /// The cast holds because CreateWriter returns this writer type.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriterPageDescription506780821)writer).Write3_PageDescription(objectToSerialize);
        }
        
        /// <summary>
        /// May return null for a nil or missing root; see Read3_PageDescription.
        /// </summary>
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReaderPageDescription506780821)reader).Read3_PageDescription();
        }
    }
    
    /// <remarks/>
    internal class XmlSerializerContract506780821 : global::System.Xml.Serialization.XmlSerializerImplementation {
        
        /// <summary>
        /// These three tables start null and are built on first access by their properties below.
        /// </summary>
        private System.Collections.Hashtable readMethods = null;
        
        private System.Collections.Hashtable writeMethods = null;
        
        private System.Collections.Hashtable typedSerializers = null;
        
        /// <summary>
        /// Each access creates a new instance, so callers never share reader or writer state.
        /// </summary>
        public override global::System.Xml.Serialization.XmlSerializationReader Reader { get { return new XmlSerializationReaderPageDescription506780821(); } }
        
        public override global::System.Xml.Serialization.XmlSerializationWriter Writer { get { return new XmlSerializationWriterPageDescription506780821(); } }
        
        public override System.Collections.Hashtable ReadMethods {
            get {
                // The table is filled in a local and stored only if the field is still null. Two
                // racing callers may each build one, but every caller gets a complete table.
                if (readMethods == null) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    // The key names the PageDescription type; the value is the name of the reader
                    // method that handles it.
                    _tmp[@"PELMEDEX.ThinClient.Desktop.PageDescription::"] = @"Read3_PageDescription";
                    if (readMethods == null) readMethods = _tmp;
                }
                return readMethods;
            }
        }
        
        public override System.Collections.Hashtable WriteMethods {
            get {
                if (writeMethods == null) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    // Same key as ReadMethods, mapped to the writer's entry method.
                    _tmp[@"PELMEDEX.ThinClient.Desktop.PageDescription::"] = @"Write3_PageDescription";
                    if (writeMethods == null) writeMethods = _tmp;
                }
                return writeMethods;
            }
        }
        
        public override System.Collections.Hashtable TypedSerializers {
            get {
                if (typedSerializers == null) {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    // Add is used on a fresh local table, so the key cannot already exist.
                    _tmp.Add(@"PELMEDEX.ThinClient.Desktop.PageDescription::", new PageDescriptionSerializer());
                    if (typedSerializers == null) typedSerializers = _tmp;
                }
                return typedSerializers;
            }
        }
        
        /// <summary>
        /// PageDescription is the only type this contract handles.
        /// </summary>
        public override System.Boolean CanSerialize(System.Type type) {
            if (type == typeof(global::PELMEDEX.ThinClient.Desktop.PageDescription)) return true;
            return false;
        }
        
        /// <summary>
        /// Returns a new serializer on each call rather than the instance held in TypedSerializers,
        /// and null for any other type.
        /// </summary>
        public override System.Xml.Serialization.XmlSerializer GetSerializer(System.Type type) {
            if (type == typeof(global::PELMEDEX.ThinClient.Desktop.PageDescription)) return new PageDescriptionSerializer();
            return null;
        }
    }
}
