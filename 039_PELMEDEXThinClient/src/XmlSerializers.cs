/*
 * Converts between XML voicemail-report documents and VoicemailReport objects through the standard
 * XmlSerializer machinery. Read6_voicemailreport checks the root element and hands off to a chain
 * of readers: Read5 fills the report's Messages from msgs/msg elements, Read4 builds each
 * VoicemailMessage from its attributes plus its recipients and attachments lists, and Read3 and
 * Read2 build single Attachment and Recipient objects from attributes alone. Each reader compares
 * names against strings interned by InitIDs, so those fields must be filled before any Read method
 * runs. VoicemailReportSerializer and XmlSerializerContract2139516385 connect this reader, and the
 * matching writer class, to the VoicemailReport type.
 */
namespace PELMEDEX.ThinClient
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Walks an XmlReader positioned on a voicemail-report document and builds the object graph,
    /// one private Read method per type, each returning the object it filled and leaving the reader
    /// just past that element.
    /// </summary>
    internal class XmlSerializationReaderVoicemailReport2139516385 : System.Xml.Serialization.XmlSerializationReader
    {
        /// <summary>
        /// Each id field holds the name-table copy of one element, attribute or type name; the Read
        /// methods compare against these by reference, not by string content.
        /// </summary>
        private string id21_type;
        private string id22_addr;
        private string id11_readflag;
        private string id9_importance;
        private string id7_subject;
        private string id1_voicemailreport;
        private string id19_name;
        private string id5_msg;
        private string id20_Recipient;
        private string id2_Item;
        private string id3_VoicemailReport;
        private string id13_body;
        private string id12_id;
        private string id15_recipient;
        private string id17_attachment;
        private string id6_VoicemailMessage;
        private string id4_msgs;
        private string id18_Attachment;
        private string id8_daterecv;
        private string id10_sensitivity;
        private string id16_attachments;
        private string id14_recipients;
        
        /// <summary>
        /// Entry point used by Deserialize; returns null only when the content is not an element
        /// and UnknownNode passes over it.
        /// </summary>
        public object Read6_voicemailreport()
        {
            object o = null;
            // Skips whitespace, comments and processing instructions so the check below sees the
            // first real node.
            Reader.MoveToContent();
            if (Reader.NodeType == System.Xml.XmlNodeType.Element)
            {
                // The casts to object make this a reference comparison, which matches only because
                // the reader's name table returns the same string instance that InitIDs stored.
                if (((object)Reader.LocalName == (object)id1_voicemailreport) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    // Both flags are true at the root, so an xsi:nil root yields null and a
                    // foreign xsi:type is rejected.
                    o = Read5_VoicemailReport(true, true);
                }
                else
                    throw CreateUnknownNodeException();
            }
            else
                UnknownNode(null, ":voicemail-report");
            return o;
        }

        /// <summary>
        /// Builds a report whose only content is the msgs list; any other child element or
        /// non-element node goes to UnknownNode and is passed over.
        /// </summary>
        private VoicemailReport Read5_VoicemailReport(bool isNullable, bool checkType)
        {
            // The xsi:type must be absent or name VoicemailReport in the expected namespace; any
            // other type name throws before an object is created.
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            // ReadNull looks for xsi:nil; when set it consumes the element, so the early return
            // below leaves the reader correctly positioned.
            if (isNullable)
                isNull = ReadNull();
            if (checkType)
                if (xsiType == null || ((object)xsiType.Name == (object)id3_VoicemailReport) && ((object)xsiType.Namespace == (object)id2_Item))
                { }
                else
                    throw CreateUnknownTypeException(xsiType);
            if (isNull) return null;
            VoicemailReport o;
            o = new VoicemailReport();
            // The report has no attributes of its own, so every attribute except namespace
            // declarations is reported as unknown.
            while (Reader.MoveToNextAttribute())
                if (!IsXmlnsAttribute(Reader.Name))
                    UnknownNode((object)o);
            Reader.MoveToElement();
            // A self-closing report element yields an object with Messages left at its default.
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations0 = 0;
            // ReaderCount is captured so CheckReaderCount can tell whether each pass of the loop
            // moved the reader forward and stop the loop with an error if it does not.
            int readerCount0 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
            {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if (((object)Reader.LocalName == (object)id4_msgs) && ((object)Reader.NamespaceURI == (object)id2_Item))
                    {
                        // An xsi:nil msgs element leaves Messages untouched rather than setting an
                        // empty array.
                        if (!ReadNull())
                        {
                            PELMEDEX.ThinClient.VoicemailMessage[] a_1 = null;
                            // ca_1 counts messages read so far; a_1 is a growing buffer whose
                            // length can exceed that count.
                            int ca_1 = 0;
                            if (Reader.IsEmptyElement)
                            {
                                // An empty msgs element skips straight to ShrinkArray with a null
                                // buffer, which with isNullable false yields a zero-length array.
                                Reader.Skip();
                            }
                            else
                            {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations1 = 0;
                                int readerCount1 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
                                {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                                    {
                                        if (((object)Reader.LocalName == (object)id5_msg) && ((object)Reader.NamespaceURI == (object)id2_Item))
                                        {
                                            // EnsureArrayIndex grows the buffer when the index
                                            // reaches its length; the read message is stored and
                                            // the count then advances, so three msg elements leave
                                            // ca_1 at 3.
                                            a_1 = (PELMEDEX.ThinClient.VoicemailMessage[])EnsureArrayIndex(a_1, ca_1, typeof(PELMEDEX.ThinClient.VoicemailMessage)); a_1[ca_1++] = Read4_VoicemailMessage(true, true);
                                        }
                                        else
                                            UnknownNode(null, ":msg");
                                    }
                                    else
                                        UnknownNode(null, ":msg");
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations1, ref readerCount1);
                                }
                                // Consumes the closing msgs tag so the outer loop resumes at the
                                // next sibling.
                                ReadEndElement();
                            }
                            // Trims the buffer to exactly ca_1 entries, so a report with five msg
                            // elements gets a five-element Messages array; a later msgs element
                            // would replace this array.
                            o.Messages = (PELMEDEX.ThinClient.VoicemailMessage[])ShrinkArray(a_1, ca_1, typeof(PELMEDEX.ThinClient.VoicemailMessage), false);
                        }
                    }
                    else
                        UnknownNode((object)o, ":msgs");
                }
                else
                    UnknownNode((object)o, ":msgs");
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one message from up to seven attributes and two child lists, recipients and
        /// attachments.
        /// </summary>
        private VoicemailMessage Read4_VoicemailMessage(bool isNullable, bool checkType)
        {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable)
                isNull = ReadNull();
            if (checkType)
                if (xsiType == null || ((object)xsiType.Name == (object)id6_VoicemailMessage) && ((object)xsiType.Namespace == (object)id2_Item))
                { }
                else
                    throw CreateUnknownTypeException(xsiType);
            if (isNull) return null;
            VoicemailMessage o;
            o = new VoicemailMessage();
            // paramsRead marks which attributes have been taken; a second attribute with the same
            // name fails its slot check and falls through to UnknownNode.
            bool[] paramsRead = new bool[9];
            while (Reader.MoveToNextAttribute())
            {
                if (!paramsRead[0] && ((object)Reader.LocalName == (object)id7_subject) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.Subject = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id8_daterecv) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    // date-recv is kept as the raw attribute text; no date parsing happens here.
                    o.DateReceived = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id9_importance) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    // XmlConvert.ToInt32 parses the text as an XML integer, so importance="4"
                    // becomes 4 and non-numeric text throws a FormatException that aborts the
                    // whole read.
                    o.Importance = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[2] = true;
                }
                else if (!paramsRead[3] && ((object)Reader.LocalName == (object)id10_sensitivity) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.Sensitivity = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[3] = true;
                }
                else if (!paramsRead[4] && ((object)Reader.LocalName == (object)id11_readflag) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.ReadFlag = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[4] = true;
                }
                else if (!paramsRead[5] && ((object)Reader.LocalName == (object)id12_id) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.Id = Reader.Value;
                    paramsRead[5] = true;
                }
                else if (!paramsRead[6] && ((object)Reader.LocalName == (object)id13_body) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    // body is read from an attribute, not from element content, so any text inside
                    // the msg element goes to UnknownNode.
                    o.Body = Reader.Value;
                    paramsRead[6] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name))
                    UnknownNode((object)o, ":subject, :date-recv, :importance, :sensitivity, :read-flag, :id, :body");
            }
            Reader.MoveToElement();
            // A self-closing msg element returns with only its attributes set.
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations2 = 0;
            int readerCount2 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
            {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    // Recipients and attachments are handled the same way: nil leaves the property
                    // unset, empty yields a zero-length array, otherwise each matching child is
                    // appended.
                    if (((object)Reader.LocalName == (object)id14_recipients) && ((object)Reader.NamespaceURI == (object)id2_Item))
                    {
                        if (!ReadNull())
                        {
                            PELMEDEX.ThinClient.Recipient[] a_1 = null;
                            int ca_1 = 0;
                            if (Reader.IsEmptyElement)
                            {
                                Reader.Skip();
                            }
                            else
                            {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations3 = 0;
                                int readerCount3 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
                                {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                                    {
                                        if (((object)Reader.LocalName == (object)id15_recipient) && ((object)Reader.NamespaceURI == (object)id2_Item))
                                        {
                                            // Each recipient element is read with nil and type
                                            // checks on, so a nil recipient leaves a null slot in
                                            // the array.
                                            a_1 = (PELMEDEX.ThinClient.Recipient[])EnsureArrayIndex(a_1, ca_1, typeof(PELMEDEX.ThinClient.Recipient)); a_1[ca_1++] = Read2_Recipient(true, true);
                                        }
                                        else
                                            UnknownNode(null, ":recipient");
                                    }
                                    else
                                        UnknownNode(null, ":recipient");
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations3, ref readerCount3);
                                }
                                ReadEndElement();
                            }
                            // If the recipients element appears twice, the second array replaces
                            // the first.
                            o.Recipients = (PELMEDEX.ThinClient.Recipient[])ShrinkArray(a_1, ca_1, typeof(PELMEDEX.ThinClient.Recipient), false);
                        }
                    }
                    else if (((object)Reader.LocalName == (object)id16_attachments) && ((object)Reader.NamespaceURI == (object)id2_Item))
                    {
                        if (!ReadNull())
                        {
                            PELMEDEX.ThinClient.Attachment[] a_2 = null;
                            int ca_2 = 0;
                            if (Reader.IsEmptyElement)
                            {
                                Reader.Skip();
                            }
                            else
                            {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations4 = 0;
                                int readerCount4 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
                                {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                                    {
                                        if (((object)Reader.LocalName == (object)id17_attachment) && ((object)Reader.NamespaceURI == (object)id2_Item))
                                        {
                                            // Attachments use their own buffer and counter so they
                                            // never mix with the recipient list.
                                            a_2 = (PELMEDEX.ThinClient.Attachment[])EnsureArrayIndex(a_2, ca_2, typeof(PELMEDEX.ThinClient.Attachment)); a_2[ca_2++] = Read3_Attachment(true, true);
                                        }
                                        else
                                            UnknownNode(null, ":attachment");
                                    }
                                    else
                                        UnknownNode(null, ":attachment");
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations4, ref readerCount4);
                                }
                                ReadEndElement();
                            }
                            o.Attachments = (PELMEDEX.ThinClient.Attachment[])ShrinkArray(a_2, ca_2, typeof(PELMEDEX.ThinClient.Attachment), false);
                        }
                    }
                    else
                        UnknownNode((object)o, ":recipients, :attachments");
                }
                else
                    UnknownNode((object)o, ":recipients, :attachments");
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations2, ref readerCount2);
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds an attachment from its name and id attributes; it accepts no child content.
        /// </summary>
        private Attachment Read3_Attachment(bool isNullable, bool checkType)
        {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable)
                isNull = ReadNull();
            if (checkType)
                if (xsiType == null || ((object)xsiType.Name == (object)id18_Attachment) && ((object)xsiType.Namespace == (object)id2_Item))
                { }
                else
                    throw CreateUnknownTypeException(xsiType);
            if (isNull) return null;
            Attachment o;
            o = new Attachment();
            // Two slots, one for name and one for id, so each is taken at most once.
            bool[] paramsRead = new bool[2];
            while (Reader.MoveToNextAttribute())
            {
                if (!paramsRead[0] && ((object)Reader.LocalName == (object)id19_name) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.Name = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id12_id) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.Id = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name))
                    UnknownNode((object)o, ":name, :id");
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations5 = 0;
            int readerCount5 = ReaderCount;
            // Any element or text inside an attachment is reported and skipped; the loop still
            // consumes it so the closing tag is reached.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
            {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    UnknownNode((object)o, "");
                }
                else
                    UnknownNode((object)o, "");
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations5, ref readerCount5);
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds a recipient from its type, name and addr attributes; like Read3_Attachment it
        /// accepts no child content.
        /// </summary>
        private Recipient Read2_Recipient(bool isNullable, bool checkType)
        {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable)
                isNull = ReadNull();
            if (checkType)
                if (xsiType == null || ((object)xsiType.Name == (object)id20_Recipient) && ((object)xsiType.Namespace == (object)id2_Item))
                { }
                else
                    throw CreateUnknownTypeException(xsiType);
            if (isNull) return null;
            Recipient o;
            o = new Recipient();
            bool[] paramsRead = new bool[3];
            while (Reader.MoveToNextAttribute())
            {
                if (!paramsRead[0] && ((object)Reader.LocalName == (object)id21_type) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    // type is kept as the raw attribute string, not mapped to any enumeration.
                    o.Type = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)Reader.LocalName == (object)id19_name) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    o.Name = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && ((object)Reader.LocalName == (object)id22_addr) && ((object)Reader.NamespaceURI == (object)id2_Item))
                {
                    // The addr attribute fills the Address property.
                    o.Address = Reader.Value;
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name))
                    UnknownNode((object)o, ":type, :name, :addr");
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement)
            {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations6 = 0;
            int readerCount6 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None)
            {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    UnknownNode((object)o, "");
                }
                else
                    UnknownNode((object)o, "");
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations6, ref readerCount6);
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// This reader registers no callbacks, so the override does nothing.
        /// </summary>
        protected override void InitCallbacks()
        {
        }
        
        /// <summary>
        /// Adds every element, attribute and type name to the reader's name table and keeps the
        /// returned instances; the reference comparisons in the Read methods depend on these exact
        /// instances.
        /// </summary>
        protected override void InitIDs()
        {
            id21_type = Reader.NameTable.Add(@"type");
            id22_addr = Reader.NameTable.Add(@"addr");
            id11_readflag = Reader.NameTable.Add(@"read-flag");
            id9_importance = Reader.NameTable.Add(@"importance");
            id7_subject = Reader.NameTable.Add(@"subject");
            id1_voicemailreport = Reader.NameTable.Add(@"voicemail-report");
            id19_name = Reader.NameTable.Add(@"name");
            id5_msg = Reader.NameTable.Add(@"msg");
            id20_Recipient = Reader.NameTable.Add(@"Recipient");
            id2_Item = Reader.NameTable.Add(@"");
            id3_VoicemailReport = Reader.NameTable.Add(@"VoicemailReport");
            id13_body = Reader.NameTable.Add(@"body");
            id12_id = Reader.NameTable.Add(@"id");
            id15_recipient = Reader.NameTable.Add(@"recipient");
            id17_attachment = Reader.NameTable.Add(@"attachment");
            id6_VoicemailMessage = Reader.NameTable.Add(@"VoicemailMessage");
            id4_msgs = Reader.NameTable.Add(@"msgs");
            id18_Attachment = Reader.NameTable.Add(@"Attachment");
            id8_daterecv = Reader.NameTable.Add(@"date-recv");
            id10_sensitivity = Reader.NameTable.Add(@"sensitivity");
            id16_attachments = Reader.NameTable.Add(@"attachments");
            id14_recipients = Reader.NameTable.Add(@"recipients");
        }
    }
    
    /// <summary>
    /// Shared base that pairs the voicemail reader with the matching writer class; each
    /// CreateReader or CreateWriter call returns a new instance.
    /// </summary>
    public abstract class XmlSerializer12139516385 : System.Xml.Serialization.XmlSerializer
    {

        protected override System.Xml.Serialization.XmlSerializationReader CreateReader()
        {
            return new XmlSerializationReaderVoicemailReport2139516385();
        }

        protected override System.Xml.Serialization.XmlSerializationWriter CreateWriter()
        {
            return new XmlSerializationWriterVoicemailReport2139516385();
        }
    }
    
    /// <summary>
    /// The serializer instance callers use for VoicemailReport; it only forwards to the typed
    /// reader and writer entry points.
    /// </summary>
    public sealed class VoicemailReportSerializer : XmlSerializer12139516385
    {
        
        public override bool CanDeserialize(System.Xml.XmlReader xmlReader)
        {
            // Reports true only when the reader sits on a voicemail-report start element in the
            // expected namespace, matching the root check in Read6_voicemailreport.
            return xmlReader.IsStartElement(@"voicemail-report", @"");
        }

        /// <summary>
        /// The cast assumes the writer came from CreateWriter above; any other writer type throws
        /// InvalidCastException.
        /// </summary>
        protected override void Serialize(object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer)
        {
            ((XmlSerializationWriterVoicemailReport2139516385)writer).Write6_voicemailreport(objectToSerialize);
        }

        /// <summary>
        /// The cast likewise assumes the reader came from CreateReader.
        /// </summary>
        protected override object Deserialize(System.Xml.Serialization.XmlSerializationReader reader)
        {
            return ((XmlSerializationReaderVoicemailReport2139516385)reader).Read6_voicemailreport();
        }
    }
    
    /// <summary>
    /// Describes the available serializers to the XmlSerializer infrastructure; it covers exactly
    /// one type, VoicemailReport.
    /// </summary>
    internal class XmlSerializerContract2139516385 : System.Xml.Serialization.XmlSerializerImplementation
    {
        
        /// <summary>
        /// These three tables start null and are built on first access by their properties.
        /// </summary>
        private System.Collections.Hashtable readMethods = null;
        
        private System.Collections.Hashtable writeMethods = null;

        private System.Collections.Hashtable typedSerializers = null;

        /// <summary>
        /// Returns a new reader on every access, so no parse state is shared between calls.
        /// </summary>
        public override System.Xml.Serialization.XmlSerializationReader Reader
        {
            get
            {
                return new XmlSerializationReaderVoicemailReport2139516385();
            }
        }

        public override System.Xml.Serialization.XmlSerializationWriter Writer
        {
            get
            {
                return new XmlSerializationWriterVoicemailReport2139516385();
            }
        }

        /// <summary>
        /// Maps the mapping key for VoicemailReport to the name of the reader entry method.
        /// </summary>
        public override System.Collections.Hashtable ReadMethods
        {
            get
            {
                if ((this.readMethods == null))
                {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    _tmp[@"PELMEDEX.ThinClient.VoicemailReport::voicemail-report:True:"] = @"Read6_voicemailreport";
                    // The table is built first and stored only if the field is still null, so the
                    // stored table is never replaced once set.
                    if ((readMethods == null))
                    {
                        readMethods = _tmp;
                    }
                }
                return this.readMethods;
            }
        }

        public override System.Collections.Hashtable WriteMethods
        {
            get
            {
                if ((this.writeMethods == null))
                {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    // Same key as ReadMethods, paired with the writer's entry method name.
                    _tmp[@"PELMEDEX.ThinClient.VoicemailReport::voicemail-report:True:"] = @"Write6_voicemailreport";
                    if ((writeMethods == null))
                    {
                        writeMethods = _tmp;
                    }
                }
                return this.writeMethods;
            }
        }
        
        public override System.Collections.Hashtable TypedSerializers
        {
            get
            {
                if ((this.typedSerializers == null))
                {
                    System.Collections.Hashtable _tmp = new System.Collections.Hashtable();
                    // The stored serializer is one shared instance, unlike GetSerializer, which
                    // creates a new one per call.
                    _tmp.Add(@"PELMEDEX.ThinClient.VoicemailReport::voicemail-report:True:", new VoicemailReportSerializer());
                    if ((typedSerializers == null))
                    {
                        typedSerializers = _tmp;
                    }
                }
                return this.typedSerializers;
            }
        }

        /// <summary>
        /// True only for VoicemailReport itself; derived types return false.
        /// </summary>
        public override bool CanSerialize(System.Type type)
        {
            if ((type == typeof(VoicemailReport)))
            {
                return true;
            }
            return false;
        }

        public override System.Xml.Serialization.XmlSerializer GetSerializer(System.Type type)
        {
            if ((type == typeof(VoicemailReport)))
            {
                // A new VoicemailReportSerializer is created on each call.
                return new VoicemailReportSerializer();
            }
            // Any other type yields null rather than an exception.
            return null;
        }
    }
}
