// Stand-in for the third-party Zalvevik scheduling controls: the rows of a schedule.
using System.Collections.ObjectModel;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikScheduleItemCollection : Collection<zalvevikScheduleItem> { }
}
