// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule.MonthViewMulti): the header of a month in
// a month calendar; its child TextUIElement holds the caption, its context is the Month.
using System;

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
    public class MonthHeaderAreaUIElement : UIElement
    {
        private readonly Month m_Month;

        public MonthHeaderAreaUIElement(UIElement parent, Month month) : base(parent)
        {
            m_Month = month;
            ChildElements.Add(new TextUIElement(this, month.FirstDay.ToString("MMMM yyyy")));
        }

        /// <summary>The object of the given type that the element shows (its Month), else null.</summary>
        public object GetContext(Type type)
        {
            return type.IsInstanceOfType(m_Month) ? m_Month : null;
        }
    }
}
