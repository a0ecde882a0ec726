// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactPhoneNumber.
namespace PELMEDEX.IceLib.Directories
{
    public class ContactPhoneNumber
    {
        public ContactPhoneNumber(string number) { PhoneNumber = number ?? string.Empty; }
        public string PhoneNumber { get; private set; }
        public string DialString { get { return PhoneNumber; } }
        public override string ToString() { return PhoneNumber; }
    }
}
