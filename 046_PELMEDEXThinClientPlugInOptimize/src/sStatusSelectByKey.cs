/*
 * Holds one status row as values, each paired with a bool that marks it null, and defines a typed
 * list of such rows. A value setter stores the value and clears its flag. A flag setter changes
 * only the flag. Reset marks all seven fields null without clearing the values. CStatusArray gives
 * typed, cast-based access to CollectionBase's list.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
public class CStatus
{
	/// <summary>
	/// Type defaults apply until assignment: null strings, 0 for the longs and DateTime.MinValue
	/// for the date. The flags below say which values count.
	/// </summary>
	private string m_strStatusID;
	private string m_strStatusKey;
	private string m_strActivityTypeID;
	private long m_nSiteID;
	private System.DateTime m_dtModifyDateTimeUTC;
	private string m_strModifierUserID;
	private long m_nVersion;

	/// <summary>
	/// False after construction, which means "present"; Reset is what makes them true.
	/// </summary>
	private bool m_strStatusID_NULL_;
	private bool m_strStatusKey_NULL_;
	private bool m_strActivityTypeID_NULL_;
	private bool m_nSiteID_NULL_;
	private bool m_dtModifyDateTimeUTC_NULL_;
	private bool m_strModifierUserID_NULL_;
	private bool m_nVersion_NULL_;
	
	/// <summary>
	/// Sets all seven flags through their properties. The stored values remain and reappear if a
	/// flag is set back to false.
	/// </summary>
	public void Reset()
	{
		strStatusID_NULL_ = true;
		strStatusKey_NULL_ = true;
		strActivityTypeID_NULL_ = true;
		nSiteID_NULL_ = true;
		dtModifyDateTimeUTC_NULL_ = true;
		strModifierUserID_NULL_ = true;
		nVersion_NULL_ = true;
	}

public string strStatusID
{
	get{
		return m_strStatusID;
	}
	set{
		// The flag is cleared even when the assigned key is null, so present and non-null are
		// different checks.
		m_strStatusID = value;
		m_strStatusID_NULL_ = false;
	}
}
public bool strStatusID_NULL_
{
	get{
		return m_strStatusID_NULL_;
	}
	set{
		m_strStatusID_NULL_ = value;
	}
}
public string strStatusKey
{
	get{
		return m_strStatusKey;
	}
	set{
		m_strStatusKey = value;
		m_strStatusKey_NULL_ = false;
	}
}
public bool strStatusKey_NULL_
{
	get{
		return m_strStatusKey_NULL_;
	}
	set{
		m_strStatusKey_NULL_ = value;
	}
}
public string strActivityTypeID
{
	get{
		return m_strActivityTypeID;
	}
	set{
		m_strActivityTypeID = value;
		m_strActivityTypeID_NULL_ = false;
	}
}
public bool strActivityTypeID_NULL_
{
	get{
		return m_strActivityTypeID_NULL_;
	}
	set{
		m_strActivityTypeID_NULL_ = value;
	}
}
public long nSiteID
{
	get{
		return m_nSiteID;
	}
	set{
		// Any long is accepted; there is no range check.
		m_nSiteID = value;
		m_nSiteID_NULL_ = false;
	}
}
public bool nSiteID_NULL_
{
	get{
		return m_nSiteID_NULL_;
	}
	set{
		m_nSiteID_NULL_ = value;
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
public class CStatusArray : System.Collections.CollectionBase
{
	/// <summary>
	/// The getter casts back to CStatus, and an index outside 0..Count-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public CStatus this[int index]
	{
		get { 
			return (CStatus)List[index]; 
		}
		set { 
			List[index]=value; 
		}
	}

	/// <summary>
	/// CollectionBase's default validation rejects a null item with ArgumentNullException.
	/// Otherwise the new index is returned.
	/// </summary>
	public int Add(CStatus item)
	{
		return (List.Add(item));
	}

	public int IndexOf(CStatus item)
	{
		return (List.IndexOf(item));
	}

	public void Insert(int index, CStatus item)
	{
		List.Insert(index, item);
	}

	public void Remove(CStatus item)
	{
		List.Remove(item);
	}

	/// <summary>
	/// Matches by reference, because CStatus has no Equals override, so a separate object with the
	/// same fields is not found.
	/// </summary>
	public bool Contains(CStatus item)
	{
		return List.Contains(item);
	}

	public void CopyTo(CStatus[] array, int index)
	{
		List.CopyTo(array, index);
	}
}
}
