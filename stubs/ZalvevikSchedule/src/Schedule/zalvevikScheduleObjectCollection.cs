// Stand-in for the third-party Zalvevik scheduling controls: the time ranges of a schedule (the first one is shown).
using System.Collections.ObjectModel;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikScheduleObjectCollection : Collection<zalvevikScheduleObject> { }
}
