// Stand-in for the third-party Zalvevik scheduling controls: the bar styles of a schedule.
using System.Collections.ObjectModel;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikTimeBarStyleCollection : Collection<zalvevikTimeBarStyle> { }
}
