// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the element of a day in a month view.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class DayUIElement : UIElement
    {
        public DayUIElement(UIElement parent, DateTime date) : base(parent) { Date = date.Date; }

        public DateTime Date { get; private set; }
    }
}
