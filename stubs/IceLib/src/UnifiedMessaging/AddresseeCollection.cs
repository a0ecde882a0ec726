// Stand-in for the vendor client SDK (PELMEDEX.IceLib): AddresseeCollection.
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class AddresseeCollection : Collection<FaxAddressee> { }
}
