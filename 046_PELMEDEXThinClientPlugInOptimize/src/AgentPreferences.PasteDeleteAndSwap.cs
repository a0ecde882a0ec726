/*
 * Implements the paste, delete and swap edits, the shift-constraint details popup, and the
 * selection and hatch resets for the agent preferences schedule grid, as part of the
 * AgentPreferences form. Each edit changes the TimeBars of the zalvevikScheduleItem rows in
 * zalvevikSchedule1, sets m_IsCurrentPreferenceChangedAtAll, and then applies the same rule for
 * enabling OK and Apply. Paste reads the bars stored under "Copy" in m_ActionType2TimeBars and
 * places them at m_MouseDownDate on m_currentScheduleItem, trimming or splitting existing bars
 * that they overlap. The details popup first fetches the constraints for the selected day from
 * OptimizerPlugIn, then formats them with CreateAgentDetailsString and HourOrHours. Exceptions are
 * logged through TraceTopics and not rethrown, so any edits made before a failure stay in the
 * grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinEditors;
using Zalvevik.PIM;
using Zalvevik.WinControl;
// using Zalvevik.WinControl.Extender;  // binds nothing in the tree
using Zalvevik.WinControl.Schedule;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
// using PELMEDEX.ThinClient.ClientLib.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.PlugInSocket;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugInSocket.Core;  // binds nothing in the tree
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.ThinClient.MainForm.Controls;  // binds nothing in the tree
// using PELMEDEX.ThinClient.IceLib.People;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Desktop.EditorConfig;  // binds nothing in the tree
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// The Agent Preferences dialog.
    /// </summary>
    public partial class AgentPreferences : System.Windows.Forms.Form
    {
        #region Event Handlers

        /// <summary>
        /// Pastes preference data from the clipboard data into the preferences grid.
        /// </summary>
        private void PasteClick()
        {
            // Disposing the ScopeTrace at the end of the using block closes the trace scope,
            // including on the early return below.
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.Paste_Click"))
            {
                // Any exception is logged and swallowed, so bars already added or trimmed before a
                // failure remain in the row.
                try
                {
                    // track edits
                    m_IsCurrentPreferenceChangedAtAll = true;

                    // get the date values for the mouse down event
                    DateTime pasteDate = m_MouseDownDate;

                    // If there is no selection, do nothing!
                    if (m_currentScheduleItem == null)
                    {
                        // The edit flag is already set at this point, so a paste with no target
                        // row still counts as a change.
                        return;
                    }

                    // An empty default means that when nothing is stored under "Copy", the loops
                    // below run zero times and the paste adds nothing.
                    List<zalvevikTimeBarItem> copiedTimebars = new List<zalvevikTimeBarItem>();
                    // Each pair is keyed by the bar's end time so that the list can be ordered by
                    // end time.
                    List<KeyValuePair<DateTime, zalvevikTimeBarItem>> allTimeBarsNew
                        = new List<KeyValuePair<DateTime, zalvevikTimeBarItem>>();
                    // A second, matching list whose bars are never moved; it keeps the copied
                    // positions so that the gaps between them can be measured after the bars in
                    // allTimeBarsNew are shifted.
                    List<KeyValuePair<DateTime, zalvevikTimeBarItem>> allTimeBarsOld
                        = new List<KeyValuePair<DateTime, zalvevikTimeBarItem>>();
                    // Overlap results are collected here and applied only after the scan of
                    // TimeBars, because removing or adding during the foreach would change the
                    // collection being enumerated.
                    List<zalvevikTimeBarItem> timeBarsToRemove = new List<zalvevikTimeBarItem>();
                    List<zalvevikTimeBarItem> timeBarsToAdd = new List<zalvevikTimeBarItem>();

                    // get the copied time bars
                    if (m_ActionType2TimeBars.ContainsKey("Copy"))
                    {
                        // TryGetValue overwrites the empty default with the stored list.
                        m_ActionType2TimeBars.TryGetValue("Copy", out copiedTimebars);
                    }

                    // continue if we have a selected skill to paste to
                    if (m_currentScheduleItem != null)
                    {
                        // create the list of new time bars which are going to replace the old time bars
                        foreach (zalvevikTimeBarItem tb in copiedTimebars)
                        {
                            // The end is rebuilt as Start plus this length, so the new bar has the
                            // copied bar's start, end and task, takes the target row's day-of-week
                            // name as its location, and gets a fresh id from CreateId.
                            TimeSpan lengthSpan = (tb.End - tb.Start);

                            // These bars are the ones that get moved to the paste position and
                            // added to the row.
                            allTimeBarsNew.Add(new KeyValuePair<DateTime, zalvevikTimeBarItem>(tb.End,
                                CreateTimeBar(
                                    tb.Start,
                                    tb.Start.Add(lengthSpan),
                                    Convert.ToDateTime(m_currentScheduleItem.Cargo).DayOfWeek.ToString(),
                                    tb.TaskID,
                                    OptimizerPlugIn.CreateId())));
                        }

                        // make an identical list of time bars which we'll use to figure out what was before
                        foreach (zalvevikTimeBarItem tb in copiedTimebars)
                        {
                            // Built the same way as the list above, but with separate bar objects
                            // and ids, so moving a new bar leaves its twin here unchanged.
                            TimeSpan lengthSpan = (tb.End - tb.Start);
                            // Both lists hold the same end-time keys, so after the same sort,
                            // index i refers to the same copied bar in each.
                            allTimeBarsOld.Add(new KeyValuePair<DateTime, zalvevikTimeBarItem>(tb.End,
                                CreateTimeBar(
                                    tb.Start,
                                    tb.Start.Add(lengthSpan),
                                    Convert.ToDateTime(m_currentScheduleItem.Cargo).DayOfWeek.ToString(),
                                    tb.TaskID,
                                    OptimizerPlugIn.CreateId())));
                        }

                        // sort the time bars according to the end time (key) in KeyValuePair
                        allTimeBarsNew.Sort(new PairsKeyComparer());

                        // sort the time bars according to the end time (key) in KeyValuePair
                        allTimeBarsOld.Sort(new PairsKeyComparer());

                        // Bars are placed one at a time in end-time order, and each placement
                        // depends on where the previous new bar ended.
                        for (int i = 0; i < allTimeBarsNew.Count; i++)
                        {
                            KeyValuePair<DateTime, zalvevikTimeBarItem> pair = allTimeBarsNew[i];

                            // Handling of the first time bar in the current skill's preferences
                            if (i == 0)
                            {
                                // The length is taken before Start changes, so moving the bar
                                // keeps its duration.
                                TimeSpan currentLength = pair.Value.End.Subtract(pair.Value.Start);

                                // the first time bar starts at the paste position unless the ctrl key is pressed
                                if (!m_IsKeyPressed)
                                {
                                    // Without the key pressed, the first bar jumps to the date and
                                    // time where the mouse went down; with it pressed, the bar
                                    // keeps its copied start.
                                    pair.Value.Start = pasteDate;
                                }
                                // For example, a 60-minute bar pasted at 14:00 becomes 14:00 to
                                // 15:00.
                                pair.Value.End = pair.Value.Start.Add(currentLength);
                            }
                            else
                            {
                                // The length is measured before the move, as for the first bar.
                                TimeSpan currentLength = pair.Value.End.Subtract(pair.Value.Start);

                                // Each later bar starts after the previous new bar, separated by
                                // the same gap the copied bars had. For example, copies
                                // 09:00-10:00 and 11:00-12:00 pasted at 14:00 give 14:00-15:00,
                                // then 15:00 plus the one-hour gap, which is 16:00-17:00.
                                pair.Value.Start = allTimeBarsNew[i - 1].Value.End.Add(allTimeBarsOld[i].Value.Start -
                                    allTimeBarsOld[i - 1].Value.End);
                                pair.Value.End = pair.Value.Start.Add(currentLength);
                            }

                            // These local values are used for the overlap checks, and endTime may
                            // be clamped below.
                            DateTime startTime = pair.Value.Start;
                            DateTime endTime = pair.Value.End;

                            // Cut off date overlaps to avoid breaking gui
                            if (endTime.Day != startTime.Day)
                            {
                                // A bar that runs past midnight is cut at the next midnight. For
                                // example, 22:00 plus three hours would end at 01:00, so it ends
                                // at 00:00 of the next day, and the part after midnight is
                                // dropped.
                                endTime = startTime.AddDays(1).Date;
                                pair.Value.End = endTime;
                            }

                            // next up is the logic to handle crossover of between a new preference and an existing preferece
                            foreach (zalvevikTimeBarItem existingTimeBarItem in m_currentScheduleItem.TimeBars)
                            {
                                // Case one: an existing bar that lies fully inside the new span,
                                // including one with equal edges, is removed.
                                if (existingTimeBarItem.Start >= startTime &&
                                    existingTimeBarItem.End <= endTime)
                                {
                                    // The removal is deferred until the scan finishes.
                                    timeBarsToRemove.Add(existingTimeBarItem);
                                }
                                else if (existingTimeBarItem.Start < startTime &&
                                    existingTimeBarItem.End > endTime)
                                {
                                    // Case two: an existing bar that extends past both ends of the
                                    // new span is replaced by two pieces. For example, 08:00-18:00
                                    // under a new 12:00-13:00 becomes 08:00-12:00 and 13:00-18:00,
                                    // each with the old location and task and a fresh id.
                                    timeBarsToRemove.Add(existingTimeBarItem);
                                    timeBarsToAdd.Add(CreateTimeBar(existingTimeBarItem.Start, startTime,
                                        existingTimeBarItem.Location, existingTimeBarItem.TaskID,
                                        OptimizerPlugIn.CreateId()));
                                    timeBarsToAdd.Add(
                                        CreateTimeBar(endTime, existingTimeBarItem.End,
                                        existingTimeBarItem.Location, existingTimeBarItem.TaskID,
                                        OptimizerPlugIn.CreateId()));
                                }
                                else if (existingTimeBarItem.Start < startTime &&
                                    existingTimeBarItem.End > startTime &&
                                    existingTimeBarItem.End <= endTime)
                                {
                                    // Case three: an existing bar that overlaps only the start of
                                    // the new span is cut back to end at startTime and hatched as
                                    // edited. A bar that only touches the new span (End equals
                                    // startTime) fails End > startTime and is left alone.
                                    // m_HatchtAlternativeHatchColor is read right after
                                    // ComputeHatchColor runs on this bar's BackColor.
                                    ComputeHatchColor(existingTimeBarItem.BackColor);
                                    existingTimeBarItem.BackColorTo = m_HatchtAlternativeHatchColor;
                                    existingTimeBarItem.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                                    existingTimeBarItem.End = startTime;
                                    // The "edit" location ID marks the bar as changed, matching
                                    // the marking in Swap_Click.
                                    existingTimeBarItem.LocationID = "edit";
                                }
                                else if (existingTimeBarItem.Start >= startTime &&
                                    existingTimeBarItem.End > endTime &&
                                    existingTimeBarItem.Start < endTime)
                                {
                                    // Case four: an existing bar that starts inside the new span
                                    // and runs past its end is moved to start at endTime and
                                    // hatched as edited. A bar starting exactly at endTime fails
                                    // Start < endTime and is left alone.
                                    ComputeHatchColor(existingTimeBarItem.BackColor);
                                    existingTimeBarItem.BackColorTo = m_HatchtAlternativeHatchColor;
                                    existingTimeBarItem.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                                    existingTimeBarItem.Start = endTime;
                                    existingTimeBarItem.LocationID = "edit";
                                }
                            }
                            // The deferred changes are applied only now that enumeration of
                            // TimeBars has finished.
                            foreach (zalvevikTimeBarItem tb in timeBarsToRemove)
                            {
                                m_currentScheduleItem.TimeBars.Remove(tb);
                            }
                            foreach (zalvevikTimeBarItem tb in timeBarsToAdd)
                            {
                                m_currentScheduleItem.TimeBars.Add(tb);
                            }
                            // Clearing the lists keeps the results for this bar from being applied
                            // again while the next bar is placed.
                            timeBarsToRemove.Clear();
                            timeBarsToAdd.Clear();

                            // The pasted bar is added only after the overlap scan, so it is never
                            // compared with itself. Bars pasted earlier in this loop are in
                            // TimeBars, though, so they are checked against the later ones.
                            m_currentScheduleItem.TimeBars.Add(pair.Value);
                        }
                    }

                    // time bars that need removal
                    foreach (zalvevikTimeBarItem tb in timeBarsToRemove)
                    {
                        m_currentScheduleItem.TimeBars.Remove(tb);
                    }

                    // new time bars that we need to add
                    foreach (zalvevikTimeBarItem tb in timeBarsToAdd)
                    {
                        m_currentScheduleItem.TimeBars.Add(tb);
                    }

                    // Enable the OK and Apply buttons, when Rotation start date equal or before to Rotation end date.

                    if (Convert.ToDateTime(preferenceStartTime.Value).Date <=
                        Convert.ToDateTime(preferenceStopTime.Value).Date)
                    {
                        // Enable the OK and Apply buttons for a non-default preference, or when the rotation spans at least 7 days, and a name is given.
                        if (!ThisPreference.IsPreferenceDefault || Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                        {
                            // Buttons are only ever enabled here, never disabled. For example,
                            // with a default preference running from the 1st to the 7th, the stop
                            // date equals start plus six days, so the span passes; a stop date of
                            // the 6th would not.
                            if (this.preferenceName.Text != string.Empty)
                            {
                                this.btnOk.Enabled = true;
                                this.btnApply.Enabled = true;
                            }
                        }
                    }

                    // Update paints any pending invalid region immediately, and Invalidate queues
                    // a full repaint so the changed bars are drawn.
                    this.zalvevikSchedule1.Update();
                    this.zalvevikSchedule1.Invalidate();
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so a failed paste leaves the
                    // dialog open in whatever state it reached.
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.Paste_Click threw an exception");
                }
            }
        }

        /// <summary>
        /// Deletes the highlighted preference.
        /// </summary>
        /// <param name="o">Object</param>
        /// <param name="e">EventArgs</param>
        private void Delete_Click(object o, System.EventArgs e)
        {
            // Runs DeletePreferences inside a trace scope. DeletePreferences also catches its own
            // exceptions, so this handler's catch only covers failures outside that call.
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.Delete_Click"))
            {
                try
                {
                    // Removes every selected bar in every row, not only the bars on the current
                    // row.
                    DeletePreferences();
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex,
                        "AgentPreferences.Delete_Click threw an exception");
                }
            }
        }

        /// <summary>
        /// Deletes the selected preferences.
        /// </summary>
        private void DeletePreferences()
        {
            // The edit flag is set even when no bar is selected, so an empty delete still counts
            // as a change.
            try
            {
                // track the state that something has been edited.
                m_IsCurrentPreferenceChangedAtAll = true;

                // The selected bars are gathered per row and removed afterwards, because removing
                // them inside the foreach over TimeBars would change the collection being
                // enumerated.
                List<zalvevikTimeBarItem> oldTimeBars;
                // Rows themselves are never removed; only their selected bars are.
                foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                {
                    // A fresh list per row ensures that each removal targets only the row that
                    // owns the bar.
                    oldTimeBars = new List<zalvevikTimeBarItem>();

                    foreach (zalvevikTimeBarItem tb in item.TimeBars)
                    {
                        // Skip if timebar is not selected
                        if (!tb.IsSelected)
                        {
                            // Unselected bars stay in the row.
                            continue;
                        }

                        // Bars are only recorded during the scan; nothing is removed yet.
                        oldTimeBars.Add(tb);
                    }
                    // Removal happens after the scan of this row's TimeBars has finished.
                    foreach (zalvevikTimeBarItem tb in oldTimeBars)
                    {
                        item.TimeBars.Remove(tb);
                    }
                }

                // Enable the OK and Apply buttons, when Rotation start date equal or before to Rotation end date.

                if (Convert.ToDateTime(preferenceStartTime.Value).Date <=
                    Convert.ToDateTime(preferenceStopTime.Value).Date)
                {
                    // Enable the OK and Apply buttons for a non-default preference, or when the rotation spans at least 7 days, and a name is given.
                    if (!ThisPreference.IsPreferenceDefault || Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                    {
                        // The same enable rule as in paste: the start date must not be after the
                        // stop date, a default preference must span at least seven days, and the
                        // name must not be empty.
                        if (this.preferenceName.Text != string.Empty)
                        {
                            this.btnOk.Enabled = true;
                            this.btnApply.Enabled = true;
                        }
                    }
                }

                // Repaints the grid so the removed bars disappear.
                this.zalvevikSchedule1.Update();
                this.zalvevikSchedule1.Invalidate();
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the grid may keep part of a deletion.
                TraceTopics.InteractionOptimizer.exception(ex, "DeletePreferences threw an exception");
            }
        }

        /// <summary>
        /// Creates a popup menu showing daily and weekly constraints for the currently selected preference.
        /// under the "DetailedConstraints" link.
        /// </summary>
        /// <param name="o">Object</param>
        /// <param name="e">EventArgs</param>
        private void ShiftDetails_Click(object o, System.EventArgs e)
        {
            // The day whose constraints are shown comes from the first selected row's Cargo as a
            // date. If no row is selected, it falls back to the current date and time.
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("ShiftDetails_Click"))
            {
                try
                {
                    // Find out the selected day and use it to fetch daily constraints.
                    DateTime today = DateTime.Now;
                    foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                    {
                        if (item.Selected)
                        {
                            // Cargo must convert to a DateTime, or the exception is logged and no
                            // popup appears.
                            today = Convert.ToDateTime(item.Cargo);
                            break;
                        }
                    }

                    // Constraints for the chosen day are fetched first, ahead of the rotation and
                    // constraint checks and of CreateAgentDetailsString, which read static
                    // OptimizerPlugIn values.
                    OptimizerPlugIn.FetchShiftStartStopTimes(today, today.DayOfWeek.ToString());

                    // Show warning if agent is a rotation agent or there are no daily constraints present.
                    if (OptimizerPlugIn.IsRotationAgent() || !OptimizerPlugIn.IsConstraintsUsedAtAll)
                    {
                        // For a rotation agent, or when constraints are not used at all, a warning
                        // is shown instead of the details, titled with the form's saved caption.
                        LocalizedMessageBox.Show(
                            AgentPreferencesStrings.No_DailyShiftConstraints_RotationAgent,
                            _orginalPreferenceFormText,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }

                    // If formatting fails, CreateAgentDetailsString returns an empty string and
                    // the popup still opens with an empty body.
                    string strTitle = CreateAgentDetailsString();

                    ShiftDetails theDetails = new ShiftDetails(strTitle);
                    // The window title is extended with a separator and the localized name of the
                    // chosen weekday.
                    theDetails.Text = theDetails.Text + AgentPreferencesStrings.Day_Details_Separator +
                        OptimizerStrings.GetLocalizedDayOfWeekString(today.DayOfWeek);

                    // The popup's top-left corner is placed at the center of this form. Manual
                    // start position is needed for WinForms to use this Location rather than its
                    // default placement.
                    theDetails.Location = new Point(Location.X + Width / 2, Location.Y + Height / 2);
                    theDetails.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    // Shown modeless and owned by this form, so the preferences dialog stays
                    // usable while the popup is open.
                    theDetails.Show(this);
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, " ShiftDetails_Click threw an exception");
                }
            }
        }

        /// <summary>
        /// Builds the multi-line details text from static OptimizerPlugIn values, one localized
        /// format string per line. Minute values are shown as whole hours by integer division, for
        /// example 450 minutes becomes "7 Hours". Returns an empty string if anything throws.
        /// </summary>
        private string CreateAgentDetailsString()
        {
            try
            {
                StringBuilder strTitle = new StringBuilder();
                System.Globalization.DateTimeFormatInfo dateFormatInfo =
                    System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                String strMinutes = " " + OptimizerStrings.Minutes;
                // The day counts as required unless the agent's shift is marked not required, in
                // which case "No" plus the optional note is shown.
                string required = OptimizerStrings.Yes;

                if (!OptimizerPlugIn.IsCurrentAgentShiftRequired)
                {
                    required = OptimizerStrings.No + " " + OptimizerStrings.AgentConstraints_Optional;
                }

                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_DayRequired, required));
                strTitle.Append(Environment.NewLine);
                // Times are formatted with the current culture's short time pattern, so the
                // display follows the user's locale.
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_EarliestShiftStartTime,
                    OptimizerPlugIn.ShiftStartTime.ToString(dateFormatInfo.ShortTimePattern)));
                strTitle.Append(Environment.NewLine);
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_LatestShiftStartTime,
                    OptimizerPlugIn.CurrentAgentShiftLatestShiftStartTime.ToString(dateFormatInfo.ShortTimePattern)));
                strTitle.Append(Environment.NewLine);
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_LatestShiftEndTime,
                    OptimizerPlugIn.ShiftStopTime.ToString(dateFormatInfo.ShortTimePattern)));
                strTitle.Append(Environment.NewLine);
                // The start-time increment is shown in raw minutes with a minutes label, not
                // converted to hours.
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_ShiftStartTimeIncrement,
                    (OptimizerPlugIn.CurrentAgentShiftStartTimeIncrement.ToString() + strMinutes)));
                strTitle.Append(Environment.NewLine);
                // Integer division drops the remainder, so 90 minutes prints as 1 followed by the
                // label HourOrHours picks from the same minute value.
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_MinimumPaidTime,
                    ((OptimizerPlugIn.CurrentAgentShiftMinimumPaidTime / 60).ToString() +
                    HourOrHours(OptimizerPlugIn.CurrentAgentShiftMinimumPaidTime))));
                strTitle.Append(Environment.NewLine);
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_MaximumPaidTime,
                    ((OptimizerPlugIn.CurrentAgentShiftMaximumPaidTime / 60).ToString() +
                    HourOrHours(OptimizerPlugIn.CurrentAgentShiftMaximumPaidTime))));
                strTitle.Append(Environment.NewLine);
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_MinimumContiguousTime,
                    ((OptimizerPlugIn.CurrentAgentShiftMinimumContiguousTime / 60).ToString() +
                    HourOrHours(OptimizerPlugIn.CurrentAgentShiftMinimumContiguousTime))));
                strTitle.Append(Environment.NewLine);
                strTitle.Append(string.Format(OptimizerStrings.AgentConstraints_MaximumContiguousTime,
                    ((OptimizerPlugIn.CurrentAgentShiftMaximumContiguousTime / 60).ToString() +
                    HourOrHours(OptimizerPlugIn.CurrentAgentShiftMaximumContiguousTime))));

                // Add weekly constraints
                if (OptimizerPlugIn.CurrentNonRotationShiftConstraints != null)
                {
                    strTitle.Append(Environment.NewLine);
                    strTitle.Append(Environment.NewLine);
                    strTitle.Append(string.Format(OptimizerStrings.WeeklyConstraints,
                        OptimizerPlugIn.CurrentNonRotationShiftConstraints.strShiftDefinitionName));
                    strTitle.Append(Environment.NewLine);
                    // Each weekly line is added only when its flag is set, so a flag that is not
                    // set leaves no line at all rather than a zero value.
                    if (OptimizerPlugIn.CurrentNonRotationShiftConstraints.bUseMinimumPaidTime)
                    {
                        strTitle.Append(string.Format(OptimizerStrings.WeeklyConstraints_MinimumPaidTime,
                            ((OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMinimumPaidTime / 60).ToString() +
                            HourOrHours((int)OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMinimumPaidTime))));
                        strTitle.Append(Environment.NewLine);
                    }
                    if (OptimizerPlugIn.CurrentNonRotationShiftConstraints.bUseDesiredMaximumPaidTime)
                    {
                        strTitle.Append(string.Format(OptimizerStrings.WeeklyConstraints_Desired_MaximumPaidTime,
                            ((OptimizerPlugIn.CurrentNonRotationShiftConstraints.nDesiredMaximumPaidTime / 60).ToString() +
                            HourOrHours((int)OptimizerPlugIn.CurrentNonRotationShiftConstraints.nDesiredMaximumPaidTime))));
                        strTitle.Append(Environment.NewLine);
                    }
                    if (OptimizerPlugIn.CurrentNonRotationShiftConstraints.bUseMaximumPaidTime)
                    {
                        strTitle.Append(string.Format(OptimizerStrings.WeeklyConstraints_Absolute_MaximumPaidTime,
                            ((OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMaximumPaidTime / 60).ToString() +
                            HourOrHours((int)OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMaximumPaidTime))));
                        strTitle.Append(Environment.NewLine);
                    }
                    if (OptimizerPlugIn.CurrentNonRotationShiftConstraints.bUseMinimumInterShiftTime)
                    {
                        strTitle.Append(string.Format(OptimizerStrings.WeeklyConstraints_MinimumTime_BetweenShifts,
                            ((OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMinimumInterShiftTime / 60).ToString() +
                            HourOrHours((int)OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMinimumInterShiftTime))));
                        strTitle.Append(Environment.NewLine);
                    }
                    if (OptimizerPlugIn.CurrentNonRotationShiftConstraints.bUseMaximumDays)
                    {
                        // The maximum day count is shown as a plain number, with no hour
                        // conversion.
                        strTitle.Append(string.Format(OptimizerStrings.WeeklyConstraints_MaximumDays_PerWeek,
                            OptimizerPlugIn.CurrentNonRotationShiftConstraints.nMaximumDays));
                        strTitle.Append(Environment.NewLine);
                    }
                }

                return strTitle.ToString();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, " CreateAgentDetailsString threw an exception");
            }
            // Reached only after an exception has been logged.
            return String.Empty;
        }

        /// <summary>
        /// Chooses the hour label for a value given in minutes. The singular is used only when
        /// integer division by 60 gives exactly 1, that is 60 to 119 minutes: 90 gives " Hour",
        /// while 30 (0) and 120 (2) give " Hours".
        /// </summary>
        public string HourOrHours(int val)
        {
            String strHour = " " + OptimizerStrings.Hours;
            String strHourLabel = " " + OptimizerStrings.Hour;
            // Both labels start with a space so they can be appended directly after the number.
            string res = strHour;
            if ((val / 60) == 1)
            {
                res = strHourLabel;
            }
            else
            {
                res = strHour;
            }
            return res;
        }

        /// <summary>
        /// Swaps two rotations turns on the same day of the week
        /// </summary>
        /// <param name="o">Object</param>
        /// <param name="e">EventArgs</param>
        private void Swap_Click(object o, System.EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.Swap_Click"))
            {
                try
                {
                    // track edits
                    m_IsCurrentPreferenceChangedAtAll = true;

                    zalvevikScheduleItem item1 = null;
                    zalvevikScheduleItem item2 = null;

                    // The first two selected rows, in Items order, are swapped. With fewer than
                    // two selected, no bars move, but the edit flag and the button rule below
                    // still run.
                    int swapCount = 0;
                    foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                    {
                        if (item.Selected)
                        {
                            if (swapCount == 0)
                            {
                                item1 = item;
                                swapCount++;
                            }
                            else
                            {
                                item2 = item;
                                // Selected rows after the second one are ignored.
                                break;
                            }
                        }
                    }

                    if (item1 != null && item2 != null)
                    {
                        // The new bars keep the same Start, End, task and Cargo id, and take the
                        // other row's day-of-week name as their location. Their times are not
                        // shifted to the other row's date.
                        var o1 = new List<zalvevikTimeBarItem>();
                        foreach (zalvevikTimeBarItem tb in item1.TimeBars)
                        {
                            // Copy the TimeBar's data members into the new TimeBar object.
                            o1.Add(CreateTimeBar(tb.Start, tb.End,
                                Convert.ToDateTime(item2.Cargo).DayOfWeek.ToString(), tb.TaskID, tb.Cargo));

                            // change color to edit if it is selected saved
                            if (m_InitialSavedPreferenceDataIDList.Contains(tb.Cargo))
                            {
                                // Marks the bar being replaced if its Cargo id is among the
                                // initially saved preference ids.
                                tb.LocationID = "edit";
                            }
                        }

                        var o2 = new List<zalvevikTimeBarItem>();
                        foreach (zalvevikTimeBarItem tb in item2.TimeBars)
                        {
                            // Copy the TimeBar's data members into the new TimeBar object.
                            o2.Add(CreateTimeBar(tb.Start, tb.End,
                                Convert.ToDateTime(item1.Cargo).DayOfWeek.ToString(), tb.TaskID, tb.Cargo));

                            // change color to edit if it is selected saved
                            if (m_InitialSavedPreferenceDataIDList.Contains(tb.Cargo))
                            {
                                tb.LocationID = "edit";
                            }
                        }

                        // Both copy lists were built before either row is cleared, so neither
                        // row's bars are lost when its contents are replaced.
                        item1.TimeBars.Clear();
                        foreach (zalvevikTimeBarItem tb in o2)
                        {
                            // Before swap we wanted to changes to edit if it is selected
                            if (m_InitialSavedPreferenceDataIDList.Contains(tb.Cargo))
                            {
                                // Copies that keep a saved Cargo id are marked "edit" so they
                                // display as changed after the swap.
                                tb.LocationID = "edit";
                            }
                            item1.TimeBars.Add(tb);
                        }

                        // Row two receives row one's copies the same way.
                        item2.TimeBars.Clear();
                        foreach (zalvevikTimeBarItem tb in o1)
                        {
                            // Before swap, we wanted to changes to edit if it is selected
                            if (m_InitialSavedPreferenceDataIDList.Contains(tb.Cargo))
                            {
                                tb.LocationID = "edit";
                            }
                            item2.TimeBars.Add(tb);
                        }
                    }

                    // Enable the OK and Apply buttons, when Rotation start date equal or before to Rotation end date.

                    if (Convert.ToDateTime(preferenceStartTime.Value).Date <=
                        Convert.ToDateTime(preferenceStopTime.Value).Date)
                    {
                        // Enable the OK and Apply buttons for a non-default preference, or when the rotation spans at least 7 days, and a name is given.
                        if (!ThisPreference.IsPreferenceDefault || Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                        {
                            if (this.preferenceName.Text != string.Empty)
                            {
                                this.btnOk.Enabled = true;
                                this.btnApply.Enabled = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so a failure after item1 was cleared
                    // can leave it holding only part of the swapped bars.
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.Swap_Click threw an exception");
                }
            }
        }

        /// <summary>
        /// Changes the selected preference to the default hatch style.
        /// </summary>
        private void ChangeTimeBarHatchStyleToDefault()
        {
            // Setting BackColorTo equal to BackColor in every row makes both colors of each bar
            // the same, so it no longer shows the hatch marking added by paste.
            try
            {
                foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                {
                    foreach (zalvevikTimeBarItem tb in item.TimeBars)
                    {
                        // use the regular colors for the timeblock.
                        tb.BackColorTo = tb.BackColor;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex,
                    "AgentPreferences.ChangeTimeBarHatchStyleToDefault threw an exception");
            }
        }

        /// <summary>
        /// Unselects all timebars, which is used when cancel is hit.
        /// </summary>
        private void UnselectAllTimeBars()
        {
            try
            {
                // Clears both the row selection used by swap and details and the bar selection
                // used by delete.
                foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                {
                    item.Selected = false;
                    foreach (zalvevikTimeBarItem tb in item.TimeBars)
                    {
                        tb.IsSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex,
                    "AgentPreferences.UnselectAllTimeBars threw an exception");
            }
        }
        #endregion
    }
}
