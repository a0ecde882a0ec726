/*
 * Turns a Catalog or PersonalRules object graph into XML by walking it depth-first, with one
 * private writer method per type. Each writer emits an element, then its attributes, then its
 * child lists. The two public entry points start the document and write a nil root for a null
 * argument; otherwise they hand the root to the matching typed writer, which calls the writers of
 * its members in a fixed order. Every typed writer follows one pattern. A null object becomes an
 * xsi:nil element only when isNullable is set, and a subclass instance is rejected when needType
 * is false. A null array is skipped, while an empty array still produces an empty wrapper element.
 * All elements and attributes use the empty namespace.
 */
namespace PELMEDEX.ThinClient.Rules {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Every method writes through the base class's XmlWriter state, so each element opened by
    /// WriteStartElement must be closed by a matching WriteEndElement before the next sibling
    /// starts. The methods below keep that pairing within each method.
    /// </summary>
    internal class XmlSerializationWriter12064317240 : System.Xml.Serialization.XmlSerializationWriter {
        
        /// <summary>
        /// Writes a whole Catalog document. The argument is typed object, and an object that is not
        /// a Catalog fails at the cast with an InvalidCastException before the root element is
        /// written.
        /// </summary>
        public void Write18_Catalog(object o) {
            WriteStartDocument();
            // A null root still yields a well-formed document: a single empty Catalog element
            // marked xsi:nil, so a reader can tell a missing catalog from an empty one.
            if ((o == null)) {
                WriteNullTagLiteral(@"Catalog", @"");
                return;
            }
            TopLevelElement();
            // isNullable true keeps the nil path available. needType false demands the exact
            // Catalog type, so a subclass instance throws instead of being written with an
            // xsi:type attribute.
            this.Write12_Catalog(@"Catalog", @"", ((Catalog)(o)), true, false);
        }
        
        /// <summary>
        /// Same flow as Write18_Catalog for a PersonalRules root. The class keeps no fields of its
        /// own, so each call produces one independent document through the base writer.
        /// </summary>
        public void Write19_PersonalRules(object o) {
            WriteStartDocument();
            if ((o == null)) {
                WriteNullTagLiteral(@"PersonalRules", @"");
                return;
            }
            TopLevelElement();
            this.Write17_PersonalRules(@"PersonalRules", @"", ((PersonalRules)(o)), true, false);
        }
        
