// Stand-in for the third-party Zalvevik scheduling controls: the bars of a schedule row.
using System.Collections.ObjectModel;

namespace Zalvevik.WinControl.Schedule
{
    public class TimeBarItemCollection : Collection<zalvevikTimeBarItem> { }
}
