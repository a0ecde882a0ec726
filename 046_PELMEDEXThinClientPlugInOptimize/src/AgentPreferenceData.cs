/*
 * Holds one preference data record: its own ID, the ID of the preference entry it belongs to, a
 * type, a start and stop time, and a flag string. Every field has a plain read-write property, and
 * no value is validated.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class AgentPreferenceData
    {
        string m_preferenceEntryID;
        string m_preferenceDataID;
        string m_preferenceType;
        DateTime m_startTime;
        DateTime m_stopTime;
        string m_dataFlag = string.Empty;

        /// <summary>
        /// Takes the data ID before the entry ID, which is the reverse of the field order, so
        /// callers must pass arguments in this order. This constructor assigns every field, so the
        /// empty default on m_dataFlag is always replaced by the argument, which may be null.
        /// </summary>
        public AgentPreferenceData(string p_preferenceDataID, string p_preferenceEntryID, string p_preferenceType, 
            DateTime p_startTime, DateTime p_stopTime, string p_dataFlag)
        {            
            m_preferenceDataID = p_preferenceDataID;
            m_preferenceEntryID = p_preferenceEntryID;
            m_preferenceType = p_preferenceType;
            m_startTime = p_startTime;
            m_stopTime = p_stopTime;
            m_dataFlag = p_dataFlag;            
        }

        public string PreferenceDataID
        {
            get { return this.m_preferenceDataID; }
            set { this.m_preferenceDataID = value; }
        }

        public string PreferenceType
        {
            get { return this.m_preferenceType; }
            set { this.m_preferenceType = value; }
        }

        public string PreferenceEntryID
        {
            get { return this.m_preferenceEntryID; }
            set { this.m_preferenceEntryID = value; }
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

        public string DataFlag
        {
            get { return this.m_dataFlag; }
            set { this.m_dataFlag = value; }
        }
    }
}
