// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactFilterMatch.
using System;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>One property compared with a value (case-insensitive); the value "*" matches anything.</summary>
    public class ContactFilterMatch : ContactFilterItem
    {
        public ContactFilterMatch(ContactProperty property, ContactFilterType type, string value) { Property = property; Type = type; Value = value ?? string.Empty; }
        public ContactProperty Property { get; private set; }
        public ContactFilterType Type { get; private set; }
        public string Value { get; private set; }

        internal override bool Matches(ContactEntry e)
        {
            if (Value == "*") return Type != ContactFilterType.NotEqual;
            string v = e.Get(Property) ?? string.Empty;
            switch (Type)
            {
                case ContactFilterType.Equal: return string.Equals(v, Value, StringComparison.OrdinalIgnoreCase);
                case ContactFilterType.NotEqual: return !string.Equals(v, Value, StringComparison.OrdinalIgnoreCase);
                case ContactFilterType.BeginsWith: return v.StartsWith(Value, StringComparison.OrdinalIgnoreCase);
                default: return v.IndexOf(Value, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }
    }
}
