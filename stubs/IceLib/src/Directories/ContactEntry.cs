// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactEntry.
using System;
using System.Collections.Generic;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>A contact of a directory (from the data file's Contact fields FirstName, LastName, DisplayName, CompanyName, Fax, BusinessPhone, BusinessPhone2, DisplayTypeId).</summary>
    public class ContactEntry
    {
        internal ContactEntry(ServerContact c)
        {
            Id = c.Id;
            Fields = new Dictionary<string, string>(c.Fields, StringComparer.OrdinalIgnoreCase);
            FirstName = c["FirstName"]; LastName = c["LastName"];
            DisplayName = c["DisplayName"].Length > 0 ? c["DisplayName"] : (FirstName + " " + LastName).Trim();
            Company = c["CompanyName"];
            Fax = Phone(c, "Fax");
            BusinessPhone = Phone(c, "BusinessPhone");
            BusinessPhone2 = Phone(c, "BusinessPhone2");
            DisplayTypeId = c["DisplayTypeId"];
            Extension = c["Extension"];
            StatusUri = c["StatusUri"].Length > 0 ? c["StatusUri"] : UserOfExtension(Extension);
            AssistantPhone = Phone(c, "AssistantPhone"); HomePhone = Phone(c, "HomePhone"); HomePhone2 = Phone(c, "HomePhone2");
            MobilePhone = Phone(c, "MobilePhone"); Pager = Phone(c, "Pager");
        }

        /// <summary>A copy of a contact (an empty new contact for null), for editing.</summary>
        protected ContactEntry(ContactEntry c)
        {
            Id = c == null ? string.Empty : c.Id;
            Fields = c == null ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) : new Dictionary<string, string>(c.Fields, StringComparer.OrdinalIgnoreCase);
            FirstName = FieldValue("FirstName"); LastName = FieldValue("LastName"); DisplayName = c == null ? string.Empty : c.DisplayName; Company = FieldValue("CompanyName");
            DisplayTypeId = FieldValue("DisplayTypeId"); Extension = FieldValue("Extension"); StatusUri = c == null ? string.Empty : c.StatusUri;
            Fax = new DirectoryPhoneNumber(c == null ? null : c.Fax); BusinessPhone = new DirectoryPhoneNumber(c == null ? null : c.BusinessPhone);
            BusinessPhone2 = new DirectoryPhoneNumber(c == null ? null : c.BusinessPhone2); AssistantPhone = new DirectoryPhoneNumber(c == null ? null : c.AssistantPhone);
            HomePhone = new DirectoryPhoneNumber(c == null ? null : c.HomePhone); HomePhone2 = new DirectoryPhoneNumber(c == null ? null : c.HomePhone2);
            MobilePhone = new DirectoryPhoneNumber(c == null ? null : c.MobilePhone); Pager = new DirectoryPhoneNumber(c == null ? null : c.Pager);
        }

        /// <summary>The contact's fields by data-file name; a phone field X keeps its extension in XExtension and "true" in XAutodial when that is dialled too.</summary>
        protected internal Dictionary<string, string> Fields { get; private set; }
        protected string FieldValue(string field) { string v; return Fields.TryGetValue(field, out v) ? v ?? string.Empty : string.Empty; }
        static DirectoryPhoneNumber Phone(ServerContact c, string field) { return new DirectoryPhoneNumber(c[field], c[field + "Extension"], c[field + "Autodial"] == "true") { ContactProperty = (ContactProperty)Enum.Parse(typeof(ContactProperty), field) }; }

        // The user whose status this contact shows: the StatusUri field, else the user with the contact's extension.
        static string UserOfExtension(string ext)
        {
            if (ext.Length == 0) return string.Empty;
            ServerUser u; lock (StandInServer.Instance.SyncRoot) u = StandInServer.Instance.Data.Users.Find(x => x.Extension == ext);
            return u == null ? string.Empty : u.Id;
        }

        public string Extension { get; private set; }
        /// <summary>The contact's addresses in external presence systems (fields "&lt;system&gt;PresenceId").</summary>
        public ExternalPresenceProviders ExternalPresenceProviders { get { return new ExternalPresenceProviders(Fields); } }
        public string StatusUri { get; private set; }
        /// <summary>The user this contact is (the user with its extension), or null for a contact that is no user.</summary>
        public string UserId { get { string u = UserOfExtension(Extension); return u.Length > 0 ? u : null; } }
        /// <summary>The number the contact's PrimaryNumberDesignation names, when it has one; else the business number (or the second).</summary>
        public DirectoryPhoneNumber GetDefaultPhoneNumber()
        {
            DirectoryPhoneNumber[] named = { null, BusinessPhone, BusinessPhone2, HomePhone, HomePhone2, MobilePhone, Fax, Pager, AssistantPhone,
                new DirectoryPhoneNumber(Extension ?? string.Empty, string.Empty, false) }; // in ContactPrimaryNumberDesignation's order
            DirectoryPhoneNumber d = named[(int)PrimaryNumberDesignation];
            return d != null && d.PhoneNumber.Length > 0 ? d : BusinessPhone.PhoneNumber.Length > 0 ? BusinessPhone : BusinessPhone2;
        }
        public string GetDisplayableIdentifier()
        {
            string s = DisplayName.Length > 0 ? DisplayName : GetDefaultPhoneNumber().PhoneNumber;
            return s.Length > 0 ? s : Id;
        }

        public string Id { get; private set; }
        public string DisplayName { get; protected set; }
        public string FirstName { get; protected set; }
        public string LastName { get; protected set; }
        public string Company { get; protected set; }
        public DirectoryPhoneNumber Fax { get; protected set; }
        public DirectoryPhoneNumber BusinessPhone { get; protected set; }
        public DirectoryPhoneNumber BusinessPhone2 { get; protected set; }
        public string DisplayTypeId { get; private set; }
        public DirectoryPhoneNumber AssistantPhone { get; protected set; }
        public DirectoryPhoneNumber HomePhone { get; protected set; }
        public DirectoryPhoneNumber HomePhone2 { get; protected set; }
        public DirectoryPhoneNumber MobilePhone { get; protected set; }
        public DirectoryPhoneNumber Pager { get; protected set; }
        /// <summary>The id of the contact in its directory (empty for a contact not yet created).</summary>
        public string EntryId { get { return Id; } }
        public string Assistant { get { return FieldValue("Assistant"); } }
        public string Department { get { return FieldValue("Department"); } }
        public string Title { get { return FieldValue("Title"); } }
        public string Notes { get { return FieldValue("Notes"); } }
        public string Webpage { get { return FieldValue("Webpage"); } }
        public string BusinessEmail { get { return FieldValue("BusinessEmail").Length > 0 ? FieldValue("BusinessEmail") : FieldValue("EmailAddress"); } }
        public string BusinessAddress { get { return FieldValue("BusinessAddress"); } }
        public string BusinessCity { get { return FieldValue("BusinessCity"); } }
        public string BusinessState { get { return FieldValue("BusinessState"); } }
        public string BusinessZipCode { get { return FieldValue("BusinessZipCode"); } }
        public string BusinessCountry { get { return FieldValue("BusinessCountry"); } }
        public string HomeEmail { get { return FieldValue("HomeEmail"); } }
        public string HomeAddress { get { return FieldValue("HomeAddress"); } }
        public string HomeCity { get { return FieldValue("HomeCity"); } }
        public string HomeState { get { return FieldValue("HomeState"); } }
        public string HomeZipCode { get { return FieldValue("HomeZipCode"); } }
        public string HomeCountry { get { return FieldValue("HomeCountry"); } }
        /// <summary>Free data kept with the contact (plug-ins keep their own XML here).</summary>
        public string VoicemailLocation { get { return FieldValue("VoicemailLocation"); } }
        /// <summary>The user who made the contact (field Owner); empty for contacts of no one.</summary>
        public string OwnerId { get { return FieldValue("Owner"); } }
        public bool IsOwner(string userId) { return OwnerId.Length > 0 && string.Equals(OwnerId, userId, StringComparison.OrdinalIgnoreCase); }
        /// <summary>What others than the owner may do (field AccessRights: Update, Delete or both, comma-separated).</summary>
        public ContactAccessRights AccessRights
        {
            get { ContactAccessRights r; return Enum.TryParse(FieldValue("AccessRights"), true, out r) ? r : ContactAccessRights.None; }
            protected set { Fields["AccessRights"] = value.ToString(); }
        }
        /// <summary>Which number is the contact's default (field PrimaryNumberDesignation).</summary>
        public ContactPrimaryNumberDesignation PrimaryNumberDesignation
        {
            get { ContactPrimaryNumberDesignation d; return Enum.TryParse(FieldValue("PrimaryNumberDesignation"), true, out d) ? d : ContactPrimaryNumberDesignation.None; }
        }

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
                case ContactProperty.PhoneNumber: return GetDefaultPhoneNumber().PhoneNumber;
                case ContactProperty.HomePhone: return HomePhone.PhoneNumber;
                case ContactProperty.HomePhone2: return HomePhone2.PhoneNumber;
                case ContactProperty.AssistantPhone: return AssistantPhone.PhoneNumber;
                case ContactProperty.Pager: return Pager.PhoneNumber;
                case ContactProperty.MobilePhone: return MobilePhone.PhoneNumber;
                case ContactProperty.Extension: return Extension;
                case ContactProperty.UserId: return UserId ?? string.Empty;
                case ContactProperty.BusinessEmail: return BusinessEmail;
                case ContactProperty.HomeEmail: return HomeEmail;
                case ContactProperty.Voicemail: return VoicemailLocation;
                case ContactProperty.EnabledStatusUri: return StatusUri;
                // Camping needs a user to watch; the data file's CampOnRuleEnabled="false" turns it off for a contact.
                case ContactProperty.CampOnRuleEnabled: return StatusUri.Length > 0 && FieldValue("CampOnRuleEnabled") != "false" ? "true" : string.Empty;
                default: return DisplayName;
            }
        }

        /// <summary>Whether every field named in the flags has a value.</summary>
        public bool IsPropertySet(ContactProperty properties)
        {
            foreach (ContactProperty p in Enum.GetValues(typeof(ContactProperty)))
                if ((properties & p) == p && Get(p).Length == 0) return false;
            return true;
        }
    }
}
