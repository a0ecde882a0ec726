using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>XML form of a designable object: the XML element name of the class's objects.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DoXmlNameAttribute : Attribute
    {
        public DoXmlNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
