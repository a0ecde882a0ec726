// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the look of one day (its colours win over the calendar's day appearance).
namespace Infragistics.Win.UltraWinSchedule
{
    public class DayLook
    {
        private readonly Appearance m_Appearance = new Appearance();
        private readonly Appearance m_Header = new Appearance();

        public Appearance Appearance { get { return m_Appearance; } }
        /// <summary>The look of the day's header in a day view.</summary>
        public Appearance HeaderAppearance { get { return m_Header; } }
    }
}
