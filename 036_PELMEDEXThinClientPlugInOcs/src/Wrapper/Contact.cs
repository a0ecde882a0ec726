/*
 * Wraps a Communicator COM contact, passing each property through to the basic or advanced contact
 * interface and converting raw values into the plug-in's own types. First and last names are split
 * out of the friendly name, and presence data comes back as a fresh PresenceProperties snapshot on
 * each read. Equality and hashing both use the sign-in name, compared case-insensitively in the
 * invariant culture, so two wrappers around different COM objects for the same sign-in name count
 * as equal in collections.
 */
using System;
using System.Diagnostics;


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    [DebuggerDisplay("{FriendlyName,nq} ({Status.ToString(),nq})")]
    public class Contact
        : IEquatable<Contact>
    {
        public Contact(
            CommunicatorAPI.IMessengerContact internalContact)
        {
            m_InternalContact = internalContact;
        }

        internal CommunicatorAPI.IMessengerContact InternalContact
        {
            get { return m_InternalContact; }
        }

        public CommunicatorAPI.IMessengerContactAdvanced InternalContactAdvanced
        {
            get
            {
                // Logs an error when the contact does not support the advanced interface; the
                // property then returns the result of the same cast, which is null in that case.
                var internalContact = InternalContact as CommunicatorAPI.IMessengerContactAdvanced;
                if (internalContact == null)
                {
                    TraceTopics.OcsPlugin.error("Couldn't cast result to advanced contact");
                }
                return InternalContact as CommunicatorAPI.IMessengerContactAdvanced;
            }
        }

        public bool IsTagged
        {
            // Both accessors go through the advanced interface, so they need a contact that
            // supports it.
            get { return InternalContactAdvanced.IsTagged; }
            set { InternalContactAdvanced.IsTagged = value; }
        }

        public PresenceProperties PresenceProperties
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    // Each read builds a new PresenceProperties over the array the client returns
                    // at that moment, tied back to this contact so its setters can write presence.
                    return new PresenceProperties(this, InternalContactAdvanced.PresenceProperties as object[]);
                }
            }
        }

        public string FriendlyName
        {
            get { return InternalContactAdvanced.FriendlyName; }
        }

        public string LastName
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    string theFriendlyName = FriendlyName;
                    if (string.IsNullOrEmpty(theFriendlyName))
                    {
                        TraceTopics.OcsPlugin.warning("friendly name was null or empty, so last name cannot be parsed");
                        return string.Empty;
                    }

                    // Only the first comma splits: "Doe, Jane" gives "Doe". Without a comma the
                    // whole friendly name comes back, and FirstName does the same, so both parts
                    // are then equal.
                    var index = theFriendlyName.IndexOf(",");
                    if (index < 0)
                    {
                        TraceTopics.OcsPlugin.warning("friendly name did not have comma in it, returning whole friendlyname");
                        return theFriendlyName;
                    }
                    var last = theFriendlyName.Substring(0, index);

                    return last.Trim();
                }
            }
        }

        public string FirstName
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    string theFriendlyName = FriendlyName;
                    if (string.IsNullOrEmpty(theFriendlyName))
                    {
                        TraceTopics.OcsPlugin.warning("friendly name was null or empty, so firstname cannot be parsed");
                        return string.Empty;
                    }
                    var index = theFriendlyName.IndexOf(",");
                    if (index < 0)
                    {
                        TraceTopics.OcsPlugin.note("friendly name didn't have comma, returning whole for first name");
                        return theFriendlyName;
                    }
                    // Takes everything after the first comma and trims it: "Doe, Jane" gives
                    // "Jane", and "Doe, Jane, Jr" gives "Jane, Jr".
                    var first = theFriendlyName.Substring(index + 1);
                    return first.Trim();
                }
            }
        }

        public bool Blocked
        {
            get { return InternalContact.Blocked; }
            set { InternalContact.Blocked = value; }
        }

        public bool IsSelf
        {
            get { return InternalContact.IsSelf; }
        }

        public string GetPhoneNumber(PhoneType phoneType)
        {
            string phoneNumber;
            using (TraceTopics.OcsPlugin.scope(I3Trace.TraceLevel_Note, "Getting phone number for type: {}", phoneType))
            {
                // The cast keeps the numeric value, so PhoneType members must use the same numbers
                // as MPHONE_TYPE.
                phoneNumber = InternalContact.get_PhoneNumber((CommunicatorAPI.MPHONE_TYPE)phoneType);
            }
            return phoneNumber;
        }

        public Guid ServiceId
        {
            get { return new Guid(InternalContact.ServiceId); }
        }

        public string ServiceName
        {
            get { return InternalContact.ServiceName; }
        }

        public string SigninName
        {
            get { return InternalContact.SigninName; }
        }

        public ClientStatus Status
        {
            // The same numeric cast applies to the client status, so ClientStatus values must line
            // up with the client's.
            get { return (ClientStatus)InternalContact.Status; }
        }

        public static Contact FromComPointer(object pointer)
        {
            using (TraceTopics.OcsPlugin.scope(I3Trace.TraceLevel_VerboseNote, "Getting Contact from COM pointer"))
            {
                var contact = pointer as CommunicatorAPI.IMessengerContact;
                if (contact == null)
                {
                    // The error is only logged; a Contact is still constructed around the cast
                    // result.
                    TraceTopics.OcsPlugin.error("pointer given could not be cast!");
                }
                return new Contact(contact);
            }
        }

        public override bool Equals(object obj)
        {
            var contactObj = obj as Contact;
            if (contactObj != null)
            {
                return Equals(contactObj);
            }

            // Arguments that are not a Contact fall back to reference equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            var signinName = this.SigninName;
            // Uses the same comparison rules as Equals, so "User" and "USER" hash alike; a null
            // sign-in name hashes to 0.
            return signinName == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(signinName);
        }

        public bool Equals(Contact other)
        {
            // Compares sign-in names case-insensitively in the invariant culture, e.g. "User"
            // equals "USER".
            return this.SigninName.Equals(other.SigninName, StringComparison.InvariantCultureIgnoreCase);
        }

        private CommunicatorAPI.IMessengerContact m_InternalContact;

    }
}
