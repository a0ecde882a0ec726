/*
 * Holds one schedule-preferences entry as plain values, each paired with a bool that records
 * whether that value counts as null, and defines a typed list of such entries. Setting a value
 * clears its flag. Setting a flag leaves the stored value untouched, so a reader must test the
 * flag before trusting the value. Reset marks every field null at once without wiping the values.
 * CSchedulePreferencesEntryArray only casts and forwards to the list inherited from
 * CollectionBase.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
public class CSchedulePreferencesEntry
{
	/// <summary>
	/// Until set, a string here is null and a DateTime is DateTime.MinValue, but only the matching
	/// _NULL_ flag says whether the value is meaningful.
	/// </summary>
	private string m_strSchedulePreferencesEntryID;
	private string m_strAgentID;
	private string m_strEntryName;
	private System.DateTime m_dtStartDateTimeUTC;
	private System.DateTime m_dtStopDateTimeUTC;
	private bool m_bIsDefault;
	private System.DateTime m_dtModifyDateTimeUTC;
	private string m_strModifierUserID;
	private long m_nVersion;

	/// <summary>
	/// On a new object these flags start false, so before Reset runs every field reads as present
	/// and holds its type default.
	/// </summary>
	private bool m_strSchedulePreferencesEntryID_NULL_;
	private bool m_strAgentID_NULL_;
	private bool m_strEntryName_NULL_;
	private bool m_dtStartDateTimeUTC_NULL_;
	private bool m_dtStopDateTimeUTC_NULL_;
	private bool m_bIsDefault_NULL_;
	private bool m_dtModifyDateTimeUTC_NULL_;
	private bool m_strModifierUserID_NULL_;
	private bool m_nVersion_NULL_;
	
	/// <summary>
	/// Sets all nine flags to true through the properties, but the stored values stay. Call it
	/// before filling an object if the fields left unfilled must read as null.
	/// </summary>
	public void Reset()
	{
		strSchedulePreferencesEntryID_NULL_ = true;
		strAgentID_NULL_ = true;
		strEntryName_NULL_ = true;
		dtStartDateTimeUTC_NULL_ = true;
		dtStopDateTimeUTC_NULL_ = true;
		bIsDefault_NULL_ = true;
		dtModifyDateTimeUTC_NULL_ = true;
		strModifierUserID_NULL_ = true;
		nVersion_NULL_ = true;
	}

public string strSchedulePreferencesEntryID
{
	get{
		return m_strSchedulePreferencesEntryID;
	}
	// Any assignment, even of a null string, marks the field present: after
	// strSchedulePreferencesEntryID = null, the flag is false.
	set{
		m_strSchedulePreferencesEntryID = value;
		m_strSchedulePreferencesEntryID_NULL_ = false;
	}
}
public bool strSchedulePreferencesEntryID_NULL_
{
	get{
		return m_strSchedulePreferencesEntryID_NULL_;
	}
	// Writing false here revives whatever value was stored last, or the type default if none was
	// ever set.
	set{
		m_strSchedulePreferencesEntryID_NULL_ = value;
	}
}
public string strAgentID
{
	get{
		return m_strAgentID;
	}
	set{
		m_strAgentID = value;
		m_strAgentID_NULL_ = false;
	}
}
public bool strAgentID_NULL_
{
	get{
		return m_strAgentID_NULL_;
	}
	set{
		m_strAgentID_NULL_ = value;
	}
}
public string strEntryName
{
	get{
		return m_strEntryName;
	}
	set{
		m_strEntryName = value;
		m_strEntryName_NULL_ = false;
	}
}
public bool strEntryName_NULL_
{
	get{
		return m_strEntryName_NULL_;
	}
	set{
		m_strEntryName_NULL_ = value;
	}
}
public System.DateTime dtStartDateTimeUTC
{
	get{
		return m_dtStartDateTimeUTC;
	}
	// Start and stop are stored independently, and no check keeps start before stop.
	set{
		m_dtStartDateTimeUTC = value;
		m_dtStartDateTimeUTC_NULL_ = false;
	}
}
public bool dtStartDateTimeUTC_NULL_
{
	get{
		return m_dtStartDateTimeUTC_NULL_;
	}
	set{
		m_dtStartDateTimeUTC_NULL_ = value;
	}
}
public System.DateTime dtStopDateTimeUTC
{
	get{
		return m_dtStopDateTimeUTC;
	}
	set{
		m_dtStopDateTimeUTC = value;
		m_dtStopDateTimeUTC_NULL_ = false;
	}
}
public bool dtStopDateTimeUTC_NULL_
{
	get{
		return m_dtStopDateTimeUTC_NULL_;
	}
	set{
		m_dtStopDateTimeUTC_NULL_ = value;
	}
}
public bool bIsDefault
{
	get{
		return m_bIsDefault;
	}
	set{
		m_bIsDefault = value;
		m_bIsDefault_NULL_ = false;
	}
}
public bool bIsDefault_NULL_
{
	get{
		return m_bIsDefault_NULL_;
	}
	set{
		m_bIsDefault_NULL_ = value;
	}
}
public System.DateTime dtModifyDateTimeUTC
{
	get{
		return m_dtModifyDateTimeUTC;
	}
	set{
		m_dtModifyDateTimeUTC = value;
		m_dtModifyDateTimeUTC_NULL_ = false;
	}
}
public bool dtModifyDateTimeUTC_NULL_
{
	get{
		return m_dtModifyDateTimeUTC_NULL_;
	}
	set{
		m_dtModifyDateTimeUTC_NULL_ = value;
	}
}
public string strModifierUserID
{
	get{
		return m_strModifierUserID;
	}
	set{
		m_strModifierUserID = value;
		m_strModifierUserID_NULL_ = false;
	}
}
public bool strModifierUserID_NULL_
{
	get{
		return m_strModifierUserID_NULL_;
	}
	set{
		m_strModifierUserID_NULL_ = value;
	}
}
public long nVersion
{
	get{
		return m_nVersion;
	}
	set{
		m_nVersion = value;
		m_nVersion_NULL_ = false;
	}
}
public bool nVersion_NULL_
{
	get{
		return m_nVersion_NULL_;
	}
	set{
		m_nVersion_NULL_ = value;
	}
}
}
public class CSchedulePreferencesEntryArray : System.Collections.CollectionBase
{
	/// <summary>
	/// An index outside 0..Count-1 throws ArgumentOutOfRangeException. The getter's cast expects
	/// each stored item to be a CSchedulePreferencesEntry.
	/// </summary>
	public CSchedulePreferencesEntry this[int index]
	{
		get { 
			return (CSchedulePreferencesEntry)List[index]; 
		}
		set { 
			List[index]=value; 
		}
	}

	/// <summary>
	/// Returns the zero-based position where the item was appended; for example, the third Add on
	/// an empty list returns 2.
	/// </summary>
	public int Add(CSchedulePreferencesEntry item)
	{
		return (List.Add(item));
	}

	/// <summary>
	/// Matching uses Equals, which this entry class does not override, so only the same instance is
	/// found, never a copy with equal fields. The result is -1 when the item is absent.
	/// </summary>
	public int IndexOf(CSchedulePreferencesEntry item)
	{
		return (List.IndexOf(item));
	}

	public void Insert(int index, CSchedulePreferencesEntry item)
	{
		List.Insert(index, item);
	}

	public void Remove(CSchedulePreferencesEntry item)
	{
		List.Remove(item);
	}

	public bool Contains(CSchedulePreferencesEntry item)
	{
		return List.Contains(item);
	}

	public void CopyTo(CSchedulePreferencesEntry[] array, int index)
	{
		List.CopyTo(array, index);
	}
}
}
