/*
 * Turns objects into XML and back by reflection, driven by the DoXml* attributes on their classes.
 * Writing walks the object graph recursively through WriteXml, WriteContainer and WriteValue,
 * writing simple values in the invariant culture. Reading loads the whole document into an
 * XmlDocument and fills the target with ReadElement. ReadElement creates nested objects through
 * Create, which finds their classes by element name with FindType, and it adds container entries
 * into the lists the target already holds. Text is converted back into property values with
 * TypeDescriptor converters in the invariant culture, so values written by ToText read back
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// The XML form of designable objects (and of other objects described by DoXml* attributes). An object is an element
    /// named by its class's own DoXmlName (else its class name); a designable object has "id" and "name" attributes;
    /// DoXmlAttribute properties are attributes, DoXmlElement properties child elements, DoXmlList and DoXmlOtherChildren
    /// properties elements holding their items (texts as &lt;Item&gt;, objects as their own elements), DoXmlChildren the
    /// object's Children. Reading creates the objects by element name and fills existing lists and objects; lists of
    /// kind NonDeserializableManifestList are written only.
    /// </summary>
    public static class DoXmlHelper
    {
        /// <summary>
        /// Element name for a simple value inside a container, and also the marker AddItems uses to
        /// treat an entry as text.
        /// </summary>
        public const string ItemElement = "Item";
        /// <summary>
        /// Cache from element name to class, filled lazily by FindType and guarded by locking on
        /// typeof(DoXmlHelper).
        /// </summary>
        private static Dictionary<string, Type> _typesByName;

        #region Writing

        public static byte[] Serialize(object obj)
        {
            // An empty namespace writes the root element without a namespace.
            return Serialize(obj, string.Empty);
        }

        /// <summary>The object as a UTF-8 XML document whose root element is in the given namespace.</summary>
        public static byte[] Serialize(object obj, string xmlns)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // UTF8Encoding(false) leaves out the byte order mark; the writer is disposed
                // before ToArray, so all buffered output has reached the stream.
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartDocument();
                    WriteXml(writer, obj, true, xmlns);
                    writer.WriteEndDocument();
                }
                return stream.ToArray();
            }
        }

        /// <summary>Writes the object; with <paramref name="writeElement"/> false only its attributes and children (its element is open).</summary>
        public static void WriteXml(XmlWriter writer, object obj, bool writeElement, string xmlns)
        {
            // obj must not be null, since GetType would throw.
            Type type = obj.GetType();
            if (writeElement)
            {
                if (string.IsNullOrEmpty(xmlns))
                {
                    writer.WriteStartElement(ElementName(type));
                }
                else
                {
                    writer.WriteStartElement(ElementName(type), xmlns);
                }
            }
            IDesignableObject designableObject = obj as IDesignableObject;
            if (designableObject != null)
            {
                // A missing id or name is written as an empty attribute, so every designable
                // object carries both attributes.
                writer.WriteAttributeString("id", designableObject.Id ?? string.Empty);
                writer.WriteAttributeString("name", designableObject.Name ?? string.Empty);
            }
            foreach (DoXmlAttributeAttribute a in Attributes<DoXmlAttributeAttribute>(type))
            {
                object value = GetValue(obj, a.PropertyName);
                // Null properties are left out entirely, so on reading they keep whatever value
                // the new object starts with.
                if (value != null)
                {
                    writer.WriteAttributeString(a.AttributeName, ToText(value));
                }
            }
            foreach (DoXmlElementAttribute a in Attributes<DoXmlElementAttribute>(type))
            {
                object value = GetValue(obj, a.PropertyName);
                if (value != null)
                {
                    writer.WriteStartElement(a.ElementName);
                    WriteValue(writer, value);
                    writer.WriteEndElement();
                }
            }
            foreach (DoXmlListAttribute a in Attributes<DoXmlListAttribute>(type))
            {
                // List and other-children properties share WriteContainer, and a null property
                // writes no element at all.
                WriteContainer(writer, a.ElementName, GetValue(obj, a.PropertyName));
            }
            foreach (DoXmlOtherChildrenAttribute a in Attributes<DoXmlOtherChildrenAttribute>(type))
            {
                WriteContainer(writer, a.ElementName, GetValue(obj, a.PropertyName));
            }
            foreach (DoXmlChildrenAttribute a in Attributes<DoXmlChildrenAttribute>(type))
            {
                // Children are taken from the object itself rather than from the attribute's
                // property, so a class that is not designable writes nothing here.
                WriteContainer(writer, a.ElementName, designableObject != null ? designableObject.Children : null);
            }
            if (writeElement)
            {
                writer.WriteEndElement();
            }
        }

        private static void WriteContainer(XmlWriter writer, string elementName, object value)
        {
            if (value == null)
            {
                return;
            }
            writer.WriteStartElement(elementName);
            // A string is an IEnumerable of characters, so it is kept out of the item loop.
            if (value is IEnumerable && !(value is string))
            {
                foreach (object item in (IEnumerable)value)
                {
                    // Null entries are skipped, so a list containing nulls reads back shorter.
                    if (item != null)
                    {
                        WriteValue(writer, item);
                    }
                }
            }
            else
            {
                // A single value that is not enumerable is nested as its own element inside the
                // container, e.g. a Settings container holding one element named after the value's
                // class.
                WriteXml(writer, value, true, null);
            }
            writer.WriteEndElement();
        }

        private static void WriteValue(XmlWriter writer, object value)
        {
            // Simple values become an Item element with text; anything else is written as a full
            // element named after its class.
            if (IsSimple(value.GetType()))
            {
                writer.WriteElementString(ItemElement, ToText(value));
            }
            else
            {
                WriteXml(writer, value, true, null);
            }
        }

        #endregion

        #region Reading

        /// <summary>Reads a new object of the type from the stream.</summary>
        public static object Deserialize(Type type, Stream stream)
        {
            XmlElement root = Load(stream);
            // The type needs a public parameterless constructor. The root element's name is not
            // compared with the type; its content is read into the new object regardless.
            object target = Activator.CreateInstance(type);
            ReadElement(root, target);
            return target;
        }

        /// <summary>Reads the stream into an existing object.</summary>
        public static void Deserialize(object target, Stream stream)
        {
            ReadElement(Load(stream), target);
        }

        /// <summary>Reads the element the reader is on into an existing object.</summary>
        public static void ReadXml(XmlReader reader, object target, object context)
        {
            XmlDocument document = new XmlDocument();
            // MoveToContent skips the declaration and whitespace, so ReadSubtree starts at the
            // element itself.
            reader.MoveToContent();
            document.Load(reader.ReadSubtree());
            ReadElement(document.DocumentElement, target);
        }

        private static XmlElement Load(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            if (stream.CanSeek)
            {
                // a stream just filled by the caller (the package import copies a part into it) is read from its start
                stream.Position = 0;
            }
            document.Load(stream);
            return document.DocumentElement;
        }

        /// <summary>Reads an element into an object (see the class summary).</summary>
        public static void ReadElement(XmlElement element, object target)
        {
            Type type = target.GetType();
            IDesignableObject designableObject = target as IDesignableObject;
            if (designableObject != null)
            {
                // Id and name are set only when present, so missing attributes keep the values the
                // object already had.
                if (element.HasAttribute("id"))
                {
                    designableObject.Id = element.GetAttribute("id");
                }
                if (element.HasAttribute("name"))
                {
                    designableObject.Name = element.GetAttribute("name");
                }
            }
            foreach (DoXmlAttributeAttribute a in Attributes<DoXmlAttributeAttribute>(type))
            {
                // XML attributes are matched by name, and those not described on the class are
                // ignored.
                if (element.HasAttribute(a.AttributeName))
                {
                    SetText(target, a.PropertyName, element.GetAttribute(a.AttributeName));
                }
            }
            foreach (DoXmlElementAttribute a in Attributes<DoXmlElementAttribute>(type))
            {
                // Only the first child element with the name is read; a later one with the same
                // name is ignored.
                XmlElement child = Child(element, a.ElementName);
                if (child != null)
                {
                    ReadValueInto(target, a.PropertyName, child);
                }
            }
            foreach (DoXmlListAttribute a in Attributes<DoXmlListAttribute>(type))
            {
                XmlElement child = Child(element, a.ElementName);
                if (child != null)
                {
                    ReadContainer(target, a.PropertyName, child);
                }
            }
            foreach (DoXmlOtherChildrenAttribute a in Attributes<DoXmlOtherChildrenAttribute>(type))
            {
                XmlElement child = Child(element, a.ElementName);
                if (child != null)
                {
                    ReadContainer(target, a.PropertyName, child);
                }
            }
            foreach (DoXmlChildrenAttribute a in Attributes<DoXmlChildrenAttribute>(type))
            {
                XmlElement child = Child(element, a.ElementName);
                // Entries are added to the object's existing Children, so items already there stay
                // and reading into a filled object appends to it.
                if (child != null && designableObject != null && designableObject.Children != null)
                {
                    AddItems(designableObject.Children, child);
                }
            }
        }

        private static void ReadValueInto(object target, string propertyName, XmlElement container)
        {
            PropertyInfo property = Property(target.GetType(), propertyName);
            if (property == null)
            {
                return;
            }
            // A simple value may be wrapped or bare, e.g. both a Count element holding an Item
            // element with 3 and a Count element holding just 3 set Count to 3.
            XmlElement valueElement = FirstElement(container);
            if (IsSimple(property.PropertyType))
            {
                SetText(target, propertyName, valueElement != null ? valueElement.InnerText : container.InnerText);
                return;
            }
            if (valueElement == null)
            {
                return;
            }
            // An existing object is filled in place; a new one is created only when the property
            // is null and can be set.
            object existing = property.GetValue(target, null);
            if (existing != null)
            {
                ReadElement(valueElement, existing);
            }
            else if (property.CanWrite)
            {
                object created = Create(valueElement, property.PropertyType);
                if (created != null)
                {
                    property.SetValue(target, created, null);
                }
            }
        }

        private static void ReadContainer(object target, string propertyName, XmlElement container)
        {
            PropertyInfo property = Property(target.GetType(), propertyName);
            if (property == null)
            {
                return;
            }
            object existing = property.GetValue(target, null);
            // Lists of this kind are written, but their element is skipped when reading.
            if (existing is NonDeserializableManifestList)
            {
                return;
            }
            if (existing is IEnumerable && !(existing is string))
            {
                // An existing list is appended to rather than replaced.
                AddItems(existing, container);
                return;
            }
            // A value that is not a list is read from the first element inside the container, the
            // same shape WriteContainer writes for a single value.
            XmlElement valueElement = FirstElement(container);
            if (valueElement == null)
            {
                return;
            }
            if (existing != null)
            {
                ReadElement(valueElement, existing);
            }
            else if (property.CanWrite)
            {
                object created = Create(valueElement, property.PropertyType);
                if (created != null)
                {
                    property.SetValue(target, created, null);
                }
            }
        }

        /// <summary>Adds the items of the container element to a list: texts through Add(string), objects through Add of their kind.</summary>
        private static void AddItems(object list, XmlElement container)
        {
            foreach (XmlNode node in container.ChildNodes)
            {
                XmlElement itemElement = node as XmlElement;
                if (itemElement == null)
                {
                    continue;
                }
                // An Item with no child element is text; && binds tighter than ||, so both halves
                // require the Item name. An Item that wraps an element goes on to Create, which
                // returns null unless some class maps to the name Item.
                if (itemElement.LocalName == ItemElement && !itemElement.HasChildNodes || itemElement.LocalName == ItemElement && FirstElement(itemElement) == null)
                {
                    InvokeAdd(list, itemElement.InnerText);
                    continue;
                }
                // Entries whose element name matches no known class are skipped, because the
                // expected type object is never created.
                object item = Create(itemElement, typeof(object));
                if (item == null)
                {
                    continue;
                }
                IDesignableObjectList designableList = list as IDesignableObjectList;
                // Designable objects go through IDesignableObjectList.Add rather than reflection.
                if (designableList != null && item is IDesignableObject)
                {
                    designableList.Add((IDesignableObject)item);
                }
                else
                {
                    InvokeAdd(list, item);
                }
            }
        }

        private static void InvokeAdd(object list, object item)
        {
            // An Add with the exact parameter type is tried first, then the first public Add whose
            // single parameter accepts the item, e.g. Add(object) for a string; after that
            // IList.Add is used, and with none of these the item is dropped.
            MethodInfo add = list.GetType().GetMethod("Add", new[] { item.GetType() });
            if (add == null)
            {
                foreach (MethodInfo method in list.GetType().GetMethods())
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == "Add" && parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(item))
                    {
                        add = method;
                        break;
                    }
                }
            }
            if (add != null)
            {
                add.Invoke(list, new[] { item });
            }
            else if (list is IList)
            {
                ((IList)list).Add(item);
            }
        }

        /// <summary>Makes the object an element stands for (by its name, else the expected type) and reads the element into it.</summary>
        private static object Create(XmlElement element, Type expected)
        {
            // The element name takes priority over the declared type, so a property declared as a
            // base class can hold any subclass written under its own name.
            Type type = FindType(element.LocalName);
            if (type == null && !expected.IsAbstract && !expected.IsInterface && expected != typeof(object))
            {
                type = expected;
            }
            // Non-public parameterless constructors count as well, matching
            // Activator.CreateInstance(type, true) below.
            if (type == null || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            object created = Activator.CreateInstance(type, true);
            ReadElement(element, created);
            return created;
        }

        #endregion

        #region Helpers

        /// <summary>The element name of a class: its own DoXmlName, else its name.</summary>
        public static string ElementName(Type type)
        {
            // inherit is false, so a subclass without its own DoXmlName uses its class name rather
            // than its base class's name.
            object[] names = type.GetCustomAttributes(typeof(DoXmlNameAttribute), false);
            return names.Length > 0 ? ((DoXmlNameAttribute)names[0]).Name : type.Name;
        }

        /// <summary>The class an element name stands for, among the loaded assemblies.</summary>
        public static Type FindType(string elementName)
        {
            lock (typeof(DoXmlHelper))
            {
                // An unknown name triggers a fresh scan of all loaded assemblies, so classes from
                // assemblies loaded since the last scan are found; the cached dictionary is
                // replaced, not extended.
                if (_typesByName == null || !_typesByName.ContainsKey(elementName))
                {
                    _typesByName = new Dictionary<string, Type>();
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (assembly.IsDynamic)
                        {
                            continue;
                        }
                        Type[] types;
                        try
                        {
                            types = assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            types = Array.FindAll(ex.Types, t => t != null);
                        }
                        foreach (Type type in types)
                        {
                            // Only concrete classes without open generic parameters are mapped,
                            // and only if they are designable or carry a DoXmlName, DoXmlAttribute
                            // or DoXmlList attribute.
                            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                                && (typeof(IDesignableObject).IsAssignableFrom(type) || type.GetCustomAttributes(typeof(DoXmlNameAttribute), false).Length > 0
                                    || type.GetCustomAttributes(typeof(DoXmlAttributeAttribute), true).Length > 0 || type.GetCustomAttributes(typeof(DoXmlListAttribute), true).Length > 0))
                            {
                                string name = ElementName(type);
                                // When two classes share an element name, the first one found
                                // keeps it, which depends on assembly and type order.
                                if (!_typesByName.ContainsKey(name))
                                {
                                    _typesByName.Add(name, type);
                                }
                            }
                        }
                    }
                }
                Type found;
                _typesByName.TryGetValue(elementName, out found);
                return found;
            }
        }

        private static IEnumerable<T> Attributes<T>(Type type) where T : Attribute
        {
            List<T> list = new List<T>();
            // inherit is true, so attributes declared on base classes apply to subclasses as well.
            foreach (object attribute in type.GetCustomAttributes(typeof(T), true))
            {
                list.Add((T)attribute);
            }
            return list;
        }

        private static PropertyInfo Property(Type type, string name)
        {
            // Walks up the hierarchy one class at a time with DeclaredOnly, so a property
            // redeclared in a subclass is found there first instead of causing an ambiguous match.
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        private static object GetValue(object obj, string propertyName)
        {
            PropertyInfo property = Property(obj.GetType(), propertyName);
            // Indexers count as absent and read as null.
            return property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(obj, null) : null;
        }

        private static void SetText(object target, string propertyName, string text)
        {
            PropertyInfo property = Property(target.GetType(), propertyName);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            // Nullable properties are converted through their underlying type, e.g. an int?
            // property given the text 5 gets 5.
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // Conversion uses the invariant culture to match ToText, so "1.5" reads back as 1.5
            // whatever the machine's culture is.
            object value = type == typeof(string) ? text : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            property.SetValue(target, value, null);
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Values of these types are written as text; values of all other types are written as
            // nested elements.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        private static string ToText(object value)
        {
            if (value is DateTime)
            {
                // RoundtripKind keeps the DateTime's Kind, e.g. a UTC value keeps its trailing Z.
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            if (value is bool)
            {
                // Lowercase, as XML booleans are written, where bool.ToString would give "True".
                return (bool)value ? "true" : "false";
            }
            IFormattable formattable = value as IFormattable;
            // Enums go through ToString, which gives the member name (names joined by commas for
            // flags), and the enum converter reads that form back.
            return formattable != null && !(value is Enum) ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        private static XmlElement Child(XmlElement element, string name)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // Matches on the local name only, so a prefix or namespace on the child makes no
                // difference.
                if (node is XmlElement && node.LocalName == name)
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }

        private static XmlElement FirstElement(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // Text, comment and whitespace nodes are skipped.
                if (node is XmlElement)
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }

        #endregion
    }
}
