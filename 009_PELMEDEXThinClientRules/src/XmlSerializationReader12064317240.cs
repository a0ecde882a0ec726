/*
 * Turns an XML stream into Catalog and PersonalRules object graphs, using the reader, array
 * helpers and unknown-node reporting of the XmlSerializationReader base class. Read18_Catalog and
 * Read19_PersonalRules are the public entry points; each checks the root element and hands off to
 * a private ReadN method, which calls the ReadN method of each nested type in turn, so control
 * follows the shape of the XML tree. All methods share the base class's Reader and the name
 * strings that InitIDs interns into the reader's NameTable; those must be interned before any
 * read, because every name test compares object references, not text. Each ReadN method follows
 * one pattern: xsi:type and xsi:nil handling, then attributes, then a loop over child elements
 * that gathers repeated items into arrays.
 */
namespace PELMEDEX.ThinClient.Rules {
    using System;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Collections.Specialized;
    
    
    /// <summary>
    /// Holds one interned name string per element or attribute name the readers below recognise;
    /// the methods differ only in which names they match and which properties they fill, so a
    /// change to one element's layout is normally a change to one ReadN method plus, for a new
    /// name, a field and an InitIDs line.
    /// </summary>
    internal class XmlSerializationReader12064317240 : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Each idN_ field holds the NameTable copy of one local name, set once by InitIDs; because
        /// the names Reader reports come from the same table, a match can be tested by reference,
        /// and a field that InitIDs never set would match no node at all.
        /// </summary>
        private System.String id4_Rules;
        
        private System.String id5_Rule;
        
        private System.String id35_category;
        
        private System.String id15_Parameters;
        
        private System.String id23_type;
        
        private System.String id33_RuleTemplates;
        
        private System.String id39_element;
        
        private System.String id3_PersonalRules;
        
        private System.String id48_EditorOptions;
        
        private System.String id49_EditorOption;
        
        private System.String id7_event;
        
        private System.String id8_active;
        
        private System.String id30_ConditionDef;
        
        private System.String id1_Catalog;
        
        private System.String id21_ExtendedProperties;
        
        private System.String id14_terminating;
        
        private System.String id31_ActionDefs;
        
        private System.String id41_ParameterDefs;
        
        private System.String id10_Condition;
        
        /// <summary>
        /// Namespace atom tested next to every local name below, for elements, for attributes and
        /// for xsi:type names; a node whose NamespaceURI is a different string falls through to
        /// UnknownNode, or at the root to CreateUnknownNodeException.
        /// </summary>
        private System.String id2_Item;
        
        private System.String id24_negative;
        
        private System.String id32_ActionDef;
        
        private System.String id18_ParameterValues;
        
        private System.String id22_ExtendedProperty;
        
        private System.String id20_value;
        
        private System.String id42_ParameterDef;
        
        private System.String id36_ConditionParameterTemplates;
        
        private System.String id26_string;
        
        private System.String id38_ActionParameterTemplates;
        
        private System.String id29_ConditionDefs;
        
        private System.String id25_ConditionDefTypeOrder;

        private System.String id47_assembly;

        private System.String id46_class;

        private System.String id34_RuleTemplate;

        private System.String id40_index;

        private System.String id28_Event;

        private System.String id43_LimitToEvents;

        private System.String id13_name;

        private System.String id11_Actions;

        private System.String id45_Editor;

        private System.String id19_ParameterValue;

        private System.String id27_Events;

        private System.String id16_Parameter;

        private System.String id44_allowMultipleValues;

        private System.String id12_Action;

        private System.String id37_ParameterTemplate;

        private System.String id6_label;

        private System.String id9_Conditions;

        private System.String id17_datatype;

