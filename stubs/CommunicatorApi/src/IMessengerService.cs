// Stand-in for the IM client's COM API (CommunicatorAPI interop): a sign-in service.
namespace CommunicatorAPI
{
    public interface IMessengerService
    {
        string MyFriendlyName { get; }
        string MySigninName { get; }
        MISTATUS MyStatus { get; }
        string ServiceId { get; }
        string ServiceName { get; }
    }
}
