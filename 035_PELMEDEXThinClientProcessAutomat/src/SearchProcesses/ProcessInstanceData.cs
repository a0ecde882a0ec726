/*
 * Holds one process instance as flat, settable values. ProcessRepository fills every property from
 * a library ProcessInstance and converts start and end times to local time. It also keeps the
 * source object, so later steps can reach data that the flat fields leave out. Instances also
 * travel as drag data, and QueueEventHandler pulls them out by this type to link a process to an
 * interaction.
 */
using System;
using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    internal class ProcessInstanceData
    {
        /// <summary>
        /// The server-side id string, which the association manager passes on as the process to
        /// link an interaction to.
        /// </summary>
        string m_ProcessInstanceId;
        string m_Name;
        string m_State;
        string m_Initiator;
        /// <summary>
        /// A numeric id copied from the library object, kept alongside the string id.
        /// </summary>
        long m_NumericId;
        string m_Details;
        string m_Status;
        DateTime m_StartTime;
        DateTime m_EndTime;
        /// <summary>
        /// The search result this row was copied from.
        /// </summary>
        ProcessInstance m_ProcessInstance;

        public string ProcessInstanceId
        {
            get { return m_ProcessInstanceId; }
            set { m_ProcessInstanceId = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string Initiator
        {
            get { return m_Initiator; }
            set { m_Initiator = value; }
        }

        public long NumericId
        {
            get { return m_NumericId; }
            set { m_NumericId = value; }
        }

        public string Details
        {
            get { return m_Details; }
            set { m_Details = value; }
        }

        public string Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set { m_StartTime = value; }
        }

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { m_EndTime = value; }
        }

        public ProcessInstance ProcessInstance
        {
            get { return m_ProcessInstance; }
            set { m_ProcessInstance = value; }
        }

    }
}
