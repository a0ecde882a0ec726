// Stand-in for the third-party Zalvevik scheduling controls: the list columns of a schedule.
using System.Collections.ObjectModel;

namespace Zalvevik.WinControl
{
    public class zalvevikColumnItemCollection : Collection<zalvevikColumnItem> { }
}
