/*
 * Holds four publish values for a schedule, each with a _NULL_ flag. A value setter clears its own
 * flag, a flag setter leaves the value alone, and Reset raises all four flags without clearing the
 * values.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Schedule publish info for an agent with an ID and an effective start date.
	/// </summary>
	public class CAgentSchedulePublishInfo
	{
		// public members //
		public void Reset()
		{
			// Raising the flags does not clear the stored ID strings or dates. A new object has
			// every flag false until this method runs.
			strAgentID_NULL_ = true;
			strScheduleID_NULL_ = true;
			dtPublishDateTimeUTC_NULL_= true;
			dtScheduleStartTimeUTC_NULL_ = true;
		}

		public string strAgentID
		{
			get
			{
				return m_strAgentID;
			}
			set
			{
				m_strAgentID = value;
				m_strAgentID_NULL_ = false;
			}
		}
        
		public bool strAgentID_NULL_
		{
			get
			{
				return m_strAgentID_NULL_;
			}
			set
			{
				m_strAgentID_NULL_ = value;
			}
		}

		public string strScheduleID
		{
			get
			{
				return m_strScheduleID;
			}
			set
			{
				// Assigning null still clears strScheduleID_NULL_, so the flag and the reference
				// can disagree.
				m_strScheduleID = value;
				m_strScheduleID_NULL_ = false;
			}
		}
        
		public bool strScheduleID_NULL_
		{
			get
			{
				return m_strScheduleID_NULL_;
			}
			set
			{
				m_strScheduleID_NULL_ = value;
			}
		}

		/// <summary>
		/// dtPublishDateTimeUTC and dtScheduleStartTimeUTC are stored as given, with no conversion
		/// to UTC and no check that orders one against the other.
		/// </summary>
		public DateTime dtPublishDateTimeUTC
		{
			get
			{
				return m_dtPublishDateTimeUTC;
			}
			set
			{
				m_dtPublishDateTimeUTC = value;
				m_dtPublishDateTimeUTC_NULL_ = false;
			}
		}
        
		public bool dtPublishDateTimeUTC_NULL_
		{
			get
			{
				return m_dtPublishDateTimeUTC_NULL_;
			}
			set
			{
				m_dtPublishDateTimeUTC_NULL_ = value;
			}
		}

		public DateTime dtScheduleStartTimeUTC
		{
			get
			{
				return m_dtScheduleStartTimeUTC;
			}
			set
			{
				m_dtScheduleStartTimeUTC = value;
				m_dtScheduleStartTimeUTC_NULL_ = false;
			}
		}
        
		public bool dtScheduleStartTimeUTC_NULL_
		{
			get
			{
				return m_dtScheduleStartTimeUTC_NULL_;
			}
			set
			{
				m_dtScheduleStartTimeUTC_NULL_ = value;
			}
		}

		//  private members //
		private string m_strAgentID;
		private string m_strScheduleID;
		private DateTime m_dtPublishDateTimeUTC;
		private DateTime m_dtScheduleStartTimeUTC;

		/// <summary>
		/// These flags default to false, so a fresh instance reports all four values as present,
		/// with null strings and DateTime.MinValue dates.
		/// </summary>
		private bool m_strAgentID_NULL_;
		private bool m_strScheduleID_NULL_;
		private bool m_dtPublishDateTimeUTC_NULL_;
		private bool m_dtScheduleStartTimeUTC_NULL_;
	}
}
