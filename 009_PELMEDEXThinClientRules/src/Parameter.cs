using System;
using System.Collections;
using System.Xml.Serialization;
namespace PELMEDEX.ThinClient.Rules {
    
    
    /// <summary>
    /// Parameter is the base class for the various classes that define each individual parameter instance in a command.  Parameter
    /// objections bind the command template definitions (see <see cref="CommandDef"/> class for details) to the <see cref="Command"/>.
    /// The <see cref="ParameterDef"/> class is responsible for defining and holding the information about each individual parameter.
    /// </summary>
    [Serializable()]
    public class Parameter : System.ICloneable {
        
        [XmlAttribute("datatype")]
        public string Datatype;
        
        private ParameterDef m_Def;
        
        internal ParameterValueArrayList ParameterValueList = new ParameterValueArrayList();
        
        public Parameter() {
        }
        
        /// <summary>
        /// Creates a parameter with no values, so ParameterValues reads back as null and ToString
        /// shows the definition's label.
        /// </summary>
        public Parameter(ParameterDef p_Def) : 
                this(p_Def, null) {
        }
        
        /// <summary>
        /// The definition is required because Datatype is copied from it here and ToString reads
        /// its Label when there are no values. A null values array leaves the list empty.
        /// </summary>
        public Parameter(ParameterDef p_Def, params ParameterValue[] p_ParameterValues) {
            if ((p_Def == null)) {
                throw new System.ArgumentNullException("p_Def");
            }
            m_Def = p_Def;
            this.Datatype = p_Def.Datatype;
            this.ParameterValues = p_ParameterValues;
        }
        
        /// <summary>
        /// An empty list reads back as null rather than an empty array, so callers must check for
        /// null. Setting null or an empty array clears every value.
        /// </summary>
        public ParameterValue[] ParameterValues {
            get {
                if ((this.ParameterValueList.Count == 0)) {
                    return null;
                }
                return this.AllParameterValues;
            }
            set {
                this.ParameterValueList.Clear();
                if ((value != null)) {
                    this.ParameterValueList.AddRange(value);
                }
            }
        }
        
        public ParameterDef Def {
            get {
                return m_Def;
            }
        }
        
        /// <summary>
        /// With no values this shows the definition's label as a prompt. Otherwise it joins each
        /// value's display text with the localized "or" string, so two values "A" and "B" show as
        /// A, the conjunction, then B.
        /// </summary>
        public override string ToString() {
            if ((this.ParameterValueList.Count == 0)) {
                // This throws if the parameter was built by the default constructor and UpdateDef
                // has not yet set a definition.
                return m_Def.Label;
            }
            string[] valueTexts = new String[this.ParameterValueList.Count];
            for (int i = 0; (i < this.ParameterValueList.Count); i++) {
                valueTexts[i] = this.ParameterValueList[i].ToString();
            }
            string conjunction = (Localization.LoadString("OR_CONJUNCTION"));
            return string.Join(conjunction, valueTexts);
        }
        
        /// <summary>
        /// Each value is cloned so that editing the copy never changes the original's values. The
        /// definition is shared, not copied, and Datatype is taken from the definition rather than
        /// from this object.
        /// </summary>
        public object Clone() {
            Parameter clone = new Parameter(m_Def);
            foreach (ParameterValue parameterValue in this.ParameterValueList) {
                clone.ParameterValueList.Add(parameterValue.Clone());
            }
            return clone;
        }
        
        /// <summary>
        /// Unlike ParameterValues, this returns an empty array, not null, when there are no values.
        /// </summary>
        public ParameterValue[] AllParameterValues {
            get {
                return ((ParameterValue[])(this.ParameterValueList.ToArray(typeof(ParameterValue))));
            }
        }
        
        /// <summary>
        /// Lets a parameter read from XML be reattached to a definition, since the definition
        /// itself is never serialized.
        /// </summary>
        internal void UpdateDef(ParameterDef p_Def) {
            m_Def = p_Def;
        }
    }
    
    /// <summary>
    /// The XmlInclude attribute lets the XML serializer know the element type of this untyped list.
    /// </summary>
    [XmlInclude(typeof(Parameter))]
    internal class ParameterArrayList : ArrayList {
        internal ParameterArrayList() : 
                base() {
        }
    }
    
    /// <summary>
    /// ParameterDef is the base class for the various classes that define each possible parameter of a command.  These objects
    /// contain the information necessary to display and prompt the user to enter the information for the parameter.
    /// </summary>
    [Serializable()]
    public class ParameterDef {
        
        /// <summary>
        /// The Label is the string to be shown to the user to allow the user to identify this parameter.
        /// </summary>
        [XmlAttribute("label")]
        public string Label;
        
        /// <summary>
        /// The Datatype is the string to indicate to the editor of this parameter the particular data type that is expected for this
        /// parameter.
        /// </summary>
        [XmlAttribute("datatype")]
        public string Datatype;
        
