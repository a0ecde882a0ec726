/*
 * Holds one agent record and a typed list of such records. The record has the same eighteen values
 * as CAgent plus three shift-rotation values: a rotation ID, a starting shift-definition index and
 * a rotation start date. Every value has its own _NULL_ flag that its setter clears and Reset
 * raises, twenty-one flags in all. CAgent2 does not derive from CAgent, so a CAgent2 cannot be
 * passed where a CAgent or CAgentArray is expected. Copying between the two must go field by
 * field, flags included.
 */
using System;
using System.Collections;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// A new CAgent2 has every flag false. Until Reset is called it reports all twenty-one values
	/// present, including a rotation start of DateTime.MinValue and an index of 0.
	/// </summary>
	public class CAgent2
	{
		/// <summary>
		/// Reset raises flags only. A value written earlier, such as a rotation ID, survives in its
		/// field and is still returned by its getter.
		/// </summary>
		public void Reset()
		{
			strAgentID_NULL_ = true;
			strUserName_NULL_ = true;
			strShiftDefinitionID_NULL_ = true;
			bHasConfiguration_NULL_ = true;
			bUseMinimumPaidTime_NULL_ = true;
			nMinimumPaidTime_NULL_ = true;
			bUseDesiredMaximumPaidTime_NULL_ = true;
			nDesiredMaximumPaidTime_NULL_ = true;
			bUseMaximumPaidTime_NULL_ = true;
			nMaximumPaidTime_NULL_ = true;
			bUseMinimumInterShiftTime_NULL_ = true;
			nMinimumInterShiftTime_NULL_ = true;
			bUseMaximumDays_NULL_ = true;
			nMaximumDays_NULL_ = true;
			nSiteID_NULL_ = true;
			// The three rotation flags are raised along with the rest. A record reused for an
			// agent without a rotation shows those values as absent only if Reset runs first.
			strShiftRotationID_NULL_ = true;
			nRotationStartShiftDefIndex_NULL_ = true;
			dtRotationStartDate_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		private string m_strAgentID;
		private string m_strUserName;
		private string m_strShiftDefinitionID;
		private bool m_bHasConfiguration;
		/// <summary>
		/// Each bUse switch is stored apart from its limit. Setting nMaximumDays = 5 after Reset
		/// clears nMaximumDays_NULL_ but leaves bUseMaximumDays_NULL_ true.
		/// </summary>
		private bool m_bUseMinimumPaidTime;
		private long m_nMinimumPaidTime;
		private bool m_bUseDesiredMaximumPaidTime;
		private long m_nDesiredMaximumPaidTime;
		private bool m_bUseMaximumPaidTime;
		private long m_nMaximumPaidTime;
		private bool m_bUseMinimumInterShiftTime;
		private long m_nMinimumInterShiftTime;
		private bool m_bUseMaximumDays;
		private long m_nMaximumDays;
		private long m_nSiteID;
		/// <summary>
		/// Rotation data is an ID string, a 64-bit index and a DateTime. The index is not
		/// range-checked, so a negative number is stored and marked present like any other.
		/// </summary>
		private string m_strShiftRotationID;
		private long m_nRotationStartShiftDefIndex;
		private DateTime m_dtRotationStartDate;
		private  DateTime m_dtModifyDateTimeUTC;
		private  string m_strModifierUserID;
		private  long m_nVersion;
		/// <summary>
		/// Flags are in the same order as the values. True means absent, regardless of what the
		/// value field holds.
		/// </summary>
		private  bool m_strAgentID_NULL_;
		private  bool m_strUserName_NULL_;
		private  bool m_strShiftDefinitionID_NULL_;
		private  bool m_bHasConfiguration_NULL_;
		private  bool m_bUseMinimumPaidTime_NULL_;
		private  bool m_nMinimumPaidTime_NULL_;
		private  bool m_bUseDesiredMaximumPaidTime_NULL_;
		private  bool m_nDesiredMaximumPaidTime_NULL_;
		private  bool m_bUseMaximumPaidTime_NULL_;
		private  bool m_nMaximumPaidTime_NULL_;
		private  bool m_bUseMinimumInterShiftTime_NULL_;
		private  bool m_nMinimumInterShiftTime_NULL_;
		private  bool m_bUseMaximumDays_NULL_;
		private  bool m_nMaximumDays_NULL_;
		private  bool m_nSiteID_NULL_;
		private  bool m_strShiftRotationID_NULL_;
		private  bool m_nRotationStartShiftDefIndex_NULL_;
		private  bool m_dtRotationStartDate_NULL_;
		private  bool m_dtModifyDateTimeUTC_NULL_;
		private  bool m_strModifierUserID_NULL_;
		private  bool m_nVersion_NULL_;

		public string strAgentID
		{
			get	{ return m_strAgentID; }
			// Value setters store without validation and clear only their own flag, so assigning
			// null here still marks the ID present.
			set	{ m_strAgentID = value; m_strAgentID_NULL_ = false; }
		}

		public bool strAgentID_NULL_
		{
			get { return m_strAgentID_NULL_;}
			// Flag setters touch only the flag. Setting false exposes the field's last value, or
			// its default if none was ever written.
			set { m_strAgentID_NULL_ = value;}
		}

		public string strUserName
		{
			get	{ return m_strUserName; }
			set	{ m_strUserName = value; m_strUserName_NULL_ = false; }
		}

		public bool strUserName_NULL_
		{
			get { return m_strUserName_NULL_;}
			set { m_strUserName_NULL_ = value;}
		}

		public string strShiftDefinitionID
		{
			get	{ return m_strShiftDefinitionID; }
			set	{ m_strShiftDefinitionID = value; m_strShiftDefinitionID_NULL_ = false; }
		}

		public bool strShiftDefinitionID_NULL_
		{
			get { return m_strShiftDefinitionID_NULL_;}
			set { m_strShiftDefinitionID_NULL_ = value;}
		}

		public bool bHasConfiguration
		{
			get	{ return m_bHasConfiguration; }
			set	{ m_bHasConfiguration = value; m_bHasConfiguration_NULL_ = false; }
		}

		public bool bHasConfiguration_NULL_
		{
			get { return m_bHasConfiguration_NULL_;}
			set { m_bHasConfiguration_NULL_ = value;}
		}

		public bool bUseMinimumPaidTime
		{
			get	{ return m_bUseMinimumPaidTime; }
			set	{ m_bUseMinimumPaidTime = value; m_bUseMinimumPaidTime_NULL_ = false; }
		}

		public bool bUseMinimumPaidTime_NULL_
		{
			get { return m_bUseMinimumPaidTime_NULL_;}
			set { m_bUseMinimumPaidTime_NULL_ = value;}
		}

		public long nMinimumPaidTime
		{
			get	{ return m_nMinimumPaidTime; }
			set	{ m_nMinimumPaidTime = value; m_nMinimumPaidTime_NULL_ = false; }
		}

		public bool nMinimumPaidTime_NULL_
		{
			get { return m_nMinimumPaidTime_NULL_;}
			set { m_nMinimumPaidTime_NULL_ = value;}
		}

		public bool bUseDesiredMaximumPaidTime
		{
			get	{ return m_bUseDesiredMaximumPaidTime; }
			set	{ m_bUseDesiredMaximumPaidTime = value; m_bUseDesiredMaximumPaidTime_NULL_ = false; }
		}

		public bool bUseDesiredMaximumPaidTime_NULL_
		{
			get { return m_bUseDesiredMaximumPaidTime_NULL_;}
			set { m_bUseDesiredMaximumPaidTime_NULL_ = value;}
		}

		public long nDesiredMaximumPaidTime
		{
			get	{ return m_nDesiredMaximumPaidTime; }
			set	{ m_nDesiredMaximumPaidTime = value; m_nDesiredMaximumPaidTime_NULL_ = false; }
		}

		public bool nDesiredMaximumPaidTime_NULL_
		{
			get { return m_nDesiredMaximumPaidTime_NULL_;}
			set { m_nDesiredMaximumPaidTime_NULL_ = value;}
		}

		public bool bUseMaximumPaidTime
		{
			get	{ return m_bUseMaximumPaidTime; }
			set	{ m_bUseMaximumPaidTime = value; m_bUseMaximumPaidTime_NULL_ = false; }
		}

		public bool bUseMaximumPaidTime_NULL_
		{
			get { return m_bUseMaximumPaidTime_NULL_;}
			set { m_bUseMaximumPaidTime_NULL_ = value;}
		}

		public long nMaximumPaidTime
		{
			get	{ return m_nMaximumPaidTime; }
			set	{ m_nMaximumPaidTime = value; m_nMaximumPaidTime_NULL_ = false; }
		}

		public bool nMaximumPaidTime_NULL_
		{
			get { return m_nMaximumPaidTime_NULL_;}
			set { m_nMaximumPaidTime_NULL_ = value;}
		}

		public bool bUseMinimumInterShiftTime
		{
			get	{ return m_bUseMinimumInterShiftTime; }
			set	{ m_bUseMinimumInterShiftTime = value; m_bUseMinimumInterShiftTime_NULL_ = false; }
		}

		public bool bUseMinimumInterShiftTime_NULL_
		{
			get { return m_bUseMinimumInterShiftTime_NULL_;}
			set { m_bUseMinimumInterShiftTime_NULL_ = value;}
		}

		public long nMinimumInterShiftTime
		{
			get	{ return m_nMinimumInterShiftTime; }
			set	{ m_nMinimumInterShiftTime = value; m_nMinimumInterShiftTime_NULL_ = false; }
		}

		public bool nMinimumInterShiftTime_NULL_
		{
			get { return m_nMinimumInterShiftTime_NULL_;}
			set { m_nMinimumInterShiftTime_NULL_ = value;}
		}

		public bool bUseMaximumDays
		{
			get	{ return m_bUseMaximumDays; }
			set	{ m_bUseMaximumDays = value; m_bUseMaximumDays_NULL_ = false; }
		}

		public bool bUseMaximumDays_NULL_
		{
			get { return m_bUseMaximumDays_NULL_;}
			set { m_bUseMaximumDays_NULL_ = value;}
		}

		public long nMaximumDays
		{
			get	{ return m_nMaximumDays; }
			set	{ m_nMaximumDays = value; m_nMaximumDays_NULL_ = false; }
		}

		public bool nMaximumDays_NULL_
		{
			get { return m_nMaximumDays_NULL_;}
			set { m_nMaximumDays_NULL_ = value;}
		}

		public long nSiteID
		{
			get	{ return m_nSiteID; }
			set	{ m_nSiteID = value; m_nSiteID_NULL_ = false; }
		}

		public bool nSiteID_NULL_
		{
			get { return m_nSiteID_NULL_;}
			set { m_nSiteID_NULL_ = value;}
		}

		public string strShiftRotationID
		{
			get	{ return m_strShiftRotationID; }
			set	{ m_strShiftRotationID = value; m_strShiftRotationID_NULL_ = false; }
		}

		public bool strShiftRotationID_NULL_
		{
			get { return m_strShiftRotationID_NULL_;}
			set { m_strShiftRotationID_NULL_ = value;}
		}

		public long nRotationStartShiftDefIndex
		{
			get	{ return m_nRotationStartShiftDefIndex; }
			// Writing the index does not touch dtRotationStartDate or strShiftRotationID. Each
			// rotation value must be set, and so flagged present, on its own.
			set	{ m_nRotationStartShiftDefIndex = value; m_nRotationStartShiftDefIndex_NULL_ = false; }
		}

		public bool nRotationStartShiftDefIndex_NULL_
		{
			get { return m_nRotationStartShiftDefIndex_NULL_;}
			set { m_nRotationStartShiftDefIndex_NULL_ = value;}
		}

		public DateTime dtRotationStartDate
		{
			get	{ return m_dtRotationStartDate; }
			// DateTime is a value type, so absence can only be expressed through
			// dtRotationStartDate_NULL_, never by the field itself.
			set	{ m_dtRotationStartDate = value; m_dtRotationStartDate_NULL_ = false; }
		}

		public bool dtRotationStartDate_NULL_
		{
			get { return m_dtRotationStartDate_NULL_;}
			set { m_dtRotationStartDate_NULL_ = value;}
		}

		public DateTime dtModifyDateTimeUTC
		{
			get	{ return m_dtModifyDateTimeUTC; }
			set	{ m_dtModifyDateTimeUTC = value; m_dtModifyDateTimeUTC_NULL_ = false; }
		}

		public bool dtModifyDateTimeUTC_NULL_
		{
			get { return m_dtModifyDateTimeUTC_NULL_;}
			set { m_dtModifyDateTimeUTC_NULL_ = value;}
		}

		public string strModifierUserID
		{
			get	{ return m_strModifierUserID; }
			set	{ m_strModifierUserID = value; m_strModifierUserID_NULL_ = false; }
		}

		public bool strModifierUserID_NULL_
		{
			get { return m_strModifierUserID_NULL_;}
			set { m_strModifierUserID_NULL_ = value;}
		}

		public long nVersion
		{
			get	{ return m_nVersion; }
			set	{ m_nVersion = value; m_nVersion_NULL_ = false; }
		}

		public bool nVersion_NULL_
		{
			get { return m_nVersion_NULL_;}
			set { m_nVersion_NULL_ = value;}
		}
	} //	class CAgent2

	/// <summary>
	/// Typed wrapper over CollectionBase; entries are matched by reference because CAgent2 does not
	/// override Equals.
	/// </summary>
	public class CAgent2Array	: CollectionBase
	{
		public CAgent2 this[int index]
		{
			// The cast throws InvalidCastException if an entry of another type was placed through
			// the non-generic IList interface.
			get	{ return (CAgent2)List[index]; }
			set	{ List[index] = value; }
		}

		/// <summary>
		/// Returns the new entry's zero-based index. CollectionBase rejects a null item with
		/// ArgumentNullException.
		/// </summary>
		public int Add(CAgent2 item)
		{
			return List.Add(item);
		}

		public int IndexOf(CAgent2 item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// The index may equal Count, which appends; a larger index throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void Insert(int index, CAgent2 item)
		{
			List.Insert(index, item);
		}

		public void Remove(CAgent2 item)
		{
			// Throws ArgumentException if the item is absent. When the same instance appears
			// twice, only the first occurrence is removed.
			List.Remove(item);
		}

		public bool Contains(CAgent2 item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// The destination array must hold Count entries from the start index, or CollectionBase
		/// throws.
		/// </summary>
		public void CopyTo(CAgent2[] array, int index)
		{
			List.CopyTo(array, index);
		}
	} //	class CAgent2Array	: CollectionBase
} //	namespace PELMEDEX.ThinClient.PlugIn.Optimizer
