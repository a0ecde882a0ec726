// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule.DayView): the header of a day in a day view.
using System;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
    public class DayHeaderUIElement : UIElement
    {
        public DayHeaderUIElement(UIElement parent, DateTime date) : base(parent) { Date = date.Date; }

        public DateTime Date { get; private set; }
    }
}
