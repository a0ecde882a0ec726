// Stand-in for the IM client's COM API (CommunicatorAPI interop): the list of sign-in services.
using System.Collections;

namespace CommunicatorAPI
{
    public interface IMessengerServices : IEnumerable
    {
        object PrimaryService { get; }
    }
}
