using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>XML form of a designable object: a property written as a child element (its value's own XML).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class DoXmlElementAttribute : Attribute
    {
        public DoXmlElementAttribute(string propertyName, string elementName)
        {
            PropertyName = propertyName;
            ElementName = elementName;
        }

        public string PropertyName { get; private set; }
        public string ElementName { get; private set; }
    }
}
