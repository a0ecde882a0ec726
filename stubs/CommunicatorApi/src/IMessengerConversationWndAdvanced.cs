// Stand-in for the IM client's COM API (CommunicatorAPI interop): adding people and sending text in a conversation.
namespace CommunicatorAPI
{
    public interface IMessengerConversationWndAdvanced
    {
        void AddContact(object vContact);
        void SendText(string bstrTextMessage);
    }
}
