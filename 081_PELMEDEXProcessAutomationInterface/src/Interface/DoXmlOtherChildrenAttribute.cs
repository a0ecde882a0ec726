using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>XML form of a designable object: a property holding other designable objects, written as an element holding them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class DoXmlOtherChildrenAttribute : Attribute
    {
        public DoXmlOtherChildrenAttribute(string propertyName, string elementName)
        {
            PropertyName = propertyName;
            ElementName = elementName;
        }

        public string PropertyName { get; private set; }
        public string ElementName { get; private set; }
    }
}
