/*
 * Defines the fixed set of reserved variables that every workflow instance carries. The
 * constructor creates one typed variable per entry: State, InitiatingUser, StartDateTime,
 * StartDate, StartTime, IsTest, LocaleID and ID. Each gets its display name, its ReservedId and a
 * localized description from the resources, and is added in that order to the list owned by the
 * given parent.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	/// <summary>
	/// Summary description for WorkflowInstanceVariableList.
	/// </summary>
	public class WorkflowInstanceVariableList : ReservedVariableDataList
	{
		public const string INITIATING_USER_DISPLAY = "InitiatingUser";
		public const string INITIATING_USER_QUEUE_DISPLAY = "InitiatingUser";
		public const string CURRENT_STATE_DISPLAY = "State";
		public const string START_DATE_TIME_DISPLAY = "StartDateTime";
		public const string START_DATE_DISPLAY = "StartDate";
		public const string START_TIME_DISPLAY = "StartTime";
		public const string IS_TEST_DISPLAY = "IsTest";
		public const string TRACKING_ID = "__Tracking_ID__";
		public const string TRACKING_ID_DISPLAY = "TrackingID";
		public const string TRACKING_NOTES = "__Tracking_Notes__";
		public const string TRACKING_NOTES_DISPLAY = "TrackingNotes";
		public const string ID_DISPLAY = "ID";
		public const string LOCALE_ID_DISPLAY = "LocaleID";

		public WorkflowInstanceVariableList(IDesignableObject parent) : base(parent)
		{
			// One StringDataType variable is reused for all three string entries, but each
			// assignment builds a new instance, so the list holds three separate objects.
			StringDataType sdt;

			sdt = new StringDataType(this, CURRENT_STATE_DISPLAY, ReservedId.CURRENT_STATE, true);
			sdt.Description = Resources.Current_State_Description;

			Add(sdt);

			// The initiating-user variable pairs the INITIATING_USER_DISPLAY name with the
			// INITIATING_USER_QUEUE reserved id and is typed as a user queue.
			UserQueueDataType uqdt = new UserQueueDataType(this, INITIATING_USER_DISPLAY, ReservedId.INITIATING_USER_QUEUE, true);
			uqdt.Description = Resources.Initiating_User_Queue_Description;

			Add(uqdt);

			// The start moment is offered three ways, each under its own reserved id: a combined
			// date-time, a date only and a time only.
			DateTimeDataType dtdt = new DateTimeDataType(this, START_DATE_TIME_DISPLAY, ReservedId.START_DATE_TIME, true);
			dtdt.Description = Resources.Start_Date_Time_Description;

			Add(dtdt);

			DateDataType ddt = new DateDataType(this, START_DATE_DISPLAY, ReservedId.START_DATE, true);
			ddt.Description = Resources.Start_Date_Description;

			Add(ddt);

			TimeDataType tdt = new TimeDataType(this, START_TIME_DISPLAY, ReservedId.START_TIME, true);
			tdt.Description = Resources.Start_Time_Description;

			Add(tdt);

			BooleanDataType bdt = new BooleanDataType(this, IS_TEST_DISPLAY, ReservedId.IS_TEST, true);
			bdt.Description = Resources.Is_Test_Description;

			Add(bdt);

			sdt = new StringDataType(this, LOCALE_ID_DISPLAY, ReservedId.LOCALE_ID, true);
			sdt.Description = Resources.LocaleId_Description;

			Add(sdt);

			sdt = new StringDataType(this, ID_DISPLAY, ReservedId.ID, true);
			sdt.Description = Resources.Id_Description;

			Add(sdt);
		}

		#region IDispose Members
		public override void Dispose()
		{
			base.Dispose ();
		}
		#endregion
	}
}
