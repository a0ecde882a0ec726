// Stand-in for the IM client's COM API (CommunicatorAPI interop): a list of contacts.
using System.Collections;

namespace CommunicatorAPI
{
    public interface IMessengerContacts : IEnumerable
    {
    }
}
