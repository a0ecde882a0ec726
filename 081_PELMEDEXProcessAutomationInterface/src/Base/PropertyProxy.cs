/*
 * Wraps one property as a name, a label, a type and getter and setter delegates, so a property
 * grid can read and write it through Value.
 */
using System;

namespace PELMEDEX.ProcessAutomation.Base
{
    /// <summary>One property of a designable object as the property grid shows it: name, label, type, and how to read and write it.</summary>
    public class PropertyProxy
    {
        private readonly Func<object> _getter;
        private readonly Action<object> _setter;

        public PropertyProxy(string name, string displayName, Type propertyType, Func<object> getter, Action<object> setter, bool isReadOnly)
        {
            Name = name;
            DisplayName = displayName;
            PropertyType = propertyType;
            _getter = getter;
            _setter = setter;
            // A missing setter always makes the property read-only, so the Value setter never
            // invokes a null delegate.
            IsReadOnly = isReadOnly || setter == null;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public Type PropertyType { get; private set; }
        public bool IsReadOnly { get; private set; }

        public object Value
        {
            // The getter runs on every read, and no value is cached.
            get { return _getter(); }
            set
            {
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("The property " + Name + " is read-only.");
                }
                _setter(value);
            }
        }
    }
}
