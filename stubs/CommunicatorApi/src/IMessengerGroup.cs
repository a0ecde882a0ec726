// Stand-in for the IM client's COM API (CommunicatorAPI interop): a contact group.
namespace CommunicatorAPI
{
    public interface IMessengerGroup
    {
        string Name { get; }
        object Contacts { get; }
        void AddContact(object vContact);
        void RemoveContact(object vContact);
    }
}
