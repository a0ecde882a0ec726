// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactEntry.
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>A contact of a directory (from the data file's Contact fields FirstName, LastName, DisplayName, CompanyName, Fax, BusinessPhone, BusinessPhone2, DisplayTypeId).</summary>
    public class ContactEntry
    {
        internal ContactEntry(ServerContact c)
        {
            Id = c.Id;
            FirstName = c["FirstName"]; LastName = c["LastName"];
            DisplayName = c["DisplayName"].Length > 0 ? c["DisplayName"] : (FirstName + " " + LastName).Trim();
            Company = c["CompanyName"];
            Fax = new ContactPhoneNumber(c["Fax"]);
            BusinessPhone = new ContactPhoneNumber(c["BusinessPhone"]);
            BusinessPhone2 = new ContactPhoneNumber(c["BusinessPhone2"]);
            DisplayTypeId = c["DisplayTypeId"];
            Extension = c["Extension"];
            StatusUri = c["StatusUri"].Length > 0 ? c["StatusUri"] : UserOfExtension(Extension);
        }

        // The user whose status this contact shows: the StatusUri field, else the user with the contact's extension.
        static string UserOfExtension(string ext)
        {
            if (ext.Length == 0) return string.Empty;
            ServerUser u; lock (StandInServer.Instance.SyncRoot) u = StandInServer.Instance.Data.Users.Find(x => x.Extension == ext);
            return u == null ? string.Empty : u.Id;
        }

        public string Extension { get; private set; }
        public string StatusUri { get; private set; }
        public ContactPhoneNumber GetDefaultPhoneNumber() { return BusinessPhone.PhoneNumber.Length > 0 ? BusinessPhone : BusinessPhone2; }
        public string GetDisplayableIdentifier()
        {
            string s = DisplayName.Length > 0 ? DisplayName : GetDefaultPhoneNumber().PhoneNumber;
            return s.Length > 0 ? s : Id;
        }

        public string Id { get; private set; }
        public string DisplayName { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Company { get; private set; }
        public ContactPhoneNumber Fax { get; private set; }
        public ContactPhoneNumber BusinessPhone { get; private set; }
        public ContactPhoneNumber BusinessPhone2 { get; private set; }
        public string DisplayTypeId { get; private set; }

        internal string Get(ContactProperty p)
        {
            switch (p)
            {
                case ContactProperty.FirstName: return FirstName;
                case ContactProperty.LastName: return LastName;
                case ContactProperty.Company: return Company;
                case ContactProperty.Fax: return Fax.PhoneNumber;
                case ContactProperty.BusinessPhone: return BusinessPhone.PhoneNumber;
                case ContactProperty.BusinessPhone2: return BusinessPhone2.PhoneNumber;
                case ContactProperty.DisplayTypeId: return DisplayTypeId;
                default: return DisplayName;
            }
        }
    }
}
