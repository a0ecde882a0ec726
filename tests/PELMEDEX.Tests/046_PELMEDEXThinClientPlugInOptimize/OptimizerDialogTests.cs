/*
 * Exercises Optimizer plug-in forms through their private controls and handlers, reached by
 * reflection with Field and Click, on the session the OptimizerTests static constructor connects.
 * Forcing that constructor first lets these tests run even before any OptimizerTests test has run.
 * Each form is disposed by a using block. Tests that show a form call Application.DoEvents so load
 * and layout handlers run before controls are inspected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.ThinClient.PlugIn.Optimizer;
using Xunit;

namespace PELMEDEX.Tests.Optimizer
{
    /// <summary>The time-off dialog and list, the preference import and editor, and the appearance settings page as the agent works them, on alice's session.</summary>
    [Collection("Trace")]
    public class OptimizerDialogTests
    {
        static OptimizerDialogTests()
        {
            // RunClassConstructor runs OptimizerTests' static setup (connect, initialise the
            // plug-in, assign the agent and scheduling unit IDs) if it has not run yet.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(OptimizerTests).TypeHandle);
        }

        /// <summary>
        /// The same week start OptimizerTests uses for its shift and schedule lookups.
        /// </summary>
        static readonly DateTime Week = new DateTime(2026, 12, 14);

        static T Field<T>(object o, string name)
        {
            // GetField returns null for a wrong name, so a misspelt field fails here with
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(object o, string handler)
        {
            // Invokes a private event handler with a null sender and empty args, as a button click
            // would.
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        [Fact]  // job 2: a new partial-day request, its start date typed in
        public void New_partial_day_request_can_be_paid_and_its_stop_follows_a_typed_start_date()
        {
            // Loads Monday's shift start and stop times into the plug-in before the dialog is
            // filled.
            OptimizerPlugIn.FetchShiftStartStopTimes(Week, "Monday");
            var tor = new CTimeOffRequest(); tor.Reset();
            // A new request: an empty ID and description, the session agent's ID, and a span from
            // the week start to 23 hours later in UTC.
            tor.strTimeOffRequestID = string.Empty; tor.strAgentID = OptimizerPlugIn.OptimizerAgentID; tor.strDescription = string.Empty;
            tor.dtStartDateTimeUTC = Week.ToUniversalTime(); tor.dtEndDateTimeUTC = Week.AddHours(23).ToUniversalTime();
            using (var dialog = new TORDialog())
            {
                dialog.PopulateTOR(tor);
                var type = Field<ComboBox>(dialog, "requestType");
                // Choosing the second request type enables the paid check box.
                type.SelectedItem = type.Items[1];
                Assert.True(Field<CheckBox>(dialog, "requestPaidCheckBox").Enabled);

                var start = Field<DateTimePicker>(dialog, "requestStartDate");
                start.Value = start.Value.AddDays(2);   // typed, so the calendar drop-down never closes
                // Changing the start date moves the stop date to the same day.
                Assert.Equal(start.Value.Date, Field<DateTimePicker>(dialog, "requestStopDate").Value.Date);
            }
        }

        [Fact]  // job 7: reset to default colours of the checked rows only
        public void Resetting_checked_rows_keeps_the_custom_colour_of_an_unchecked_row()
        {
            using (var page = new OptimizerSettingPage())
            {
                var list = Field<SettingsListView>(page, "m_activityListView");
                // Loading the initial values fills the rows, and at least two are needed for the
                // checked and unchecked cases.
                Assert.True(list.LoadInitialValue());   // as the settings window loads the page's controls
                Assert.True(list.Items.Count >= 2);
                // Row 0 gets a custom colour but stays unchecked; only row 1 is checked, so only
                // it should be reset.
                list.Items[0].BackColor = Color.Purple;
                list.Items[1].Checked = true;
                Click(page, "resetToDefaultButton_Click");
                Dictionary<string, Color> current = list.CurrentBackColorValue;
                // Colours are compared as ARGB values because Color equality also compares how the
                // colour was named.
                Assert.Equal(Color.Purple.ToArgb(), current[list.Items[0].ImageKey].ToArgb());
                Assert.Equal(OptimizerStrings.GetDefaultActivityTypeColor(list.Items[1].ImageKey).ToArgb(), current[list.Items[1].ImageKey].ToArgb());
            }
        }

        [Fact]  // job 2: time-off requests
        public void Right_click_menu_follows_the_clicked_request()
        {
            using (var form = new AgentTimeOffRequest())
            {
                form.Show();
                form.LoadTimeOffRequests();
                var grid = Field<DataGridView>(form, "dataGridView1");
                // Rows are found by the request ID in column 6. The submitted row is made current
                // so the right click has to move the current row.
                DataGridViewRow submitted = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[6].Value == "TR0000000000000000002");
                DataGridViewRow approved = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[6].Value == "TR0000000000000000001");
                grid.CurrentCell = submitted.Cells[0];

                // A right mouse-up on the approved row's first cell is what moves the current row
                // and prepares the menu.
                typeof(AgentTimeOffRequest).GetMethod("dataGridView1_CellMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form,
                    new object[] { grid, new DataGridViewCellMouseEventArgs(0, approved.Index, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
                var menu = Field<ContextMenuStrip>(form, "m_dataGridContextMenuStrip");
                Assert.Equal(approved.Index, grid.CurrentRow.Index);
                Assert.False(menu.Items[1].Enabled);   // an approved request is not edited
                // Closes the menu so it does not stay open after the form is disposed.
                menu.Close();
            }
        }

        [Fact]  // job 3: scheduling preferences
        public void Default_box_on_an_entry_shorter_than_a_week_keeps_ok_off()
        {
            // The entry starts tomorrow and spans three days, below the one-week minimum for a
            // default preference.
            DateTime start = DateTime.Now.Date.AddDays(1);
            using (var form = new AgentPreferences())
            {
                form.ThisPreference = new AgentPreferenceEntry(OptimizerPlugIn.CreateId(), "Three days", start, start.AddDays(2), false);
                form.ActionType = "add";
                form.Show();
                Application.DoEvents();
                var isDefault = Field<CheckBox>(form, "isDefault");
                isDefault.Checked = true;
                // Checking Default on the short entry disables OK and sets the one-week error on
                // the check box.
                Assert.False(Field<Button>(form, "btnOk").Enabled);
                Assert.Equal(AgentPreferencesStrings.DefaultPreference_MinimimDuration_OneWeek, Field<ErrorProvider>(form, "errorProvider1").GetError(isDefault));
            }
        }

        [Fact]  // job 3: scheduling preferences
        public void Import_days_follow_the_checks_and_moving_through_rows_keeps_them()
        {
            using (var import = new ImportPreference("This week"))
            {
                // The same three days are shown and sorted, and all three start out selected.
                var days = new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday };
                import.OtherPreferenceList = new Dictionary<string, AgentPreferenceEntry> {
                    { "SE1", new AgentPreferenceEntry("SE1", "Default week", new DateTime(2004, 1, 1), new DateTime(2004, 12, 31), true) } };
                import.SortedDayOfWeek = days;
                import.DaysOfWeekToShow = days;
                import.Show();
                Application.DoEvents();
                var list = Field<CheckedListBox>(import, "checkedListBox1");
                Assert.Equal(3, import.DayOfWeekSelected.Count);

                list.SelectedIndex = 1;   // moving to a row checks or unchecks nothing
                Application.DoEvents();
                Assert.Equal(3, list.CheckedItems.Count);

                list.SetItemChecked(2, false);   // as a click or space on the row does
                Application.DoEvents();
                // DayOfWeekSelected follows the checks and lists the remaining item texts in
                // order.
                Assert.Equal(new[] { list.Items[0].ToString(), list.Items[1].ToString() }, import.DayOfWeekSelected);
            }
        }
    }
}
