/*
 * Holds one shift definition, whose limits each come as a bUse switch plus an n amount, with a
 * separate bool for every field that marks it as null, and defines a typed list of definitions.
 * Value setters store and mark present. Flag setters only move the flag. Reset marks all sixteen
 * fields null without touching stored values. CShiftDefinitionArray gives typed access to
 * CollectionBase's list. Nothing in the class ties a switch to its amount or checks amounts
 * against each other.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
public class CShiftDefinition
{
	/// <summary>
	/// Until assigned, these hold type defaults: null, false, 0 or DateTime.MinValue. The flags
	/// further down decide whether each is treated as data.
	/// </summary>
	private string m_strShiftDefinitionID;
	private string m_strSchedulingUnitID;
	private string m_strShiftDefinitionName;
	/// <summary>
	/// A limit is usable only after three checks: the switch's flag, the switch itself, and the
	/// amount's flag. For example, bUseMaximumPaidTime true with nMaximumPaidTime_NULL_ true leaves
	/// no amount to apply.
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
	private System.DateTime m_dtModifyDateTimeUTC;
	private string m_strModifierUserID;
	private long m_nVersion;

	/// <summary>
	/// These start false, so an object built with new and never Reset reports every field as
	/// present, even fields no one has set.
	/// </summary>
	private bool m_strShiftDefinitionID_NULL_;
	private bool m_strSchedulingUnitID_NULL_;
	private bool m_strShiftDefinitionName_NULL_;
	private bool m_bUseMinimumPaidTime_NULL_;
	private bool m_nMinimumPaidTime_NULL_;
	private bool m_bUseDesiredMaximumPaidTime_NULL_;
	private bool m_nDesiredMaximumPaidTime_NULL_;
	private bool m_bUseMaximumPaidTime_NULL_;
	private bool m_nMaximumPaidTime_NULL_;
	private bool m_bUseMinimumInterShiftTime_NULL_;
	private bool m_nMinimumInterShiftTime_NULL_;
	private bool m_bUseMaximumDays_NULL_;
	private bool m_nMaximumDays_NULL_;
	private bool m_dtModifyDateTimeUTC_NULL_;
	private bool m_strModifierUserID_NULL_;
	private bool m_nVersion_NULL_;
	
	/// <summary>
	/// Marks each of the sixteen fields null in one pass. Fields added to the class need a matching
	/// line here, or they will keep their old present state after a Reset.
	/// </summary>
	public void Reset()
	{
		strShiftDefinitionID_NULL_ = true;
		strSchedulingUnitID_NULL_ = true;
		strShiftDefinitionName_NULL_ = true;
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
		dtModifyDateTimeUTC_NULL_ = true;
		strModifierUserID_NULL_ = true;
		nVersion_NULL_ = true;
	}

public string strShiftDefinitionID
{
	get{
		return m_strShiftDefinitionID;
	}
	set{
		// The flag is cleared on every assignment, null included, so strShiftDefinitionID_NULL_
		// becomes false even when the ID is null.
		m_strShiftDefinitionID = value;
		m_strShiftDefinitionID_NULL_ = false;
	}
}
public bool strShiftDefinitionID_NULL_
{
	get{
		return m_strShiftDefinitionID_NULL_;
	}
	// Setting true hides the stored ID without erasing it. Setting false exposes it again.
	set{
		m_strShiftDefinitionID_NULL_ = value;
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
public string strShiftDefinitionName
{
	get{
		return m_strShiftDefinitionName;
	}
	set{
		m_strShiftDefinitionName = value;
		m_strShiftDefinitionName_NULL_ = false;
	}
}
public bool strShiftDefinitionName_NULL_
{
	get{
		return m_strShiftDefinitionName_NULL_;
	}
	set{
		m_strShiftDefinitionName_NULL_ = value;
	}
}
public bool bUseMinimumPaidTime
{
	get{
		return m_bUseMinimumPaidTime;
	}
	set{
		m_bUseMinimumPaidTime = value;
		m_bUseMinimumPaidTime_NULL_ = false;
	}
}
public bool bUseMinimumPaidTime_NULL_
{
	get{
		return m_bUseMinimumPaidTime_NULL_;
	}
	set{
		m_bUseMinimumPaidTime_NULL_ = value;
	}
}
/// <summary>
/// Any long is accepted, including negatives. No comparison is made with the maximum paid time or
/// the desired maximum.
/// </summary>
public long nMinimumPaidTime
{
	get{
		return m_nMinimumPaidTime;
	}
	set{
		m_nMinimumPaidTime = value;
		m_nMinimumPaidTime_NULL_ = false;
	}
}
public bool nMinimumPaidTime_NULL_
{
	get{
		return m_nMinimumPaidTime_NULL_;
	}
	set{
		m_nMinimumPaidTime_NULL_ = value;
	}
}
public bool bUseDesiredMaximumPaidTime
{
	get{
		return m_bUseDesiredMaximumPaidTime;
	}
	set{
		m_bUseDesiredMaximumPaidTime = value;
		m_bUseDesiredMaximumPaidTime_NULL_ = false;
	}
}
public bool bUseDesiredMaximumPaidTime_NULL_
{
	get{
		return m_bUseDesiredMaximumPaidTime_NULL_;
	}
	set{
		m_bUseDesiredMaximumPaidTime_NULL_ = value;
	}
}
/// <summary>
/// The desired maximum and the hard maximum are stored independently, so a desired value above the
/// hard one is kept as given.
/// </summary>
public long nDesiredMaximumPaidTime
{
	get{
		return m_nDesiredMaximumPaidTime;
	}
	set{
		m_nDesiredMaximumPaidTime = value;
		m_nDesiredMaximumPaidTime_NULL_ = false;
	}
}
public bool nDesiredMaximumPaidTime_NULL_
{
	get{
		return m_nDesiredMaximumPaidTime_NULL_;
	}
	set{
		m_nDesiredMaximumPaidTime_NULL_ = value;
	}
}
public bool bUseMaximumPaidTime
{
	get{
		return m_bUseMaximumPaidTime;
	}
	set{
		m_bUseMaximumPaidTime = value;
		m_bUseMaximumPaidTime_NULL_ = false;
	}
}
public bool bUseMaximumPaidTime_NULL_
{
	get{
		return m_bUseMaximumPaidTime_NULL_;
	}
	set{
		m_bUseMaximumPaidTime_NULL_ = value;
	}
}
public long nMaximumPaidTime
{
	get{
		return m_nMaximumPaidTime;
	}
	set{
		m_nMaximumPaidTime = value;
		m_nMaximumPaidTime_NULL_ = false;
	}
}
public bool nMaximumPaidTime_NULL_
{
	get{
		return m_nMaximumPaidTime_NULL_;
	}
	set{
		m_nMaximumPaidTime_NULL_ = value;
	}
}
public bool bUseMinimumInterShiftTime
{
	get{
		return m_bUseMinimumInterShiftTime;
	}
	set{
		m_bUseMinimumInterShiftTime = value;
		m_bUseMinimumInterShiftTime_NULL_ = false;
	}
}
public bool bUseMinimumInterShiftTime_NULL_
{
	get{
		return m_bUseMinimumInterShiftTime_NULL_;
	}
	set{
		m_bUseMinimumInterShiftTime_NULL_ = value;
	}
}
/// <summary>
/// Same switch-plus-amount pattern as the paid-time limits. The amount is stored even while the
/// switch is false.
/// </summary>
public long nMinimumInterShiftTime
{
	get{
		return m_nMinimumInterShiftTime;
	}
	set{
		m_nMinimumInterShiftTime = value;
		m_nMinimumInterShiftTime_NULL_ = false;
	}
}
public bool nMinimumInterShiftTime_NULL_
{
	get{
		return m_nMinimumInterShiftTime_NULL_;
	}
	set{
		m_nMinimumInterShiftTime_NULL_ = value;
	}
}
public bool bUseMaximumDays
{
	get{
		return m_bUseMaximumDays;
	}
	set{
		m_bUseMaximumDays = value;
		m_bUseMaximumDays_NULL_ = false;
	}
}
public bool bUseMaximumDays_NULL_
{
	get{
		return m_bUseMaximumDays_NULL_;
	}
	set{
		m_bUseMaximumDays_NULL_ = value;
	}
}
public long nMaximumDays
{
	get{
		return m_nMaximumDays;
	}
	set{
		m_nMaximumDays = value;
		m_nMaximumDays_NULL_ = false;
	}
}
public bool nMaximumDays_NULL_
{
	get{
		return m_nMaximumDays_NULL_;
	}
	set{
		m_nMaximumDays_NULL_ = value;
	}
}
/// <summary>
/// The DateTime is kept as given; its Kind is not checked or converted.
/// </summary>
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
/// <summary>
/// Stored as any long. Changes to it come only from callers, never from this class.
/// </summary>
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
public class CShiftDefinitionArray : System.Collections.CollectionBase
{
	/// <summary>
	/// An index outside 0..Count-1 throws ArgumentOutOfRangeException, and the getter casts the
	/// stored object back to CShiftDefinition.
	/// </summary>
	public CShiftDefinition this[int index]
	{
		get { 
			return (CShiftDefinition)List[index]; 
		}
		set { 
			List[index]=value; 
		}
	}

	/// <summary>
	/// Returns the index assigned to the appended item; for example, 0 for the first item on an
	/// empty list.
	/// </summary>
	public int Add(CShiftDefinition item)
	{
		return (List.Add(item));
	}

	/// <summary>
	/// Equality is by reference, since CShiftDefinition does not override Equals. The result is -1
	/// when the item is not in the list.
	/// </summary>
	public int IndexOf(CShiftDefinition item)
	{
		return (List.IndexOf(item));
	}

	public void Insert(int index, CShiftDefinition item)
	{
		List.Insert(index, item);
	}

	public void Remove(CShiftDefinition item)
	{
		List.Remove(item);
	}

	public bool Contains(CShiftDefinition item)
	{
		return List.Contains(item);
	}

	/// <summary>
	/// Throws when the array is null or lacks room from index for Count items. For example, 3 items
	/// into an array of length 4 at index 2 fail.
	/// </summary>
	public void CopyTo(CShiftDefinition[] array, int index)
	{
		List.CopyTo(array, index);
	}
}
}
