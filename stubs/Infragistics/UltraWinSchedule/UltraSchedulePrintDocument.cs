// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): prints the calendar's appointments from
// StartDate to EndDate: a page per day (daily), per week (weekly, the days side by side) or per month (monthly, a grid),
// or one list (details); each page with its date header (IncludeDateHeaderArea) and the footer texts. PagePrinted is
// raised after each page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Infragistics.Win.Printing;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraSchedulePrintDocument : PrintDocument
    {
        private readonly HeaderFooterInfo m_Footer = new HeaderFooterInfo();
        private readonly PrintDocumentInfo m_Info = new PrintDocumentInfo();
        private DateTime m_Next;

        public event PagePrintedEventHandler PagePrinted;

        public UltraSchedulePrintDocument()
        {
            StartDate = EndDate = DateTime.Today;
            PrintStyle = SchedulePrintStyle.DailyCalendar;
            IncludeDateHeaderArea = true;
        }

        public UltraCalendarInfo CalendarInfo { get; set; }
        /// <summary>
        /// CalendarLook, WeeklyLayoutStyle, MaximumPagesPerWeek, TemplateMonthViewSingle and
        /// TemplateDayView are only stored in this stub and never read while printing, whereas in
        /// Infragistics they shape the look and layout of the printed pages.
        /// </summary>
        public UltraCalendarLook CalendarLook { get; set; }
        public SchedulePrintRange PrintRange { get; set; }
        public SchedulePrintStyle PrintStyle { get; set; }
        public ColorRenderMode PrintColorStyle { get; set; }
        public WeeklyLayoutStyle WeeklyLayoutStyle { get; set; }
        public int MaximumPagesPerWeek { get; set; }
        public bool IncludeDateHeaderArea { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public UltraMonthViewSingle TemplateMonthViewSingle { get; set; }
        public UltraDayView TemplateDayView { get; set; }
        public HeaderFooterInfo Footer { get { return m_Footer; } }

        public void ResetFooter() { m_Footer.Reset(); }

        private bool Monthly { get { return PrintStyle == SchedulePrintStyle.MonthlyCalendar || PrintStyle == SchedulePrintStyle.Month || PrintStyle == SchedulePrintStyle.Year; } }
        private bool Weekly { get { return PrintStyle == SchedulePrintStyle.WeeklyCalendar || PrintStyle == SchedulePrintStyle.Week || PrintStyle == SchedulePrintStyle.Workdays || PrintStyle == SchedulePrintStyle.CurrentWeekAndNextWeek; } }
        private bool Details { get { return PrintStyle == SchedulePrintStyle.Details; } }

        /// <summary>The dates the print covers: the range, or the selected/active date as PrintRange says.</summary>
        private void Range(out DateTime first, out DateTime last)
        {
            first = StartDate.Date;
            last = EndDate.Date;
            if (PrintRange == SchedulePrintRange.PrintCurrentDate && CalendarInfo != null && StartDate == EndDate) first = last = CalendarInfo.ActiveDay.Date;
            if (last < first) last = first;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            DateTime first, last;
            Range(out first, out last);
            m_Next = Monthly ? new DateTime(first.Year, first.Month, 1) : Weekly && CalendarInfo != null ? CalendarInfo.GetDateForFirstDayOfWeek(first) : first;
            m_Info.PageNumber = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            DateTime first, last;
            Range(out first, out last);
            Graphics g = e.Graphics;
            Rectangle m = e.MarginBounds;
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            using (Font bold = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
            {
                int top = m.Top;
                DateTime from = m_Next, to;
                if (Details) { from = first; to = last.AddDays(1); }
                else if (Monthly) to = from.AddMonths(1);
                else if (Weekly) to = from.AddDays(7);
                else to = from.AddDays(1);
                if (IncludeDateHeaderArea)
                {
                    string header = Details ? first.ToString("d") + " - " + last.ToString("d") : Monthly ? from.ToString("Y") : Weekly ? from.ToString("d") + " - " + to.AddDays(-1).ToString("d") : from.ToString("D");
                    g.DrawString(header, bold, Brushes.Black, m.Left, top);
                    top += 24;
                }
                if (Monthly) PrintMonth(g, font, new Rectangle(m.Left, top, m.Width, m.Bottom - top - 20), from);
                else if (Weekly) PrintColumns(g, font, new Rectangle(m.Left, top, m.Width, m.Bottom - top - 20), from, 7);
                else PrintList(g, font, new Rectangle(m.Left, top, m.Width, m.Bottom - top - 20), from, to);
                g.DrawString(m_Footer.TextLeft ?? string.Empty, font, Brushes.Black, m.Left, m.Bottom - 14);
                SizeF right = g.MeasureString(m_Footer.TextRight ?? string.Empty, font);
                g.DrawString(m_Footer.TextRight ?? string.Empty, font, Brushes.Black, m.Right - right.Width, m.Bottom - 14);
                m_Next = to;
            }
            m_Info.PageNumber++;
            e.HasMorePages = !Details && m_Next <= last;
            PagePrintedEventArgs printed = new PagePrintedEventArgs(m_Info);
            if (PagePrinted != null) PagePrinted(this, printed);
            if (printed.Cancel) e.HasMorePages = false;
        }

        private List<Appointment> In(DateTime from, DateTime to)
        {
            return CalendarInfo == null ? new List<Appointment>() : new List<Appointment>(CalendarInfo.GetAppointmentsInRange(from, to));
        }

        private Brush BarBrush(Appointment a)
        {
            Color c = a.BarColor.IsEmpty ? Color.Gray : a.BarColor;
            if (PrintColorStyle == ColorRenderMode.Monochrome) c = Color.Black;
            else if (PrintColorStyle == ColorRenderMode.GrayScale) { int l = (int)(c.R * 0.3 + c.G * 0.59 + c.B * 0.11); c = Color.FromArgb(l, l, l); }
            return new SolidBrush(c);
        }

        private void PrintList(Graphics g, Font font, Rectangle area, DateTime from, DateTime to)
        {
            int y = area.Top;
            foreach (Appointment a in In(from, to))
            {
                if (y + 16 > area.Bottom) break;
                using (Brush b = BarBrush(a)) g.FillRectangle(b, area.Left, y + 2, 6, 12);
                string text = a.StartDateTime.ToString("g") + " - " + a.EndDateTime.ToString("t") + "  " + a.Subject + (a.Description.Length > 0 ? " (" + a.Description + ")" : "");
                g.DrawString(text, font, Brushes.Black, area.Left + 10, y);
                y += 16;
            }
        }

        private void PrintColumns(Graphics g, Font font, Rectangle area, DateTime from, int days)
        {
            int w = area.Width / days;
            for (int d = 0; d < days; d++)
            {
                Rectangle col = new Rectangle(area.Left + d * w, area.Top, w, area.Height);
                g.DrawRectangle(Pens.Gray, col);
                g.DrawString(from.AddDays(d).ToString("ddd d"), font, Brushes.Black, col.Left + 2, col.Top + 2);
                PrintList(g, font, new Rectangle(col.Left + 2, col.Top + 18, col.Width - 4, col.Height - 20), from.AddDays(d), from.AddDays(d + 1));
            }
        }

        private void PrintMonth(Graphics g, Font font, Rectangle area, DateTime month)
        {
            DateTime first = CalendarInfo != null ? CalendarInfo.GetDateForFirstDayOfWeek(month) : month;
            int w = area.Width / 7, h = area.Height / 6;
            for (int i = 0; i < 42; i++)
            {
                DateTime day = first.AddDays(i);
                Rectangle rc = new Rectangle(area.Left + (i % 7) * w, area.Top + (i / 7) * h, w, h);
                g.DrawRectangle(Pens.Gray, rc);
                g.DrawString(day.Day.ToString(), font, day.Month == month.Month ? Brushes.Black : Brushes.Gray, rc.Left + 2, rc.Top + 2);
                int y = rc.Top + 16;
                foreach (Appointment a in In(day, day.AddDays(1)))
                {
                    if (y + 14 > rc.Bottom) break;
                    using (Brush b = BarBrush(a)) g.FillRectangle(b, rc.Left + 2, y + 2, 4, 10);
                    g.DrawString(a.StartDateTime.ToString("t") + " " + a.Subject, font, Brushes.Black, new RectangleF(rc.Left + 8, y, rc.Width - 10, 14));
                    y += 14;
                }
            }
        }
    }
}
