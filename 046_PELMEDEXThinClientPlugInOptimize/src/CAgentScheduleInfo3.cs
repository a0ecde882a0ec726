/*
 * Holds one row of an agent's schedule data as fifteen values (strings, UTC-named DateTimes and
 * two bools), each paired with a boolean _NULL_ flag that marks the value as absent. Writing a
 * value through its property always clears that value's flag. Writing a flag never touches the
 * value, so flag and value are tracked separately. Reset raises every flag at once without
 * clearing any value, and because a new instance starts with every flag false, a blank record
 * needs Reset called after construction before only the known values are set.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public class CAgentScheduleInfo3
	{
		/// <summary>
		/// Backing values. Each getter returns its value unchanged whatever its flag says, so a
		/// value flagged absent may still hold an older value, and a DateTime that was never set
		/// reads as DateTime.MinValue.
		/// </summary>
		private string m_strAgentID;
		private string m_strScheduleID;
		private string m_strScheduleName;
		private DateTime m_dtPublishDateTimeUTC;
		private string m_strScheduleIntervalID;
		private DateTime m_dtScheduleStartTimeUTC;
		private DateTime m_dtScheduleStopTimeUTC;
		private string m_strActivityID;
		private string m_strActivityTypeID;
		private string m_strActivityDescription;
		private DateTime m_dtScheduleIntervalStartTimeUTC;
		private DateTime m_dtScheduleIntervalStopTimeUTC;
		private bool m_bIsActual;
		private bool m_bIsLoggedIn;
		private DateTime m_dtModifyDateTimeUTC;

		/// <summary>
		/// Absence flags, one per value field and named after it. As bool fields they default to
		/// false, so until Reset runs a new object reports every value as present even though its
		/// strings are null and its dates are DateTime.MinValue.
		/// </summary>
		private bool m_strAgentID_NULL_;
		private bool m_strScheduleID_NULL_;
		private bool m_strScheduleName_NULL_;
		private bool m_dtPublishDateTimeUTC_NULL_;
		private bool m_strScheduleIntervalID_NULL_;
		private bool m_dtScheduleStartTimeUTC_NULL_;
		private bool m_dtScheduleStopTimeUTC_NULL_;
		private bool m_strActivityID_NULL_;
		private bool m_strActivityTypeID_NULL_;
		private bool m_strActivityDescription_NULL_;
		private bool m_dtScheduleIntervalStartTimeUTC_NULL_;
		private bool m_dtScheduleIntervalStopTimeUTC_NULL_;
		private bool m_bIsActual_NULL_;
		private bool m_bIsLoggedIn_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;

		/// <summary>
		/// Sets all fifteen flags through their properties and leaves the stored values in place.
		/// If strAgentID was last set to some ID, it still returns that ID after Reset, and only
		/// strAgentID_NULL_ tells a cleared field from a set one.
		/// </summary>
		public void Reset()
		{
			strAgentID_NULL_ = true;
			strScheduleID_NULL_ = true;
			strScheduleName_NULL_ = true;
			dtPublishDateTimeUTC_NULL_ = true;
			strScheduleIntervalID_NULL_ = true;
			dtScheduleStartTimeUTC_NULL_ = true;
			dtScheduleStopTimeUTC_NULL_ = true;
			strActivityID_NULL_ = true;
			strActivityTypeID_NULL_ = true;
			strActivityDescription_NULL_ = true;
			dtScheduleIntervalStartTimeUTC_NULL_ = true;
			dtScheduleIntervalStopTimeUTC_NULL_ = true;
			bIsActual_NULL_ = true;
			bIsLoggedIn_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
		}

		/// <summary>
		/// Assigning any value, including null, clears strAgentID_NULL_, so after strAgentID = null
		/// the flag reads false while the reference is null.
		/// </summary>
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

		/// <summary>
		/// Writing this flag changes only the flag. Setting it to false after Reset marks the old
		/// or default value as present again, and setting it to true keeps the value.
		/// </summary>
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

		public string strScheduleName
		{
			get
			{
				return m_strScheduleName;
			}
			set
			{
				m_strScheduleName = value;
				m_strScheduleName_NULL_ = false;
			}
		}

		public bool strScheduleName_NULL_
		{
			get
			{
				return m_strScheduleName_NULL_;
			}
			set
			{
				m_strScheduleName_NULL_ = value;
			}
		}

		/// <summary>
		/// The setter stores the DateTime as given and neither converts it to UTC nor checks its
		/// Kind, so nothing here enforces the UTC in the name.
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

		public string strScheduleIntervalID
		{
			get
			{
				return m_strScheduleIntervalID;
			}
			set
			{
				m_strScheduleIntervalID = value;
				m_strScheduleIntervalID_NULL_ = false;
			}
		}

		public bool strScheduleIntervalID_NULL_
		{
			get
			{
				return m_strScheduleIntervalID_NULL_;
			}
			set
			{
				m_strScheduleIntervalID_NULL_ = value;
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

		public DateTime dtScheduleStopTimeUTC
		{
			get
			{
				return m_dtScheduleStopTimeUTC;
			}
			set
			{
				m_dtScheduleStopTimeUTC = value;
				m_dtScheduleStopTimeUTC_NULL_ = false;
			}
		}

		public bool dtScheduleStopTimeUTC_NULL_
		{
			get
			{
				return m_dtScheduleStopTimeUTC_NULL_;
			}
			set
			{
				m_dtScheduleStopTimeUTC_NULL_ = value;
			}
		}

		public string strActivityID
		{
			get
			{
				return m_strActivityID;
			}
			set
			{
				m_strActivityID = value;
				m_strActivityID_NULL_ = false;
			}
		}

		public bool strActivityID_NULL_
		{
			get
			{
				return m_strActivityID_NULL_;
			}
			set
			{
				m_strActivityID_NULL_ = value;
			}
		}

		public string strActivityTypeID
		{
			get
			{
				return m_strActivityTypeID;
			}
			set
			{
				m_strActivityTypeID = value;
				m_strActivityTypeID_NULL_ = false;
			}
		}

		public bool strActivityTypeID_NULL_
		{
			get
			{
				return m_strActivityTypeID_NULL_;
			}
			set
			{
				m_strActivityTypeID_NULL_ = value;
			}
		}

		public string strActivityDescription
		{
			get
			{
				return m_strActivityDescription;
			}
			set
			{
				m_strActivityDescription = value;
				m_strActivityDescription_NULL_ = false;
			}
		}

		public bool strActivityDescription_NULL_
		{
			get
			{
				return m_strActivityDescription_NULL_;
			}
			set
			{
				m_strActivityDescription_NULL_ = value;
			}
		}

		/// <summary>
		/// No check ties the interval start and stop to each other or to the schedule start and
		/// stop, so a stop earlier than its start is stored as given.
		/// </summary>
		public DateTime dtScheduleIntervalStartTimeUTC
		{
			get
			{
				return m_dtScheduleIntervalStartTimeUTC;
			}
			set
			{
				m_dtScheduleIntervalStartTimeUTC = value;
				m_dtScheduleIntervalStartTimeUTC_NULL_ = false;
			}
		}

		public bool dtScheduleIntervalStartTimeUTC_NULL_
		{
			get
			{
				return m_dtScheduleIntervalStartTimeUTC_NULL_;
			}
			set
			{
				m_dtScheduleIntervalStartTimeUTC_NULL_ = value;
			}
		}

		public DateTime dtScheduleIntervalStopTimeUTC
		{
			get
			{
				return m_dtScheduleIntervalStopTimeUTC;
			}
			set
			{
				m_dtScheduleIntervalStopTimeUTC = value;
				m_dtScheduleIntervalStopTimeUTC_NULL_ = false;
			}
		}

		public bool dtScheduleIntervalStopTimeUTC_NULL_
		{
			get
			{
				return m_dtScheduleIntervalStopTimeUTC_NULL_;
			}
			set
			{
				m_dtScheduleIntervalStopTimeUTC_NULL_ = value;
			}
		}

		/// <summary>
		/// For the two bool values the flag adds a third state. After Reset, bIsActual reads false
		/// both when it was set to false and when it was never set, and only bIsActual_NULL_ tells
		/// the two apart.
		/// </summary>
		public bool bIsActual
		{
			get
			{
				return m_bIsActual;
			}
			set
			{
				m_bIsActual = value;
				m_bIsActual_NULL_ = false;
			}
		}

		public bool bIsActual_NULL_
		{
			get
			{
				return m_bIsActual_NULL_;
			}
			set
			{
				m_bIsActual_NULL_ = value;
			}
		}

		public bool bIsLoggedIn
		{
			get
			{
				return m_bIsLoggedIn;
			}
			set
			{
				m_bIsLoggedIn = value;
				m_bIsLoggedIn_NULL_ = false;
			}
		}

		public bool bIsLoggedIn_NULL_
		{
			get
			{
				return m_bIsLoggedIn_NULL_;
			}
			set
			{
				m_bIsLoggedIn_NULL_ = value;
			}
		}

		public DateTime dtModifyDateTimeUTC
		{
			get
			{
				return m_dtModifyDateTimeUTC;
			}
			set
			{
				m_dtModifyDateTimeUTC = value;
				m_dtModifyDateTimeUTC_NULL_ = false;
			}
		}

		public bool dtModifyDateTimeUTC_NULL_
		{
			get
			{
				return m_dtModifyDateTimeUTC_NULL_;
			}
			set
			{
				m_dtModifyDateTimeUTC_NULL_ = value;
			}
		}
	}
}
