/*
 * Holds one agent record and a typed list of agents. The record stores identity and
 * shift-definition strings, on/off switches paired with numeric limits for paid time, inter-shift
 * time and day count, a site number, and modification data. Every value has its own _NULL_ flag: a
 * value setter clears only its flag, and Reset raises all eighteen of them. The type only stores
 * these values, so any meaning of the switches and limits is left to the code that reads them.
 */
using System;
using System.Collections;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// A freshly constructed agent has all flags false. Until Reset is called it reports every
	/// value present, with switches false, limits 0 and strings null.
	/// </summary>
	public class CAgent
	{
		/// <summary>
		/// Values are left in place. After Reset a getter such as nMaximumPaidTime still returns
		/// the last number written, and only its flag says it is absent.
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
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		private string m_strAgentID;
		private string m_strUserName;
		private string m_strShiftDefinitionID;
		private bool m_bHasConfiguration;
		/// <summary>
		/// Each bUse switch and its numeric limit are separate fields with separate flags, and
		/// nothing here keeps them consistent. For example, after Reset, setting nMinimumPaidTime =
		/// 480 clears nMinimumPaidTime_NULL_. bUseMinimumPaidTime_NULL_ stays true and
		/// bUseMinimumPaidTime keeps its previous value.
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
		private  DateTime m_dtModifyDateTimeUTC;
		private  string m_strModifierUserID;
		private  long m_nVersion;
		/// <summary>
		/// There is one flag per value field above, in the same order. True means the matching
		/// value counts as absent, whatever the field holds.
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
		private  bool m_dtModifyDateTimeUTC_NULL_;
		private  bool m_strModifierUserID_NULL_;
		private  bool m_nVersion_NULL_;

		public string strAgentID
		{
			get	{ return m_strAgentID; }
			// Every value setter follows this pattern: store the value, then clear the flag. The
			// value is not checked, so null or negative input is accepted and marked present.
			set	{ m_strAgentID = value; m_strAgentID_NULL_ = false; }
		}

		public bool strAgentID_NULL_
		{
			get { return m_strAgentID_NULL_;}
			// Every flag setter writes only the flag. Setting false this way exposes whatever the
			// value field last held.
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

		/// <summary>
		/// Stored independently of the bUse switches below; setting it to false does not clear or
		/// flag any of them.
		/// </summary>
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
	} //	class CAgent

	/// <summary>
	/// Typed wrapper over CollectionBase whose indexer casts each entry to CAgent. Contains,
	/// IndexOf and Remove match by reference, since CAgent does not override Equals.
	/// </summary>
	public class CAgentArray	: CollectionBase
	{
		public CAgent this[int index]
		{
			get	{ return (CAgent)List[index]; }
			// Replacing an entry keeps the list length unchanged. An index outside 0 to Count-1
			// throws ArgumentOutOfRangeException.
			set	{ List[index] = value; }
		}

		/// <summary>
		/// Returns the zero-based position at which the agent was appended.
		/// </summary>
		public int Add(CAgent item)
		{
			return List.Add(item);
		}

		public int IndexOf(CAgent item)
		{
			return List.IndexOf(item);
		}

		public void Insert(int index, CAgent item)
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// CollectionBase throws an ArgumentException when the item is not in the list; it does not
		/// ignore it.
		/// </summary>
		public void Remove(CAgent item)
		{
			List.Remove(item);
		}

		public bool Contains(CAgent item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Copies entries starting at the given array index. The array must have room for Count
		/// entries from that point.
		/// </summary>
		public void CopyTo(CAgent[] array, int index)
		{
			List.CopyTo(array, index);
		}
	} //	class CAgentArray	: CollectionBase
} //	namespace PELMEDEX.ThinClient.PlugIn.Optimizer
