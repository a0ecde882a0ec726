/*
 * Holds one workgroup record as typed values, each paired with a bool NULL flag. Assigning a value
 * clears its flag, and Reset sets all eight flags to true while leaving the stored values
 * untouched. Because bool fields default to false, a freshly constructed instance reports every
 * field as present. Call Reset before filling it if unassigned fields must read as NULL.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// CWorkgroup
	/// </summary>
	public class CWorkgroup
	{
		/// <summary>
		/// Reset all members to NULL
		/// </summary>
		public void Reset()
		{
			// After Reset, the getters still return the previous values or the type defaults, so
			// the flags are the only record of which fields are NULL.
			strWorkgroupID_NULL_		= true; 
			strWorkgroupName_NULL_		= true; 
			strSchedulingUnitID_NULL_		= true; 
			bUsesSkills_NULL_		= true; 
			nSiteID_NULL_		= true; 
			dtModifyDateTimeUTC_NULL_		= true; 
			strModifierUserID_NULL_		= true; 
			// One line per value property, eight in all; a new property pair needs its flag added
			// here too.
			nVersion_NULL_		= true; 
		}

		/// <summary>
		/// strWorkgroupID
		/// </summary>
		public string strWorkgroupID
		{
			get	{ return m_strWorkgroupID; }
			// Any assignment clears the flag, null included, so a null ID set this way reads as
			// not NULL.
			set	{ m_strWorkgroupID=value; strWorkgroupID_NULL_=false; }
		}
		private string m_strWorkgroupID;
		
		/// <summary>
		/// strWorkgroupID_NULL_
		/// </summary>
		public bool strWorkgroupID_NULL_
		{
			get	{ return m_strWorkgroupID_NULL_; }
			set	{ m_strWorkgroupID_NULL_=value; }
		}
		private bool m_strWorkgroupID_NULL_;
		
		/// <summary>
		/// strWorkgroupName
		/// </summary>
		public string strWorkgroupName
		{
			get	{ return m_strWorkgroupName; }
			set	{ m_strWorkgroupName=value; strWorkgroupName_NULL_=false; }
		}
		private string m_strWorkgroupName;
		
		/// <summary>
		/// strWorkgroupName_NULL_
		/// </summary>
		public bool strWorkgroupName_NULL_
		{
			get	{ return m_strWorkgroupName_NULL_; }
			set	{ m_strWorkgroupName_NULL_=value; }
		}
		private bool m_strWorkgroupName_NULL_;
		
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
		/// bUsesSkills
		/// </summary>
		public bool bUsesSkills
		{
			get	{ return m_bUsesSkills; }
			// A false value is ambiguous on its own: with bUsesSkills_NULL_ false it was set to
			// false, and with the flag true it is NULL.
			set	{ m_bUsesSkills=value; bUsesSkills_NULL_=false; }
		}
		private bool m_bUsesSkills;
		
		/// <summary>
		/// bUsesSkills_NULL_
		/// </summary>
		public bool bUsesSkills_NULL_
		{
			get	{ return m_bUsesSkills_NULL_; }
			set	{ m_bUsesSkills_NULL_=value; }
		}
		private bool m_bUsesSkills_NULL_;
		
		/// <summary>
		/// nSiteID
		/// </summary>
		public long nSiteID
		{
			get	{ return m_nSiteID; }
			// The flag is what separates a real site ID of 0 from an unassigned one, since a long
			// cannot hold null.
			set	{ m_nSiteID=value; nSiteID_NULL_=false; }
		}
		private long m_nSiteID;
		
		/// <summary>
		/// nSiteID_NULL_
		/// </summary>
		public bool nSiteID_NULL_
		{
			get	{ return m_nSiteID_NULL_; }
			set	{ m_nSiteID_NULL_=value; }
		}
		private bool m_nSiteID_NULL_;
		
		/// <summary>
		/// dtModifyDateTimeUTC
		/// </summary>
		public DateTime dtModifyDateTimeUTC
		{
			get	{ return m_dtModifyDateTimeUTC; }
			// The DateTime is stored as given, with no conversion to UTC; unassigned, it reads as
			// DateTime.MinValue.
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
		/// Like the other flags, this one is false on a new instance until Reset sets it.
		/// </summary>
		private bool m_nVersion_NULL_;
		

	}
}
