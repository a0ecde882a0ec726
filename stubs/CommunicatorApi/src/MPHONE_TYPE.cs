// Stand-in for the IM client's COM API (CommunicatorAPI interop): the phone number kinds.
namespace CommunicatorAPI
{
    public enum MPHONE_TYPE
    {
        MPHONE_TYPE_ALL = -1,
        MPHONE_TYPE_HOME = 0,
        MPHONE_TYPE_WORK = 1,
        MPHONE_TYPE_MOBILE = 2,
        MPHONE_TYPE_CUSTOM = 3
    }
}
