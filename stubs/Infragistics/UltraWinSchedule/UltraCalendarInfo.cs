// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the data behind calendar controls: the
// range of dates that may be picked, the selected days, the active day and the appointments.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarInfo : Component
    {
        private readonly SelectedDateRangesCollection m_Selected = new SelectedDateRangesCollection();
        private readonly AppointmentsCollection m_Appointments = new AppointmentsCollection();
        private readonly SelectedAppointmentsCollection m_SelectedAppointments = new SelectedAppointmentsCollection();
        private readonly DaysOfWeekCollection m_Days = new DaysOfWeekCollection();
        private readonly BindingsInfo m_AppointmentBindings = new BindingsInfo(), m_OwnerBindings = new BindingsInfo();
        private DateTime m_Active = DateTime.Today;

        public event AfterActiveDayChangedEventHandler AfterActiveDayChanged;

        public UltraCalendarInfo() { MinDate = new DateTime(1900, 1, 1); MaxDate = new DateTime(2100, 12, 31); }

        public UltraCalendarInfo(IContainer container) : this() { if (container != null) container.Add(this); }

        public DateTime MinDate { get; set; }
        public DateTime MaxDate { get; set; }
        public SelectedDateRangesCollection SelectedDateRanges { get { return m_Selected; } }
        public AppointmentsCollection Appointments { get { return m_Appointments; } }
        private readonly NotesCollection m_Notes = new NotesCollection();
        public NotesCollection Notes { get { return m_Notes; } }
        public SelectedAppointmentsCollection SelectedAppointments { get { return m_SelectedAppointments; } }
        public DaysOfWeekCollection DaysOfWeek { get { return m_Days; } }
        public BindingsInfo DataBindingsForAppointments { get { return m_AppointmentBindings; } }
        public BindingsInfo DataBindingsForOwners { get { return m_OwnerBindings; } }
        public bool AllowAllDayEvents { get; set; }
        /// <summary>The first day of a week (Default: the culture's).</summary>
        public FirstDayOfWeek FirstDayOfWeek { get; set; }

        /// <summary>The first day of the week that holds the date.</summary>
        public DateTime GetDateForFirstDayOfWeek(DateTime date)
        {
            System.DayOfWeek first = FirstDayOfWeek == FirstDayOfWeek.Default
                ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek : (System.DayOfWeek)((int)FirstDayOfWeek - 1);
            int back = ((int)date.DayOfWeek - (int)first + 7) % 7;
            return date.Date.AddDays(-back);
        }

        /// <summary>The appointments that overlap [start, end), by start time.</summary>
        public AppointmentsSubsetCollection GetAppointmentsInRange(DateTime start, DateTime end)
        {
            List<Appointment> found = new List<Appointment>();
            foreach (Appointment a in m_Appointments) if (a.Intersects(start, end) || (a.StartDateTime == start && a.EndDateTime == start)) found.Add(a);
            found.Sort((a, b) => a.StartDateTime.CompareTo(b.StartDateTime));
            return new AppointmentsSubsetCollection(found);
        }

        /// <summary>The date clamped into [MinDate, MaxDate].</summary>
        public DateTime Clamp(DateTime date)
        {
            return date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
        }

        public Day GetDay(DateTime date, bool create)
        {
            return new Day(this, date);
        }

        /// <summary>Adds the day to the selection, or takes it out (splitting the range that held it).</summary>
        public void SetSelected(DateTime date, bool selected)
        {
            date = date.Date;
            if (selected) { if (!IsSelected(date)) m_Selected.Add(new DateRange(date, date)); return; }
            for (int i = m_Selected.Count - 1; i >= 0; i--)
            {
                DateRange r = m_Selected[i];
                if (!r.Contains(date)) continue;
                m_Selected.RemoveAt(i);
                if (r.StartDate < date) m_Selected.Add(new DateRange(r.StartDate, date.AddDays(-1)));
                if (r.EndDate > date) m_Selected.Add(new DateRange(date.AddDays(1), r.EndDate));
            }
        }

        public bool IsSelected(DateTime date)
        {
            foreach (DateRange r in m_Selected) if (r.Contains(date)) return true;
            return false;
        }

        /// <summary>The day with the focus; setting another raises AfterActiveDayChanged.</summary>
        public Day ActiveDay
        {
            get { return new Day(this, m_Active); }
            set
            {
                if (value == null || value.Date == m_Active) return;
                m_Active = value.Date;
                if (AfterActiveDayChanged != null) AfterActiveDayChanged(this, new AfterActiveDayChangedEventArgs(ActiveDay));
            }
        }
    }
}
