// Stand-in for the IM client's COM API (CommunicatorAPI interop): the messenger's advanced interface.
namespace CommunicatorAPI
{
    public interface IMessengerAdvanced
    {
        object GetContact(string bstrSigninName, string bstrServiceId);
        string GetAuthenticationInfo();
        object StartConversation(CONVERSATION_TYPE conversationType, object vParticipants, object vContactInfo, object bstrSubject, object bstrConversationIndex, object bstrConversationData);
    }
}
