/*
 * Holds one named preference entry: its ID, name, start and stop time, and whether it is the
 * default. ImportPreference keys these entries by PreferenceEntryID and shows PreferenceName in
 * its combo box. It uses the time range and the default flag to decide which weekdays can be
 * imported.
 */
using System;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class AgentPreferenceEntry
    {
        string m_preferenceEntryID;
        string m_preferenceName;
        DateTime m_startTime;
        DateTime m_stopTime;
        bool m_default;
        /// <summary>
        /// The constructor does not set this, so it starts false until a caller sets
        /// IsLastChangesSaved.
        /// </summary>
        private bool m_isLastChangesSaved;

        /// <summary>
        /// Assigns every field except m_isLastChangesSaved. Nothing checks that the start time
        /// comes before the stop time.
        /// </summary>
        public AgentPreferenceEntry(string p_preferenceEntryID, string p_preferenceName, DateTime p_startTime, DateTime p_stopTime, bool p_default)
        {
            m_preferenceEntryID = p_preferenceEntryID;
            m_preferenceName = p_preferenceName;
            m_startTime = p_startTime;
            m_stopTime = p_stopTime;
            m_default = p_default;
        }

        public string PreferenceEntryID
        {
            get { return this.m_preferenceEntryID; }
            set { this.m_preferenceEntryID = value; }
        }

        public string PreferenceName
        {
            get { return this.m_preferenceName; }
            set { this.m_preferenceName = value; }
        }

        public DateTime PreferenceStartTime
        {
            get { return this.m_startTime; }
            set { this.m_startTime = value; }
        }

        public DateTime PreferenceStopTime
        {
            get { return this.m_stopTime; }
            set { this.m_stopTime = value; }
        }

        /// <summary>
        /// True if this is an default preference
        /// </summary>
        public bool IsPreferenceDefault
        {
            get { return this.m_default; }
            set { this.m_default = value; }
        }

        /// <summary>
        /// Indicates if manual saves are done on a preference
        /// </summary>
        public bool IsLastChangesSaved
        {
            get { return m_isLastChangesSaved; }
            set { m_isLastChangesSaved = value; }
        }
    }
}
