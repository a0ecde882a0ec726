// Stand-in for the IM client's COM API (CommunicatorAPI interop): the kinds of conversation a window can start.
namespace CommunicatorAPI
{
    public enum CONVERSATION_TYPE
    {
        CONVERSATION_TYPE_IM = 1,
        CONVERSATION_TYPE_PHONE = 2,
        CONVERSATION_TYPE_LIVEMEETING = 4,
        CONVERSATION_TYPE_AUDIO = 8,
        CONVERSATION_TYPE_VIDEO = 16,
        CONVERSATION_TYPE_PSTN = 32
    }
}
