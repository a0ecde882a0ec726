/*
 * Drives the Optimizer plug-in's server transactions and supporting classes on a live session, one
 * test per feature area, each marked by its job comment. Unless PELMEDEX_SERVER_DATA is already
 * set, the static constructor points it at a private copy of ServerData.xml, so inserts and
 * updates never touch the shipped file. It then connects, initialises the plug-in and fetches the
 * agent and scheduling unit IDs that every transaction takes. OptimizerDialogTests forces this
 * constructor too, so both classes share one connection and one data copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinSchedule;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Desktop.Reminders;
using PELMEDEX.ThinClient.PlugIn.Optimizer;
using Xunit;

namespace PELMEDEX.Tests.Optimizer
{
    /// <summary>The Optimizer plug-in on alice's session, against the stand-in server's &lt;Optimizer&gt; data.</summary>
    [Collection("Trace")]
    public class OptimizerTests
    {
        static OptimizerTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-opt-" + Guid.NewGuid().ToString("N") + ".xml");
                // The data file is copied from the folder of the server type's assembly to a
                // uniquely named temp file.
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // A locator is installed only if none is current, so one set by earlier tests is kept.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            new OptimizerPlugIn().Initialize();
            // Both IDs are stored statically on OptimizerPlugIn and used by every transaction
            // below.
            OptimizerPlugIn.AssignOptimizerAgentID();
            OptimizerPlugIn.SetSchedulingUnitID();
        }

        static readonly DateTime Week = new DateTime(2026, 12, 14);

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
        }

        [Fact]  // job 1: My schedule page
        public void Schedule_page_is_made_by_the_factory_and_the_week_comes_from_the_server()
        {
            // The factory maps the page's Description to a new OptimizerAgentSchedule.
            Assert.IsType<OptimizerAgentSchedule>(new OptimizerPageFactory().Create(OptimizerAgentSchedule.Description));
            var schedule = new CAgentScheduleInfo3Array(); long code = 0;
            // Queries the seven days from Week; the rows and a status code come back through the
            // ref parameters.
            OptimizerPlugIn.OptimizerTrans.QueryAgentScheduleInfo4(OptimizerPlugIn.OptimizerAgentID, false, false, Week, Week.AddDays(7), ref schedule, ref code);
            var rows = schedule.Cast<CAgentScheduleInfo3>().ToList();
            // The data holds four rows for these days; the second is a lunch whose activity type
            // maps to the localized meal name.
            Assert.Equal(4, rows.Count);
            Assert.Equal("Lunch", rows[1].strActivityDescription);
            Assert.Equal(OptimizerStrings.ActivityName_Meal, OptimizerStrings.GetLocalActivityNameForID(rows[1].strActivityTypeID));
        }

        [Fact]  // job 2: time-off requests
        public void Submitted_request_is_stored_filtered_and_its_review_is_noticed()
        {
            var tor = new CTimeOffRequest(); tor.Reset();
            tor.strTimeOffRequestID = OptimizerPlugIn.CreateId(); tor.strAgentID = OptimizerPlugIn.OptimizerAgentID; tor.strSchedulingUnitID = OptimizerPlugIn.SchedulingUnitID;
            tor.nRequestType = TimeOffRequestType.FullDay; tor.nRequestState = TimeOffRequestState.Submitted; tor.nLength = 420;
            tor.dtStartDateTimeUTC = new DateTime(2027, 1, 4, 8, 0, 0); tor.dtEndDateTimeUTC = new DateTime(2027, 1, 4, 17, 0, 0); tor.strDescription = "Move house";
            tor.strSubmitterUserID = "alice"; tor.dtSubmittedDateTimeUTC = tor.dtModifyDateTimeUTC = DateTime.UtcNow; tor.strModifierUserID = "alice";
            long code = 0;
            OptimizerPlugIn.OptimizerTrans.InsertTimeOffRequest(tor, ref code);
            // The test expects code 1 after this insert and 2 after the update below.
            Assert.Equal(1, code);

            var submitted = new CTimeOffRequestArray();
            OptimizerPlugIn.OptimizerTrans.QueryTimeOffRequestsForDateRangeForAgent(OptimizerPlugIn.OptimizerAgentID, new DateTime(2027, 1, 1), new DateTime(2027, 2, 1),
                TimeOffRequestType.FullDay, TimeOffRequestState.Submitted, ref submitted, ref code);
            Assert.Contains(submitted.Cast<CTimeOffRequest>(), t => t.strDescription == "Move house");

            var changed = new List<string>();
            // Collects the request IDs whose state TORStatusChanged reports.
            OptimizerPlugIn.PublishCache.TORStatusChanged += states => changed.AddRange(states.Keys.Cast<string>());
            // Caching the request while it is still submitted gives ChecktorInfo an earlier state
            // to compare the approved one against.
            OptimizerPlugIn.InsertTORintoCache(tor);
            tor.nRequestState = TimeOffRequestState.Approved; tor.nVersion = 1; tor.strReviewerUserID = "carol";
            OptimizerPlugIn.OptimizerTrans.UpdateTimeOffRequest(tor, ref code);
            Assert.Equal(2, code);
            var approved = new CTimeOffRequestArray();
            OptimizerPlugIn.OptimizerTrans.QueryTimeOffRequestsForDateRangeForAgent(OptimizerPlugIn.OptimizerAgentID, new DateTime(2027, 1, 1), new DateTime(2027, 2, 1),
                15, TimeOffRequestState.Approved * TimeOffRequestState.Denied, ref approved, ref code);
            // ChecktorInfo compares the queried requests with the cache and reports this request's
            // change through TORStatusChanged.
            OptimizerPlugIn.PublishCache.ChecktorInfo(approved);
            Assert.Contains(tor.strTimeOffRequestID, changed);

            using (var dialog = new TORDialog())   // a mistake the dialog checks: the request stops before it starts
            {
                Field<System.Windows.Forms.DateTimePicker>(dialog, "requestStartDate").Value = new DateTime(2027, 1, 5);
                Field<System.Windows.Forms.DateTimePicker>(dialog, "requestStopDate").Value = new DateTime(2027, 1, 4);
                // btnOk_Click leaves DialogResult at None, so the dialog stays open, and puts the
                // start-stop error on the start picker.
                typeof(TORDialog).GetMethod("btnOk_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                Assert.Equal(System.Windows.Forms.DialogResult.None, dialog.DialogResult);
                Assert.Equal(TimeOffRequestStrings.InvalidStartStopTimes, Field<System.Windows.Forms.ErrorProvider>(dialog, "errorProvider1").GetError(Field<System.Windows.Forms.DateTimePicker>(dialog, "requestStartDate")));
            }
        }

        [Fact]  // job 3: scheduling preferences
        public void Shift_window_comes_from_the_constraints_and_a_new_preference_is_listed()
        {
            OptimizerPlugIn.LoadConstraints();
            OptimizerPlugIn.FetchShiftStartStopTimes(Week, "Monday");
            // The shift times come out as offsets from Week: the start 8 hours in and the stop 18
            // hours in.
            Assert.Equal(Week.AddHours(8), OptimizerPlugIn.ShiftStartTime);
            Assert.Equal(Week.AddHours(18), OptimizerPlugIn.ShiftStopTime);
            Assert.Equal(420, OptimizerPlugIn.AgentMinimumPaidTimeMinutes);
            Assert.Equal("Day shift", OptimizerPlugIn.CurrentNonRotationShiftConstraints.strShiftDefinitionName);

            // Counting before and after keeps the check true whatever rows earlier runs left in
            // the data copy.
            var before = new CSchedulePreferenceInfoArray(); long code = 0;
            OptimizerPlugIn.OptimizerTrans.QuerySchedulePreferenceInfoForAgent(OptimizerPlugIn.OptimizerAgentID, ref before, ref code);
            var pref = new CSchedulePreference(); pref.Reset();
            // The preference is attached to a preference entry ID that already exists in the data.
            pref.strSchedulePreferenceID = OptimizerPlugIn.CreateId(); pref.strSchedulePreferencesEntryID = "SE0000000000000000001";
            // The activity type ID is looked up by the localized break name.
            pref.dtStartDateTimeUTC = Week.AddHours(15); pref.nLength = 60; pref.strActivityTypeID = OptimizerPlugIn.GetActivityTypeId(OptimizerStrings.ActivityName_Break);
            pref.nRating = 1; pref.dtModifyDateTimeUTC = DateTime.UtcNow; pref.strModifierUserID = "alice"; pref.nVersion = 0;
            OptimizerPlugIn.OptimizerTrans.InsertSchedulePreference(pref, ref code);
            var after = new CSchedulePreferenceInfoArray();
            OptimizerPlugIn.OptimizerTrans.QuerySchedulePreferenceInfoForAgent(OptimizerPlugIn.OptimizerAgentID, ref after, ref code);
            Assert.Equal(before.Count + 1, after.Count);
        }

        [Fact]  // job 4: review adherence exceptions
        public void Adherence_review_is_refused_without_licence_and_stale_versions_are_rejected()
        {
            Assert.False(OptimizerPlugIn.IsRtaLicensed);
            // Without the RTA licence, SearchRTAExceptions throws LicenseFailureException.
            Assert.Throws<LicenseFailureException>(() => OptimizerPlugIn.SearchRTAExceptions("Sales Team", "", "", "", "", "", -1, -1, -1, Week, Week.AddDays(7)));

            var found = new CRTAExceptionArray(); long code = 0;
            // The transaction itself is called directly, without the licence check.
            OptimizerPlugIn.OptimizerTrans.QueryRTAExceptions("Sales Team", "", "", "bob", -1, Week, Week.AddDays(7), "", "", -1, -1, ref found, ref code);
            var exception = Assert.Single(found.Cast<CRTAException>());
            exception.nExcused = 1; exception.strReviewerID = "alice"; exception.dtReviewDateTimeUTC = DateTime.UtcNow;
            // A version five ahead of the stored one is refused, and code comes back 0.
            long stale = exception.nVersion + 5;
            exception.nVersion = stale;
            OptimizerPlugIn.OptimizerTrans.UpdateRTAException(exception, ref code);
            Assert.Equal(0, code);
            exception.nVersion = 0;   // overwrite
            OptimizerPlugIn.OptimizerTrans.UpdateRTAException(exception, ref code);
            // A code above 1 shows the version-0 update was taken.
            Assert.True(code > 1);
        }

        [Fact]  // job 5: scheduled activity reminders
        public void Activities_become_reminders_and_go_again()
        {
            var repository = new ReminderRepository();
            var controller = new ScheduledActivityReminderController(repository);
            // The appointment starts 30 minutes from now and the reminder falls 15 minutes before
            // it, so both are still in the future.
            var appointment = new Appointment(DateTime.Now.AddMinutes(30), DateTime.Now.AddMinutes(60)) { Subject = "Meeting" };
            controller.AddOrUpdateReminders(new List<ScheduledActivity> {
                new ScheduledActivity { id = "AC1", description = "Meeting", dueOn = appointment.StartDateTime, remindOn = appointment.StartDateTime.AddMinutes(-15), appointment = appointment } });
            // The controller keeps one reminder per activity id, carrying the activity's
            // description.
            Assert.NotNull(repository["AC1"]);
            Assert.Equal("Meeting", repository["AC1"].Description);
            controller.RemoveAllReminders();
            // RemoveAllReminders empties the repository, so the indexer returns null for the id.
            Assert.Null(repository["AC1"]);
        }

        [Fact]  // job 6: print a schedule (the options the page prints with)
        public void Print_options_offer_the_styles_and_keep_the_chosen_range()
        {
            using (var options = new PrintOptions())
            {
                options.PrintStyle = SchedulePrintStyle.Week;
                options.PrintColorStyle = Infragistics.Win.ColorRenderMode.Monochrome;
                options.StartDate = Week;
                options.EndDate = Week.AddDays(6);
                Assert.Equal(SchedulePrintStyle.Week, options.PrintStyle);
                Assert.Equal(Infragistics.Win.ColorRenderMode.Monochrome, options.PrintColorStyle);
                Assert.Equal(Week.AddDays(6), options.EndDate);
                // IncludeDateHeader is true without being set.
                Assert.True(options.IncludeDateHeader);
            }
        }

        [Fact]  // job 7: appearance settings page
        public void Activity_colours_and_reminder_times_are_kept_as_settings_text()
        {
            var list = new List<ActivityPersistence> { new ActivityPersistence(), new ActivityPersistence() };
            // SetPersistence takes an activity type ID, an ARGB colour and the reminder minutes
            // read back as ActivityReminderDuration.
            list[0].SetPersistence("0000000000000000000002", System.Drawing.Color.Red.ToArgb(), 10);
            list[1].SetPersistence("0000000000000000000003", System.Drawing.Color.Blue.ToArgb(), 5);
            string text = OptimizerPlugIn.SerializeObjectToString(list);
            // The round trip through settings text keeps order, colours and reminder minutes;
            // DeserializeObjectFromString is given an empty list of the target type.
            var back = (List<ActivityPersistence>)OptimizerPlugIn.DeserializeObjectFromString(new List<ActivityPersistence>(), text);
            Assert.Equal(new[] { 10, 5 }, back.Select(a => a.ActivityReminderDuration));
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), back[0].ActivityBackColor);
            // The settings page can also be built on this session.
            using (var page = new OptimizerSettingPage()) Assert.NotNull(page);
        }

        [Fact]  // job 8: Optimizer menu entries; job 9: server data access
        public void Menu_stays_away_without_licence_and_lookups_come_from_the_server()
        {
            Assert.False(OptimizerPlugIn.IsLicensed);
            new OptimizerMenu().AddMenuItems();   // returns at the licence check
            // The lookups come from the server data: one scheduling unit, its single shift keyed
            // by unit name, the agent's name by ID, and ten activity types.
            Assert.Equal(new[] { "Sales Team" }, OptimizerPlugIn.AllowedSchedulingUnits);
            Assert.Equal(new[] { "Day shift" }, (string[])OptimizerPlugIn.GetShifts()["Sales Team"]);
            Assert.Equal("alice", OptimizerPlugIn.GetAgentID2NameMap()[OptimizerPlugIn.OptimizerAgentID]);
            Assert.Equal(10, OptimizerPlugIn.GetActivityTypeIDs().Count);
        }
    }
}
