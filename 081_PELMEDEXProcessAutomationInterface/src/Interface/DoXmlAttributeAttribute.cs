using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>XML form of a designable object: a property written as an XML attribute.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class DoXmlAttributeAttribute : Attribute
    {
        public DoXmlAttributeAttribute(string propertyName, string attributeName)
        {
            PropertyName = propertyName;
            AttributeName = attributeName;
        }

        public string PropertyName { get; private set; }
        public string AttributeName { get; private set; }
    }
}