        /// <summary>
        /// Entry point for a Catalog document: it skips to the first content node and requires a
        /// Catalog element in the id2_Item namespace. A differently named element throws the
        /// exception from CreateUnknownNodeException; a non-element, such as end of input, goes to
        /// UnknownNode and the method returns null. The root is read with nullability and xsi:type
        /// checks both on, so a root with xsi:nil="true" also yields null.
        /// </summary>
        public object Read18_Catalog() {
            object o = null;
            // MoveToContent steps over the XML declaration, whitespace, comments and processing
            // instructions, so the NodeType test below looks at the root element itself.
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // Both halves are reference comparisons against interned atoms; they only succeed
                // because InitIDs put these names into the same NameTable the reader atomizes its
                // names with.
                if (((object)(Reader.LocalName) == (object)id1_Catalog) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                    // Passing true for checkType lets a root-level xsi:type be verified; passing
                    // true for isNullable lets xsi:nil on the root produce a null result instead
                    // of an empty Catalog.
                    o = Read12_Catalog(true, true);
                }
                else
                    throw CreateUnknownNodeException();
            }
            else
                UnknownNode(null, @":Catalog");
            // The result is typed object, so callers must cast it to Catalog; it stays null on the
            // nil path and when the first content node is not an element.
            return (object)o;
        }

        /// <summary>
        /// Entry point for a PersonalRules document, with the same root handling as Read18_Catalog:
        /// a PersonalRules element in the id2_Item namespace is read by Read17_PersonalRules, any
        /// other element name throws, and a non-element leaves the result null.
        /// </summary>
        public object Read19_PersonalRules() {
            object o = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object)(Reader.LocalName) == (object)id3_PersonalRules) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                    // Read17_PersonalRules consumes the whole root element, including every nested
                    // Rule, before control returns here.
                    o = Read17_PersonalRules(true, true);
                }
                else
                    throw CreateUnknownNodeException();
            }
            else
                UnknownNode(null, @":PersonalRules");
            // As with the Catalog entry point, callers receive object and must cast it to
            // PersonalRules.
            return (object)o;
        }

        /// <summary>
        /// Builds a PersonalRules from the current element. It takes no attributes of its own, so
        /// each non-namespace attribute is reported as unknown; its one recognised child is a Rules
        /// wrapper whose Rule children become the Rules array, each built by Read16_Rule.
        /// </summary>
        PersonalRules Read17_PersonalRules(bool isNullable, bool checkType) {
            // GetXsiType reads an xsi:type attribute if one is present; a null result means no
            // type was declared and no type check is made.
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            // ReadNull returns true only for xsi:nil="true" and in that case consumes the element,
            // so a null return below leaves the reader already past it.
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                // A declared xsi:type must name exactly PersonalRules in the expected namespace;
                // this reader has no branch for any other type, so every other name throws.
                if ((((object)(xsiType.Name) != (object)id3_PersonalRules) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            // The type check runs before the nil return, so a nil element with a wrong xsi:type
            // still throws instead of quietly giving null.
            if (isNull) return null;
            PersonalRules o;

            o = new PersonalRules();
            // Attributes are walked before the content; xmlns declarations are tolerated and any
            // other attribute is handed to UnknownNode with o as the owning object.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            // MoveToElement returns from the last attribute to the element node; without it
            // IsEmptyElement and ReadStartElement would act on an attribute instead of the
            // element.
            Reader.MoveToElement();
            // A self-closing PersonalRules element is skipped whole and the object is returned
            // with Rules never assigned, so it holds whatever the constructor left there.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            // ReadStartElement consumes the start tag; MoveToContent then stops on the first child
            // element, text node or end tag, skipping whitespace and comments.
            Reader.ReadStartElement();
            Reader.MoveToContent();
            
            // whileIterations0 and readerCount0 feed CheckReaderCount, the base class's guard that
            // can stop this loop if its iterations stop moving the reader forward.
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            // The loop runs until this element's end tag or end of input; each branch must consume
            // the node it handles, by reading it or through UnknownNode, or the loop would make no
            // progress.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (((object)(Reader.LocalName) == (object)id4_Rules) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // An xsi:nil Rules wrapper is consumed by ReadNull and leaves o.Rules
                        // unassigned, unlike an empty wrapper, which assigns a zero-length array.
                        if (!ReadNull()) {
                            // a_1 is a growable buffer and ca_1 the count of filled slots; the
                            // buffer stays null until the first Rule element arrives.
                            PELMEDEX.ThinClient.Rules.Rule[] a_1 = null;
                            int ca_1 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations1 = 0;
                                int readerCount1 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id5_Rule) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            // EnsureArrayIndex hands back the same array while
                                            // ca_1 is within its length and a larger copy once it
                                            // is full, so its result must be stored back. Example:
                                            // three Rule children make three calls and leave ca_1
                                            // at 3.
                                            a_1 = (PELMEDEX.ThinClient.Rules.Rule[])EnsureArrayIndex(a_1, ca_1, typeof(PELMEDEX.ThinClient.Rules.Rule));
                                            // Each Rule is read with nullability on, so a Rule
                                            // element with xsi:nil="true" stores a null entry in
                                            // the array rather than being dropped.
                                            a_1[ca_1++] = Read16_Rule(true, true);
                                        }
                                        else {
                                            // A sibling element other than Rule inside the wrapper
                                            // is reported and skipped; passing null as the object
                                            // means it is not tied to the PersonalRules being
                                            // built.
                                            UnknownNode(null, @":Rule");
                                        }
                                    }
                                    else {
                                        // Text and other non-element nodes between Rule elements
                                        // take the same path and are skipped.
                                        UnknownNode(null, @":Rule");
                                    }
                                    Reader.MoveToContent();
                                    // Runs after every child, whichever branch handled it, so the
                                    // progress guard sees each iteration of the inner loop.
                                    CheckReaderCount(ref whileIterations1, ref readerCount1);
                                }
                                // Consumes the closing Rules tag, leaving the outer loop on the
                                // wrapper's next sibling.
                                ReadEndElement();
                            }
                            // ShrinkArray trims the buffer to ca_1 entries; with isNullable false,
                            // a wrapper holding no Rule elements still yields an empty array, not
                            // null. A second Rules wrapper replaces the first array rather than
                            // adding to it.
                            o.Rules = (PELMEDEX.ThinClient.Rules.Rule[])ShrinkArray(a_1, ca_1, typeof(PELMEDEX.ThinClient.Rules.Rule), false);
                        }
                    } else {
                        // Child elements of PersonalRules other than Rules are reported against o
                        // with Rules given as the expected name.
                        UnknownNode((object)o, @":Rules");
                    }
                }
                else {
                    // Text directly inside PersonalRules is reported the same way, which also
                    // skips it.
                    UnknownNode((object)o, @":Rules");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes the closing PersonalRules tag so the caller resumes after this element.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one Rule from the label, event and active attributes and from optional Conditions
        /// and Actions wrappers. Condition children are delegated to Read14_Condition and Action
        /// children to Read15_Action; the two wrappers may appear in either order, and either may
        /// be absent.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Rule Read16_Rule(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id5_Rule) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Rule o;
            // paramsRead records which attributes have been taken so each one is mapped at most
            // once; slots 0 to 2 stand for label, event and active.
            bool[] paramsRead = new bool[5];
            o = new PELMEDEX.ThinClient.Rules.Rule();
            while (Reader.MoveToNextAttribute()) {
                // A matching attribute in a different namespace fails the NamespaceURI test and
                // falls through to the unknown-attribute branch.
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id6_label && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // The label text is copied as it stands, with no trimming or validation.
                        o.Label = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id7_event && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // The XML attribute is named event but fills EventName on the Rule object.
                        o.EventName = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && (object)(Reader.LocalName) == (object)id8_active && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // XmlConvert.ToBoolean accepts true, false, 1 and 0, allowing surrounding
                        // whitespace, and throws FormatException for any other text, such as yes,
                        // which ends the whole read.
                        o.Active = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                    }
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Any other attribute is reported as unknown, with the three expected names
                    // listed for the caller's unknown-attribute handling.
                    UnknownNode((object)o, @":label, :event, :active");
                }
            }
            Reader.MoveToElement();
            // An empty Rule element returns right after its attributes, leaving Conditions and
            // Actions unassigned.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            
            int whileIterations2 = 0;
            int readerCount2 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Conditions wrapper: its Condition children are gathered with the same
                    // grow-then-trim pattern as the Rules array, into ar_2 with count cr_2.
                    if (((object)(Reader.LocalName) == (object)id9_Conditions) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.Condition[] ar_2 = null;
                            int cr_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations3 = 0;
                                int readerCount3 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id10_Condition) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_2 = (PELMEDEX.ThinClient.Rules.Condition[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.Condition));
                                            // Read14_Condition consumes the whole Condition
                                            // element including its Parameters, so the reader is
                                            // already past it when cr_2 advances.
                                            ar_2[cr_2++] = Read14_Condition(true, true);
                                        }
                                        else {
                                            // Elements inside Conditions other than Condition are
                                            // reported and skipped without being tied to the Rule.
                                            UnknownNode(null, @":Condition");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":Condition");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations3, ref readerCount3);
                                }
                                ReadEndElement();
                            }
                            // An empty Conditions wrapper gives a zero-length array; a nil one
                            // leaves the property untouched, and a later Conditions wrapper
                            // overwrites this one.
                            o.Conditions = (PELMEDEX.ThinClient.Rules.Condition[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.Condition), false);
                        }
                    } else if (((object)(Reader.LocalName) == (object)id11_Actions) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // Actions wrapper: handled like Conditions, using ar_3 and cr_3, with each
                        // Action child read by Read15_Action.
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.Action[] ar_3 = null;
                            int cr_3 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations4 = 0;
                                int readerCount4 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id12_Action) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_3 = (PELMEDEX.ThinClient.Rules.Action[])EnsureArrayIndex(ar_3, cr_3, typeof(PELMEDEX.ThinClient.Rules.Action));
                                            // Actions read this way keep document order, so the
                                            // array index of each Action matches its position
                                            // among the Action siblings.
                                            ar_3[cr_3++] = Read15_Action(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":Action");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":Action");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations4, ref readerCount4);
                                }
                                ReadEndElement();
                            }
                            // A repeated Actions wrapper overwrites o.Actions with the later list
                            // rather than joining them.
                            o.Actions = (PELMEDEX.ThinClient.Rules.Action[])ShrinkArray(ar_3, cr_3, typeof(PELMEDEX.ThinClient.Rules.Action), false);
                        }
                    }
                    else {
                        // Child elements of Rule other than Conditions and Actions are reported
                        // against the Rule with both expected names listed.
                        UnknownNode((object)o, @":Conditions, :Actions");
                    }
                }
                else {
                    UnknownNode((object)o, @":Conditions, :Actions");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations2, ref readerCount2);
            }
            // Consumes the closing Rule tag before the Rule is handed back to the Rules loop in
            // Read17_PersonalRules.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one Action from the name and terminating attributes and an optional Parameters
        /// wrapper of Parameter children, each read by Read13_Parameter; Read14_Condition uses that
        /// same Parameter reader for its own Parameters.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Action Read15_Action(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id12_Action) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Action o;
            // Slots 0 and 1 stand for the name and terminating attributes.
            bool[] paramsRead = new bool[3];
            o = new PELMEDEX.ThinClient.Rules.Action();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Name is stored as raw text; nothing here checks it against the ActionDef
                        // entries of a Catalog.
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id14_terminating && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Same XmlConvert.ToBoolean rule as Rule.Active: 1 gives true, 0 gives
                        // false, and other text throws.
                        o.Terminating = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                    }
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Attributes other than name, terminating and xmlns declarations are reported
                    // against the Action.
                    UnknownNode((object)o, @":name, :terminating");
                }
            }
            Reader.MoveToElement();
            // An empty Action element keeps Parameters unassigned.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            
            int whileIterations5 = 0;
            int readerCount5 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Parameters wrapper: each Parameter child is appended to a_2 and counted in
                    // ca_2, then trimmed into o.Parameters.
                    if (((object)(Reader.LocalName) == (object)id15_Parameters) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.Parameter[] a_2 = null;
                            int ca_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations6 = 0;
                                int readerCount6 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id16_Parameter) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            a_2 = (PELMEDEX.ThinClient.Rules.Parameter[])EnsureArrayIndex(a_2, ca_2, typeof(PELMEDEX.ThinClient.Rules.Parameter));
                                            // Nullability is on, so a nil Parameter element
                                            // becomes a null entry in the array.
                                            a_2[ca_2++] = Read13_Parameter(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":Parameter");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":Parameter");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations6, ref readerCount6);
                                }
                                ReadEndElement();
                            }
                            // Zero Parameter children yield an empty array, because ShrinkArray is
                            // told the result may not be null.
                            o.Parameters = (PELMEDEX.ThinClient.Rules.Parameter[])ShrinkArray(a_2, ca_2, typeof(PELMEDEX.ThinClient.Rules.Parameter), false);
                        }
                    }
                    else {
                        // Child elements of Action other than Parameters are reported with
                        // Parameters as the expected name.
                        UnknownNode((object)o, @":Parameters");
                    }
                }
                else {
                    UnknownNode((object)o, @":Parameters");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations5, ref readerCount5);
            }
            // Consumes the closing Action tag, returning control to the Actions loop in
            // Read16_Rule.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one Parameter from its datatype attribute and an optional ParameterValues
        /// wrapper; every ParameterValue child is read by Read9_ParameterValue, which
        /// Read10_ParameterTemplate also uses. Both Read15_Action and Read14_Condition reach this
        /// method.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Parameter Read13_Parameter(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id16_Parameter) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Parameter o;
            bool[] paramsRead = new bool[2];
            o = new PELMEDEX.ThinClient.Rules.Parameter();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id17_datatype && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Datatype is kept as raw text; nothing here parses the values by it or
                        // checks it against ParameterDef entries.
                        o.Datatype = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Only datatype is known here; other attributes, for example a name attribute,
                    // are reported as unknown.
                    UnknownNode((object)o, @":datatype");
                }
            }
            Reader.MoveToElement();
            // An empty Parameter element keeps ParameterValues unassigned.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            
            int whileIterations7 = 0;
            int readerCount7 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ParameterValues wrapper: its children are collected in ar_2 and trimmed into
                    // o.ParameterValues.
                    if (((object)(Reader.LocalName) == (object)id18_ParameterValues) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ParameterValue[] ar_2 = null;
                            int cr_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations8 = 0;
                                int readerCount8 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id19_ParameterValue) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_2 = (PELMEDEX.ThinClient.Rules.ParameterValue[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.ParameterValue));
                                            // Each ParameterValue brings its own
                                            // ExtendedProperties, read inside Read9_ParameterValue
                                            // before control returns here.
                                            ar_2[cr_2++] = Read9_ParameterValue(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ParameterValue");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ParameterValue");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations8, ref readerCount8);
                                }
                                ReadEndElement();
                            }
                            // Document order is kept: the second ParameterValue element ends up at
                            // index 1 of the array.
                            o.ParameterValues = (PELMEDEX.ThinClient.Rules.ParameterValue[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.ParameterValue), false);
                        }
                    }
                    else {
                        // Child elements of Parameter other than ParameterValues are reported
                        // against the Parameter.
                        UnknownNode((object)o, @":ParameterValues");
                    }
                }
                else {
                    UnknownNode((object)o, @":ParameterValues");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations7, ref readerCount7);
            }
            // Consumes the closing Parameter tag.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one ParameterValue from its value attribute and an optional ExtendedProperties
        /// wrapper whose ExtendedProperty children are read by Read8_ExtendedProperty.
        /// </summary>
        PELMEDEX.ThinClient.Rules.ParameterValue Read9_ParameterValue(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id19_ParameterValue) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.ParameterValue o;
            bool[] paramsRead = new bool[2];
            o = new PELMEDEX.ThinClient.Rules.ParameterValue();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id20_value && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // The value comes from the attribute alone; text placed inside the
                        // ParameterValue element is not taken as the value, and the child loop
                        // reports it as unknown.
                        o.Value = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Any attribute besides value and xmlns declarations is reported against the
                    // ParameterValue.
                    UnknownNode((object)o, @":value");
                }
            }

            Reader.MoveToElement();
            // An empty ParameterValue element with only a value attribute is the short form; it
            // returns with ExtendedProperties unassigned.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            
            int whileIterations9 = 0;
            int readerCount9 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ExtendedProperties wrapper: each ExtendedProperty child becomes one entry in
                    // ar_2, in document order.
                    if (((object)(Reader.LocalName) == (object)id21_ExtendedProperties) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ExtendedProperty[] ar_2 = null;
                            int cr_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations10 = 0;
                                int readerCount10 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id22_ExtendedProperty) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_2 = (PELMEDEX.ThinClient.Rules.ExtendedProperty[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.ExtendedProperty));
                                            // Read8_ExtendedProperty reads only attributes, so
                                            // each entry is complete once its element has been
                                            // consumed.
                                            ar_2[cr_2++] = Read8_ExtendedProperty(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ExtendedProperty");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ExtendedProperty");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations10, ref readerCount10);
                                }
                                ReadEndElement();
                            }
                            // Entries are not merged by name; two ExtendedProperty elements with
                            // the same name both stay in the array.
                            o.ExtendedProperties = (PELMEDEX.ThinClient.Rules.ExtendedProperty[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.ExtendedProperty), false);
                        }
                    }
                    else {
                        // Child elements of ParameterValue other than ExtendedProperties are
                        // reported against it.
                        UnknownNode((object)o, @":ExtendedProperties");
                    }
                }
                else {
                    UnknownNode((object)o, @":ExtendedProperties");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations9, ref readerCount9);
            }
            // Consumes the closing ParameterValue tag.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds a name/value pair from attributes alone; the element is expected to be empty, so
        /// the child loop only reports and skips whatever content it finds.
        /// </summary>
        PELMEDEX.ThinClient.Rules.ExtendedProperty Read8_ExtendedProperty(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id22_ExtendedProperty) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.ExtendedProperty o;
            // Slots 0 and 1 stand for the name and value attributes.
            bool[] paramsRead = new bool[2];
            o = new PELMEDEX.ThinClient.Rules.ExtendedProperty();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Name and value are both kept as strings; nothing here converts or
                        // validates them.
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id20_value && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Value = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with name and value as the expected list.
                    UnknownNode((object)o, @":name, :value");
                }
            }
            Reader.MoveToElement();
            // The usual self-closing form returns here, before any content handling.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations11 = 0;
            int readerCount11 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // The empty expected-name string tells UnknownNode that no child element is
                    // allowed here.
                    UnknownNode((object)o, @"");
                }
                else {
                    // Text content, such as characters between the start and end tags, also lands
                    // here and is skipped.
                    UnknownNode((object)o, @"");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations11, ref readerCount11);
            }
            // Consumes the closing ExtendedProperty tag of the non-empty form.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one Condition from the name, type and negative attributes and an optional
        /// Parameters wrapper, whose Parameter children are read by Read13_Parameter as in
        /// Read15_Action.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Condition Read14_Condition(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id10_Condition) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Condition o;
            // Slots 0 to 2 stand for the name, type and negative attributes.
            bool[] paramsRead = new bool[4];
            o = new PELMEDEX.ThinClient.Rules.Condition();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id23_type && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // This type attribute is an ordinary attribute stored as text in
                        // Condition.Type; it is separate from the xsi:type that GetXsiType
                        // examined above.
                        o.Type = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && (object)(Reader.LocalName) == (object)id24_negative && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Negative goes through XmlConvert.ToBoolean, so only true, false, 1 and 0
                        // are accepted; any other text throws FormatException.
                        o.Negative = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                    }
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported against the Condition with name, type and
                    // negative listed.
                    UnknownNode((object)o, @":name, :type, :negative");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                // An empty Condition element keeps Parameters unassigned.
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            
            int whileIterations12 = 0;
            int readerCount12 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Parameters wrapper: gathered into ar_2 with count cr_2, as in Read15_Action.
                    if (((object)(Reader.LocalName) == (object)id15_Parameters) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.Parameter[] ar_2 = null;
                            int cr_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations13 = 0;
                                int readerCount13 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id16_Parameter) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_2 = (PELMEDEX.ThinClient.Rules.Parameter[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.Parameter));
                                            // The same Read13_Parameter reads both Condition and
                                            // Action parameters, so the Parameter layout must stay
                                            // valid for both.
                                            ar_2[cr_2++] = Read13_Parameter(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":Parameter");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":Parameter");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations13, ref readerCount13);
                                }
                                ReadEndElement();
                            }
                            // An empty wrapper gives a zero-length array; a repeated wrapper
                            // replaces the earlier array.
                            o.Parameters = (PELMEDEX.ThinClient.Rules.Parameter[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.Parameter), false);
                        }
                    }
                    else {
                        // Child elements of Condition other than Parameters are reported against
                        // it.
                        UnknownNode((object)o, @":Parameters");
                    }
                }
                else {
                    UnknownNode((object)o, @":Parameters");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations12, ref readerCount12);
            }
            // Consumes the closing Condition tag, returning control to the Conditions loop in
            // Read16_Rule.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds a Catalog from five optional children: ConditionDefTypeOrder strings, Events,
        /// ConditionDefs, ActionDefs and RuleTemplates, each list delegated to the matching ReadN
        /// method. Unlike the array properties, ConditionDefTypeOrder is a StringCollection that is
        /// created before reading and then appended to, so it is not left null once the Catalog
        /// exists.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Catalog Read12_Catalog(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id1_Catalog) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Catalog o;
            // The extra block that follows wraps all attribute and content handling; its only
            // exits are the empty-element return and the normal end.
            o = new PELMEDEX.ThinClient.Rules.Catalog();
            {
                // Creating the collection before attributes are read means even an empty Catalog
                // element returns a non-null ConditionDefTypeOrder.
                if (o.ConditionDefTypeOrder == null) o.ConditionDefTypeOrder = new System.Collections.Specialized.StringCollection();
                while (Reader.MoveToNextAttribute()) {
                    // Catalog has no attributes of its own; anything other than an xmlns
                    // declaration is reported.
                    if (!IsXmlnsAttribute(Reader.Name)) {
                        UnknownNode((object)o);
                    }
                }
                Reader.MoveToElement();
                // A self-closing Catalog returns with the collection made above and every array
                // property unassigned.
                if (Reader.IsEmptyElement) {
                    Reader.Skip();
                    return o;
                }
                Reader.ReadStartElement();
                Reader.MoveToContent();
                int whileIterations14 = 0;
                int readerCount14 = ReaderCount;
                // The five children may come in any order; each branch below handles one wrapper
                // name.
                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                        if (((object)(Reader.LocalName) == (object)id25_ConditionDefTypeOrder) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                            // A nil ConditionDefTypeOrder element is consumed by ReadNull and
                            // leaves the collection as it was.
                            if (!ReadNull()) {
                                // The null test repeats the one made before the attributes;
                                // because the existing collection is reused, a second
                                // ConditionDefTypeOrder element appends its strings after the
                                // first one's.
                                if (o.ConditionDefTypeOrder == null) o.ConditionDefTypeOrder = new System.Collections.Specialized.StringCollection();
                                System.Collections.Specialized.StringCollection a_3_0 = o.ConditionDefTypeOrder;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations15 = 0;
                                    int readerCount15 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            // Each entry must be an element named string; other
                                            // names are reported and skipped.
                                            if (((object)(Reader.LocalName) == (object)id26_string) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                                if (ReadNull()) {
                                                    // A nil string child adds a null entry, so positions
                                                    // stay aligned with the child elements: a child with
                                                    // text a followed by a nil child yields a, null.
                                                    a_3_0.Add(null);
                                                }
                                                else {
                                                    // ReadElementString returns the element's text and
                                                    // moves past its end tag; it accepts only simple
                                                    // text content.
                                                    a_3_0.Add(Reader.ReadElementString());
                                                }
                                            }
                                            else {
                                                UnknownNode(null, @":string");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":string");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations15, ref readerCount15);
                                    }
                                    // Consumes the closing ConditionDefTypeOrder tag; nothing is
                                    // assigned afterwards because the strings went straight into
                                    // the collection.
                                    ReadEndElement();
                                }
                            }
                        }
                        else if (((object)(Reader.LocalName) == (object)id27_Events) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                            // Events wrapper: each Event child is read by Read2_Event and stored
                            // in ar_2, in document order.
                            if (!ReadNull()) {
                                PELMEDEX.ThinClient.Rules.Event[] ar_2 = null;
                                int cr_2 = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations16 = 0;
                                    int readerCount16 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if (((object)(Reader.LocalName) == (object)id28_Event) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                                ar_2 = (PELMEDEX.ThinClient.Rules.Event[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.Event));
                                                // Nullability is on, so a nil Event element becomes
                                                // a null array entry.
                                                ar_2[cr_2++] = Read2_Event(true, true);
                                            }
                                            else {
                                                UnknownNode(null, @":Event");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":Event");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations16, ref readerCount16);
                                    }
                                    ReadEndElement();
                                }
                                // An empty Events wrapper yields a zero-length array; a repeated
                                // wrapper replaces the earlier one.
                                o.Events = (PELMEDEX.ThinClient.Rules.Event[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.Event), false);
                            }
                        }
                        else if (((object)(Reader.LocalName) == (object)id29_ConditionDefs) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                            // ConditionDefs wrapper: each ConditionDef child is read by
                            // Read6_ConditionDef into ar_4.
                            if (!ReadNull()) {
                                PELMEDEX.ThinClient.Rules.ConditionDef[] ar_4 = null;
                                int cr_4 = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations17 = 0;
                                    int readerCount17 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if (((object)(Reader.LocalName) == (object)id30_ConditionDef) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                                ar_4 = (PELMEDEX.ThinClient.Rules.ConditionDef[])EnsureArrayIndex(ar_4, cr_4, typeof(PELMEDEX.ThinClient.Rules.ConditionDef));
                                                // Read6_ConditionDef also reads the definition's
                                                // ParameterDefs and LimitToEvents lists before
                                                // returning.
                                                ar_4[cr_4++] = Read6_ConditionDef(true, true);
                                            }
                                            else {
                                                UnknownNode(null, @":ConditionDef");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":ConditionDef");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations17, ref readerCount17);
                                    }
                                    ReadEndElement();
                                }
                                // Trimmed to the number of ConditionDef children; an empty wrapper
                                // gives a zero-length array.
                                o.ConditionDefs = (PELMEDEX.ThinClient.Rules.ConditionDef[])ShrinkArray(ar_4, cr_4, typeof(PELMEDEX.ThinClient.Rules.ConditionDef), false);
                            }
                        }
                        else if (((object)(Reader.LocalName) == (object)id31_ActionDefs) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                            // ActionDefs wrapper: each ActionDef child is read by Read7_ActionDef
                            // into ar_5.
                            if (!ReadNull()) {
                                PELMEDEX.ThinClient.Rules.ActionDef[] ar_5 = null;
                                int cr_5 = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations18 = 0;
                                    int readerCount18 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if (((object)(Reader.LocalName) == (object)id32_ActionDef) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                                ar_5 = (PELMEDEX.ThinClient.Rules.ActionDef[])EnsureArrayIndex(ar_5, cr_5, typeof(PELMEDEX.ThinClient.Rules.ActionDef));
                                                // Read7_ActionDef reads the same ParameterDefs and
                                                // LimitToEvents children as a ConditionDef, plus its
                                                // own attributes.
                                                ar_5[cr_5++] = Read7_ActionDef(true, true);
                                            }
                                            else {
                                                UnknownNode(null, @":ActionDef");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":ActionDef");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations18, ref readerCount18);
                                    }
                                    ReadEndElement();
                                }
                                // A repeated ActionDefs wrapper overwrites the earlier array
                                // instead of adding to it.
                                o.ActionDefs = (PELMEDEX.ThinClient.Rules.ActionDef[])ShrinkArray(ar_5, cr_5, typeof(PELMEDEX.ThinClient.Rules.ActionDef), false);
                            }
                        }
                        else if (((object)(Reader.LocalName) == (object)id33_RuleTemplates) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                            // RuleTemplates wrapper: each RuleTemplate child is read by
                            // Read11_RuleTemplate into ar_6.
                            if (!ReadNull()) {
                                PELMEDEX.ThinClient.Rules.RuleTemplate[] ar_6 = null;
                                int cr_6 = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations19 = 0;
                                    int readerCount19 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if (((object)(Reader.LocalName) == (object)id34_RuleTemplate) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                                ar_6 = (PELMEDEX.ThinClient.Rules.RuleTemplate[])EnsureArrayIndex(ar_6, cr_6, typeof(PELMEDEX.ThinClient.Rules.RuleTemplate));
                                                // Each template brings its own condition and action
                                                // name lists and parameter templates, all read
                                                // before the count advances.
                                                ar_6[cr_6++] = Read11_RuleTemplate(true, true);
                                            }
                                            else {
                                                UnknownNode(null, @":RuleTemplate");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":RuleTemplate");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations19, ref readerCount19);
                                    }
                                    ReadEndElement();
                                }
                                // An empty RuleTemplates wrapper yields a zero-length array.
                                o.RuleTemplates = (PELMEDEX.ThinClient.Rules.RuleTemplate[])ShrinkArray(ar_6, cr_6, typeof(PELMEDEX.ThinClient.Rules.RuleTemplate), false);
                            }
                        }
                        else {
                            // Child elements of Catalog other than the five known wrappers are
                            // reported with all five expected names.
                            UnknownNode((object)o, @":ConditionDefTypeOrder, :Events, :ConditionDefs, :ActionDefs, :RuleTemplates");
                        }
                    }
                    else {
                        UnknownNode((object)o, @":ConditionDefTypeOrder, :Events, :ConditionDefs, :ActionDefs, :RuleTemplates");
                    }
                    Reader.MoveToContent();
                    CheckReaderCount(ref whileIterations14, ref readerCount14);
                }
                // This call sits inside the block, so every path that passed the empty-element
                // check consumes the closing Catalog tag before returning.
                ReadEndElement();
            }
            return o;
        }

        /// <summary>
        /// Builds one RuleTemplate from the label, event and category attributes. Its Conditions
        /// and Actions children are plain string lists, unlike the object lists of the same names
        /// in Read16_Rule; its ConditionParameterTemplates and ActionParameterTemplates lists are
        /// both read by Read10_ParameterTemplate.
        /// </summary>
        PELMEDEX.ThinClient.Rules.RuleTemplate Read11_RuleTemplate(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id34_RuleTemplate) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.RuleTemplate o;
            // Slots 0 to 2 stand for the label, event and category attributes.
            bool[] paramsRead = new bool[7];
            o = new PELMEDEX.ThinClient.Rules.RuleTemplate();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id6_label && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Label = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id7_event && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Here the event attribute fills a property named Event, whereas
                        // Read16_Rule puts the same attribute into EventName.
                        o.Event = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && (object)(Reader.LocalName) == (object)id35_category && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Category is stored as text; nothing here groups templates by it.
                        o.Category = Reader.Value;
                    }
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported against the template with label, event and
                    // category listed.
                    UnknownNode((object)o, @":label, :event, :category");
                }
            }
            Reader.MoveToElement();
            // An empty RuleTemplate element keeps all four list properties unassigned.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations20 = 0;
            int readerCount20 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (((object)(Reader.LocalName) == (object)id9_Conditions) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            // The template's Conditions are strings, one per string child element,
                            // gathered in a_2 with count ca_2.
                            System.String[] a_2 = null;
                            int ca_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations21 = 0;
                                int readerCount21 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id26_string) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            if (ReadNull()) {
                                                // A nil string child still takes a slot, stored as
                                                // null; for example children A, nil and B give the
                                                // array A, null, B after trimming.
                                                a_2 = (System.String[])EnsureArrayIndex(a_2, ca_2, typeof(System.String));a_2[ca_2++] = null;
                                            }
                                            else {
                                                // ReadElementString reads the text and moves past
                                                // the string element in one step, so no separate
                                                // end-tag read is needed.
                                                a_2 = (System.String[])EnsureArrayIndex(a_2, ca_2, typeof(System.String));a_2[ca_2++] = Reader.ReadElementString();
                                            }
                                        }
                                        else {
                                            // Elements inside Conditions other than string are
                                            // reported and skipped without adding a slot.
                                            UnknownNode(null, @":string");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":string");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations21, ref readerCount21);
                                }
                                ReadEndElement();
                            }
                            // Trimmed to ca_2 entries; an empty Conditions wrapper yields a
                            // zero-length string array.
                            o.Conditions = (System.String[])ShrinkArray(a_2, ca_2, typeof(System.String), false);
                        }
                    } else if (((object)(Reader.LocalName) == (object)id11_Actions) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // Actions string list: same handling as Conditions, using a_3 and ca_3.
                        if (!ReadNull()) {
                            System.String[] a_3 = null;
                            int ca_3 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations22 = 0;
                                int readerCount22 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id26_string) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            if (ReadNull()) {
                                                // Null and text entries share one counter, so nil
                                                // children keep their position in the array.
                                                a_3 = (System.String[])EnsureArrayIndex(a_3, ca_3, typeof(System.String));a_3[ca_3++] = null;
                                            }
                                            else {
                                                a_3 = (System.String[])EnsureArrayIndex(a_3, ca_3, typeof(System.String));a_3[ca_3++] = Reader.ReadElementString();
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":string");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":string");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations22, ref readerCount22);
                                }
                                ReadEndElement();
                            }
                            // A repeated Actions wrapper replaces the earlier array.
                            o.Actions = (System.String[])ShrinkArray(a_3, ca_3, typeof(System.String), false);
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)id36_ConditionParameterTemplates) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // ConditionParameterTemplates wrapper: each ParameterTemplate child is
                        // read by Read10_ParameterTemplate into ar_4.
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ParameterTemplate[] ar_4 = null;
                            int cr_4 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations23 = 0;
                                int readerCount23 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id37_ParameterTemplate) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_4 = (PELMEDEX.ThinClient.Rules.ParameterTemplate[])EnsureArrayIndex(ar_4, cr_4, typeof(PELMEDEX.ThinClient.Rules.ParameterTemplate));
                                            // Nullability is on, so a nil ParameterTemplate
                                            // becomes a null entry.
                                            ar_4[cr_4++] = Read10_ParameterTemplate(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ParameterTemplate");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ParameterTemplate");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations23, ref readerCount23);
                                }
                                ReadEndElement();
                            }
                            // An empty wrapper yields a zero-length array.
                            o.ConditionParameterTemplates = (PELMEDEX.ThinClient.Rules.ParameterTemplate[])ShrinkArray(ar_4, cr_4, typeof(PELMEDEX.ThinClient.Rules.ParameterTemplate), false);
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)id38_ActionParameterTemplates) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // ActionParameterTemplates wrapper: the same ParameterTemplate element
                        // name and reader as the condition list, collected into ar_5.
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ParameterTemplate[] ar_5 = null;
                            int cr_5 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations24 = 0;
                                int readerCount24 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id37_ParameterTemplate) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_5 = (PELMEDEX.ThinClient.Rules.ParameterTemplate[])EnsureArrayIndex(ar_5, cr_5, typeof(PELMEDEX.ThinClient.Rules.ParameterTemplate));
                                            // Only the enclosing wrapper decides which property
                                            // receives these templates; the ParameterTemplate
                                            // elements themselves are read the same way in both
                                            // lists.
                                            ar_5[cr_5++] = Read10_ParameterTemplate(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ParameterTemplate");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ParameterTemplate");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations24, ref readerCount24);
                                }
                                ReadEndElement();
                            }
                            // A repeated ActionParameterTemplates wrapper replaces the earlier
                            // array.
                            o.ActionParameterTemplates = (PELMEDEX.ThinClient.Rules.ParameterTemplate[])ShrinkArray(ar_5, cr_5, typeof(PELMEDEX.ThinClient.Rules.ParameterTemplate), false);
                        }
                    }
                    else {
                        // Child elements of RuleTemplate other than the four known wrappers are
                        // reported with all four names listed.
                        UnknownNode((object)o, @":Conditions, :Actions, :ConditionParameterTemplates, :ActionParameterTemplates");
                    }
                }
                else {
                    UnknownNode((object)o, @":Conditions, :Actions, :ConditionParameterTemplates, :ActionParameterTemplates");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations20, ref readerCount20);
            }
            // Consumes the closing RuleTemplate tag, returning control to the RuleTemplates loop
            // in Read12_Catalog.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one ParameterTemplate from the element and index attributes and an optional
        /// ParameterValues wrapper whose children are read by Read9_ParameterValue, the same reader
        /// Read13_Parameter uses.
        /// </summary>
        PELMEDEX.ThinClient.Rules.ParameterTemplate Read10_ParameterTemplate(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id37_ParameterTemplate) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.ParameterTemplate o;
            // Slots 0 and 1 stand for the element and index attributes.
            bool[] paramsRead = new bool[3];
            o = new PELMEDEX.ThinClient.Rules.ParameterTemplate();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id39_element && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // The element attribute is stored as plain text in the Element property.
                        o.Element = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id40_index && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // XmlConvert.ToInt32 parses the xsd int form: 3 gives 3 and -1 gives -1,
                        // while 3.0, an empty value or a number past the Int32 range throws and
                        // ends the read.
                        o.Index = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    }
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with element and index listed.
                    UnknownNode((object)o, @":element, :index");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                // When index is absent, or the element is empty, Index keeps whatever the
                // constructor set.
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations25 = 0;
            int readerCount25 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ParameterValues wrapper: collected into ar_2 exactly as in Read13_Parameter.
                    if (((object)(Reader.LocalName) == (object)id18_ParameterValues) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ParameterValue[] ar_2 = null;
                            int cr_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations26 = 0;
                                int readerCount26 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id19_ParameterValue) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_2 = (PELMEDEX.ThinClient.Rules.ParameterValue[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.ParameterValue));
                                            // Each value carries its own ExtendedProperties, read
                                            // inside Read9_ParameterValue.
                                            ar_2[cr_2++] = Read9_ParameterValue(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ParameterValue");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ParameterValue");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations26, ref readerCount26);
                                }
                                ReadEndElement();
                            }
                            // Zero ParameterValue children give a zero-length array, not null.
                            o.ParameterValues = (PELMEDEX.ThinClient.Rules.ParameterValue[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.ParameterValue), false);
                        }
                    }
                    else {
                        // Child elements of ParameterTemplate other than ParameterValues are
                        // reported against it.
                        UnknownNode((object)o, @":ParameterValues");
                    }
                }
                else {
                    UnknownNode((object)o, @":ParameterValues");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations25, ref readerCount25);
            }
            // Consumes the closing ParameterTemplate tag.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one ActionDef from the name, label and terminating attributes, a ParameterDefs
        /// list read by Read5_ParameterDef and a LimitToEvents list of strings; Read6_ConditionDef
        /// reads the same two child lists.
        /// </summary>
        PELMEDEX.ThinClient.Rules.ActionDef Read7_ActionDef(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id32_ActionDef) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.ActionDef o;
            // Slots 0 to 2 stand for the name, label and terminating attributes.
            bool[] paramsRead = new bool[5];
            o = new PELMEDEX.ThinClient.Rules.ActionDef();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Name is stored as text; nothing here checks that it is unique among the
                        // ActionDefs.
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id6_label && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Label = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && (object)(Reader.LocalName) == (object)id14_terminating && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Terminating uses XmlConvert.ToBoolean, so text other than true, false, 1
                        // or 0 throws.
                        o.Terminating = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                    }
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with name, label and terminating listed.
                    UnknownNode((object)o, @":name, :label, :terminating");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                // An empty ActionDef leaves ParameterDefs and LimitToEvents unassigned.
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations27 = 0;
            int readerCount27 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ParameterDefs wrapper: each ParameterDef child is read by Read5_ParameterDef
                    // into a_2.
                    if (((object)(Reader.LocalName) == (object)id41_ParameterDefs) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ParameterDef[] a_2 = null;
                            int ca_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations28 = 0;
                                int readerCount28 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id42_ParameterDef) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            a_2 = (PELMEDEX.ThinClient.Rules.ParameterDef[])EnsureArrayIndex(a_2, ca_2, typeof(PELMEDEX.ThinClient.Rules.ParameterDef));
                                            // Read5_ParameterDef also reads the definition's
                                            // optional Editor, so the reader is past the whole
                                            // ParameterDef here.
                                            a_2[ca_2++] = Read5_ParameterDef(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ParameterDef");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ParameterDef");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations28, ref readerCount28);
                                }
                                ReadEndElement();
                            }
                            // Trimmed to ca_2 entries; an empty wrapper yields a zero-length
                            // array.
                            o.ParameterDefs = (PELMEDEX.ThinClient.Rules.ParameterDef[])ShrinkArray(a_2, ca_2, typeof(PELMEDEX.ThinClient.Rules.ParameterDef), false);
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)id43_LimitToEvents) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // LimitToEvents is a list of string child elements, handled like the
                        // string lists in Read11_RuleTemplate.
                        if (!ReadNull()) {
                            System.String[] a_3 = null;
                            int ca_3 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations29 = 0;
                                int readerCount29 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id26_string) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            if (ReadNull()) {
                                                // A nil string child is kept as a null entry in its
                                                // position.
                                                a_3 = (System.String[])EnsureArrayIndex(a_3, ca_3, typeof(System.String));a_3[ca_3++] = null;
                                            }
                                            else {
                                                a_3 = (System.String[])EnsureArrayIndex(a_3, ca_3, typeof(System.String));a_3[ca_3++] = Reader.ReadElementString();
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":string");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":string");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations29, ref readerCount29);
                                }
                                ReadEndElement();
                            }
                            // An empty LimitToEvents wrapper yields a zero-length array; an absent
                            // one leaves the property untouched, so absent and empty can be told
                            // apart.
                            o.LimitToEvents = (System.String[])ShrinkArray(a_3, ca_3, typeof(System.String), false);
                        }
                    }
                    else {
                        // Child elements of ActionDef other than ParameterDefs and LimitToEvents
                        // are reported against it.
                        UnknownNode((object)o, @":ParameterDefs, :LimitToEvents");
                    }
                }
                else {
                    UnknownNode((object)o, @":ParameterDefs, :LimitToEvents");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations27, ref readerCount27);
            }
            // Consumes the closing ActionDef tag.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one ParameterDef from the label, datatype and allowMultipleValues attributes and
        /// at most one Editor child, which Read4_Editor reads.
        /// </summary>
        PELMEDEX.ThinClient.Rules.ParameterDef Read5_ParameterDef(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id42_ParameterDef) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.ParameterDef o;
            // Slots 0 to 2 stand for the three attributes and slot 3 for the Editor child, so this
            // flag array covers an element as well as attributes.
            bool[] paramsRead = new bool[4];
            o = new PELMEDEX.ThinClient.Rules.ParameterDef();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id6_label && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Label = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id17_datatype && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Datatype is kept as text, matching how Read13_Parameter stores the
                        // datatype of a Parameter.
                        o.Datatype = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && (object)(Reader.LocalName) == (object)id44_allowMultipleValues && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // AllowMultipleValues goes through XmlConvert.ToBoolean; 1 gives true, and
                        // values such as yes throw.
                        o.AllowMultipleValues = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                    }
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with label, datatype and allowMultipleValues
                    // listed.
                    UnknownNode((object)o, @":label, :datatype, :allowMultipleValues");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                // An empty ParameterDef leaves Editor unassigned.
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations30 = 0;
            int readerCount30 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Only the first Editor child is read; a second one fails the paramsRead[3]
                    // test and is reported as unknown instead of replacing the first.
                    if (!paramsRead[3] && ((object)(Reader.LocalName) == (object)id45_Editor) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        {
                            // The Editor is read with isNullable false, so xsi:nil is not honored
                            // on it and an Editor object is always built.
                            o.Editor = Read4_Editor(false, true);
                        }
                        paramsRead[3] = true;
                    }
                    else {
                        // Any child other than Editor, or a repeated Editor, is reported against
                        // the ParameterDef.
                        UnknownNode((object)o, @":Editor");
                    }
                }
                else {
                    UnknownNode((object)o, @":Editor");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations30, ref readerCount30);
            }
            // Consumes the closing ParameterDef tag.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one Editor from the class and assembly attributes and an optional EditorOptions
        /// wrapper whose children are read by Read3_EditorOption; it is reached only from
        /// Read5_ParameterDef.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Editor Read4_Editor(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id45_Editor) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Editor o;
            // Slots 0 and 1 stand for the class and assembly attributes.
            bool[] paramsRead = new bool[3];
            o = new PELMEDEX.ThinClient.Rules.Editor();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id46_class && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Class and Assembly are stored as text only; nothing here loads a type or
                        // an assembly from them.
                        o.Class = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id47_assembly && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Assembly = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with class and assembly listed.
                    UnknownNode((object)o, @":class, :assembly");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                // An empty Editor element leaves EditorOptions unassigned.
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations31 = 0;
            int readerCount31 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // EditorOptions wrapper: each EditorOption child is read by Read3_EditorOption
                    // into ar_2.
                    if (((object)(Reader.LocalName) == (object)id48_EditorOptions) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.EditorOption[] ar_2 = null;
                            int cr_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations32 = 0;
                                int readerCount32 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id49_EditorOption) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            ar_2 = (PELMEDEX.ThinClient.Rules.EditorOption[])EnsureArrayIndex(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.EditorOption));
                                            // Nullability is on here even though the Editor itself
                                            // is read without it, so a nil EditorOption becomes a
                                            // null entry.
                                            ar_2[cr_2++] = Read3_EditorOption(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":EditorOption");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":EditorOption");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations32, ref readerCount32);
                                }
                                ReadEndElement();
                            }
                            // Trimmed to cr_2 entries; an empty wrapper yields a zero-length
                            // array.
                            o.EditorOptions = (PELMEDEX.ThinClient.Rules.EditorOption[])ShrinkArray(ar_2, cr_2, typeof(PELMEDEX.ThinClient.Rules.EditorOption), false);
                        }
                    }
                    else {
                        // Child elements of Editor other than EditorOptions are reported against
                        // it.
                        UnknownNode((object)o, @":EditorOptions");
                    }
                }
                else {
                    UnknownNode((object)o, @":EditorOptions");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations31, ref readerCount31);
            }
            // Consumes the closing Editor tag, returning to the single-Editor branch in
            // Read5_ParameterDef.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one EditorOption name/value pair from attributes alone; any content inside the
        /// element is reported and skipped.
        /// </summary>
        PELMEDEX.ThinClient.Rules.EditorOption Read3_EditorOption(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id49_EditorOption) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.EditorOption o;
            // Slots 0 and 1 stand for the name and value attributes.
            bool[] paramsRead = new bool[2];
            o = new PELMEDEX.ThinClient.Rules.EditorOption();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id20_value && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Value is kept as a string; nothing here converts it.
                        o.Value = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with name and value listed.
                    UnknownNode((object)o, @":name, :value");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations33 = 0;
            int readerCount33 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // The empty expected-name string marks that no child elements belong here.
                    UnknownNode((object)o, @"");
                }
                else {
                    UnknownNode((object)o, @"");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations33, ref readerCount33);
            }
            // Consumes the closing EditorOption tag of the non-empty form.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one ConditionDef from the name, type and label attributes, a ParameterDefs list
        /// read by Read5_ParameterDef and a LimitToEvents list of strings, the same child layout
        /// Read7_ActionDef reads.
        /// </summary>
        PELMEDEX.ThinClient.Rules.ConditionDef Read6_ConditionDef(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id30_ConditionDef) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.ConditionDef o;
            // Slots 0 to 2 stand for the name, type and label attributes.
            bool[] paramsRead = new bool[5];
            o = new PELMEDEX.ThinClient.Rules.ConditionDef();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id23_type && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Type is an ordinary attribute stored as text, separate from any xsi:type
                        // checked above.
                        o.Type = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && (object)(Reader.LocalName) == (object)id6_label && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Label = Reader.Value;
                    }
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with name, type and label listed.
                    UnknownNode((object)o, @":name, :type, :label");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                // An empty ConditionDef leaves ParameterDefs and LimitToEvents unassigned.
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations34 = 0;
            int readerCount34 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ParameterDefs wrapper: each ParameterDef child is read into a_2 with count
                    // ca_2.
                    if (((object)(Reader.LocalName) == (object)id41_ParameterDefs) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        if (!ReadNull()) {
                            PELMEDEX.ThinClient.Rules.ParameterDef[] a_2 = null;
                            int ca_2 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations35 = 0;
                                int readerCount35 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id42_ParameterDef) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            a_2 = (PELMEDEX.ThinClient.Rules.ParameterDef[])EnsureArrayIndex(a_2, ca_2, typeof(PELMEDEX.ThinClient.Rules.ParameterDef));
                                            // Shares Read5_ParameterDef with ActionDef, so a
                                            // change to the ParameterDef layout affects both
                                            // definitions.
                                            a_2[ca_2++] = Read5_ParameterDef(true, true);
                                        }
                                        else {
                                            UnknownNode(null, @":ParameterDef");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":ParameterDef");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations35, ref readerCount35);
                                }
                                ReadEndElement();
                            }
                            // An empty wrapper yields a zero-length array; a repeated one replaces
                            // the earlier array.
                            o.ParameterDefs = (PELMEDEX.ThinClient.Rules.ParameterDef[])ShrinkArray(a_2, ca_2, typeof(PELMEDEX.ThinClient.Rules.ParameterDef), false);
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)id43_LimitToEvents) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                        // LimitToEvents string list: nil children become null entries and other
                        // children add their text.
                        if (!ReadNull()) {
                            System.String[] a_3 = null;
                            int ca_3 = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations36 = 0;
                                int readerCount36 = ReaderCount;
                                while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                    if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                        if (((object)(Reader.LocalName) == (object)id26_string) && ((object)(Reader.NamespaceURI) == (object)id2_Item)) {
                                            if (ReadNull()) {
                                                // Both paths store through the same index, so a nil
                                                // child keeps its position in the list.
                                                a_3 = (System.String[])EnsureArrayIndex(a_3, ca_3, typeof(System.String));a_3[ca_3++] = null;
                                            }
                                            else {
                                                a_3 = (System.String[])EnsureArrayIndex(a_3, ca_3, typeof(System.String));a_3[ca_3++] = Reader.ReadElementString();
                                            }
                                        }
                                        else {
                                            UnknownNode(null, @":string");
                                        }
                                    }
                                    else {
                                        UnknownNode(null, @":string");
                                    }
                                    Reader.MoveToContent();
                                    CheckReaderCount(ref whileIterations36, ref readerCount36);
                                }
                                ReadEndElement();
                            }
                            // Trimmed to ca_3 entries once the closing LimitToEvents tag has been
                            // consumed.
                            o.LimitToEvents = (System.String[])ShrinkArray(a_3, ca_3, typeof(System.String), false);
                        }
                    }
                    else {
                        // Child elements of ConditionDef other than ParameterDefs and
                        // LimitToEvents are reported against it.
                        UnknownNode((object)o, @":ParameterDefs, :LimitToEvents");
                    }
                }
                else {
                    UnknownNode((object)o, @":ParameterDefs, :LimitToEvents");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations34, ref readerCount34);
            }
            // Consumes the closing ConditionDef tag, returning to the ConditionDefs loop in
            // Read12_Catalog.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Builds one Event from its name and label attributes; the element carries no children, so
        /// any content is reported and skipped.
        /// </summary>
        PELMEDEX.ThinClient.Rules.Event Read2_Event(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType && !(xsiType == null)) {
                if ((((object)(xsiType.Name) != (object)id28_Event) || ((object)(xsiType.Namespace) != (object)id2_Item)))
                    throw CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            PELMEDEX.ThinClient.Rules.Event o;
            // Slots 0 and 1 stand for the name and label attributes.
            bool[] paramsRead = new bool[2];
            o = new PELMEDEX.ThinClient.Rules.Event();
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && (object)(Reader.LocalName) == (object)id13_name && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        // Name is kept as text; nothing here links it to the event names used by
                        // Rule, RuleTemplate or LimitToEvents.
                        o.Name = Reader.Value;
                    }
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && (object)(Reader.LocalName) == (object)id6_label && (object)(Reader.NamespaceURI) == (object)id2_Item) {
                    {
                        o.Label = Reader.Value;
                    }
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    // Other attributes are reported with name and label listed.
                    UnknownNode((object)o, @":name, :label");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations37 = 0;
            int readerCount37 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // The empty expected-name string marks that no child elements belong here.
                    UnknownNode((object)o, @"");
                }
                else {
                    UnknownNode((object)o, @"");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations37, ref readerCount37);
            }
            // Consumes the closing Event tag of the non-empty form.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Registers no callbacks; every type is read by calling its ReadN method directly, so the
        /// base class has nothing to look up by type name.
        /// </summary>
        protected override void InitCallbacks() {
        }

        /// <summary>
        /// Interns every name the ReadN methods compare against into Reader.NameTable and keeps the
        /// returned instances; the base class runs this before any read. A name missing here leaves
        /// its field null, so every node with that name would be reported as unknown; a new element
        /// or attribute needs both a field above and a line here.
        /// </summary>
        protected override void InitIDs() {
            id4_Rules = Reader.NameTable.Add(@"Rules");
            id5_Rule = Reader.NameTable.Add(@"Rule");
            id35_category = Reader.NameTable.Add(@"category");
            id15_Parameters = Reader.NameTable.Add(@"Parameters");
            id23_type = Reader.NameTable.Add(@"type");
            id33_RuleTemplates = Reader.NameTable.Add(@"RuleTemplates");
            id39_element = Reader.NameTable.Add(@"element");
            id3_PersonalRules = Reader.NameTable.Add(@"PersonalRules");
            id48_EditorOptions = Reader.NameTable.Add(@"EditorOptions");
            id49_EditorOption = Reader.NameTable.Add(@"EditorOption");
            id7_event = Reader.NameTable.Add(@"event");
            id8_active = Reader.NameTable.Add(@"active");
            id30_ConditionDef = Reader.NameTable.Add(@"ConditionDef");
            id1_Catalog = Reader.NameTable.Add(@"Catalog");
            id21_ExtendedProperties = Reader.NameTable.Add(@"ExtendedProperties");
            id14_terminating = Reader.NameTable.Add(@"terminating");
            id31_ActionDefs = Reader.NameTable.Add(@"ActionDefs");
            id41_ParameterDefs = Reader.NameTable.Add(@"ParameterDefs");
            id10_Condition = Reader.NameTable.Add(@"Condition");
            // The namespace atom is interned like the local names, and every element, attribute
            // and xsi:type namespace test in the readers above compares against this one instance.
            id2_Item = Reader.NameTable.Add(@"");
            id24_negative = Reader.NameTable.Add(@"negative");
            id32_ActionDef = Reader.NameTable.Add(@"ActionDef");
            id18_ParameterValues = Reader.NameTable.Add(@"ParameterValues");
            id22_ExtendedProperty = Reader.NameTable.Add(@"ExtendedProperty");
            id20_value = Reader.NameTable.Add(@"value");
            id42_ParameterDef = Reader.NameTable.Add(@"ParameterDef");
            id36_ConditionParameterTemplates = Reader.NameTable.Add(@"ConditionParameterTemplates");
            id26_string = Reader.NameTable.Add(@"string");
            id38_ActionParameterTemplates = Reader.NameTable.Add(@"ActionParameterTemplates");
            id29_ConditionDefs = Reader.NameTable.Add(@"ConditionDefs");
            id25_ConditionDefTypeOrder = Reader.NameTable.Add(@"ConditionDefTypeOrder");
            id47_assembly = Reader.NameTable.Add(@"assembly");
            id46_class = Reader.NameTable.Add(@"class");
            id34_RuleTemplate = Reader.NameTable.Add(@"RuleTemplate");
            id40_index = Reader.NameTable.Add(@"index");
            id28_Event = Reader.NameTable.Add(@"Event");
            id43_LimitToEvents = Reader.NameTable.Add(@"LimitToEvents");
            id13_name = Reader.NameTable.Add(@"name");
            id11_Actions = Reader.NameTable.Add(@"Actions");
            id45_Editor = Reader.NameTable.Add(@"Editor");
            id19_ParameterValue = Reader.NameTable.Add(@"ParameterValue");
            id27_Events = Reader.NameTable.Add(@"Events");
            id16_Parameter = Reader.NameTable.Add(@"Parameter");
            id44_allowMultipleValues = Reader.NameTable.Add(@"allowMultipleValues");
            id12_Action = Reader.NameTable.Add(@"Action");
            id37_ParameterTemplate = Reader.NameTable.Add(@"ParameterTemplate");
            id6_label = Reader.NameTable.Add(@"label");
            id9_Conditions = Reader.NameTable.Add(@"Conditions");
            id17_datatype = Reader.NameTable.Add(@"datatype");
        }
    }
}
