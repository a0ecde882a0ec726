// Stand-in for the third-party Zalvevik scheduling controls: a look that time bars refer to by index (zalvevikAppointmentItem.Style).
namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikTimeBarStyle
    {
        public zalvevikTimeBarStyle() { BarHeight = 16; }

        /// <summary>Height of the bars of this style, in pixels.</summary>
        public int BarHeight { get; set; }
    }
}
