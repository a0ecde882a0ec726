// Stand-in for the third-party Zalvevik scheduling controls: the unit of a schedule's ruler.
namespace Zalvevik.WinControl.Schedule
{
    public enum enumTimeType { Minutes, Hours, Days }
}
