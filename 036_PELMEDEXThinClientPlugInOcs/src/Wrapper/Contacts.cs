/*
 * A list of Contact wrappers filled once from a COM contacts collection when it is constructed. A
 * null collection yields an empty list, and later changes in the client are not reflected.
 */
using System.Collections.ObjectModel;


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public class Contacts
        : Collection<Contact>
    {
        public Contacts()
        {
        }

        // The internal contacts
        public Contacts(
            CommunicatorAPI.IMessengerContacts internalContacts)
        {
            if (internalContacts != null)
            {
                foreach (CommunicatorAPI.IMessengerContact contact in internalContacts)
                {
                    Add(new Contact(contact));
                }
            }
        }
    }
}
