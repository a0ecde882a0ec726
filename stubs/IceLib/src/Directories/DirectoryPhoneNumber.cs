// Stand-in for the vendor client SDK (PELMEDEX.IceLib): DirectoryPhoneNumber, a contact's phone number with its extension.
namespace PELMEDEX.IceLib.Directories
{
    /// <summary>A phone number of a contact: the number, an extension, and whether the extension is dialled automatically.</summary>
    public class DirectoryPhoneNumber
    {
        public DirectoryPhoneNumber(string number) : this(number, string.Empty, false) { }
        public DirectoryPhoneNumber(string number, string extension, bool autodialExtension) { PhoneNumber = number ?? string.Empty; Extension = extension ?? string.Empty; AutodialExtension = autodialExtension; }
        public DirectoryPhoneNumber(DirectoryPhoneNumber other) : this(other == null ? null : other.PhoneNumber, other == null ? null : other.Extension, other != null && other.AutodialExtension) { if (other != null) ContactProperty = other.ContactProperty; }
        /// <summary>Which of the contact's numbers this is (BusinessPhone, HomePhone, ...).</summary>
        public ContactProperty ContactProperty { get; internal set; }
        public string PhoneNumber { get; protected set; }
        public string Extension { get; protected set; }
        public bool AutodialExtension { get; protected set; }
        /// <summary>The number as shown: with " x" and the extension when there is one.</summary>
        public string DisplayString { get { return Extension.Length > 0 ? PhoneNumber + " x" + Extension : PhoneNumber; } }
        /// <summary>The number as dialled: the extension follows after "/^" when dialled automatically, else after "^".</summary>
        public string DialString { get { return Extension.Length == 0 ? PhoneNumber : PhoneNumber + (AutodialExtension ? "/^" : "^") + Extension; } }
        public override string ToString() { return DisplayString; }
    }
}