        /// <summary>
        /// Writes a PersonalRules element whose only content is the Rules list. For example, an
        /// object holding two rules produces PersonalRules, then Rules, then two Rule elements; a
        /// null Rules array produces an empty PersonalRules element.
        /// </summary>
        private void Write17_PersonalRules(string n, string ns, PersonalRules o, bool isNullable, bool needType) {
            // With isNullable false, a null object writes nothing at all, so the parent element
            // simply lacks this child.
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            // The exact-type check rejects derived classes because this method only writes the
            // members of PersonalRules itself. CreateUnknownTypeException builds the exception
            // that reports the unexpected type.
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(PersonalRules))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            // When set, an xsi:type attribute names the type so a reader can choose the class for
            // a polymorphic slot.
            if ((needType == true)) {
                WriteXsiType(@"PersonalRules", @"");
            }
            Rule[] rules = ((Rule[])(o.Rules));
            // A null array writes no Rules wrapper, whereas an empty array writes an empty one.
            // This lets a reader restore null and zero-length arrays differently.
            if ((rules != null)) {
                WriteStartElement(@"Rules", @"", null, false);
                for (int i = 0; (i < rules.Length); i++) {
                    // Each entry is written with isNullable true, so a null slot inside the array
                    // becomes a nil Rule element, and the array's length and positions survive a
                    // round-trip.
                    this.Write16_Rule(@"Rule", @"", ((Rule)(rules[i])), true, false);
                }
                WriteEndElement();
            }
            // WriteEndElement(o) closes the element that WriteStartElement opened for the same
            // object.
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes one Rule: three attributes first, then the Conditions and Actions lists in that
        /// order. Attributes must come before child elements, because an XmlWriter cannot add
        /// attributes once element content has begun.
        /// </summary>
        private void Write16_Rule(string n, string ns, Rule o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Rule))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Rule", @"");
            }
            // WriteAttribute skips a null string, so a rule with no label or event name simply has
            // no label or event attribute.
            WriteAttribute(@"label", @"", ((string)(o.Label)));
            WriteAttribute(@"event", @"", ((string)(o.EventName)));
            // Booleans go through XmlConvert, which gives the lowercase XML Schema forms. For
            // example, Active true becomes active="true" regardless of the current culture, and
            // false is still written because a bool is never null.
            WriteAttribute(@"active", @"", System.Xml.XmlConvert.ToString(((bool)(o.Active))));
            // Trace: a rule with two conditions and a null Actions array writes Rule, then
            // Conditions containing two Condition elements, and no Actions element.
            Condition[] conditions = ((Condition[])(o.Conditions));
            if ((conditions != null)) {
                WriteStartElement(@"Conditions", @"", null, false);
                for (int i = 0; (i < conditions.Length); i++) {
                    this.Write14_Condition(@"Condition", @"", ((Condition)(conditions[i])), true, false);
                }
                WriteEndElement();
            }
            Action[] actions = ((Action[])(o.Actions));
            if ((actions != null)) {
                WriteStartElement(@"Actions", @"", null, false);
                for (int i = 0; (i < actions.Length); i++) {
                    this.Write15_Action(@"Action", @"", ((Action)(actions[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes one Action, with its name and terminating flag as attributes and its Parameters
        /// as a nested list. Each entry goes to Write13_Parameter, the same writer
        /// Write14_Condition uses, so parameters have one shape under both conditions and actions.
        /// </summary>
        private void Write15_Action(string n, string ns, Action o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Action))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Action", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"terminating", @"", System.Xml.XmlConvert.ToString(((bool)(o.Terminating))));
            Parameter[] parameters = ((Parameter[])(o.Parameters));
            if ((parameters != null)) {
                WriteStartElement(@"Parameters", @"", null, false);
                for (int i = 0; (i < parameters.Length); i++) {
                    this.Write13_Parameter(@"Parameter", @"", ((Parameter)(parameters[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes a Parameter with its datatype attribute and a ParameterValues list. Values are
        /// handled by Write9_ParameterValue, which parameter templates in Write10_ParameterTemplate
        /// also use.
        /// </summary>
        private void Write13_Parameter(string n, string ns, Parameter o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Parameter))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Parameter", @"");
            }
            WriteAttribute(@"datatype", @"", ((string)(o.Datatype)));
            ParameterValue[] parameterValues = ((ParameterValue[])(o.ParameterValues));
            if ((parameterValues != null)) {
                WriteStartElement(@"ParameterValues", @"", null, false);
                for (int i = 0; (i < parameterValues.Length); i++) {
                    this.Write9_ParameterValue(@"ParameterValue", @"", ((ParameterValue)(parameterValues[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes the value attribute, then any ExtendedProperties children. A null Value leaves
        /// out the attribute but still writes the element and its properties.
        /// </summary>
        private void Write9_ParameterValue(string n, string ns, ParameterValue o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(ParameterValue))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"ParameterValue", @"");
            }
            WriteAttribute(@"value", @"", ((string)(o.Value)));
            ExtendedProperty[] extendedProperties = ((ExtendedProperty[])(o.ExtendedProperties));
            if ((extendedProperties != null)) {
                WriteStartElement(@"ExtendedProperties", @"", null, false);
                for (int i = 0; (i < extendedProperties.Length); i++) {
                    this.Write8_ExtendedProperty(@"ExtendedProperty", @"", ((ExtendedProperty)(extendedProperties[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes only name and value attributes, with no children. A property with both fields
        /// null becomes an empty ExtendedProperty element.
        /// </summary>
        private void Write8_ExtendedProperty(string n, string ns, ExtendedProperty o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(ExtendedProperty))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"ExtendedProperty", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"value", @"", ((string)(o.Value)));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes a Condition with name, type and negative attributes, then its Parameters list.
        /// negative is a bool, so it is always present, for example negative="false".
        /// </summary>
        private void Write14_Condition(string n, string ns, Condition o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Condition))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Condition", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"type", @"", ((string)(o.Type)));
            WriteAttribute(@"negative", @"", System.Xml.XmlConvert.ToString(((bool)(o.Negative))));
            Parameter[] parameters = ((Parameter[])(o.Parameters));
            if ((parameters != null)) {
                WriteStartElement(@"Parameters", @"", null, false);
                for (int i = 0; (i < parameters.Length); i++) {
                    this.Write13_Parameter(@"Parameter", @"", ((Parameter)(parameters[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes the Catalog's five optional lists in a fixed order: ConditionDefTypeOrder,
        /// Events, ConditionDefs, ActionDefs, RuleTemplates. Each list is skipped when null and
        /// otherwise wrapped in an element named after it.
        /// </summary>
        private void Write12_Catalog(string n, string ns, Catalog o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Catalog))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Catalog", @"");
            }
            // ConditionDefTypeOrder is a StringCollection, so it is walked by Count. Each entry
            // becomes a string element, and a null entry is written as a nil string element rather
            // than dropped.
            System.Collections.Specialized.StringCollection conditionDefTypeOrder = ((System.Collections.Specialized.StringCollection)(o.ConditionDefTypeOrder));
            if ((conditionDefTypeOrder != null)) {
                WriteStartElement(@"ConditionDefTypeOrder", @"", null, false);
                for (int i = 0; (i < conditionDefTypeOrder.Count); i++) {
                    WriteNullableStringLiteral(@"string", @"", ((string)(conditionDefTypeOrder[i])));
                }
                WriteEndElement();
            }
            Event[] events = ((Event[])(o.Events));
            if ((events != null)) {
                WriteStartElement(@"Events", @"", null, false);
                for (int i = 0; (i < events.Length); i++) {
                    this.Write2_Event(@"Event", @"", ((Event)(events[i])), true, false);
                }
                WriteEndElement();
            }
            ConditionDef[] conditionDefs = ((ConditionDef[])(o.ConditionDefs));
            if ((conditionDefs != null)) {
                WriteStartElement(@"ConditionDefs", @"", null, false);
                for (int i = 0; (i < conditionDefs.Length); i++) {
                    this.Write6_ConditionDef(@"ConditionDef", @"", ((ConditionDef)(conditionDefs[i])), true, false);
                }
                WriteEndElement();
            }
            ActionDef[] actionDefs = ((ActionDef[])(o.ActionDefs));
            if ((actionDefs != null)) {
                WriteStartElement(@"ActionDefs", @"", null, false);
                for (int i = 0; (i < actionDefs.Length); i++) {
                    this.Write7_ActionDef(@"ActionDef", @"", ((ActionDef)(actionDefs[i])), true, false);
                }
                WriteEndElement();
            }
            RuleTemplate[] ruleTemplates = ((RuleTemplate[])(o.RuleTemplates));
            if ((ruleTemplates != null)) {
                WriteStartElement(@"RuleTemplates", @"", null, false);
                for (int i = 0; (i < ruleTemplates.Length); i++) {
                    this.Write11_RuleTemplate(@"RuleTemplate", @"", ((RuleTemplate)(ruleTemplates[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes a RuleTemplate: label, event and category attributes, then plain-string
        /// Conditions and Actions lists, then two ParameterTemplate lists. Both template lists use
        /// the same ParameterTemplate element name, so only the enclosing
        /// ConditionParameterTemplates or ActionParameterTemplates wrapper tells them apart.
        /// </summary>
        private void Write11_RuleTemplate(string n, string ns, RuleTemplate o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(RuleTemplate))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"RuleTemplate", @"");
            }
            WriteAttribute(@"label", @"", ((string)(o.Label)));
            WriteAttribute(@"event", @"", ((string)(o.Event)));
            WriteAttribute(@"category", @"", ((string)(o.Category)));
            // A template's conditions and actions are strings, unlike a Rule's objects. For
            // example, Conditions holding "x" and null yields one string element with text x and
            // one nil string element.
            string[] conditions = ((string[])(o.Conditions));
            if ((conditions != null)) {
                WriteStartElement(@"Conditions", @"", null, false);
                for (int i = 0; (i < conditions.Length); i++) {
                    WriteNullableStringLiteral(@"string", @"", ((string)(conditions[i])));
                }
                WriteEndElement();
            }
            string[] actions = ((string[])(o.Actions));
            if ((actions != null)) {
                WriteStartElement(@"Actions", @"", null, false);
                for (int i = 0; (i < actions.Length); i++) {
                    WriteNullableStringLiteral(@"string", @"", ((string)(actions[i])));
                }
                WriteEndElement();
            }
            ParameterTemplate[] conditionParameterTemplates = ((ParameterTemplate[])(o.ConditionParameterTemplates));
            if ((conditionParameterTemplates != null)) {
                WriteStartElement(@"ConditionParameterTemplates", @"", null, false);
                for (int i = 0; (i < conditionParameterTemplates.Length); i++) {
                    this.Write10_ParameterTemplate(@"ParameterTemplate", @"", ((ParameterTemplate)(conditionParameterTemplates[i])), true, false);
                }
                WriteEndElement();
            }
            ParameterTemplate[] actionParameterTemplates = ((ParameterTemplate[])(o.ActionParameterTemplates));
            if ((actionParameterTemplates != null)) {
                WriteStartElement(@"ActionParameterTemplates", @"", null, false);
                for (int i = 0; (i < actionParameterTemplates.Length); i++) {
                    this.Write10_ParameterTemplate(@"ParameterTemplate", @"", ((ParameterTemplate)(actionParameterTemplates[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes element and index attributes, then a ParameterValues list. index is an int
        /// formatted by XmlConvert, so 3 becomes index="3", and it is always written, 0 included.
        /// </summary>
        private void Write10_ParameterTemplate(string n, string ns, ParameterTemplate o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(ParameterTemplate))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"ParameterTemplate", @"");
            }
            WriteAttribute(@"element", @"", ((string)(o.Element)));
            WriteAttribute(@"index", @"", System.Xml.XmlConvert.ToString(((int)(o.Index))));
            ParameterValue[] parameterValues = ((ParameterValue[])(o.ParameterValues));
            if ((parameterValues != null)) {
                WriteStartElement(@"ParameterValues", @"", null, false);
                for (int i = 0; (i < parameterValues.Length); i++) {
                    this.Write9_ParameterValue(@"ParameterValue", @"", ((ParameterValue)(parameterValues[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes an ActionDef: name, label and terminating attributes, then its ParameterDefs
        /// through Write5_ParameterDef, then LimitToEvents as string elements. Write6_ConditionDef
        /// writes the same two lists in the same order.
        /// </summary>
        private void Write7_ActionDef(string n, string ns, ActionDef o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(ActionDef))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"ActionDef", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"label", @"", ((string)(o.Label)));
            WriteAttribute(@"terminating", @"", System.Xml.XmlConvert.ToString(((bool)(o.Terminating))));
            ParameterDef[] parameterDefs = ((ParameterDef[])(o.ParameterDefs));
            if ((parameterDefs != null)) {
                WriteStartElement(@"ParameterDefs", @"", null, false);
                for (int i = 0; (i < parameterDefs.Length); i++) {
                    this.Write5_ParameterDef(@"ParameterDef", @"", ((ParameterDef)(parameterDefs[i])), true, false);
                }
                WriteEndElement();
            }
            string[] limitToEvents = ((string[])(o.LimitToEvents));
            if ((limitToEvents != null)) {
                WriteStartElement(@"LimitToEvents", @"", null, false);
                for (int i = 0; (i < limitToEvents.Length); i++) {
                    WriteNullableStringLiteral(@"string", @"", ((string)(limitToEvents[i])));
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes label, datatype and allowMultipleValues attributes, then a single Editor child
        /// rather than a list.
        /// </summary>
        private void Write5_ParameterDef(string n, string ns, ParameterDef o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(ParameterDef))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"ParameterDef", @"");
            }
            WriteAttribute(@"label", @"", ((string)(o.Label)));
            WriteAttribute(@"datatype", @"", ((string)(o.Datatype)));
            WriteAttribute(@"allowMultipleValues", @"", System.Xml.XmlConvert.ToString(((bool)(o.AllowMultipleValues))));
            // isNullable is false here, so a null Editor writes no Editor element at all instead
            // of a nil one, and the ParameterDef ends with no Editor child.
            this.Write4_Editor(@"Editor", @"", ((Editor)(o.Editor)), false, false);
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes the editor's class and assembly attributes and its EditorOptions list. It is
        /// called only from Write5_ParameterDef.
        /// </summary>
        private void Write4_Editor(string n, string ns, Editor o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Editor))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Editor", @"");
            }
            WriteAttribute(@"class", @"", ((string)(o.Class)));
            WriteAttribute(@"assembly", @"", ((string)(o.Assembly)));
            EditorOption[] editorOptions = ((EditorOption[])(o.EditorOptions));
            if ((editorOptions != null)) {
                WriteStartElement(@"EditorOptions", @"", null, false);
                for (int i = 0; (i < editorOptions.Length); i++) {
                    this.Write3_EditorOption(@"EditorOption", @"", ((EditorOption)(editorOptions[i])), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes one name and value pair; either attribute is omitted when its string is null.
        /// </summary>
        private void Write3_EditorOption(string n, string ns, EditorOption o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(EditorOption))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"EditorOption", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"value", @"", ((string)(o.Value)));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes name, type and label attributes, then ParameterDefs and LimitToEvents lists. It
        /// shares Write5_ParameterDef with Write7_ActionDef, so a parameter definition has the same
        /// shape under both.
        /// </summary>
        private void Write6_ConditionDef(string n, string ns, ConditionDef o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(ConditionDef))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"ConditionDef", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"type", @"", ((string)(o.Type)));
            WriteAttribute(@"label", @"", ((string)(o.Label)));
            ParameterDef[] parameterDefs = ((ParameterDef[])(o.ParameterDefs));
            if ((parameterDefs != null)) {
                WriteStartElement(@"ParameterDefs", @"", null, false);
                for (int i = 0; (i < parameterDefs.Length); i++) {
                    this.Write5_ParameterDef(@"ParameterDef", @"", ((ParameterDef)(parameterDefs[i])), true, false);
                }
                WriteEndElement();
            }
            string[] limitToEvents = ((string[])(o.LimitToEvents));
            if ((limitToEvents != null)) {
                WriteStartElement(@"LimitToEvents", @"", null, false);
                for (int i = 0; (i < limitToEvents.Length); i++) {
                    WriteNullableStringLiteral(@"string", @"", ((string)(limitToEvents[i])));
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        /// <summary>
        /// Writes an Event with name and label attributes only; it is called for each entry of the
        /// Catalog's Events list.
        /// </summary>
        private void Write2_Event(string n, string ns, Event o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(Event))) {
                    throw CreateUnknownTypeException(o);
                }
            }
            WriteStartElement(n, ns, o, false, null);
            if ((needType == true)) {
                WriteXsiType(@"Event", @"");
            }
            WriteAttribute(@"name", @"", ((string)(o.Name)));
            WriteAttribute(@"label", @"", ((string)(o.Label)));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// The base class declares this method abstract, so it must be overridden. It registers no
        /// callbacks because every type here is written through the direct method calls above.
        /// </summary>
        protected override void InitCallbacks() {
        }
    }
}