        /// <summary>
        /// The AllowMultipleValues indicates whether this parameter can accept multiple values or just a single value.
        /// </summary>
        [XmlAttribute("allowMultipleValues")]
        public bool AllowMultipleValues;
        
        /// <summary>
        /// The Editor is the editor class for this parameter.
        /// </summary>
        public Editor Editor;
        
        private object m_ParentDef;
        
        /// <summary>
        /// Default constructor, meant for deserialization only.
        /// </summary>
        public ParameterDef() {
        }
        
        /// <summary>
        /// Parameters built with this overload allow multiple values by default.
        /// </summary>
        public ParameterDef(string p_Label, string p_Datatype, Editor p_Editor) : 
                this(p_Label, p_Datatype, p_Editor, true) {
        }
        
        /// <summary>
        /// Label and datatype must be non-empty because the label is what the user sees and the
        /// datatype tells the editor what to expect. The editor may be null.
        /// </summary>
        public ParameterDef(string p_Label, string p_Datatype, Editor p_Editor, bool p_AllowMultipleValues) {
            if ((p_Label == null)) {
                throw new System.ArgumentNullException("p_Label");
            }
            if ((p_Label.Length == 0)) {
                throw new System.ArgumentException("Empty", "p_Label");
            }
            if ((p_Datatype == null)) {
                throw new System.ArgumentNullException("p_Datatype");
            }
            if ((p_Datatype.Length == 0)) {
                throw new System.ArgumentException("Empty", "p_Datatype");
            }
            this.Label = p_Label;
            this.Datatype = p_Datatype;
            this.AllowMultipleValues = p_AllowMultipleValues;
            this.Editor = p_Editor;
        }
        
        public object ParentDef {
            get {
                return m_ParentDef;
            }
        }
        
        public override string ToString() {
            return this.Label;
        }
        
        /// <summary>
        /// The parent is stored as an untyped object and is not checked here.
        /// </summary>
        internal void SetParentDef(object p_ParentDef) {
            m_ParentDef = p_ParentDef;
        }
    }
    
    [Serializable()]
    public class Editor {
        
        [XmlAttribute("class")]
        public string Class;
        
        [XmlAttribute("assembly")]
        public string Assembly;
        
        internal EditorOptionArrayList EditorOptionList = new EditorOptionArrayList();
        
        public Editor() {
        }
        
        /// <summary>
        /// Leaves Assembly null.
        /// </summary>
        public Editor(string p_Class, EditorOption[] p_Options) : 
                this(p_Class, null, p_Options) {
        }
        
        /// <summary>
        /// Class must be non-empty. Assembly and the options may be null, and null options leave
        /// the list empty.
        /// </summary>
        public Editor(string p_Class, string p_Assembly, EditorOption[] p_Options) {
            if ((p_Class == null)) {
                throw new System.ArgumentNullException("p_Class");
            }
            if ((p_Class.Length == 0)) {
                throw new System.ArgumentException("Empty", "p_Class");
            }
            this.Class = p_Class;
            this.Assembly = p_Assembly;
            this.EditorOptions = p_Options;
        }
        
        /// <summary>
        /// As with parameter values, an empty option list reads back as null.
        /// </summary>
        public EditorOption[] EditorOptions {
            get {
                if ((this.EditorOptionList.Count == 0)) {
                    return null;
                }
                return ((EditorOption[])(this.EditorOptionList.ToArray(typeof(EditorOption))));
            }
            set {
                this.EditorOptionList.Clear();
                if ((value != null)) {
                    this.EditorOptionList.AddRange(value);
                }
            }
        }
    }
    
    [Serializable()]
    public class EditorOption {
        
        [XmlAttribute("name")]
        public string Name;
        
        [XmlAttribute("value")]
        public string Value;
        
        public EditorOption() {
        }
        
        /// <summary>
        /// The name must be non-empty, but the value may be null or empty.
        /// </summary>
        public EditorOption(string p_Name, string p_Value) {
            if ((p_Name == null)) {
                throw new System.ArgumentNullException("p_Name");
            }
            if ((p_Name.Length == 0)) {
                throw new System.ArgumentException("Empty", "p_Name");
            }
            this.Name = p_Name;
            this.Value = p_Value;
        }
    }
    
    [XmlInclude(typeof(ParameterDef))]
    public class ParameterDefArrayList : ArrayList {
        public ParameterDefArrayList() : 
                base() {
        }
    }
    
    [XmlInclude(typeof(EditorOption))]
    internal class EditorOptionArrayList : ArrayList {
        internal EditorOptionArrayList() : 
                base() {
        }
    }
    
    /// <summary>
    /// ParameterTemplate is the base class for the various class that define each individual parameter instance in a command template.
    /// ParameterTemplate objections bind the command template definitions (see <see cref="CommandDef"/> class for details) to the <see cref="CommandDef"/>.
    /// </summary>
    [Serializable()]
    public class ParameterTemplate {
        
        [XmlAttribute("element")]
        public string Element;
        
        [XmlAttribute("index")]
        public int Index;
        
