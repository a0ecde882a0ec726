/*
 * Handles the schedule-control events of the agent preference form, covering inserting, moving,
 * dropping and pasting preference time bars, and builds the hover tooltip text. Insert and drop
 * share one overlap rule: existing bars in the target row are removed, split or trimmed so the new
 * bar never overlaps them. Mouse state links the handlers. MouseDown sets m_MouseDownFired and
 * m_MouseDownDate, the tooltip reads both, and move, insert, drop and MouseUp clear the flag.
 * Likewise, ListClick sets m_isListClicked, which MouseUp consumes. Every edit marks the
 * preference as changed and may enable OK and Apply under the same date and name checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zalvevik.PIM;
using Zalvevik.WinControl;
using Zalvevik.WinControl.Schedule;
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class AgentPreferences : Form
    {
        /// <summary>
        /// Runs after a bar has been moved to its new position. It restyles the moved bar and any
        /// bars it now conflicts with as edited, and records the move in four parallel lists. It
        /// also starts resizedTimer once the expected number of move events has arrived.
        /// </summary>
        private void zalvevikSchedule1_AfterTimeBarMoved(object sender, AfterTimeBarMovedEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.AfterTimeBarMoved"))
            {
                try
                {
                    // Counts move events since the counter was last set. It is compared with
                    // m_waitUntilEventCount below, so the timer starts only on the event where the
                    // two are equal.
                    m_checkForWaitUntilEventCount++;
                    // Indexes Schedules[0] directly, so an empty schedule collection throws here
                    // and the catch below logs it.
                    zalvevikSchedule1.Schedules[0].DisplayOverlap = false;
                    // Ends the mouse-down state so the tooltip stops showing the cursor-tracking
                    // end time.
                    m_MouseDownFired = false;
                    m_IsCurrentPreferenceChangedAtAll = true;
                    ((zalvevikAppointmentItem)e.TimeBarItem).HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;

                    // ComputeHatchColor stores its result in m_HatchtAlternativeHatchColor, which
                    // is read on the next line. The call must therefore come before that
                    // assignment.
                    this.ComputeHatchColor(((zalvevikAppointmentItem)e.TimeBarItem).BackColor);
                    ((zalvevikAppointmentItem)e.TimeBarItem).BackColorTo = m_HatchtAlternativeHatchColor;

                    // A move within the same row leaves ScheduleItemTo null, so the source row
                    // stands in as the target.
                    zalvevikScheduleItem scheduleItemTo = (zalvevikScheduleItem)e.ScheduleItemFrom;
                    if (e.ScheduleItemTo != null)
                        scheduleItemTo = (zalvevikScheduleItem)e.ScheduleItemTo;

                    // Bars in the target row that overlap the moved bar are not removed. They only
                    // get the edited hatch pattern and the alternative color.
                    TimeBarItemCollection conflictTimeBars = zalvevikSchedule1.TimeBarConflicts(e.TimeBarItem, scheduleItemTo);
                    foreach (zalvevikTimeBarItem oConflict in conflictTimeBars)
                    {
                        this.ComputeHatchColor(((zalvevikAppointmentItem)e.TimeBarItem).BackColor);
                        ((zalvevikAppointmentItem)oConflict).BackColorTo = m_HatchtAlternativeHatchColor;
                        ((zalvevikAppointmentItem)oConflict).HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                    }

                    // OK and Apply are only ever enabled here, never disabled, and only when all
                    // three checks pass: start date not after stop date, a default preference
                    // spanning at least six days, and a non-empty name. Example: a default
                    // preference from Monday to Friday fails, because Friday is before Monday plus
                    // six days (Sunday).
                    if (Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date)
                    {
                        if (!(ThisPreference.IsPreferenceDefault == true && Convert.ToDateTime(preferenceStopTime.Value).Date < Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date))
                        {
                            if (preferenceName.Text != string.Empty)
                            {
                                btnOk.Enabled = true;
                                btnApply.Enabled = true;
                            }
                        }
                    }

                    // These four lists grow together, so index i in each list describes the same
                    // move. Any code that adds to or removes from one of them must keep the other
                    // three in step.
                    m_adjustedTimeBars.Add(e.TimeBarItem);
                    m_startPastePositions.Add(((zalvevikAppointmentItem)e.TimeBarItem).Start);
                    m_stopPastePositions.Add(((zalvevikAppointmentItem)e.TimeBarItem).End);
                    m_scheduleItems.Add(scheduleItemTo);

                    // Bars whose Cargo id was among the initially saved ids are flagged "edit".
                    // Bars created in this session keep the "add" flag set at insert time.
                    if (m_InitialSavedPreferenceDataIDList.Contains(((zalvevikAppointmentItem)e.TimeBarItem).Cargo) == true)
                        ((zalvevikAppointmentItem)e.TimeBarItem).LocationID = "edit";

                    m_totalEventsExpected++;

                    // Uses an equality test, so events counted past m_waitUntilEventCount do not
                    // start the timer again from here.
                    if (m_checkForWaitUntilEventCount == m_waitUntilEventCount)
                    {
                        resizedTimer.Start();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_AfterTimeBarMoved unexpected failure");
                }
            }
        }

        /// <summary>
        /// Maps the granularity combo index to a pixel spacing. Index 0 gives factor 1 and 300;
        /// index 1 gives factor 2 and 150; any index of 2 or more gives factor 4 and 75. With no
        /// selection (index -1) the factor is 0 and the division throws, which the catch logs.
        /// </summary>
        private void SetZoomLevelView()
        {
            try
            {
                int iTimeDistanceFctor = comboBoxTimeGranularity.SelectedIndex + 1;
                if (iTimeDistanceFctor > 2)
                    iTimeDistanceFctor = 4;

                zalvevikSchedule1.TimeDistance = 300 / iTimeDistanceFctor;
                // Splits the time spacing into m_zoomFrequencyFctor grid steps. For example, index
                // 1 with a factor of 3 gives 150 / 3 = 50.
                zalvevikSchedule1.GridFrequency = zalvevikSchedule1.TimeDistance / m_zoomFrequencyFctor;
                zalvevikSchedule1.Schedules[0].RulerDivisions = m_zoomFrequencyFctor;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.SetZoomLevelView unexpected failure");
            }
        }

        /// <summary>
        /// Runs once the control has added the bar that BeforeTimeBarInsert prepared. It marks the
        /// preference as changed, refreshes the row for its weekday in the day map, applies the
        /// edited style and re-checks whether OK and Apply can be enabled.
        /// </summary>
        private void zalvevikSchedule1_AfterTimeBarInserted(object sender, AfterTimeBarInsertedEventArgs e)
        {
            try
            {
                using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.zalvevikSchedule1_BeforeTimeBarInsert"))
                {
                    m_IsCurrentPreferenceChangedAtAll = true;
                    // The row Cargo is read as a date, and only its weekday is used. Only weekdays
                    // already present in the map are updated; a weekday that is not there is never
                    // added. A Cargo that is not a date throws and is logged.
                    if (m_Day2PreferenceScheduleItem.ContainsKey(Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek))
                        m_Day2PreferenceScheduleItem[Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek] = e.ScheduleItem;

                    this.ComputeHatchColor(((zalvevikAppointmentItem)e.TimeBarItem).BackColor);
                    ((zalvevikAppointmentItem)e.TimeBarItem).BackColorTo = m_HatchtAlternativeHatchColor;
                    ((zalvevikAppointmentItem)e.TimeBarItem).HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;

                    UnselectAllTimeBars();

                    if (Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date)
                    {
                        if (!(ThisPreference.IsPreferenceDefault == true && Convert.ToDateTime(preferenceStopTime.Value).Date < Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date))
                        {
                            if (preferenceName.Text != string.Empty)
                            {
                                btnOk.Enabled = true;
                                btnApply.Enabled = true;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_AfterTimeBarInserted unexpected failure");
            }
        }

        /// <summary>
        /// Runs before the control inserts a bar the user drew. It cancels the insert while the
        /// dropdown still shows the SetPreference text. Otherwise it clears room in the row and
        /// stamps the new bar with the chosen preference, a fresh id and the "add" flag.
        /// </summary>
        private void zalvevikSchedule1_BeforeTimeBarInsert(object sender, BeforeTimeBarInsertEventArgs e)
        {
            try
            {
                using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.zalvevikSchedule1_BeforeTimeBarInsert"))
                {
                    if (toolStripDropDownButton1.Text == AgentPreferencesStrings.SetPreference)
                    {
                        e.AllowInsert = false;
                        return;
                    }

                    // Removals and additions are collected first and applied after the loop, so
                    // the TimeBars collection being enumerated is not changed during the loop.
                    List<zalvevikTimeBarItem> timeBarItemsToRemove = new List<zalvevikTimeBarItem>();
                    List<zalvevikTimeBarItem> timeBarItemsToAdd = new List<zalvevikTimeBarItem>();
                    DateTime newItemStartTime = e.TimeBarItem.Start;
                    DateTime newItemEndTime = e.TimeBarItem.End;
                    foreach (zalvevikTimeBarItem oTimeBarItem in e.ScheduleItem.TimeBars)
                    {
                        // Cases for a new bar from 10:00 to 11:00. An existing bar from 10:00 to
                        // 11:00 lies inside it and is removed. One from 09:00 to 12:00 encloses it
                        // and is split into 09:00–10:00 and 11:00–12:00. One from 09:00 to 10:30
                        // is trimmed to end at 10:00. One from 10:30 to 12:00 is moved to start at
                        // 11:00. A bar that only touches an edge, such as 09:00 to 10:00, matches
                        // no case and stays as it is.
                        if (oTimeBarItem.Start >= newItemStartTime && oTimeBarItem.End <= newItemEndTime)
                        {
                            timeBarItemsToRemove.Add(oTimeBarItem);
                        }
                        else if (oTimeBarItem.Start < newItemStartTime && oTimeBarItem.End > newItemEndTime)
                        {
                            timeBarItemsToRemove.Add(oTimeBarItem);

                            // Both split pieces keep the enclosing bar's Location and TaskID but
                            // get new ids. Those new ids no longer match any entry in
                            // m_InitialSavedPreferenceDataIDList.
                            timeBarItemsToAdd.Add(this.CreateTimeBar(oTimeBarItem.Start, newItemStartTime, oTimeBarItem.Location, oTimeBarItem.TaskID, OptimizerPlugIn.CreateId()));
                            timeBarItemsToAdd.Add(this.CreateTimeBar(newItemEndTime, oTimeBarItem.End, oTimeBarItem.Location, oTimeBarItem.TaskID, OptimizerPlugIn.CreateId()));
                        }
                        else if (oTimeBarItem.Start < newItemStartTime && oTimeBarItem.End > newItemStartTime && oTimeBarItem.End <= newItemEndTime)
                        {
                            oTimeBarItem.End = newItemStartTime;
                            if (m_InitialSavedPreferenceDataIDList.Contains(oTimeBarItem.Cargo) == true)
                                oTimeBarItem.LocationID = "edit";
                        }
                        else if (oTimeBarItem.Start >= newItemStartTime && oTimeBarItem.End > newItemEndTime && oTimeBarItem.Start < newItemEndTime)
                        {
                            oTimeBarItem.Start = newItemEndTime;
                            if (m_InitialSavedPreferenceDataIDList.Contains(oTimeBarItem.Cargo) == true)
                                oTimeBarItem.LocationID = "edit";
                        }
                    }

                    // Removal runs before addition, so the enclosing bar is gone before its two
                    // pieces are added.
                    foreach (zalvevikTimeBarItem oTimeBarItem in timeBarItemsToRemove)
                    {
                        e.ScheduleItem.TimeBars.Remove(oTimeBarItem);
                    }

                    foreach (zalvevikTimeBarItem oTimeBarItem in timeBarItemsToAdd)
                    {
                        e.ScheduleItem.TimeBars.Add(oTimeBarItem);
                    }

                    m_MouseDownFired = false;
                    zalvevikTimeBarItem oZalvevikBar = new zalvevikTimeBarItem();
                    e.TimeBarItem.Style = zalvevikTimeBarItem.TimeBarStyle.None;
                    // Subscribes tbItem_BarPropertyChanged so that later property changes on this
                    // bar reach the form.
                    e.TimeBarItem.BarPropertyChanged += new zalvevikTimeBarItem.BarPropChangeHandler(this.tbItem_BarPropertyChanged);
                    // TaskID is the preference name currently shown on the dropdown button, with
                    // surrounding whitespace trimmed.
                    e.TimeBarItem.TaskID = toolStripDropDownButton1.Text.Trim();
                    e.TimeBarItem.BackColor = this.m_PreferenceColor;
                    ((zalvevikAppointmentItem)e.TimeBarItem).ForeColor = Color.Black;
                    e.TimeBarItem.Cargo = OptimizerPlugIn.CreateId();
                    // Location holds the weekday enum name of the bar's start, for example
                    // "Monday".
                    e.TimeBarItem.Location = e.TimeBarItem.Start.DayOfWeek.ToString();
                    e.TimeBarItem.LocationID = "add";

                    this.ComputeHatchColor(((zalvevikAppointmentItem)e.TimeBarItem).BackColor);
                    ((zalvevikAppointmentItem)e.TimeBarItem).BackColorTo = m_HatchtAlternativeHatchColor;
                    ((zalvevikAppointmentItem)e.TimeBarItem).HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_BeforeTimeBarInsert unexpected failure");
            }
        }

        /// <summary>
        /// Accepts every drag effect on entry, so any dragged data reaches BeforeTimeBarDrop, where
        /// it is validated.
        /// </summary>
        private void zalvevikSchedule1_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                e.Effect = DragDropEffects.All;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_DragEnter failed");
            }
        }

        /// <summary>
        /// Validates a drop by its text payload and rejects empty text or the SetPreference
        /// placeholder. The control's own drop is cancelled in every case. A valid drop only sets
        /// _timeBarDropOccured, leaving the bar to be created by later processing.
        /// </summary>
        private void zalvevikSchedule1_BeforeTimeBarDrop(object sender, BeforeTimeBarDropEventArgs e)
        {
            try {
                var text = Convert.ToString(e.drgevent.Data.GetData(DataFormats.Text));
                if (string.IsNullOrEmpty(text) || (text == AgentPreferencesStrings.SetPreference)) {
                    TraceTopics.InteractionOptimizer.warning(@"AgentPreferences.BeforeTimeBarDrop: tried to drop an invalid object");
                    e.AllowDrop = false;
                    return;
                }
                TraceTopics.InteractionOptimizer.verbose(@"AgentPreferences.BeforeTimeBarDrop: TimeBar drop occured and will be processed in the item mouse over event");
                this._timeBarDropOccured = true;
                e.AllowDrop = false;
            }            
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_BeforeTimeBarDrop failed");
            }
        }

        /// <summary>
        /// Creates a fixed 30-minute preference bar at startPastePosition in schItem. It applies
        /// the same remove, split and trim rule as BeforeTimeBarInsert and then marks the
        /// preference as changed.
        /// </summary>
        private void ExecutePreferenceDrop(DateTime startPastePosition, zalvevikScheduleItem schItem)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.ExecutePreferenceDrop"))
            {
                try
                {
                    List<zalvevikTimeBarItem> timeBarItemsToRemove = new List<zalvevikTimeBarItem>();
                    List<zalvevikTimeBarItem> timeBarItemsToAdd = new List<zalvevikTimeBarItem>();
                    DateTime newItemStartTime = startPastePosition;
                    DateTime newItemEndTime = newItemStartTime.AddMinutes(30);

                    DateTime boundrySchedule1_EndTime = zalvevikSchedule1.Schedules[0].End;
                    // Rounds the schedule end up to the next whole hour. For example, an end of
                    // 17:45 becomes 18:00. A drop at 17:30 then ends at 18:00 and is allowed,
                    // while a drop at 17:45 ends at 18:15 and is rejected.
                    if (boundrySchedule1_EndTime.Minute != 0)
                    {
                        boundrySchedule1_EndTime = boundrySchedule1_EndTime.AddMinutes(-boundrySchedule1_EndTime.Minute).AddHours(1);
                    }

                    if (newItemEndTime > boundrySchedule1_EndTime)
                    {
                        TraceTopics.InteractionOptimizer.warning(@"Timebar cannot be dropped because the end time '{}' is greater than schedule boundary '{}'", newItemEndTime, boundrySchedule1_EndTime);
                        m_MouseDownFired = false;
                        return;
                    }

                    // A null row only logs a warning. Unlike the boundary case above, this path
                    // leaves m_MouseDownFired unchanged.
                    if (schItem != null)
                    {
                        foreach (zalvevikTimeBarItem oTimeBarItem in schItem.TimeBars)
                        {
                            // Same four cases as the insert handler, but with a 30-minute window.
                            // Example: dropping at 09:30 onto a bar from 09:00 to 11:00 leaves
                            // 09:00–09:30 and 10:00–11:00, with the new bar from 09:30 to 10:00.
                            if (oTimeBarItem.Start >= newItemStartTime && oTimeBarItem.End <= newItemEndTime)
                            {
                                timeBarItemsToRemove.Add(oTimeBarItem);
                            }
                            else if (oTimeBarItem.Start < newItemStartTime && oTimeBarItem.End > newItemEndTime)
                            {
                                timeBarItemsToRemove.Add(oTimeBarItem);
                                timeBarItemsToAdd.Add(this.CreateTimeBar(oTimeBarItem.Start, newItemStartTime, oTimeBarItem.Location, oTimeBarItem.TaskID, OptimizerPlugIn.CreateId()));
                                timeBarItemsToAdd.Add(this.CreateTimeBar(newItemEndTime, oTimeBarItem.End, oTimeBarItem.Location, oTimeBarItem.TaskID, OptimizerPlugIn.CreateId()));
                            }
                            else if (oTimeBarItem.Start < newItemStartTime && oTimeBarItem.End > newItemStartTime && oTimeBarItem.End <= newItemEndTime)
                            {
                                oTimeBarItem.End = newItemStartTime;
                                if (m_InitialSavedPreferenceDataIDList.Contains(oTimeBarItem.Cargo) == true)
                                    oTimeBarItem.LocationID = "edit";
                            }
                            else if (oTimeBarItem.Start >= newItemStartTime && oTimeBarItem.End > newItemEndTime && oTimeBarItem.Start < newItemEndTime)
                            {
                                oTimeBarItem.Start = newItemEndTime;
                                if (m_InitialSavedPreferenceDataIDList.Contains(oTimeBarItem.Cargo) == true)
                                    oTimeBarItem.LocationID = "edit";
                            }
                        }

                        foreach (zalvevikTimeBarItem oTimeBarItem in timeBarItemsToRemove)
                        {
                            schItem.TimeBars.Remove(oTimeBarItem);
                        }

                        foreach (zalvevikTimeBarItem oTimeBarItem in timeBarItemsToAdd)
                        {
                            schItem.TimeBars.Add(oTimeBarItem);
                        }
                        m_MouseDownFired = false;
                        // Unlike insertion, where the control supplies the bar, the drop builds
                        // its own bar. It gets the same styling, ids and "add" flag and is added
                        // only after the overlapping bars have been cleared.
                        zalvevikTimeBarItem oZalvevikBar = new zalvevikTimeBarItem();
                        oZalvevikBar.Style = zalvevikTimeBarItem.TimeBarStyle.None;
                        oZalvevikBar.Start = startPastePosition;
                        oZalvevikBar.End = newItemEndTime;
                        oZalvevikBar.BarPropertyChanged += new zalvevikTimeBarItem.BarPropChangeHandler(this.tbItem_BarPropertyChanged);
                        oZalvevikBar.TaskID = toolStripDropDownButton1.Text.Trim();
                        oZalvevikBar.BackColor = this.m_PreferenceColor;
                        oZalvevikBar.ForeColor = Color.Black;
                        oZalvevikBar.Cargo = OptimizerPlugIn.CreateId();
                        oZalvevikBar.Location = oZalvevikBar.Start.DayOfWeek.ToString();
                        oZalvevikBar.LocationID = "add";

                        this.ComputeHatchColor(oZalvevikBar.BackColor);
                        oZalvevikBar.BackColorTo = m_HatchtAlternativeHatchColor;
                        oZalvevikBar.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                        schItem.TimeBars.Add(oZalvevikBar);

                        m_IsCurrentPreferenceChangedAtAll = true;
                        // Refreshes the day map entry for this row's weekday, under the same
                        // existing-key rule as the insert handler.
                        if (m_Day2PreferenceScheduleItem.ContainsKey(Convert.ToDateTime(schItem.Cargo).DayOfWeek))
                            m_Day2PreferenceScheduleItem[Convert.ToDateTime(schItem.Cargo).DayOfWeek] = schItem;

                        UnselectAllTimeBars();
                        if (Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date)
                        {
                            if (!(ThisPreference.IsPreferenceDefault == true && Convert.ToDateTime(preferenceStopTime.Value).Date < Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date))
                            {
                                if (preferenceName.Text != string.Empty)
                                {
                                    btnOk.Enabled = true;
                                    btnApply.Enabled = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.warning("Could not resolve the drag drop schedule item. Hence cancelling the drag action");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.ExecutePreferenceDrop failed");
                }
            }
        }

        /// <summary>
        /// Converts the current screen cursor position into control coordinates and then into a
        /// time. That time is rounded to 15, 30 or 60 minutes for combo index 1 and 2 respectively,
        /// and to 15 minutes for any other index.
        /// </summary>
        private DateTime GetRoundedCurrentCursorDateTime()
        {
            try
            {
                int iTimeRestriction = 15;
                if (comboBoxTimeGranularity.SelectedIndex == 1)
                    iTimeRestriction = 30;
                if (comboBoxTimeGranularity.SelectedIndex == 2)
                    iTimeRestriction = 60;

                DateTime cursorTime = zalvevikSchedule1.DateTimeAt(zalvevikSchedule1.PointToClient(Cursor.Position));
                return OptimizerPlugIn.Convert2RoundedTime(cursorTime, iTimeRestriction);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.GetRoundedCurrentCursorDateTime failed");
                // On failure it returns midnight of today, so a caller such as the tooltip then
                // shows 00:00 rather than failing.
                return DateTime.Now.Date;
            }
        }

        /// <summary>
        /// Builds the tooltip text. There are three cases. Over a bar, it shows the bar's times
        /// plus a shift warning when one applies. With no bar under the pointer while the mouse is
        /// down, it shows the bar being drawn. Otherwise it hides the tooltip. The first case does
        /// not set e.Display.
        /// </summary>
        private void zalvevikSchedule1_BeforeToolTips(object sender, BeforeToolTipsEventArgs e)
        {
            try
            {
                DateTimeFormatInfo dfi = CultureInfo.CurrentCulture.DateTimeFormat;
                m_dbischeduleToolTip.Hide();

                if (e.BarIndex > -1 && e.ScheduleItem.TimeBars.Count > 0)
                {
                    zalvevikTimeBarItem timebarItem = e.ScheduleItem.TimeBars[e.BarIndex];

                    if (timebarItem != null)
                    {
                        // The weekday's shift start and end are moved onto the preference start
                        // date, so that only their time of day is carried over before comparing
                        // them with the bar.
                        DateTime selectedDate = this.ThisPreference.PreferenceStartTime.Date;
                        List<DateTime> dateTimeList = new List<DateTime>();
                        string valid_StartTimeFormat = string.Empty;
                        string valid_StartTime = string.Empty;
                        string valid_EndTime = string.Empty;
                        if (OptimizerPlugIn.PreferenceShiftStartStopTimes.ContainsKey(Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek))
                        {
                            dateTimeList = OptimizerPlugIn.PreferenceShiftStartStopTimes[Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek];
                            dateTimeList[0] = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, dateTimeList[0].Hour, dateTimeList[0].Minute, dateTimeList[0].Second);
                            dateTimeList[1] = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, dateTimeList[1].Hour, dateTimeList[1].Minute, dateTimeList[1].Second);

                            bool isTimeBarStartTimeIsConstrained = false;
                            bool isTimeBarStartTimeIsStartBeforeShift = false;
                            bool isTimeBarStartTimeIsEndAfterShift = false;
                            // A start later than the end means an overnight shift, for example
                            // 22:00 to 06:00. A bar flags when its start or end falls within
                            // 06:00–22:00, so a bar from 08:00 to 09:00 flags.
                            if (dateTimeList[0] > dateTimeList[1])
                            {
                                if (timebarItem.Start >= dateTimeList[1] && timebarItem.Start <= dateTimeList[0])
                                    isTimeBarStartTimeIsConstrained = true;
                                if (timebarItem.End >= dateTimeList[1] && timebarItem.End <= dateTimeList[0])
                                    isTimeBarStartTimeIsConstrained = true;
                            }
                            else
                            {
                                // For a day shift such as 08:00 to 17:00, a bar flags if it starts
                                // before 08:00 or ends after 17:00.
                                isTimeBarStartTimeIsStartBeforeShift = timebarItem.Start < dateTimeList[0];
                                isTimeBarStartTimeIsEndAfterShift = timebarItem.End > dateTimeList[1];
                            }
                            if (isTimeBarStartTimeIsConstrained || isTimeBarStartTimeIsStartBeforeShift || isTimeBarStartTimeIsEndAfterShift)
                            {
                                // The warning is filled in only when the row has custom areas.
                                // Otherwise the format stays empty and the tooltip's last line is
                                // blank.
                                if (e.ScheduleItem.CustomAreas.Count > 0)
                                {
                                    valid_StartTimeFormat = AgentPreferencesStrings.Preference_Outside_Shift_StartTime_StopTime_Constraints;
                                    valid_StartTime = (dateTimeList[0]).ToString(dfi.ShortTimePattern);
                                    valid_EndTime = (dateTimeList[1]).ToString(dfi.ShortTimePattern);
                                }
                            }
                        }

                        string endTime = timebarItem.End.ToString(dfi.ShortTimePattern);
                        // While the mouse is held down, the end shown follows the rounded cursor
                        // time instead of the bar's stored end.
                        if (m_MouseDownFired)
                        {
                            DateTime currentRoundedDateTime1 = this.GetRoundedCurrentCursorDateTime();
                            endTime = currentRoundedDateTime1.ToString(dfi.ShortTimePattern);
                        }

                        string lableYesNo = OptimizerStrings.Yes;
                        if (ThisPreference.IsPreferenceDefault == false)
                            lableYesNo = OptimizerStrings.No;

                        e.Text = timebarItem.TaskID + Environment.NewLine +
                                string.Format(AgentPreferencesStrings.Preference_StartTime, timebarItem.Start.ToString(dfi.ShortTimePattern)) + Environment.NewLine +
                                string.Format(AgentPreferencesStrings.Preference_EndTime, endTime) + Environment.NewLine +
                                string.Format(AgentPreferencesStrings.Is_Preference_Default, lableYesNo) + Environment.NewLine +
                                string.Format(valid_StartTimeFormat, valid_StartTime, valid_EndTime);
                    }
                }
                else if (m_MouseDownFired)
                {
                    string lableYesNo = OptimizerStrings.Yes;
                    if (ThisPreference.IsPreferenceDefault == false)
                        lableYesNo = OptimizerStrings.No;

                    DateTime currentRoundedDateTime = this.GetRoundedCurrentCursorDateTime();
                    e.Text = toolStripDropDownButton1.Text + Environment.NewLine +
                    string.Format(AgentPreferencesStrings.Preference_StartTime, m_MouseDownDate.ToString(dfi.ShortTimePattern)) + Environment.NewLine +
                    string.Format(AgentPreferencesStrings.Preference_EndTime, currentRoundedDateTime.ToString(dfi.ShortTimePattern)) + Environment.NewLine +
                    string.Format(AgentPreferencesStrings.Is_Preference_Default, lableYesNo);

                    e.Display = true;
                }
                else
                {
                    e.Display = false;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.BeforeToolTips failed");
            }
        }

        /// <summary>
        /// A left click on a row's list entry sets m_isListClicked. When the row's weekday is in
        /// the day map, it also selects every bar in that row. MouseUp later finishes the
        /// selection.
        /// </summary>
        private void zalvevikSchedule1_ListClick(object sender, ListClickEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.m_isListClicked = true;
                    if (e.ScheduleItem != null)
                    {
                        if (m_Day2PreferenceScheduleItem.ContainsKey(Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek))
                        {
                            foreach (zalvevikTimeBarItem oTimeBar in e.ScheduleItem.TimeBars)
                            {
                                oTimeBar.IsSelected = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.ListClick failed");
            }
        }

        private void zalvevikSchedule1_MouseEnter(object sender, EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.zalvevikSchedule1_MouseEnter"))
            {
                try
                {
                    // Gives the schedule control input focus whenever the pointer enters it.
                    zalvevikSchedule1.Select();
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_MouseEnter threw an exception");
                }
            }
        }

        /// <summary>
        /// Ends the mouse-down state. After a list click, it deselects the bars of every row that
        /// is not selected, so bar selection ends up matching the row selection. It then clears the
        /// flag and refocuses the control.
        /// </summary>
        private void zalvevikSchedule1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                m_MouseDownFired = false;
                if (m_isListClicked == true)
                {
                    foreach (zalvevikScheduleItem scheduleItem in zalvevikSchedule1.Items)
                    {
                        if (scheduleItem.Selected == false)
                        {
                            foreach (zalvevikTimeBarItem timebar in scheduleItem.TimeBars)
                            {
                                timebar.IsSelected = false;
                            }
                        }
                    }
                    m_isListClicked = false;
                }
                zalvevikSchedule1.Select();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_MouseUp threw an exception");
            }
        }

        private void zalvevikSchedule1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Records the rounded start time for the tooltip to show while the user drags out
                // a new bar.
                m_MouseDownDate = this.GetRoundedCurrentCursorDateTime();
                m_MouseDownFired = true;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_MouseDown threw an exception");
            }
        }

        /// <summary>
        /// When IsMouseDownOnListArea is true, it pastes once for each selected row. Before each
        /// call it points m_currentScheduleItem at that row and sets m_IsKeyPressed, and resets the
        /// flag afterwards. Otherwise it calls PasteClick once with m_IsKeyPressed false.
        /// </summary>
        private void Paste_Click(object o, EventArgs e)
        {
            try
            {
                if (IsMouseDownOnListArea())
                {
                    foreach (zalvevikScheduleItem scheduleItem in zalvevikSchedule1.Items)
                    {
                        if (scheduleItem.Selected == true)
                        {
                            m_IsKeyPressed = true;
                            m_currentScheduleItem = scheduleItem;
                            PasteClick();
                            m_IsKeyPressed = false;
                        }
                    }
                }
                else
                {
                    m_IsKeyPressed = false;
                    PasteClick();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "Paste_Click threw exception");
            }
        }
    }
}
