/*
 * Holds one time-off request as a set of typed values, each paired with a bool flag that records
 * whether the value counts as NULL. Assigning a value through its property clears that value's
 * flag to false, and Reset sets all seventeen flags to true without touching the stored values. A
 * new instance starts with every flag false, because bool fields default to false. So every field
 * reads as present until Reset is called, and callers that want unassigned fields to read as NULL
 * must call Reset first and then assign the values they have.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// CTimeOffRequest
	/// </summary>
	public class CTimeOffRequest
	{
		/// <summary>
		/// Reset all members to NULL
		/// </summary>
		public void Reset()
		{
			// Only the flags change here. Each getter still returns whatever was last stored, or
			// the type's default (null, 0, DateTime.MinValue, false) if nothing was ever assigned,
			// so readers must check the flag before trusting the value.
			strTimeOffRequestID_NULL_		= true; 
			strAgentID_NULL_		= true; 
			strSchedulingUnitID_NULL_		= true; 
			nRequestType_NULL_		= true; 
			nRequestState_NULL_		= true; 
			nLength_NULL_		= true; 
			dtStartDateTimeUTC_NULL_		= true; 
			dtEndDateTimeUTC_NULL_		= true; 
			bPaidTime_NULL_		= true; 
			strDescription_NULL_		= true; 
			strSubmitterUserID_NULL_		= true; 
			dtSubmittedDateTimeUTC_NULL_		= true; 
			strReviewerUserID_NULL_		= true; 
			dtReviewedDateTimeUTC_NULL_		= true; 
			dtModifyDateTimeUTC_NULL_		= true; 
			strModifierUserID_NULL_		= true; 
			// This list has one line per value property, seventeen in all; a property pair added
			// later also needs a line here, or Reset will leave its flag as it was.
			nVersion_NULL_		= true; 
		}

		/// <summary>
		/// strTimeOffRequestID
		/// </summary>
		public string strTimeOffRequestID
		{
			get	{ return m_strTimeOffRequestID; }
			// The flag is cleared on every assignment, including assigning null, so a null string
			// stored through this setter still reports as not NULL.
			set	{ m_strTimeOffRequestID=value; strTimeOffRequestID_NULL_=false; }
		}
		private string m_strTimeOffRequestID;
		
		/// <summary>
		/// strTimeOffRequestID_NULL_
		/// </summary>
		public bool strTimeOffRequestID_NULL_
		{
			get	{ return m_strTimeOffRequestID_NULL_; }
			// Writing the flag directly never changes the stored value: setting it to false after
			// Reset marks the old or default value as present again.
			set	{ m_strTimeOffRequestID_NULL_=value; }
		}
		/// <summary>
		/// Starts false on a new instance, so the ID reads as present before any Reset.
		/// </summary>
		private bool m_strTimeOffRequestID_NULL_;
		
		/// <summary>
		/// strAgentID
		/// </summary>
		public string strAgentID
		{
			get	{ return m_strAgentID; }
			set	{ m_strAgentID=value; strAgentID_NULL_=false; }
		}
		private string m_strAgentID;
		
		/// <summary>
		/// strAgentID_NULL_
		/// </summary>
		public bool strAgentID_NULL_
		{
			get	{ return m_strAgentID_NULL_; }
			set	{ m_strAgentID_NULL_=value; }
		}
		private bool m_strAgentID_NULL_;
		
		/// <summary>
		/// strSchedulingUnitID
		/// </summary>
		public string strSchedulingUnitID
		{
			get	{ return m_strSchedulingUnitID; }
			set	{ m_strSchedulingUnitID=value; strSchedulingUnitID_NULL_=false; }
		}
		private string m_strSchedulingUnitID;
		
		/// <summary>
		/// strSchedulingUnitID_NULL_
		/// </summary>
		public bool strSchedulingUnitID_NULL_
		{
			get	{ return m_strSchedulingUnitID_NULL_; }
			set	{ m_strSchedulingUnitID_NULL_=value; }
		}
		private bool m_strSchedulingUnitID_NULL_;
		
		/// <summary>
		/// nRequestType
		/// </summary>
		public long nRequestType
		{
			get	{ return m_nRequestType; }
			// A long has no null, so this flag is what tells an unassigned or reset value apart
			// from a real 0.
			set	{ m_nRequestType=value; nRequestType_NULL_=false; }
		}
		private long m_nRequestType;
		
		/// <summary>
		/// nRequestType_NULL_
		/// </summary>
		public bool nRequestType_NULL_
		{
			get	{ return m_nRequestType_NULL_; }
			set	{ m_nRequestType_NULL_=value; }
		}
		private bool m_nRequestType_NULL_;
		
		/// <summary>
		/// nRequestState
		/// </summary>
		public long nRequestState
		{
			get	{ return m_nRequestState; }
			// Same pattern as the request type: assigning any number, including 0, clears
			// nRequestState_NULL_.
			set	{ m_nRequestState=value; nRequestState_NULL_=false; }
		}
		private long m_nRequestState;
		
		/// <summary>
		/// nRequestState_NULL_
		/// </summary>
		public bool nRequestState_NULL_
		{
			get	{ return m_nRequestState_NULL_; }
			set	{ m_nRequestState_NULL_=value; }
		}
		private bool m_nRequestState_NULL_;
		
		/// <summary>
		/// nLength
		/// </summary>
		public long nLength
		{
			get	{ return m_nLength; }
			// For example, setting nLength to 30 clears nLength_NULL_. A later Reset sets the flag
			// to true while this getter still returns 30.
			set	{ m_nLength=value; nLength_NULL_=false; }
		}
		private long m_nLength;
		
		/// <summary>
		/// nLength_NULL_
		/// </summary>
		public bool nLength_NULL_
		{
			get	{ return m_nLength_NULL_; }
			set	{ m_nLength_NULL_=value; }
		}
		private bool m_nLength_NULL_;
		
		/// <summary>
		/// dtStartDateTimeUTC
		/// </summary>
		public DateTime dtStartDateTimeUTC
		{
			get	{ return m_dtStartDateTimeUTC; }
			// An unassigned DateTime reads as DateTime.MinValue, and the Kind of an assigned value
			// is kept as given; the setter does not convert it to UTC.
			set	{ m_dtStartDateTimeUTC=value; dtStartDateTimeUTC_NULL_=false; }
		}
		private DateTime m_dtStartDateTimeUTC;
		
		/// <summary>
		/// dtStartDateTimeUTC_NULL_
		/// </summary>
		public bool dtStartDateTimeUTC_NULL_
		{
			get	{ return m_dtStartDateTimeUTC_NULL_; }
			set	{ m_dtStartDateTimeUTC_NULL_=value; }
		}
		private bool m_dtStartDateTimeUTC_NULL_;
		
		/// <summary>
		/// dtEndDateTimeUTC
		/// </summary>
		public DateTime dtEndDateTimeUTC
		{
			get	{ return m_dtEndDateTimeUTC; }
			// The end time is not checked against the start time here; each of the two is stored
			// and flagged independently.
			set	{ m_dtEndDateTimeUTC=value; dtEndDateTimeUTC_NULL_=false; }
		}
		private DateTime m_dtEndDateTimeUTC;
		
		/// <summary>
		/// dtEndDateTimeUTC_NULL_
		/// </summary>
		public bool dtEndDateTimeUTC_NULL_
		{
			get	{ return m_dtEndDateTimeUTC_NULL_; }
			set	{ m_dtEndDateTimeUTC_NULL_=value; }
		}
		private bool m_dtEndDateTimeUTC_NULL_;
		
		/// <summary>
		/// bPaidTime
		/// </summary>
		public bool bPaidTime
		{
			get	{ return m_bPaidTime; }
			// The value and its flag are both bool, so false with bPaidTime_NULL_ false means
			// explicitly set to false, while false with the flag true means NULL.
			set	{ m_bPaidTime=value; bPaidTime_NULL_=false; }
		}
		private bool m_bPaidTime;
		
		/// <summary>
		/// bPaidTime_NULL_
		/// </summary>
		public bool bPaidTime_NULL_
		{
			get	{ return m_bPaidTime_NULL_; }
			set	{ m_bPaidTime_NULL_=value; }
		}
		private bool m_bPaidTime_NULL_;
		
		/// <summary>
		/// strDescription
		/// </summary>
		public string strDescription
		{
			get	{ return m_strDescription; }
			set	{ m_strDescription=value; strDescription_NULL_=false; }
		}
		private string m_strDescription;
		
		/// <summary>
		/// strDescription_NULL_
		/// </summary>
		public bool strDescription_NULL_
		{
			get	{ return m_strDescription_NULL_; }
			set	{ m_strDescription_NULL_=value; }
		}
		private bool m_strDescription_NULL_;
		
		/// <summary>
		/// strSubmitterUserID
		/// </summary>
		public string strSubmitterUserID
		{
			get	{ return m_strSubmitterUserID; }
			// Every string setter follows this rule: empty and null strings both clear the flag.
			set	{ m_strSubmitterUserID=value; strSubmitterUserID_NULL_=false; }
		}
		private string m_strSubmitterUserID;
		
		/// <summary>
		/// strSubmitterUserID_NULL_
		/// </summary>
		public bool strSubmitterUserID_NULL_
		{
			get	{ return m_strSubmitterUserID_NULL_; }
			set	{ m_strSubmitterUserID_NULL_=value; }
		}
		private bool m_strSubmitterUserID_NULL_;
		
		/// <summary>
		/// dtSubmittedDateTimeUTC
		/// </summary>
		public DateTime dtSubmittedDateTimeUTC
		{
			get	{ return m_dtSubmittedDateTimeUTC; }
			set	{ m_dtSubmittedDateTimeUTC=value; dtSubmittedDateTimeUTC_NULL_=false; }
		}
		private DateTime m_dtSubmittedDateTimeUTC;
		
		/// <summary>
		/// dtSubmittedDateTimeUTC_NULL_
		/// </summary>
		public bool dtSubmittedDateTimeUTC_NULL_
		{
			get	{ return m_dtSubmittedDateTimeUTC_NULL_; }
			set	{ m_dtSubmittedDateTimeUTC_NULL_=value; }
		}
		private bool m_dtSubmittedDateTimeUTC_NULL_;
		
		/// <summary>
		/// strReviewerUserID
		/// </summary>
		public string strReviewerUserID
		{
			get	{ return m_strReviewerUserID; }
			set	{ m_strReviewerUserID=value; strReviewerUserID_NULL_=false; }
		}
		private string m_strReviewerUserID;
		
		/// <summary>
		/// strReviewerUserID_NULL_
		/// </summary>
		public bool strReviewerUserID_NULL_
		{
			get	{ return m_strReviewerUserID_NULL_; }
			set	{ m_strReviewerUserID_NULL_=value; }
		}
		private bool m_strReviewerUserID_NULL_;
		
		/// <summary>
		/// dtReviewedDateTimeUTC
		/// </summary>
		public DateTime dtReviewedDateTimeUTC
		{
			get	{ return m_dtReviewedDateTimeUTC; }
			// As with the submitted time, assigning the reviewed time does not affect the reviewer
			// ID flag; each pair is separate.
			set	{ m_dtReviewedDateTimeUTC=value; dtReviewedDateTimeUTC_NULL_=false; }
		}
		private DateTime m_dtReviewedDateTimeUTC;
		
		/// <summary>
		/// dtReviewedDateTimeUTC_NULL_
		/// </summary>
		public bool dtReviewedDateTimeUTC_NULL_
		{
			get	{ return m_dtReviewedDateTimeUTC_NULL_; }
			set	{ m_dtReviewedDateTimeUTC_NULL_=value; }
		}
		private bool m_dtReviewedDateTimeUTC_NULL_;
		
		/// <summary>
		/// dtModifyDateTimeUTC
		/// </summary>
		public DateTime dtModifyDateTimeUTC
		{
			get	{ return m_dtModifyDateTimeUTC; }
			set	{ m_dtModifyDateTimeUTC=value; dtModifyDateTimeUTC_NULL_=false; }
		}
		private DateTime m_dtModifyDateTimeUTC;
		
		/// <summary>
		/// dtModifyDateTimeUTC_NULL_
		/// </summary>
		public bool dtModifyDateTimeUTC_NULL_
		{
			get	{ return m_dtModifyDateTimeUTC_NULL_; }
			set	{ m_dtModifyDateTimeUTC_NULL_=value; }
		}
		private bool m_dtModifyDateTimeUTC_NULL_;
		
		/// <summary>
		/// strModifierUserID
		/// </summary>
		public string strModifierUserID
		{
			get	{ return m_strModifierUserID; }
			set	{ m_strModifierUserID=value; strModifierUserID_NULL_=false; }
		}
		private string m_strModifierUserID;
		
		/// <summary>
		/// strModifierUserID_NULL_
		/// </summary>
		public bool strModifierUserID_NULL_
		{
			get	{ return m_strModifierUserID_NULL_; }
			set	{ m_strModifierUserID_NULL_=value; }
		}
		private bool m_strModifierUserID_NULL_;
		
		/// <summary>
		/// nVersion
		/// </summary>
		public long nVersion
		{
			get	{ return m_nVersion; }
			// For example, assigning nVersion = 0 clears nVersion_NULL_, so 0 is reported as a
			// real version rather than NULL.
			set	{ m_nVersion=value; nVersion_NULL_=false; }
		}
		private long m_nVersion;
		
		/// <summary>
		/// nVersion_NULL_
		/// </summary>
		public bool nVersion_NULL_
		{
			get	{ return m_nVersion_NULL_; }
			set	{ m_nVersion_NULL_=value; }
		}
		/// <summary>
		/// As with every other flag, this one stays false until Reset or a direct assignment sets
		/// it.
		/// </summary>
		private bool m_nVersion_NULL_;
		

	}
}
