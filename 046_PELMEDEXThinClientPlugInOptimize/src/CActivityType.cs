/*
 * Holds one activity-type record and a typed list of such records. Each of the record's five
 * values carries a _NULL_ flag that marks the value as absent. Assigning a value through its
 * property clears that flag, and Reset raises all five flags. A record that should report only
 * some columns as present therefore needs Reset before those assignments.
 */
using System;
using System.Collections;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// A new instance starts with every flag false. Before Reset it reports all five values as
	/// present, while they hold only defaults: null strings, DateTime.MinValue and 0.
	/// </summary>
	public class CActivityType
	{
		/// <summary>
		/// Only the flags change here. The old values remain in the fields and getters still return
		/// them, so readers must test the flag before the value.
		/// </summary>
		public void Reset()
		{
			strActivityTypeID_NULL_ = true;
			strActivityTypeName_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		private string m_strActivityTypeID;
		private string m_strActivityTypeName;
		private DateTime m_dtModifyDateTimeUTC;
		private string m_strModifierUserID;
		private long m_nVersion;
		private bool m_strActivityTypeID_NULL_;
		private bool m_strActivityTypeName_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;
		private bool m_strModifierUserID_NULL_;
		private bool m_nVersion_NULL_;

		public string strActivityTypeID
		{
			get	{ return m_strActivityTypeID; }
			// Assigning null still marks the ID present; only the flag setter or Reset marks it
			// absent.
			set	{ m_strActivityTypeID = value; m_strActivityTypeID_NULL_ = false; }
		}

		public bool strActivityTypeID_NULL_
		{
			get { return m_strActivityTypeID_NULL_;}
			set { m_strActivityTypeID_NULL_ = value;}
		}

		public string strActivityTypeName
		{
			get	{ return m_strActivityTypeName; }
			set	{ m_strActivityTypeName = value; m_strActivityTypeName_NULL_ = false; }
		}

		public bool strActivityTypeName_NULL_
		{
			get { return m_strActivityTypeName_NULL_;}
			set { m_strActivityTypeName_NULL_ = value;}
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
	} //	class CActivityType

	/// <summary>
	/// Contains, IndexOf and Remove compare by reference because CActivityType does not override
	/// Equals.
	/// </summary>
	public class CActivityTypeArray	: CollectionBase
	{
		public CActivityType this[int index]
		{
			get	{ return (CActivityType)List[index]; }
			set	{ List[index] = value; }
		}

		public int Add(CActivityType item)
		{
			return List.Add(item);
		}

		public int IndexOf(CActivityType item)
		{
			return List.IndexOf(item);
		}

		public void Insert(int index, CActivityType item)
		{
			List.Insert(index, item);
		}

		public void Remove(CActivityType item)
		{
			List.Remove(item);
		}

		public bool Contains(CActivityType item)
		{
			return List.Contains(item);
		}

		public void CopyTo(CActivityType[] array, int index)
		{
			List.CopyTo(array, index);
		}
	} //	class CActivityTypeArray	: CollectionBase
} //	namespace PELMEDEX.ThinClient.PlugIn.Optimizer
