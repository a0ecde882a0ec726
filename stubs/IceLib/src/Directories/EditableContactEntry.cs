// Stand-in for the vendor client SDK (PELMEDEX.IceLib): EditableContactEntry, a contact being made or changed, handed to
// ContactDirectory.CreateContactEntryAsync / UpdateContactEntryAsync.
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Directories
{
    public class EditableContactEntry : ContactEntry
    {
        /// <summary>A new, empty contact.</summary>
        public EditableContactEntry() : this(null) { }

        /// <summary>A copy of the contact whose fields can be changed.</summary>
        public EditableContactEntry(ContactEntry entry) : base(entry)
        {
            base.Fax = new EditableDirectoryPhoneNumber(base.Fax);
            base.BusinessPhone = new EditableDirectoryPhoneNumber(base.BusinessPhone);
            base.BusinessPhone2 = new EditableDirectoryPhoneNumber(base.BusinessPhone2);
            base.AssistantPhone = new EditableDirectoryPhoneNumber(base.AssistantPhone);
            base.HomePhone = new EditableDirectoryPhoneNumber(base.HomePhone);
            base.HomePhone2 = new EditableDirectoryPhoneNumber(base.HomePhone2);
            base.MobilePhone = new EditableDirectoryPhoneNumber(base.MobilePhone);
            base.Pager = new EditableDirectoryPhoneNumber(base.Pager);
        }

        public new string FirstName { get { return base.FirstName; } set { base.FirstName = value ?? string.Empty; Fields["FirstName"] = base.FirstName; } }
        public new string LastName { get { return base.LastName; } set { base.LastName = value ?? string.Empty; Fields["LastName"] = base.LastName; } }
        public new string Company { get { return base.Company; } set { base.Company = value ?? string.Empty; Fields["CompanyName"] = base.Company; } }
        public new string DisplayName { get { return base.DisplayName; } set { base.DisplayName = value ?? string.Empty; Fields["DisplayName"] = base.DisplayName; } }
        public new string Assistant { get { return base.Assistant; } set { Fields["Assistant"] = value ?? string.Empty; } }
        public new string Department { get { return base.Department; } set { Fields["Department"] = value ?? string.Empty; } }
        public new string Title { get { return base.Title; } set { Fields["Title"] = value ?? string.Empty; } }
        public new string Notes { get { return base.Notes; } set { Fields["Notes"] = value ?? string.Empty; } }
        public new string Webpage { get { return base.Webpage; } set { Fields["Webpage"] = value ?? string.Empty; } }
        public new string BusinessEmail { get { return base.BusinessEmail; } set { Fields["BusinessEmail"] = value ?? string.Empty; } }
        public new string BusinessAddress { get { return base.BusinessAddress; } set { Fields["BusinessAddress"] = value ?? string.Empty; } }
        public new string BusinessCity { get { return base.BusinessCity; } set { Fields["BusinessCity"] = value ?? string.Empty; } }
        public new string BusinessState { get { return base.BusinessState; } set { Fields["BusinessState"] = value ?? string.Empty; } }
        public new string BusinessZipCode { get { return base.BusinessZipCode; } set { Fields["BusinessZipCode"] = value ?? string.Empty; } }
        public new string BusinessCountry { get { return base.BusinessCountry; } set { Fields["BusinessCountry"] = value ?? string.Empty; } }
        public new string HomeEmail { get { return base.HomeEmail; } set { Fields["HomeEmail"] = value ?? string.Empty; } }
        public new string HomeAddress { get { return base.HomeAddress; } set { Fields["HomeAddress"] = value ?? string.Empty; } }
        public new string HomeCity { get { return base.HomeCity; } set { Fields["HomeCity"] = value ?? string.Empty; } }
        public new string HomeState { get { return base.HomeState; } set { Fields["HomeState"] = value ?? string.Empty; } }
        public new string HomeZipCode { get { return base.HomeZipCode; } set { Fields["HomeZipCode"] = value ?? string.Empty; } }
        public new string HomeCountry { get { return base.HomeCountry; } set { Fields["HomeCountry"] = value ?? string.Empty; } }
        public new EditableDirectoryPhoneNumber Fax { get { return (EditableDirectoryPhoneNumber)base.Fax; } }
        public new EditableDirectoryPhoneNumber BusinessPhone { get { return (EditableDirectoryPhoneNumber)base.BusinessPhone; } }
        public new EditableDirectoryPhoneNumber BusinessPhone2 { get { return (EditableDirectoryPhoneNumber)base.BusinessPhone2; } }
        public new EditableDirectoryPhoneNumber AssistantPhone { get { return (EditableDirectoryPhoneNumber)base.AssistantPhone; } }
        public new EditableDirectoryPhoneNumber HomePhone { get { return (EditableDirectoryPhoneNumber)base.HomePhone; } }
        public new EditableDirectoryPhoneNumber HomePhone2 { get { return (EditableDirectoryPhoneNumber)base.HomePhone2; } }
        public new EditableDirectoryPhoneNumber MobilePhone { get { return (EditableDirectoryPhoneNumber)base.MobilePhone; } }
        public new EditableDirectoryPhoneNumber Pager { get { return (EditableDirectoryPhoneNumber)base.Pager; } }
        public new ContactAccessRights AccessRights { get { return base.AccessRights; } set { base.AccessRights = value; } }

        /// <summary>The contact as the server keeps it: its fields, with each phone number's number, extension and autodial flag.</summary>
        internal ServerContact ToServerContact()
        {
            ServerContact c = new ServerContact { Id = EntryId };
            foreach (var f in Fields) c.Fields[f.Key] = f.Value;
            Put(c, "Fax", base.Fax);
            Put(c, "BusinessPhone", base.BusinessPhone);
            Put(c, "BusinessPhone2", base.BusinessPhone2);
            Put(c, "AssistantPhone", base.AssistantPhone);
            Put(c, "HomePhone", base.HomePhone);
            Put(c, "HomePhone2", base.HomePhone2);
            Put(c, "MobilePhone", base.MobilePhone);
            Put(c, "Pager", base.Pager);
            return c;
        }

        static void Put(ServerContact c, string field, DirectoryPhoneNumber n)
        {
            c.Fields[field] = n.PhoneNumber; c.Fields[field + "Extension"] = n.Extension; c.Fields[field + "Autodial"] = n.AutodialExtension ? "true" : "false";
        }
    }
}
