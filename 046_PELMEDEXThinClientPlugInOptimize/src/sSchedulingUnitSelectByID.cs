/*
 * Holds one scheduling unit's settings as values, each paired with a bool that marks it as null,
 * and defines a typed list of such units. A value setter stores the value and clears its flag. A
 * flag setter changes only the flag. Reset flags all nine fields null but keeps the old values in
 * memory, so reads should check the flag first. CSchedulingUnitArray forwards each call to
 * CollectionBase's list.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
public class CSchedulingUnit
{
	/// <summary>
	/// Defaults until assigned: null for strings, false for bools, 0 for numbers and
	/// DateTime.MinValue for dates. Whether a default is real data is known only from the flag
	/// below.
	/// </summary>
	private string m_strSchedulingUnitID;
	private string m_strSchedulingUnitName;
	private bool m_bUseWeeksToImport;
	private long m_nWeeksToImport;
	private long m_nStartDayOfWeek;
	private double m_dShrinkageFactor;
	private System.DateTime m_dtModifyDateTimeUTC;
	private string m_strModifierUserID;
	private long m_nVersion;

	/// <summary>
	/// These are false on construction, which reports every field as present. Reset turns them all
	/// true.
	/// </summary>
	private bool m_strSchedulingUnitID_NULL_;
	private bool m_strSchedulingUnitName_NULL_;
	private bool m_bUseWeeksToImport_NULL_;
	private bool m_nWeeksToImport_NULL_;
	private bool m_nStartDayOfWeek_NULL_;
	private bool m_dShrinkageFactor_NULL_;
	private bool m_dtModifyDateTimeUTC_NULL_;
	private bool m_strModifierUserID_NULL_;
	private bool m_nVersion_NULL_;
	
	/// <summary>
	/// Goes through the public flag properties, so each of the nine fields ends up null while its
	/// backing value keeps whatever was stored.
	/// </summary>
	public void Reset()
	{
		strSchedulingUnitID_NULL_ = true;
		strSchedulingUnitName_NULL_ = true;
		bUseWeeksToImport_NULL_ = true;
		nWeeksToImport_NULL_ = true;
		nStartDayOfWeek_NULL_ = true;
		dShrinkageFactor_NULL_ = true;
		dtModifyDateTimeUTC_NULL_ = true;
		strModifierUserID_NULL_ = true;
		nVersion_NULL_ = true;
	}

public string strSchedulingUnitID
{
	get{
		return m_strSchedulingUnitID;
	}
	set{
		// Storing a value and clearing the flag happen together, so a value read right after this
		// setter always counts as present.
		m_strSchedulingUnitID = value;
		m_strSchedulingUnitID_NULL_ = false;
	}
}
public bool strSchedulingUnitID_NULL_
{
	get{
		return m_strSchedulingUnitID_NULL_;
	}
	set{
		m_strSchedulingUnitID_NULL_ = value;
	}
}
public string strSchedulingUnitName
{
	get{
		return m_strSchedulingUnitName;
	}
	set{
		m_strSchedulingUnitName = value;
		m_strSchedulingUnitName_NULL_ = false;
	}
}
public bool strSchedulingUnitName_NULL_
{
	get{
		return m_strSchedulingUnitName_NULL_;
	}
	set{
		m_strSchedulingUnitName_NULL_ = value;
	}
}
/// <summary>
/// The switch and the week count are separate fields with separate flags, and nothing here makes
/// one depend on the other.
/// </summary>
public bool bUseWeeksToImport
{
	get{
		return m_bUseWeeksToImport;
	}
	set{
		m_bUseWeeksToImport = value;
		m_bUseWeeksToImport_NULL_ = false;
	}
}
public bool bUseWeeksToImport_NULL_
{
	get{
		return m_bUseWeeksToImport_NULL_;
	}
	set{
		m_bUseWeeksToImport_NULL_ = value;
	}
}
public long nWeeksToImport
{
	get{
		return m_nWeeksToImport;
	}
	set{
		m_nWeeksToImport = value;
		m_nWeeksToImport_NULL_ = false;
	}
}
public bool nWeeksToImport_NULL_
{
	get{
		return m_nWeeksToImport_NULL_;
	}
	set{
		m_nWeeksToImport_NULL_ = value;
	}
}
/// <summary>
/// Any long is accepted; no range is enforced.
/// </summary>
public long nStartDayOfWeek
{
	get{
		return m_nStartDayOfWeek;
	}
	set{
		m_nStartDayOfWeek = value;
		m_nStartDayOfWeek_NULL_ = false;
	}
}
public bool nStartDayOfWeek_NULL_
{
	get{
		return m_nStartDayOfWeek_NULL_;
	}
	set{
		m_nStartDayOfWeek_NULL_ = value;
	}
}
/// <summary>
/// Any double is stored as given, including zero, negative values and NaN.
/// </summary>
public double dShrinkageFactor
{
	get{
		return m_dShrinkageFactor;
	}
	set{
		m_dShrinkageFactor = value;
		m_dShrinkageFactor_NULL_ = false;
	}
}
public bool dShrinkageFactor_NULL_
{
	get{
		return m_dShrinkageFactor_NULL_;
	}
	set{
		m_dShrinkageFactor_NULL_ = value;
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
public class CSchedulingUnitArray : System.Collections.CollectionBase
{
	/// <summary>
	/// Reads cast the list entry back to CSchedulingUnit. A bad index throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public CSchedulingUnit this[int index]
	{
		get { 
			return (CSchedulingUnit)List[index]; 
		}
		set { 
			List[index]=value; 
		}
	}

	/// <summary>
	/// The return value is the new item's index, which equals Count - 1 after the call.
	/// </summary>
	public int Add(CSchedulingUnit item)
	{
		return (List.Add(item));
	}

	public int IndexOf(CSchedulingUnit item)
	{
		return (List.IndexOf(item));
	}

	public void Insert(int index, CSchedulingUnit item)
	{
		List.Insert(index, item);
	}

	public void Remove(CSchedulingUnit item)
	{
		List.Remove(item);
	}

	/// <summary>
	/// Compares by reference, because CSchedulingUnit has no Equals override. Two units with
	/// identical fields are different items.
	/// </summary>
	public bool Contains(CSchedulingUnit item)
	{
		return List.Contains(item);
	}

	public void CopyTo(CSchedulingUnit[] array, int index)
	{
		List.CopyTo(array, index);
	}
}
}
