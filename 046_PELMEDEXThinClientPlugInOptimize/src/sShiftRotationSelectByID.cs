/*
 * Holds one shift rotation as values, each paired with a bool that marks it null, and defines a
 * typed list of rotations. Assigning a value marks it present. Assigning a flag only moves the
 * flag. Reset marks all seven fields null but leaves their old values in place, so readers check
 * flags first. CShiftRotationArray forwards to CollectionBase's list with casts.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
public class CShiftRotation
{
	/// <summary>
	/// The strSchedulingUnitID field holds an ID string that can be compared with
	/// CSchedulingUnit.strSchedulingUnitID. The class itself never looks the ID up.
	/// </summary>
	private string m_strShiftRotationID;
	private string m_strShiftRotationName;
	private string m_strSchedulingUnitID;
	private System.DateTime m_dtRotationStartDateUTC;
	private System.DateTime m_dtModifyDateTimeUTC;
	private string m_strModifierUserID;
	private long m_nVersion;

	/// <summary>
	/// These start false on a new object, so every field looks present until Reset is called.
	/// </summary>
	private bool m_strShiftRotationID_NULL_;
	private bool m_strShiftRotationName_NULL_;
	private bool m_strSchedulingUnitID_NULL_;
	private bool m_dtRotationStartDateUTC_NULL_;
	private bool m_dtModifyDateTimeUTC_NULL_;
	private bool m_strModifierUserID_NULL_;
	private bool m_nVersion_NULL_;
	
	/// <summary>
	/// Flags the seven fields null through their properties. Values survive, and setting a flag
	/// back to false brings the old value back.
	/// </summary>
	public void Reset()
	{
		strShiftRotationID_NULL_ = true;
		strShiftRotationName_NULL_ = true;
		strSchedulingUnitID_NULL_ = true;
		dtRotationStartDateUTC_NULL_ = true;
		dtModifyDateTimeUTC_NULL_ = true;
		strModifierUserID_NULL_ = true;
		nVersion_NULL_ = true;
	}

public string strShiftRotationID
{
	get{
		return m_strShiftRotationID;
	}
	set{
		m_strShiftRotationID = value;
		m_strShiftRotationID_NULL_ = false;
	}
}
public bool strShiftRotationID_NULL_
{
	get{
		return m_strShiftRotationID_NULL_;
	}
	set{
		m_strShiftRotationID_NULL_ = value;
	}
}
public string strShiftRotationName
{
	get{
		return m_strShiftRotationName;
	}
	set{
		m_strShiftRotationName = value;
		m_strShiftRotationName_NULL_ = false;
	}
}
public bool strShiftRotationName_NULL_
{
	get{
		return m_strShiftRotationName_NULL_;
	}
	set{
		m_strShiftRotationName_NULL_ = value;
	}
}
public string strSchedulingUnitID
{
	get{
		return m_strSchedulingUnitID;
	}
	set{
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
public System.DateTime dtRotationStartDateUTC
{
	get{
		return m_dtRotationStartDateUTC;
	}
	set{
		// Stored as given, without truncation to a date or conversion of its Kind.
		m_dtRotationStartDateUTC = value;
		m_dtRotationStartDateUTC_NULL_ = false;
	}
}
public bool dtRotationStartDateUTC_NULL_
{
	get{
		return m_dtRotationStartDateUTC_NULL_;
	}
	set{
		m_dtRotationStartDateUTC_NULL_ = value;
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
		// Stored as any long; this class never changes it on its own.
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
public class CShiftRotationArray : System.Collections.CollectionBase
{
	/// <summary>
	/// The getter casts to CShiftRotation, and an index outside 0..Count-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public CShiftRotation this[int index]
	{
		get { 
			return (CShiftRotation)List[index]; 
		}
		set { 
			List[index]=value; 
		}
	}

	/// <summary>
	/// The returned index equals Count - 1 after the append.
	/// </summary>
	public int Add(CShiftRotation item)
	{
		return (List.Add(item));
	}

	public int IndexOf(CShiftRotation item)
	{
		return (List.IndexOf(item));
	}

	/// <summary>
	/// An index equal to Count appends. Items from the index onward shift up by one, and an index
	/// above Count throws.
	/// </summary>
	public void Insert(int index, CShiftRotation item)
	{
		List.Insert(index, item);
	}

	public void Remove(CShiftRotation item)
	{
		List.Remove(item);
	}

	public bool Contains(CShiftRotation item)
	{
		return List.Contains(item);
	}

	public void CopyTo(CShiftRotation[] array, int index)
	{
		List.CopyTo(array, index);
	}
}
}