        internal ParameterValueArrayList ParameterValueList = new ParameterValueArrayList();

        public ParameterTemplate() {
        }
        
        /// <summary>
        /// The element name must be non-empty. The index is stored as given, without a range check.
        /// </summary>
        public ParameterTemplate(String p_Element, Int32 p_Index, ParameterValue[] p_ParameterValues) {
            if ((p_Element == null)) {
                throw new System.ArgumentNullException("p_Element");
            }
            if ((p_Element.Length == 0)) {
                throw new System.ArgumentException("Empty", "p_Element");
            }
            this.Element = p_Element;
            this.Index = p_Index;
            this.ParameterValues = p_ParameterValues;
        }
        
        /// <summary>
        /// An empty list reads back as null, and setting null clears it. AllParameterValues returns
        /// an empty array instead.
        /// </summary>
        public ParameterValue[] ParameterValues {
            get {
                if ((this.ParameterValueList.Count == 0)) {
                    return null;
                }
                return this.AllParameterValues;
            }
            set {
                this.ParameterValueList.Clear();
                if ((value != null)) {
                    this.ParameterValueList.AddRange(value);
                }
            }
        }
        
        public ParameterValue[] AllParameterValues {
            get {
                return ((ParameterValue[])(this.ParameterValueList.ToArray(typeof(ParameterValue))));
            }
        }
    }
    
    [XmlInclude(typeof(ParameterTemplate))]
    internal class ParameterTemplateArrayList : ArrayList {
        internal ParameterTemplateArrayList() : 
                base() {
        }
    }
    
    /// <summary>
    /// ParameterValue is the base class for the various classes that hold the value data for each individual parameter instance in a command.
    /// ParameterValue objections bind the command template definitions (see <see cref="CommandDef"/> class for details) to the <see cref="Parameter"/>.
    /// The <see cref="ParameterValue"/> class is responsible for holding the information about each individual parameter.
    /// </summary>
    [Serializable()]
    public class ParameterValue : System.ICloneable {
        
        [XmlAttribute("value")]
        public string Value;
        
        private ParameterDef m_Def;
        
        internal ExtendedPropertyArrayList ExtendedPropertyList = new ExtendedPropertyArrayList();
        
        public ParameterValue() {
        }
        
        public ParameterValue(string p_Value) : 
                this(p_Value, null) {
        }
        
        /// <summary>
        /// The value must be non-empty, so a value can never be constructed with empty text. Null
        /// extended properties leave the list empty.
        /// </summary>
        public ParameterValue(string p_Value, params ExtendedProperty[] p_ExtendedProperties) {
            if ((p_Value == null)) {
                throw new System.ArgumentNullException("p_Value");
            }
            if ((p_Value.Length == 0)) {
                throw new System.ArgumentException("Empty", "p_Value");
            }
            this.Value = p_Value;
            this.ExtendedProperties = p_ExtendedProperties;
        }
        
        public ExtendedProperty[] ExtendedProperties {
            get {
                if ((this.ExtendedPropertyList.Count == 0)) {
                    return null;
                }
                return this.AllExtendedProperties;
            }
            set {
                this.ExtendedPropertyList.Clear();
                if ((value != null)) {
                    this.ExtendedPropertyList.AddRange(value);
                }
            }
        }
        
        /// <summary>
        /// Uses an ordinal, case-sensitive match and returns the first property with that name, or
        /// null if none matches.
        /// </summary>
        public string GetExtendedProperty(string p_Name) {
            foreach (ExtendedProperty property in this.ExtendedPropertyList) {
                if ((String.Compare(property.Name, p_Name) == 0)) {
                    return property.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// An extended property named "ToString" replaces the raw value as display text. For
        /// example, value "42" with ToString="Answer" displays as Answer.
        /// </summary>
        public override string ToString() {
            if ((this.Value == null)) {
                return this.Value;
            }
            string text = this.Value;
            if ((this.ExtendedPropertyList.Count > 0)) {
                string extendedText = this.GetExtendedProperty("ToString");
                if ((extendedText != null)) {
                    text = extendedText;
                }
            }
            return text;
        }
        
        /// <summary>
        /// This goes through the checking constructor, so cloning a value whose Value is null or
        /// empty throws. The definition link is not copied.
        /// </summary>
        public object Clone() {
            ParameterValue clone = new ParameterValue(this.Value);
            foreach (ExtendedProperty property in this.ExtendedPropertyList) {
                clone.ExtendedPropertyList.Add(property.Clone());
            }
            return clone;
        }
        
        public ExtendedProperty[] AllExtendedProperties {
            get {
                return ((ExtendedProperty[])(this.ExtendedPropertyList.ToArray(typeof(ExtendedProperty))));
            }
        }
        
        internal void UpdateDef(ParameterDef p_Def) {
            m_Def = p_Def;
        }
    }
    
    [XmlInclude(typeof(ParameterValue))]
    internal class ParameterValueArrayList : ArrayList {
        internal ParameterValueArrayList() : 
                base() {
        }
    }
}
