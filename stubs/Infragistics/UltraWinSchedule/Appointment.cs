// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): one appointment of a calendar, with its
// times, texts, colours and the owner's key.
using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Appointment
    {
        private DateTime m_Start, m_End;

        public Appointment(DateTime startDateTime, DateTime endDateTime)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
            Subject = Description = Location = string.Empty;
            Appearance = new Appearance();
        }

        /// <summary>The start; an end before it moves with it (an appointment never has a negative length).</summary>
        public DateTime StartDateTime
        {
            get { return m_Start; }
            set { m_Start = value; if (m_End < value) m_End = value; }
        }

        public DateTime EndDateTime
        {
            get { return m_End; }
            set { m_End = value < m_Start ? m_Start : value; }
        }

        public TimeSpan Duration { get { return m_End - m_Start; } }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        /// <summary>The colour of the bar at the appointment's left edge.</summary>
        public Color BarColor { get; set; }
        public Appearance Appearance { get; set; }
        /// <summary>The owner's object for the appointment.</summary>
        public object DataKey { get; set; }
        public object Tag { get; set; }
        public bool AllDayEvent { get; set; }
        public bool Locked { get; set; }
        public bool Selected { get; set; }

        /// <summary>Whether the appointment covers any part of [start, end).</summary>
        public bool Intersects(DateTime start, DateTime end)
        {
            return m_Start < end && m_End > start;
        }
    }
}
