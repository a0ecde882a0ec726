// Stand-in for the IM client's COM API (CommunicatorAPI interop): a conversation window.
namespace CommunicatorAPI
{
    public interface IMessengerConversationWnd : IMessengerWindow
    {
        object Contacts { get; }
        string History { get; }
    }
}
