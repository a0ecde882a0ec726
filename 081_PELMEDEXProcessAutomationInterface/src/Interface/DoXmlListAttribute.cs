using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>XML form of a designable object: a list property written as an element holding one item per entry.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class DoXmlListAttribute : Attribute
    {
        public DoXmlListAttribute(string propertyName, string elementName)
        {
            PropertyName = propertyName;
            ElementName = elementName;
        }

        public string PropertyName { get; private set; }
        public string ElementName { get; private set; }
    }
}
