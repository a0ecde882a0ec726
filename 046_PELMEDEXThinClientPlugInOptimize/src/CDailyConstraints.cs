/*
 * Stores one set of per-agent daily limits as twenty-one values, each matched by a _NULL_ flag
 * that marks the value as absent. Six bUse fields sit beside the values their names match, such as
 * bUseMaximumPaidTime with nMaximumPaidTime. The class keeps every field independent: setting one
 * changes nothing else, and no setter compares values. A value setter clears only its own flag, a
 * flag setter only writes the flag, and Reset raises all twenty-one flags while the values stay.
 * Until Reset is called, a new instance reports every field as present, with null strings, longs
 * of 0 and DateTime.MinValue dates.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Contains a daily business rule for an agent.
	/// </summary>
	public class CDailyConstraints
	{
		/// <summary>
		/// Raises each of the 21 flags through its property, in the same order the fields are
		/// declared. Nothing is zeroed: if nMaximumPaidTime was set to 480, it still returns 480
		/// after Reset, while nMaximumPaidTime_NULL_ reads true.
		/// </summary>
		public void Reset()
		{
			strDailyConstraintsID_NULL_ = true;
			strAgentID_NULL_ = true;
			strShiftDefinitionID_NULL_ = true;
			bUseEarliestStartTime_NULL_ = true;
			dtEarliestStartTimeUTC_NULL_ = true;
			dtLatestStartTimeUTC_NULL_ = true;
			nStartTimeIncrement_NULL_ = true;
			bUseLatestStopTime_NULL_ = true;
			dtLatestStopTimeUTC_NULL_ = true;
			bUseMinimumPaidTime_NULL_ = true;
			nMinimumPaidTime_NULL_ = true;
			bUseMaximumPaidTime_NULL_ = true;
			nMaximumPaidTime_NULL_ = true;
			bUseMinimumContiguousTime_NULL_ = true;
			nMinimumContiguousTime_NULL_ = true;
			bUseMaximumContiguousTime_NULL_ = true;
			nMaximumContiguousTime_NULL_ = true;
			nActiveDays_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		/// <summary>
		/// Identifier of this constraint record. As with every string setter here, assigning null
		/// still clears the flag.
		/// </summary>
		public string strDailyConstraintsID
		{
			get
			{
				return m_strDailyConstraintsID;
			}
			set
			{
				m_strDailyConstraintsID = value;
				m_strDailyConstraintsID_NULL_ = false;
			}
		}
        
		public bool strDailyConstraintsID_NULL_
		{
			get
			{
				return m_strDailyConstraintsID_NULL_;
			}
			set
			{
				m_strDailyConstraintsID_NULL_ = value;
			}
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

		public string strShiftDefinitionID
		{
			get
			{
				return m_strShiftDefinitionID;
			}
			set
			{
				m_strShiftDefinitionID = value;
				m_strShiftDefinitionID_NULL_ = false;
			}
		}
        
		public bool strShiftDefinitionID_NULL_
		{
			get
			{
				return m_strShiftDefinitionID_NULL_;
			}
			set
			{
				m_strShiftDefinitionID_NULL_ = value;
			}
		}

		/// <summary>
		/// Setting bUseEarliestStartTime neither requires nor changes dtEarliestStartTimeUTC. Each
		/// has its own flag, so one can be present while the other is absent.
		/// </summary>
		public bool bUseEarliestStartTime
		{
			get
			{
				return m_bUseEarliestStartTime;
			}
			set
			{
				m_bUseEarliestStartTime = value;
				m_bUseEarliestStartTime_NULL_ = false;
			}
		}
        
		public bool bUseEarliestStartTime_NULL_
		{
			get
			{
				return m_bUseEarliestStartTime_NULL_;
			}
			set
			{
				m_bUseEarliestStartTime_NULL_ = value;
			}
		}

		public DateTime dtEarliestStartTimeUTC
		{
			get
			{
				return m_dtEarliestStartTimeUTC;
			}
			set
			{
				m_dtEarliestStartTimeUTC = value;
				m_dtEarliestStartTimeUTC_NULL_ = false;
			}
		}
        
		public bool dtEarliestStartTimeUTC_NULL_
		{
			get
			{
				return m_dtEarliestStartTimeUTC_NULL_;
			}
			set
			{
				m_dtEarliestStartTimeUTC_NULL_ = value;
			}
		}

		/// <summary>
		/// No check keeps dtLatestStartTimeUTC at or after dtEarliestStartTimeUTC. Both are stored
		/// as given, with no conversion to UTC.
		/// </summary>
		public DateTime dtLatestStartTimeUTC
		{
			get
			{
				return m_dtLatestStartTimeUTC;
			}
			set
			{
				m_dtLatestStartTimeUTC = value;
				m_dtLatestStartTimeUTC_NULL_ = false;
			}
		}
        
		public bool dtLatestStartTimeUTC_NULL_
		{
			get
			{
				return m_dtLatestStartTimeUTC_NULL_;
			}
			set
			{
				m_dtLatestStartTimeUTC_NULL_ = value;
			}
		}

		/// <summary>
		/// Any long is accepted, including 0 and negative values. This class only stores the value
		/// and attaches no unit to it.
		/// </summary>
		public long nStartTimeIncrement
		{
			get
			{
				return m_nStartTimeIncrement;
			}
			set
			{
				m_nStartTimeIncrement = value;
				m_nStartTimeIncrement_NULL_ = false;
			}
		}
        
		public bool nStartTimeIncrement_NULL_
		{
			get
			{
				return m_nStartTimeIncrement_NULL_;
			}
			set
			{
				m_nStartTimeIncrement_NULL_ = value;
			}
		}

		/// <summary>
		/// There is a switch for the latest stop time but none for the latest start time, so
		/// dtLatestStartTimeUTC has only its _NULL_ flag.
		/// </summary>
		public bool bUseLatestStopTime
		{
			get
			{
				return m_bUseLatestStopTime;
			}
			set
			{
				m_bUseLatestStopTime = value;
				m_bUseLatestStopTime_NULL_ = false;
			}
		}
        
		public bool bUseLatestStopTime_NULL_
		{
			get
			{
				return m_bUseLatestStopTime_NULL_;
			}
			set
			{
				m_bUseLatestStopTime_NULL_ = value;
			}
		}

		public DateTime dtLatestStopTimeUTC
		{
			get
			{
				return m_dtLatestStopTimeUTC;
			}
			set
			{
				m_dtLatestStopTimeUTC = value;
				m_dtLatestStopTimeUTC_NULL_ = false;
			}
		}
        
		public bool dtLatestStopTimeUTC_NULL_
		{
			get
			{
				return m_dtLatestStopTimeUTC_NULL_;
			}
			set
			{
				m_dtLatestStopTimeUTC_NULL_ = value;
			}
		}

		public bool bUseMinimumPaidTime
		{
			get
			{
				return m_bUseMinimumPaidTime;
			}
			set
			{
				m_bUseMinimumPaidTime = value;
				m_bUseMinimumPaidTime_NULL_ = false;
			}
		}
        
		public bool bUseMinimumPaidTime_NULL_
		{
			get
			{
				return m_bUseMinimumPaidTime_NULL_;
			}
			set
			{
				m_bUseMinimumPaidTime_NULL_ = value;
			}
		}

		/// <summary>
		/// The minimum and maximum paid times are independent longs. A minimum larger than the
		/// maximum, such as 600 against 480, is stored without any error.
		/// </summary>
		public long nMinimumPaidTime
		{
			get
			{
				return m_nMinimumPaidTime;
			}
			set
			{
				m_nMinimumPaidTime = value;
				m_nMinimumPaidTime_NULL_ = false;
			}
		}
        
		public bool nMinimumPaidTime_NULL_
		{
			get
			{
				return m_nMinimumPaidTime_NULL_;
			}
			set
			{
				m_nMinimumPaidTime_NULL_ = value;
			}
		}

		public bool bUseMaximumPaidTime
		{
			get
			{
				return m_bUseMaximumPaidTime;
			}
			set
			{
				m_bUseMaximumPaidTime = value;
				m_bUseMaximumPaidTime_NULL_ = false;
			}
		}
        
		public bool bUseMaximumPaidTime_NULL_
		{
			get
			{
				return m_bUseMaximumPaidTime_NULL_;
			}
			set
			{
				m_bUseMaximumPaidTime_NULL_ = value;
			}
		}

		public long nMaximumPaidTime
		{
			get
			{
				return m_nMaximumPaidTime;
			}
			set
			{
				m_nMaximumPaidTime = value;
				m_nMaximumPaidTime_NULL_ = false;
			}
		}
        
		public bool nMaximumPaidTime_NULL_
		{
			get
			{
				return m_nMaximumPaidTime_NULL_;
			}
			set
			{
				m_nMaximumPaidTime_NULL_ = value;
			}
		}

		public bool bUseMinimumContiguousTime
		{
			get
			{
				return m_bUseMinimumContiguousTime;
			}
			set
			{
				m_bUseMinimumContiguousTime = value;
				m_bUseMinimumContiguousTime_NULL_ = false;
			}
		}
        
		public bool bUseMinimumContiguousTime_NULL_
		{
			get
			{
				return m_bUseMinimumContiguousTime_NULL_;
			}
			set
			{
				m_bUseMinimumContiguousTime_NULL_ = value;
			}
		}

		/// <summary>
		/// The contiguous-time bounds follow the same pattern as the paid-time bounds: nothing
		/// checks nMinimumContiguousTime against nMaximumContiguousTime or against the paid times.
		/// </summary>
		public long nMinimumContiguousTime
		{
			get
			{
				return m_nMinimumContiguousTime;
			}
			set
			{
				m_nMinimumContiguousTime = value;
				m_nMinimumContiguousTime_NULL_ = false;
			}
		}
        
		public bool nMinimumContiguousTime_NULL_
		{
			get
			{
				return m_nMinimumContiguousTime_NULL_;
			}
			set
			{
				m_nMinimumContiguousTime_NULL_ = value;
			}
		}

		public bool bUseMaximumContiguousTime
		{
			get
			{
				return m_bUseMaximumContiguousTime;
			}
			set
			{
				m_bUseMaximumContiguousTime = value;
				m_bUseMaximumContiguousTime_NULL_ = false;
			}
		}
        
		public bool bUseMaximumContiguousTime_NULL_
		{
			get
			{
				return m_bUseMaximumContiguousTime_NULL_;
			}
			set
			{
				m_bUseMaximumContiguousTime_NULL_ = value;
			}
		}

		public long nMaximumContiguousTime
		{
			get
			{
				return m_nMaximumContiguousTime;
			}
			set
			{
				m_nMaximumContiguousTime = value;
				m_nMaximumContiguousTime_NULL_ = false;
			}
		}
        
		public bool nMaximumContiguousTime_NULL_
		{
			get
			{
				return m_nMaximumContiguousTime_NULL_;
			}
			set
			{
				m_nMaximumContiguousTime_NULL_ = value;
			}
		}

		/// <summary>
		/// Stored as a single long with no range check. This class does not interpret its value.
		/// </summary>
		public long nActiveDays
		{
			get
			{
				return m_nActiveDays;
			}
			set
			{
				m_nActiveDays = value;
				m_nActiveDays_NULL_ = false;
			}
		}
        
		public bool nActiveDays_NULL_
		{
			get
			{
				return m_nActiveDays_NULL_;
			}
			set
			{
				m_nActiveDays_NULL_ = value;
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

		/// <summary>
		/// Like dtModifyDateTimeUTC, this is set only by callers. No setter in the class fills it
		/// in when another field changes.
		/// </summary>
		public string strModifierUserID
		{
			get
			{
				return m_strModifierUserID;
			}
			set
			{
				m_strModifierUserID = value;
				m_strModifierUserID_NULL_ = false;
			}
		}
        
		public bool strModifierUserID_NULL_
		{
			get
			{
				return m_strModifierUserID_NULL_;
			}
			set
			{
				m_strModifierUserID_NULL_ = value;
			}
		}

		/// <summary>
		/// nVersion is only stored. No member here reads or increments it, and setting any other
		/// field leaves it unchanged.
		/// </summary>
		public long nVersion
		{
			get
			{
				return m_nVersion;
			}
			set
			{
				m_nVersion = value;
				m_nVersion_NULL_ = false;
			}
		}
        
		public bool nVersion_NULL_
		{
			get
			{
				return m_nVersion_NULL_;
			}
			set
			{
				m_nVersion_NULL_ = value;
			}
		}
        
		/// <summary>
		/// Backing values. The getters return them whatever the matching flag holds.
		/// </summary>
		private string m_strDailyConstraintsID;
		private string m_strAgentID;
		private string m_strShiftDefinitionID;
		private bool m_bUseEarliestStartTime;
		private DateTime m_dtEarliestStartTimeUTC;
		private DateTime m_dtLatestStartTimeUTC;
		private long m_nStartTimeIncrement;
		private bool m_bUseLatestStopTime;
		private DateTime m_dtLatestStopTimeUTC;
		private bool m_bUseMinimumPaidTime;
		private long m_nMinimumPaidTime;
		private bool m_bUseMaximumPaidTime;
		private long m_nMaximumPaidTime;
		private bool m_bUseMinimumContiguousTime;
		private long m_nMinimumContiguousTime;
		private bool m_bUseMaximumContiguousTime;
		private long m_nMaximumContiguousTime;
		private long m_nActiveDays;
		private DateTime m_dtModifyDateTimeUTC;
		private string m_strModifierUserID;
		private long m_nVersion;

		/// <summary>
		/// Absence flags, one per value field. As bool fields they start false, which is why a
		/// record built without Reset claims every value is set.
		/// </summary>
		private bool m_strDailyConstraintsID_NULL_;
		private bool m_strAgentID_NULL_;
		private bool m_strShiftDefinitionID_NULL_;
		private bool m_bUseEarliestStartTime_NULL_;
		private bool m_dtEarliestStartTimeUTC_NULL_;
		private bool m_dtLatestStartTimeUTC_NULL_;
		private bool m_nStartTimeIncrement_NULL_;
		private bool m_bUseLatestStopTime_NULL_;
		private bool m_dtLatestStopTimeUTC_NULL_;
		private bool m_bUseMinimumPaidTime_NULL_;
		private bool m_nMinimumPaidTime_NULL_;
		private bool m_bUseMaximumPaidTime_NULL_;
		private bool m_nMaximumPaidTime_NULL_;
		private bool m_bUseMinimumContiguousTime_NULL_;
		private bool m_nMinimumContiguousTime_NULL_;
		private bool m_bUseMaximumContiguousTime_NULL_;
		private bool m_nMaximumContiguousTime_NULL_;
		private bool m_nActiveDays_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;
		private bool m_strModifierUserID_NULL_;
		private bool m_nVersion_NULL_;
	}
}
