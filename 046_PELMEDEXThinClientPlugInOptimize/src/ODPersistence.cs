/*
 * Holds in-memory rows for four record shapes (RTA exceptions, rotation shift definitions,
 * schedule preferences and a schedule preference info query row), each paired with a typed list
 * built on CollectionBase. Every entity keeps one private value field and one private bool flag
 * per column. Assigning a value through a property clears that column's flag, and Reset sets every
 * flag back to true without touching the values. Because a new instance starts with every flag
 * false, Reset has to run before the present columns are assigned if the flags are to report the
 * unassigned ones as NULL. The array classes only add typed members over CollectionBase's inner
 * list and share no state with the entities.
 */
using System;
using System.Collections;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
#region Optimizer entity definitions

	/// <summary>
	///	The entity that holds data for the RTAExceptions table
	/// </summary>
	public class CRTAException {
		// class member variables, which are the fields of the RTAExceptions table
		private string m_strRTAExceptionID;
		private string m_strScheduleID;
		private string m_strAgentID;
		private string m_strSchedulingUnit;
		private string m_strShift;
		private string m_strStatusKey;
		private string m_strScheduledActivityID;
		private string m_strBeforeActualActivityID;
		private string m_strAfterActualActivityID;
		/// <summary>
		/// DateTime cannot hold null, so whether this column is NULL is known only from its flag;
		/// unassigned, it reads as DateTime.MinValue.
		/// </summary>
		private DateTime m_dtStartDateTimeUTC;
		private DateTime m_dtStartDateTime;
		/// <summary>
		/// An unassigned long reads as 0, which looks the same as a stored 0 except through
		/// m_nSecsOutOfAdherence_NULL_.
		/// </summary>
		private long m_nSecsOutOfAdherence;
		private long m_nExceptionType;
		private long m_nExcused;
		private long m_nExcusedLength;
		private long m_nReason;
		private string m_strReasonDescription;
		private string m_strReviewerID;
		private DateTime m_dtReviewDateTimeUTC;
		private DateTime m_dtModifyDateTimeUTC;
		private string m_strModifierUserID;
		private long m_nVersion;
		// class member variables, used to test if a field in the row object is NULL
		private bool m_strRTAExceptionID_NULL_;
		/// <summary>
		/// These start false, because bool fields default to false, so until Reset runs every
		/// column reports as not NULL even though nothing has been assigned.
		/// </summary>
		private bool m_strScheduleID_NULL_;
		private bool m_strAgentID_NULL_;
		private bool m_strSchedulingUnit_NULL_;
		private bool m_strShift_NULL_;
		private bool m_strStatusKey_NULL_;
		private bool m_strScheduledActivityID_NULL_;
		private bool m_strBeforeActualActivityID_NULL_;
		private bool m_strAfterActualActivityID_NULL_;
		private bool m_dtStartDateTimeUTC_NULL_;
		private bool m_dtStartDateTime_NULL_;
		private bool m_nSecsOutOfAdherence_NULL_;
		private bool m_nExceptionType_NULL_;
		private bool m_nExcused_NULL_;
		private bool m_nExcusedLength_NULL_;
		private bool m_nReason_NULL_;
		private bool m_strReasonDescription_NULL_;
		private bool m_strReviewerID_NULL_;
		private bool m_dtReviewDateTimeUTC_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;
		private bool m_strModifierUserID_NULL_;
		private bool m_nVersion_NULL_;

		// resets all NULL flags to true
		public void Reset() {
			// Goes through the public flag properties, not the fields, and leaves every value
			// field as it was, so a reused instance still returns its old values from the getters
			// while every flag says NULL.
			strRTAExceptionID_NULL_ = true;
			strScheduleID_NULL_ = true;
			strAgentID_NULL_ = true;
			strSchedulingUnit_NULL_ = true;
			strShift_NULL_ = true;
			strStatusKey_NULL_ = true;
			strScheduledActivityID_NULL_ = true;
			strBeforeActualActivityID_NULL_ = true;
			strAfterActualActivityID_NULL_ = true;
			dtStartDateTimeUTC_NULL_ = true;
			dtStartDateTime_NULL_ = true;
			nSecsOutOfAdherence_NULL_ = true;
			nExceptionType_NULL_ = true;
			nExcused_NULL_ = true;
			nExcusedLength_NULL_ = true;
			nReason_NULL_ = true;
			strReasonDescription_NULL_ = true;
			strReviewerID_NULL_ = true;
			dtReviewDateTimeUTC_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		// properties for each member variable,
		// these use the class member variables defined above
		// When a value is set, the associated NULL flag is set to false

		public string strRTAExceptionID { get { return m_strRTAExceptionID; } set { m_strRTAExceptionID = value; m_strRTAExceptionID_NULL_ = false; } }
		/// <summary>
		/// Setting a flag directly leaves the value alone: writing true marks the column NULL while
		/// strRTAExceptionID still returns its last value, and writing false marks it present
		/// without assigning anything.
		/// </summary>
		public bool      strRTAExceptionID_NULL_ { get { return m_strRTAExceptionID_NULL_; } set { m_strRTAExceptionID_NULL_ = value; } }
		/// <summary>
		/// The setter clears the flag on any assignment, null included, so strScheduleID = null
		/// leaves strScheduleID_NULL_ false; the flag records assignment, not content. To mark the
		/// column NULL, set the flag to true after the value, since a later assignment clears it
		/// again.
		/// </summary>
		public string strScheduleID { get { return m_strScheduleID; } set { m_strScheduleID = value; m_strScheduleID_NULL_ = false; } }
		public bool      strScheduleID_NULL_ { get { return m_strScheduleID_NULL_; } set { m_strScheduleID_NULL_ = value; } }
		public string strAgentID { get { return m_strAgentID; } set { m_strAgentID = value; m_strAgentID_NULL_ = false; } }
		public bool      strAgentID_NULL_ { get { return m_strAgentID_NULL_; } set { m_strAgentID_NULL_ = value; } }
		public string strSchedulingUnit { get { return m_strSchedulingUnit; } set { m_strSchedulingUnit = value; m_strSchedulingUnit_NULL_ = false; } }
		public bool      strSchedulingUnit_NULL_ { get { return m_strSchedulingUnit_NULL_; } set { m_strSchedulingUnit_NULL_ = value; } }
		public string strShift { get { return m_strShift; } set { m_strShift = value; m_strShift_NULL_ = false; } }
		public bool      strShift_NULL_ { get { return m_strShift_NULL_; } set { m_strShift_NULL_ = value; } }
		public string strStatusKey { get { return m_strStatusKey; } set { m_strStatusKey = value; m_strStatusKey_NULL_ = false; } }
		public bool      strStatusKey_NULL_ { get { return m_strStatusKey_NULL_; } set { m_strStatusKey_NULL_ = value; } }
		public string strScheduledActivityID { get { return m_strScheduledActivityID; } set { m_strScheduledActivityID = value; m_strScheduledActivityID_NULL_ = false; } }
		public bool      strScheduledActivityID_NULL_ { get { return m_strScheduledActivityID_NULL_; } set { m_strScheduledActivityID_NULL_ = value; } }
		public string strBeforeActualActivityID { get { return m_strBeforeActualActivityID; } set { m_strBeforeActualActivityID = value; m_strBeforeActualActivityID_NULL_ = false; } }
		public bool      strBeforeActualActivityID_NULL_ { get { return m_strBeforeActualActivityID_NULL_; } set { m_strBeforeActualActivityID_NULL_ = value; } }
		public string strAfterActualActivityID { get { return m_strAfterActualActivityID; } set { m_strAfterActualActivityID = value; m_strAfterActualActivityID_NULL_ = false; } }
		public bool      strAfterActualActivityID_NULL_ { get { return m_strAfterActualActivityID_NULL_; } set { m_strAfterActualActivityID_NULL_ = value; } }
		/// <summary>
		/// Stored independently of dtStartDateTime below; no conversion links the two, so setting
		/// one leaves the other value and its flag unchanged.
		/// </summary>
		public DateTime dtStartDateTimeUTC { get { return m_dtStartDateTimeUTC; } set { m_dtStartDateTimeUTC = value; m_dtStartDateTimeUTC_NULL_ = false; } }
		public bool      dtStartDateTimeUTC_NULL_ { get { return m_dtStartDateTimeUTC_NULL_; } set { m_dtStartDateTimeUTC_NULL_ = value; } }
		public DateTime dtStartDateTime { get { return m_dtStartDateTime; } set { m_dtStartDateTime = value; m_dtStartDateTime_NULL_ = false; } }
		public bool      dtStartDateTime_NULL_ { get { return m_dtStartDateTime_NULL_; } set { m_dtStartDateTime_NULL_ = value; } }
		/// <summary>
		/// The setter stores any long, negatives and 0 included, with no range check, and clears
		/// the flag.
		/// </summary>
		public long nSecsOutOfAdherence { get { return m_nSecsOutOfAdherence; } set { m_nSecsOutOfAdherence = value; m_nSecsOutOfAdherence_NULL_ = false; } }
		public bool      nSecsOutOfAdherence_NULL_ { get { return m_nSecsOutOfAdherence_NULL_; } set { m_nSecsOutOfAdherence_NULL_ = value; } }
		public long nExceptionType { get { return m_nExceptionType; } set { m_nExceptionType = value; m_nExceptionType_NULL_ = false; } }
		public bool      nExceptionType_NULL_ { get { return m_nExceptionType_NULL_; } set { m_nExceptionType_NULL_ = value; } }
		public long nExcused { get { return m_nExcused; } set { m_nExcused = value; m_nExcused_NULL_ = false; } }
		public bool      nExcused_NULL_ { get { return m_nExcused_NULL_; } set { m_nExcused_NULL_ = value; } }
		public long nExcusedLength { get { return m_nExcusedLength; } set { m_nExcusedLength = value; m_nExcusedLength_NULL_ = false; } }
		public bool      nExcusedLength_NULL_ { get { return m_nExcusedLength_NULL_; } set { m_nExcusedLength_NULL_ = value; } }
		/// <summary>
		/// nReason and strReasonDescription are separate columns with separate flags; setting one
		/// does not set or clear the other.
		/// </summary>
		public long nReason { get { return m_nReason; } set { m_nReason = value; m_nReason_NULL_ = false; } }
		public bool      nReason_NULL_ { get { return m_nReason_NULL_; } set { m_nReason_NULL_ = value; } }
		public string strReasonDescription { get { return m_strReasonDescription; } set { m_strReasonDescription = value; m_strReasonDescription_NULL_ = false; } }
		public bool      strReasonDescription_NULL_ { get { return m_strReasonDescription_NULL_; } set { m_strReasonDescription_NULL_ = value; } }
		public string strReviewerID { get { return m_strReviewerID; } set { m_strReviewerID = value; m_strReviewerID_NULL_ = false; } }
		public bool      strReviewerID_NULL_ { get { return m_strReviewerID_NULL_; } set { m_strReviewerID_NULL_ = value; } }
		public DateTime dtReviewDateTimeUTC { get { return m_dtReviewDateTimeUTC; } set { m_dtReviewDateTimeUTC = value; m_dtReviewDateTimeUTC_NULL_ = false; } }
		public bool      dtReviewDateTimeUTC_NULL_ { get { return m_dtReviewDateTimeUTC_NULL_; } set { m_dtReviewDateTimeUTC_NULL_ = value; } }
		public DateTime dtModifyDateTimeUTC { get { return m_dtModifyDateTimeUTC; } set { m_dtModifyDateTimeUTC = value; m_dtModifyDateTimeUTC_NULL_ = false; } }
		public bool      dtModifyDateTimeUTC_NULL_ { get { return m_dtModifyDateTimeUTC_NULL_; } set { m_dtModifyDateTimeUTC_NULL_ = value; } }
		public string strModifierUserID { get { return m_strModifierUserID; } set { m_strModifierUserID = value; m_strModifierUserID_NULL_ = false; } }
		public bool      strModifierUserID_NULL_ { get { return m_strModifierUserID_NULL_; } set { m_strModifierUserID_NULL_ = value; } }
		/// <summary>
		/// Like every column here, the setter only stores the number and clears its flag; no
		/// property in this class changes nVersion when other columns are modified.
		/// </summary>
		public long nVersion { get { return m_nVersion; } set { m_nVersion = value; m_nVersion_NULL_ = false; } }
		public bool      nVersion_NULL_ { get { return m_nVersion_NULL_; } set { m_nVersion_NULL_ = value; } }


	} // CRTAException



	/// <summary>
	/// The entity that holds a collection of RTAExceptions entities
	/// </summary>
	public class CRTAExceptionArray : System.Collections.CollectionBase {
		/// <summary>
		/// The cast from the list's object element assumes each stored item is a CRTAException,
		/// which the typed members here enforce. An index outside 0 to Count-1 throws
		/// ArgumentOutOfRangeException from the underlying list.
		/// </summary>
		public CRTAException this[int index] { get { return (CRTAException) List[index]; } set { List[index] = value; } }
		/// <summary>
		/// Returns the zero-based position of the new item, which equals Count before the call:
		/// adding to a list of 3 items returns 3.
		/// </summary>
		public int Add(CRTAException item) { return List.Add(item); }
		/// <summary>
		/// Matches by Object.Equals, which CRTAException does not override, so only the same
		/// instance is found; a separate object with equal column values gives -1.
		/// </summary>
		public int IndexOf(CRTAException item) { return List.IndexOf(item); }
		/// <summary>
		/// The index may equal Count, which appends; items at and after index move up by one, so
		/// their positions from earlier IndexOf calls become stale.
		/// </summary>
		public void Insert(int index, CRTAException item) { List.Insert(index, item); }
		/// <summary>
		/// Also matches by reference and removes only the first occurrence of that instance; the
		/// items after it move down by one.
		/// </summary>
		public void Remove(CRTAException item) { List.Remove(item); }
		public bool Contains(CRTAException item) { return List.Contains(item); }
		/// <summary>
		/// Copies in list order starting at array[index], so the array needs at least Count slots
		/// from index onward.
		/// </summary>
		public void CopyTo(CRTAException[] array, int index) { List.CopyTo(array, index); }
	} // CRTAExceptionArray

	/// <summary>
	///	The entity that holds data for the RotationShiftDefinition table
	/// </summary>
	public class CRotationShiftDefinition {
		// class member variables, which are the fields of the RotationShiftDefinition table
		private string m_strRotationShiftDefinitionID;
		private string m_strShiftRotationID;
		private string m_strShiftDefinitionID;
		/// <summary>
		/// No bounds or uniqueness are checked here, so two rows may carry the same index value.
		/// </summary>
		private long m_nShiftRotationIndex;
		private DateTime m_dtModifyDateTimeUTC;
		private string m_strModifierUserID;
		private long m_nVersion;
		// class member variables, used to test if a field in the row object is NULL
		private bool m_strRotationShiftDefinitionID_NULL_;
		/// <summary>
		/// As in CRTAException, these are false on construction, so Reset is what makes an unfilled
		/// row read as all NULL.
		/// </summary>
		private bool m_strShiftRotationID_NULL_;
		private bool m_strShiftDefinitionID_NULL_;
		private bool m_nShiftRotationIndex_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;
		private bool m_strModifierUserID_NULL_;
		private bool m_nVersion_NULL_;

		// resets all NULL flags to true
		public void Reset() {
			// Clears nothing but flags: after this call nShiftRotationIndex still returns its last
			// number, while nShiftRotationIndex_NULL_ reports true.
			strRotationShiftDefinitionID_NULL_ = true;
			strShiftRotationID_NULL_ = true;
			strShiftDefinitionID_NULL_ = true;
			nShiftRotationIndex_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		// properties for each member variable,
		// these use the class member variables defined above
		// When a value is set, the associated NULL flag is set to false

		public string strRotationShiftDefinitionID { get { return m_strRotationShiftDefinitionID; } set { m_strRotationShiftDefinitionID = value; m_strRotationShiftDefinitionID_NULL_ = false; } }
		public bool      strRotationShiftDefinitionID_NULL_ { get { return m_strRotationShiftDefinitionID_NULL_; } set { m_strRotationShiftDefinitionID_NULL_ = value; } }
		public string strShiftRotationID { get { return m_strShiftRotationID; } set { m_strShiftRotationID = value; m_strShiftRotationID_NULL_ = false; } }
		public bool      strShiftRotationID_NULL_ { get { return m_strShiftRotationID_NULL_; } set { m_strShiftRotationID_NULL_ = value; } }
		public string strShiftDefinitionID { get { return m_strShiftDefinitionID; } set { m_strShiftDefinitionID = value; m_strShiftDefinitionID_NULL_ = false; } }
		public bool      strShiftDefinitionID_NULL_ { get { return m_strShiftDefinitionID_NULL_; } set { m_strShiftDefinitionID_NULL_ = value; } }
		/// <summary>
		/// Assigning 0 clears the flag just like any other number, so a stored 0 and an unassigned
		/// 0 differ only through nShiftRotationIndex_NULL_.
		/// </summary>
		public long nShiftRotationIndex { get { return m_nShiftRotationIndex; } set { m_nShiftRotationIndex = value; m_nShiftRotationIndex_NULL_ = false; } }
		public bool      nShiftRotationIndex_NULL_ { get { return m_nShiftRotationIndex_NULL_; } set { m_nShiftRotationIndex_NULL_ = value; } }
		public DateTime dtModifyDateTimeUTC { get { return m_dtModifyDateTimeUTC; } set { m_dtModifyDateTimeUTC = value; m_dtModifyDateTimeUTC_NULL_ = false; } }
		public bool      dtModifyDateTimeUTC_NULL_ { get { return m_dtModifyDateTimeUTC_NULL_; } set { m_dtModifyDateTimeUTC_NULL_ = value; } }
		public string strModifierUserID { get { return m_strModifierUserID; } set { m_strModifierUserID = value; m_strModifierUserID_NULL_ = false; } }
		public bool      strModifierUserID_NULL_ { get { return m_strModifierUserID_NULL_; } set { m_strModifierUserID_NULL_ = value; } }
		public long nVersion { get { return m_nVersion; } set { m_nVersion = value; m_nVersion_NULL_ = false; } }
		public bool      nVersion_NULL_ { get { return m_nVersion_NULL_; } set { m_nVersion_NULL_ = value; } }


	} // CRotationShiftDefinition



	/// <summary>
	/// The entity that holds a collection of RotationShiftDefinition entities
	/// </summary>
	public class CRotationShiftDefinitionArray : System.Collections.CollectionBase {
		/// <summary>
		/// Same typed-cast pattern as CRTAExceptionArray; an element of another type can only
		/// appear through the non-generic list interface, and reading it here would throw
		/// InvalidCastException.
		/// </summary>
		public CRotationShiftDefinition this[int index] { get { return (CRotationShiftDefinition) List[index]; } set { List[index] = value; } }
		public int Add(CRotationShiftDefinition item) { return List.Add(item); }
		/// <summary>
		/// Reference matching again: a CRotationShiftDefinition rebuilt from the same row is a
		/// different object and is not found.
		/// </summary>
		public int IndexOf(CRotationShiftDefinition item) { return List.IndexOf(item); }
		/// <summary>
		/// Inserting at 0 into a list of 2 shifts the existing items to positions 1 and 2.
		/// </summary>
		public void Insert(int index, CRotationShiftDefinition item) { List.Insert(index, item); }
		public void Remove(CRotationShiftDefinition item) { List.Remove(item); }
		public bool Contains(CRotationShiftDefinition item) { return List.Contains(item); }
		/// <summary>
		/// Copies references, not entities, so changes made through the array's elements are seen
		/// through this list too.
		/// </summary>
		public void CopyTo(CRotationShiftDefinition[] array, int index) { List.CopyTo(array, index); }
	} // CRotationShiftDefinitionArray

	/// <summary>
	///	The entity that holds data for the SchedulePreferences table
	/// </summary>
	public class CSchedulePreference {
		// class member variables, which are the fields of the SchedulePreferences table
		private string m_strSchedulePreferenceID;
		private string m_strSchedulePreferencesEntryID;
		private DateTime m_dtStartDateTimeUTC;
		/// <summary>
		/// The setter takes any long, 0 and negative values included; nothing here ties this to
		/// dtStartDateTimeUTC.
		/// </summary>
		private long m_nLength;
		private string m_strActivityTypeID;
		/// <summary>
		/// Stored as given with no range check; the NULL flag, not the number, tells whether a
		/// rating was assigned.
		/// </summary>
		private long m_nRating;
		private DateTime m_dtModifyDateTimeUTC;
		private string m_strModifierUserID;
		private long m_nVersion;
		// class member variables, used to test if a field in the row object is NULL
		private bool m_strSchedulePreferenceID_NULL_;
		/// <summary>
		/// Each flag pairs with the value field of the same name above; adding a column means
		/// adding the field, the flag, the property pair and a line in Reset.
		/// </summary>
		private bool m_strSchedulePreferencesEntryID_NULL_;
		private bool m_dtStartDateTimeUTC_NULL_;
		private bool m_nLength_NULL_;
		private bool m_strActivityTypeID_NULL_;
		private bool m_nRating_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;
		private bool m_strModifierUserID_NULL_;
		private bool m_nVersion_NULL_;

		// resets all NULL flags to true
		public void Reset() {
			// Sets each of the nine flags to true through its property; a column left out of this
			// list would keep its previous flag after a reset.
			strSchedulePreferenceID_NULL_ = true;
			strSchedulePreferencesEntryID_NULL_ = true;
			dtStartDateTimeUTC_NULL_ = true;
			nLength_NULL_ = true;
			strActivityTypeID_NULL_ = true;
			nRating_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		// properties for each member variable,
		// these use the class member variables defined above
		// When a value is set, the associated NULL flag is set to false

		public string strSchedulePreferenceID { get { return m_strSchedulePreferenceID; } set { m_strSchedulePreferenceID = value; m_strSchedulePreferenceID_NULL_ = false; } }
		public bool      strSchedulePreferenceID_NULL_ { get { return m_strSchedulePreferenceID_NULL_; } set { m_strSchedulePreferenceID_NULL_ = value; } }
		public string strSchedulePreferencesEntryID { get { return m_strSchedulePreferencesEntryID; } set { m_strSchedulePreferencesEntryID = value; m_strSchedulePreferencesEntryID_NULL_ = false; } }
		public bool      strSchedulePreferencesEntryID_NULL_ { get { return m_strSchedulePreferencesEntryID_NULL_; } set { m_strSchedulePreferencesEntryID_NULL_ = value; } }
		/// <summary>
		/// DateTime is a value type, so the getter always returns a date, DateTime.MinValue if
		/// never assigned; check dtStartDateTimeUTC_NULL_ before using it.
		/// </summary>
		public DateTime dtStartDateTimeUTC { get { return m_dtStartDateTimeUTC; } set { m_dtStartDateTimeUTC = value; m_dtStartDateTimeUTC_NULL_ = false; } }
		public bool      dtStartDateTimeUTC_NULL_ { get { return m_dtStartDateTimeUTC_NULL_; } set { m_dtStartDateTimeUTC_NULL_ = value; } }
		public long nLength { get { return m_nLength; } set { m_nLength = value; m_nLength_NULL_ = false; } }
		public bool      nLength_NULL_ { get { return m_nLength_NULL_; } set { m_nLength_NULL_ = value; } }
		public string strActivityTypeID { get { return m_strActivityTypeID; } set { m_strActivityTypeID = value; m_strActivityTypeID_NULL_ = false; } }
		public bool      strActivityTypeID_NULL_ { get { return m_strActivityTypeID_NULL_; } set { m_strActivityTypeID_NULL_ = value; } }
		/// <summary>
		/// Assigning a value clears nRating_NULL_ at once, so setting nRating and then Reset marks
		/// it NULL again while keeping the number.
		/// </summary>
		public long nRating { get { return m_nRating; } set { m_nRating = value; m_nRating_NULL_ = false; } }
		public bool      nRating_NULL_ { get { return m_nRating_NULL_; } set { m_nRating_NULL_ = value; } }
		public DateTime dtModifyDateTimeUTC { get { return m_dtModifyDateTimeUTC; } set { m_dtModifyDateTimeUTC = value; m_dtModifyDateTimeUTC_NULL_ = false; } }
		public bool      dtModifyDateTimeUTC_NULL_ { get { return m_dtModifyDateTimeUTC_NULL_; } set { m_dtModifyDateTimeUTC_NULL_ = value; } }
		public string strModifierUserID { get { return m_strModifierUserID; } set { m_strModifierUserID = value; m_strModifierUserID_NULL_ = false; } }
		public bool      strModifierUserID_NULL_ { get { return m_strModifierUserID_NULL_; } set { m_strModifierUserID_NULL_ = value; } }
		public long nVersion { get { return m_nVersion; } set { m_nVersion = value; m_nVersion_NULL_ = false; } }
		public bool      nVersion_NULL_ { get { return m_nVersion_NULL_; } set { m_nVersion_NULL_ = value; } }


	} // CSchedulePreference



	/// <summary>
	/// The entity that holds a collection of SchedulePreferences entities
	/// </summary>
	public class CSchedulePreferenceArray : System.Collections.CollectionBase {
		/// <summary>
		/// The indexer setter replaces the element at index without changing Count; index must
		/// already exist, since it cannot append.
		/// </summary>
		public CSchedulePreference this[int index] { get { return (CSchedulePreference) List[index]; } set { List[index] = value; } }
		/// <summary>
		/// The returned position stays valid only until an Insert or Remove before it shifts the
		/// list.
		/// </summary>
		public int Add(CSchedulePreference item) { return List.Add(item); }
		public int IndexOf(CSchedulePreference item) { return List.IndexOf(item); }
		public void Insert(int index, CSchedulePreference item) { List.Insert(index, item); }
		public void Remove(CSchedulePreference item) { List.Remove(item); }
		/// <summary>
		/// Contains, IndexOf and Remove all compare by reference because CSchedulePreference does
		/// not override Equals.
		/// </summary>
		public bool Contains(CSchedulePreference item) { return List.Contains(item); }
		public void CopyTo(CSchedulePreference[] array, int index) { List.CopyTo(array, index); }
	} // CSchedulePreferenceArray

	/// <summary>
	///	The entity that holds data of this query 'CSchedulePreferenceInfo'
	///	from table 'SchedulePreferenceInfo'
	/// </summary>
	public class CSchedulePreferenceInfo {
		// class member variables, which are the columns in this 'SchedulePreferenceInfo' query
		private string m_strAgentGroupID;
		private string m_strAgentID;
		/// <summary>
		/// A bool cannot hold null either, so this column gets its own flag; unassigned, it reads
		/// false, the same as an explicit false.
		/// </summary>
		private bool m_bSPEIsDefault;
		private string m_strSPEEntryName;
		/// <summary>
		/// The start and stop values are separate fields with separate flags; nothing here checks
		/// that the start comes before the stop.
		/// </summary>
		private DateTime m_dtSPEStartDateTimeUTC;
		private DateTime m_dtSPEStopDateTimeUTC;
		/// <summary>
		/// From here on the columns repeat CSchedulePreference's, so one row of this query carries
		/// one preference together with the agent group, agent and SPE entry columns above.
		/// </summary>
		private string m_strSchedulePreferenceID;
		private string m_strSchedulePreferencesEntryID;
		private DateTime m_dtStartDateTimeUTC;
		private long m_nLength;
		private string m_strActivityTypeID;
		private long m_nRating;
		private DateTime m_dtModifyDateTimeUTC;
		private string m_strModifierUserID;
		private long m_nVersion;
		// class member variables, used to test if a field in the row object is NULL
		private bool m_strAgentGroupID_NULL_;
		/// <summary>
		/// Fifteen flags, one for each of the fifteen value fields, in the same order.
		/// </summary>
		private bool m_strAgentID_NULL_;
		private bool m_bSPEIsDefault_NULL_;
		private bool m_strSPEEntryName_NULL_;
		private bool m_dtSPEStartDateTimeUTC_NULL_;
		private bool m_dtSPEStopDateTimeUTC_NULL_;
		private bool m_strSchedulePreferenceID_NULL_;
		private bool m_strSchedulePreferencesEntryID_NULL_;
		private bool m_dtStartDateTimeUTC_NULL_;
		private bool m_nLength_NULL_;
		private bool m_strActivityTypeID_NULL_;
		private bool m_nRating_NULL_;
		private bool m_dtModifyDateTimeUTC_NULL_;
		private bool m_strModifierUserID_NULL_;
		private bool m_nVersion_NULL_;

		// resets all NULL flags to true
		public void Reset() {
			// Sets all fifteen flags to true, the six query columns and the nine preference
			// columns alike, while every value keeps what it held.
			strAgentGroupID_NULL_ = true;
			strAgentID_NULL_ = true;
			bSPEIsDefault_NULL_ = true;
			strSPEEntryName_NULL_ = true;
			dtSPEStartDateTimeUTC_NULL_ = true;
			dtSPEStopDateTimeUTC_NULL_ = true;
			strSchedulePreferenceID_NULL_ = true;
			strSchedulePreferencesEntryID_NULL_ = true;
			dtStartDateTimeUTC_NULL_ = true;
			nLength_NULL_ = true;
			strActivityTypeID_NULL_ = true;
			nRating_NULL_ = true;
			dtModifyDateTimeUTC_NULL_ = true;
			strModifierUserID_NULL_ = true;
			nVersion_NULL_ = true;
		}

		// properties for each member variable,
		// these use the class member variables defined above
		// When a value is set, the associated NULL flag is set to false

		public string strAgentGroupID { get { return m_strAgentGroupID; } set { m_strAgentGroupID = value; m_strAgentGroupID_NULL_ = false; } }
		public bool      strAgentGroupID_NULL_ { get { return m_strAgentGroupID_NULL_; } set { m_strAgentGroupID_NULL_ = value; } }
		public string strAgentID { get { return m_strAgentID; } set { m_strAgentID = value; m_strAgentID_NULL_ = false; } }
		public bool      strAgentID_NULL_ { get { return m_strAgentID_NULL_; } set { m_strAgentID_NULL_ = value; } }
		/// <summary>
		/// Assigning false still clears bSPEIsDefault_NULL_, so an explicit false is told apart
		/// from an unassigned column only by the flag.
		/// </summary>
		public bool      bSPEIsDefault { get { return m_bSPEIsDefault; } set { m_bSPEIsDefault = value; m_bSPEIsDefault_NULL_ = false; } }
		public bool      bSPEIsDefault_NULL_ { get { return m_bSPEIsDefault_NULL_; } set { m_bSPEIsDefault_NULL_ = value; } }
		public string strSPEEntryName { get { return m_strSPEEntryName; } set { m_strSPEEntryName = value; m_strSPEEntryName_NULL_ = false; } }
		public bool      strSPEEntryName_NULL_ { get { return m_strSPEEntryName_NULL_; } set { m_strSPEEntryName_NULL_ = value; } }
		/// <summary>
		/// Assigning one of dtSPEStartDateTimeUTC or dtSPEStopDateTimeUTC clears only its own flag;
		/// the other stays NULL until it is set.
		/// </summary>
		public DateTime dtSPEStartDateTimeUTC { get { return m_dtSPEStartDateTimeUTC; } set { m_dtSPEStartDateTimeUTC = value; m_dtSPEStartDateTimeUTC_NULL_ = false; } }
		public bool      dtSPEStartDateTimeUTC_NULL_ { get { return m_dtSPEStartDateTimeUTC_NULL_; } set { m_dtSPEStartDateTimeUTC_NULL_ = value; } }
		public DateTime dtSPEStopDateTimeUTC { get { return m_dtSPEStopDateTimeUTC; } set { m_dtSPEStopDateTimeUTC = value; m_dtSPEStopDateTimeUTC_NULL_ = false; } }
		public bool      dtSPEStopDateTimeUTC_NULL_ { get { return m_dtSPEStopDateTimeUTC_NULL_; } set { m_dtSPEStopDateTimeUTC_NULL_ = value; } }
		public string strSchedulePreferenceID { get { return m_strSchedulePreferenceID; } set { m_strSchedulePreferenceID = value; m_strSchedulePreferenceID_NULL_ = false; } }
		public bool      strSchedulePreferenceID_NULL_ { get { return m_strSchedulePreferenceID_NULL_; } set { m_strSchedulePreferenceID_NULL_ = value; } }
		public string strSchedulePreferencesEntryID { get { return m_strSchedulePreferencesEntryID; } set { m_strSchedulePreferencesEntryID = value; m_strSchedulePreferencesEntryID_NULL_ = false; } }
		public bool      strSchedulePreferencesEntryID_NULL_ { get { return m_strSchedulePreferencesEntryID_NULL_; } set { m_strSchedulePreferencesEntryID_NULL_ = value; } }
		public DateTime dtStartDateTimeUTC { get { return m_dtStartDateTimeUTC; } set { m_dtStartDateTimeUTC = value; m_dtStartDateTimeUTC_NULL_ = false; } }
		public bool      dtStartDateTimeUTC_NULL_ { get { return m_dtStartDateTimeUTC_NULL_; } set { m_dtStartDateTimeUTC_NULL_ = value; } }
		public long nLength { get { return m_nLength; } set { m_nLength = value; m_nLength_NULL_ = false; } }
		public bool      nLength_NULL_ { get { return m_nLength_NULL_; } set { m_nLength_NULL_ = value; } }
		public string strActivityTypeID { get { return m_strActivityTypeID; } set { m_strActivityTypeID = value; m_strActivityTypeID_NULL_ = false; } }
		public bool      strActivityTypeID_NULL_ { get { return m_strActivityTypeID_NULL_; } set { m_strActivityTypeID_NULL_ = value; } }
		public long nRating { get { return m_nRating; } set { m_nRating = value; m_nRating_NULL_ = false; } }
		public bool      nRating_NULL_ { get { return m_nRating_NULL_; } set { m_nRating_NULL_ = value; } }
		public DateTime dtModifyDateTimeUTC { get { return m_dtModifyDateTimeUTC; } set { m_dtModifyDateTimeUTC = value; m_dtModifyDateTimeUTC_NULL_ = false; } }
		public bool      dtModifyDateTimeUTC_NULL_ { get { return m_dtModifyDateTimeUTC_NULL_; } set { m_dtModifyDateTimeUTC_NULL_ = value; } }
		public string strModifierUserID { get { return m_strModifierUserID; } set { m_strModifierUserID = value; m_strModifierUserID_NULL_ = false; } }
		public bool      strModifierUserID_NULL_ { get { return m_strModifierUserID_NULL_; } set { m_strModifierUserID_NULL_ = value; } }
		public long nVersion { get { return m_nVersion; } set { m_nVersion = value; m_nVersion_NULL_ = false; } }
		public bool      nVersion_NULL_ { get { return m_nVersion_NULL_; } set { m_nVersion_NULL_ = value; } }


	} // CSchedulePreferenceInfo



	/// <summary>
	/// The entity that holds a collection of CSchedulePreferenceInfo entities
	/// </summary>
	public class CSchedulePreferenceInfoArray : System.Collections.CollectionBase {
		/// <summary>
		/// Elements come back as CSchedulePreferenceInfo by cast; positions run from 0 to Count-1.
		/// </summary>
		public CSchedulePreferenceInfo this[int index] { get { return (CSchedulePreferenceInfo) List[index]; } set { List[index] = value; } }
		/// <summary>
		/// Adding the same instance twice stores it twice; nothing here rejects duplicates.
		/// </summary>
		public int Add(CSchedulePreferenceInfo item) { return List.Add(item); }
		public int IndexOf(CSchedulePreferenceInfo item) { return List.IndexOf(item); }
		public void Insert(int index, CSchedulePreferenceInfo item) { List.Insert(index, item); }
		/// <summary>
		/// With a duplicate stored twice, one Remove takes out only the first copy, so Contains
		/// still returns true afterwards.
		/// </summary>
		public void Remove(CSchedulePreferenceInfo item) { List.Remove(item); }
		public bool Contains(CSchedulePreferenceInfo item) { return List.Contains(item); }
		/// <summary>
		/// Copies the references in list order, the first going to array[index].
		/// </summary>
		public void CopyTo(CSchedulePreferenceInfo[] array, int index) { List.CopyTo(array, index); }
	} // CSchedulePreferenceInfoArray

#endregion

}
