// Stand-in for the IM client's COM API (CommunicatorAPI interop): the messenger's main interface.
namespace CommunicatorAPI
{
    public interface IMessenger3
    {
        object MyGroups { get; }
        object MyContacts { get; }
        void AddContact(int hwndParent, string bstrEMail);
        void AutoSignin();
        void FindContact(int hwndParent, string bstrFirstName, string bstrLastName, object vbstrCity, object vbstrState, object vbstrCountry);
        object InstantMessage(object vContact);
        string MyFriendlyName { get; }
        string get_MyPhoneNumber(MPHONE_TYPE phoneType);
        string MyServiceId { get; }
        string MyServiceName { get; }
        string MySigninName { get; }
        MISTATUS MyStatus { get; set; }
        object Phone(object vContact, MPHONE_TYPE phoneType, string bstrNumber);
    }
}
