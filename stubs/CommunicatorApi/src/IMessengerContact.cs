// Stand-in for the IM client's COM API (CommunicatorAPI interop): a contact.
namespace CommunicatorAPI
{
    public interface IMessengerContact
    {
        bool Blocked { get; set; }
        bool IsSelf { get; }
        string get_PhoneNumber(MPHONE_TYPE phoneType);
        string ServiceId { get; }
        string ServiceName { get; }
        string SigninName { get; }
        MISTATUS Status { get; }
    }
}
