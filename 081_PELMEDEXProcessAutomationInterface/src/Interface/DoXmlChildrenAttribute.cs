using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>XML form of a designable object: the element that holds the object's Children.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DoXmlChildrenAttribute : Attribute
    {
        public DoXmlChildrenAttribute(string elementName)
        {
            ElementName = elementName;
        }

        public string ElementName { get; private set; }
    }
}
