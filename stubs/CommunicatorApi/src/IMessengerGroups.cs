// Stand-in for the IM client's COM API (CommunicatorAPI interop): the list of groups.
using System.Collections;

namespace CommunicatorAPI
{
    public interface IMessengerGroups : IEnumerable
    {
        void Remove(IMessengerGroup group);
    }
}
