// Stand-in for the vendor client SDK (PELMEDEX.IceLib): EditableDirectoryPhoneNumber, a phone number being edited.
namespace PELMEDEX.IceLib.Directories
{
    public class EditableDirectoryPhoneNumber : DirectoryPhoneNumber
    {
        public EditableDirectoryPhoneNumber() : base(string.Empty) { }
        public EditableDirectoryPhoneNumber(DirectoryPhoneNumber number) : base(number) { }
        public new string PhoneNumber { get { return base.PhoneNumber; } set { base.PhoneNumber = value ?? string.Empty; } }
        public new string Extension { get { return base.Extension; } set { base.Extension = value ?? string.Empty; } }
        public new bool AutodialExtension { get { return base.AutodialExtension; } set { base.AutodialExtension = value; } }
    }
}
