/*
 * Manages the time windows of the agent preference editor. It derives the visible hour range of
 * the schedule control from each shown day's shift times, keeps the two time pickers and the
 * preference date pickers within bounds, and switches the form between editable and read-only
 * depending on whether the preference lies in the past. Changing the default flag or the start
 * date re-stamps the date pickers, re-marks saved time bars as edited and then recomputes the
 * visible range through SetShiftStopTimes. The fields m_InitialLoad, _cancelDateValidation and
 * m_bAllowCalendarTimeChangeProcess are guards that stop handlers from doing their work while the
 * code itself sets picker values. Every method catches and traces its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zalvevik.WinControl.Schedule;
using Infragistics.Win;
// using Infragistics.Win.UltraWinSchedule;  // nothing of it is used here; its DayOfWeek would hide System.DayOfWeek

using PELMEDEX.ThinClient.PlugIn.Optimizer.Properties;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class AgentPreferences : Form
    {
        /// <summary>
        /// Finds the earliest start and latest stop over the shift times of every day row, with
        /// each time moved onto the preference start date. It pads the range by an hour on each
        /// side where the date allows, falls back to the whole day when the range is empty or
        /// crosses midnight, and applies the result to the schedule view, both time pickers and the
        /// cached calendar start and end.
        /// </summary>
        private void SetShiftStopTimes()
        {
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.SetShiftStopTimes"))
            {
                try
                {
                    // The start is seeded at 23:59 of the preference date (1439 minutes after
                    // midnight) and the end at 00:00, so the first shift that is compared replaces
                    // both bounds.
                    DateTime dateTimeStart = ThisPreference.PreferenceStartTime.Date.AddMinutes(1439);
                    DateTime dateTimeEnd = dateTimeStart.Date;
                    
                    #region Calculate time range for section
                    foreach (DayOfWeek dow in m_Day2PreferenceScheduleItem.Keys)
                    {
                        if (m_Day2PreferenceScheduleItem[dow] != null)
                        {
                            // For non-rotation agents, the shift times for the row's date (held in
                            // its Cargo) are fetched before PreferenceShiftStartStopTimes is read.
                            // If IsConstraintsUsedAtAll is false after the fetch, the day is
                            // skipped and does not widen the range. For rotation agents the
                            // dictionary is read as it stands.
                            if (!OptimizerPlugIn.IsRotationAgent())
                            {
                                OptimizerPlugIn.FetchShiftStartStopTimes(Convert.ToDateTime(m_Day2PreferenceScheduleItem[dow].Cargo), Convert.ToDateTime(m_Day2PreferenceScheduleItem[dow].Cargo).DayOfWeek.ToString());
                                // if shift is absent then exit the loop
                                if (!OptimizerPlugIn.IsConstraintsUsedAtAll)
                                {
                                    continue;
                                }
                            }

                            // Index 0 of the list holds the shift start and index 1 holds the
                            // shift stop.
                            List<DateTime> timeRangeList = OptimizerPlugIn.PreferenceShiftStartStopTimes[dow];
                            // A shift that starts and stops on different dates, for example 22:00
                            // Monday to 06:00 Tuesday, makes the whole day visible. The range
                            // becomes 00:00 to 23:59 and the loop stops, so no later day can
                            // narrow it again.
                            if (timeRangeList[0].Date != timeRangeList[1].Date)
                            {
                                dateTimeStart = ThisPreference.PreferenceStartTime.Date;
                                dateTimeEnd = dateTimeStart.Date.AddMinutes(1439);
                                break;
                            }

                            // Both times are rebased onto the preference start date, keeping only
                            // hour and minute, so that shifts from different weekdays compare as
                            // plain times of day. For example, a Wednesday shift of 08:30–17:00
                            // becomes 08:30–17:00 on the preference date. The rebased values are
                            // written back into the shared list.
                            timeRangeList[0] = new DateTime(ThisPreference.PreferenceStartTime.Date.Year, ThisPreference.PreferenceStartTime.Date.Month, ThisPreference.PreferenceStartTime.Date.Day, timeRangeList[0].Hour, timeRangeList[0].Minute, 0);
                            timeRangeList[1] = new DateTime(ThisPreference.PreferenceStartTime.Date.Year, ThisPreference.PreferenceStartTime.Date.Month, ThisPreference.PreferenceStartTime.Date.Day, timeRangeList[1].Hour, timeRangeList[1].Minute, 0);
                            if (timeRangeList[0] < dateTimeStart)
                            {
                                dateTimeStart = timeRangeList[0];
                            }
                            if (timeRangeList[1] > dateTimeEnd)
                            {
                                dateTimeEnd = timeRangeList[1];
                            }
                        }
                    }
                    // The range is padded by one hour only where the padding cannot leave the
                    // date. An end before 23:00 moves one hour later, and a start after 01:00
                    // moves one hour earlier. For example, 08:30–17:00 becomes 07:30–18:00, while
                    // a start of exactly 01:00 or 00:45 stays as it is.
                    if (dateTimeEnd.TimeOfDay.TotalHours < 23)
                    {
                        dateTimeEnd = dateTimeEnd.AddHours(1);
                    }
                    if (dateTimeStart.TimeOfDay.TotalHours > 1)
                    {
                        dateTimeStart = dateTimeStart.AddHours(-1);
                    }
                    // This check catches the case where no day contributed. The seeds 23:59 and
                    // 00:00 are padded to 22:59 and 01:00, the end is then not after the start,
                    // and the full day 00:00–23:59 is used instead. It also catches any other
                    // inverted range.
                    if (dateTimeEnd <= dateTimeStart)
                    {
                        TraceTopics.InteractionOptimizer.warning("Start {} is greater than Stop {}", dateTimeStart.ToString(), dateTimeEnd.ToString());
                        dateTimeStart = ThisPreference.PreferenceStartTime.Date;
                        dateTimeEnd = dateTimeStart.Date.AddMinutes(1439);
                    }
                    #endregion

                    // These cached values are the last accepted picker times;
                    // dateTimePickerStartTime_ValueChanged compares against the start to decide
                    // which way to snap.
                    m_tempCalendarStartTime = dateTimeStart;
                    m_tempCalendarEndTime = dateTimeEnd;

                    // The picker bounds are moved to the preference date before the picker values
                    // are assigned, because a DateTimePicker rejects a Value outside its MinDate
                    // and MaxDate.
                    zalvevikSchedule1.Schedules[0].Start = dateTimeStart;
                    zalvevikSchedule1.Schedules[0].End = dateTimeEnd;
                    SetMaxDateForDurationDisplay();
                    dateTimePickerStartTime.Value = dateTimeStart;
                    dateTimePickerEndTime.Value = dateTimeEnd;

                    // AddCustomAreas is run again so that it works with the new schedule start and
                    // end.
                    AddCustomAreas();
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.SetShiftStopTimes: unexpected failure");
                }
            }
        }

        /// <summary>
        /// Bounds both time pickers to the preference start date. The start picker runs from
        /// midnight to 1439 minutes after PreferenceStartTime, and the end picker runs from
        /// midnight to midnight of the next day, so an end of 24:00 can be chosen.
        /// _cancelDateValidation stays true during the update so that the start picker's
        /// ValueChanged handler returns at once. The flag is cleared after the catch, so it is
        /// reset even when setting the bounds throws.
        /// </summary>
        private void SetMaxDateForDurationDisplay()
        {
            try
            {
                _cancelDateValidation = true;
                // The order of the two assignments matters because a DateTimePicker rejects a
                // MinDate above its MaxDate. When the date moves to or past the current MaxDate,
                // MaxDate is raised first. Otherwise MinDate is lowered first. For example, moving
                // from 3 March to 10 March sets MaxDate to 11 March before MinDate becomes 10
                // March.
                if (ThisPreference.PreferenceStartTime.Date >= dateTimePickerEndTime.MaxDate)
                {
                    dateTimePickerEndTime.MaxDate = ThisPreference.PreferenceStartTime.AddDays(1).Date;
                    dateTimePickerEndTime.MinDate = ThisPreference.PreferenceStartTime.Date;

                    dateTimePickerStartTime.MaxDate = ThisPreference.PreferenceStartTime.AddMinutes(1439);
                    dateTimePickerStartTime.MinDate = ThisPreference.PreferenceStartTime.Date;
                }
                else
                {
                    dateTimePickerEndTime.MinDate = ThisPreference.PreferenceStartTime.Date;
                    dateTimePickerEndTime.MaxDate = ThisPreference.PreferenceStartTime.AddDays(1).Date;

                    dateTimePickerStartTime.MinDate = ThisPreference.PreferenceStartTime.Date;
                    dateTimePickerStartTime.MaxDate = ThisPreference.PreferenceStartTime.AddMinutes(1439);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.SetMaxDateForDurationDisplay: unexpected failure");
            }
            _cancelDateValidation = false;
        }

        /// <summary>
        /// Puts the form into its editable state for a default preference. It re-enables the date
        /// pickers, the copy button and the toolbar, restores the plain title, and unlocks every
        /// schedule item and time bar. It then limits both date pickers to the current calendar
        /// year and sets them to the given month and day in this year. For example, a start of 15
        /// March in any year becomes 15 March of this year at 00:00, and the stop is set to 23:59
        /// of its day.
        /// </summary>
        private void Stamp2004ForDefault(DateTime startTime, DateTime stopTime)
        {
            try
            {
                preferenceStartTime.Enabled = true;
                preferenceStopTime.Enabled = true;
                buttonCopyPreference.Enabled = true;

                this.Text = _orginalPreferenceFormText;

                toolStrip1.Enabled = true;
                toolStripDropDownButton1.Text = AgentPreferencesStrings.SetPreference;
                toolStripDropDownButton1.Image = _setPreferenceIcon;
                toolStripDropDownButton1.Enabled = true;
                addPreference.Enabled = true;
                addPreference.Image = Resources.Add_Preference_Disabled.ToBitmap();


                foreach (zalvevikScheduleItem currentItem in zalvevikSchedule1.Items)
                {
                    currentItem.ReadOnly = false;

                    foreach (zalvevikTimeBarItem timeBarItem in currentItem.TimeBars)
                    {
                        timeBarItem.Locked = false;
                    }
                }

                // The year bounds are set before the values so that the new values fall inside the
                // range the calendar accepts.
                preferenceStartTime.CalendarInfo.MinDate = new DateTime(DateTime.Now.Year, 1, 1);
                preferenceStartTime.CalendarInfo.MaxDate = new DateTime(DateTime.Now.Year, 12, 31, 23, 59, 59);
                preferenceStopTime.CalendarInfo.MinDate = new DateTime(DateTime.Now.Year, 1, 1);
                preferenceStopTime.CalendarInfo.MaxDate = new DateTime(DateTime.Now.Year, 12, 31, 23, 59, 59);

                preferenceStartTime.Value = new DateTime(DateTime.Now.Year, startTime.Month, startTime.Day, 0, 0, 0);
                preferenceStopTime.Value = new DateTime(DateTime.Now.Year, stopTime.Month, stopTime.Day, 23, 59, 0); ;

                // Both pickers show the month name and day inside the localized day-of-week
                // format, with no year.
                preferenceStartTime.Format = string.Format(OptimizerStrings.DateFormat_DayOfWeek_ShortDate, "MMMM  dd");
                preferenceStopTime.Format = string.Format(OptimizerStrings.DateFormat_DayOfWeek_ShortDate, "MMMM  dd");

            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.Stamp2004ForDefault: unexpected failure");
            }
        }


        /// <summary>
        /// Sets the date pickers for a non-default preference. During initial load they show the
        /// stored dates unchanged. Otherwise the given month and day are moved into the current
        /// year, with the start at 00:00 and the stop at 23:59. Both pickers accept dates up to 20
        /// years ahead and use the culture's short date pattern.
        /// </summary>
        private void StampCurrentYear(DateTime startTime, DateTime stopTime)
        {
            try
            {
                if (!m_InitialLoad)
                {
                    preferenceStartTime.Value = new DateTime(DateTime.Now.Year, startTime.Month, startTime.Day, 0, 0, 0);
                    preferenceStopTime.Value = new DateTime(DateTime.Now.Year, stopTime.Month, stopTime.Day, 23, 59, 0); ;
                }
                else
                {
                    preferenceStartTime.Value = ThisPreference.PreferenceStartTime;
                    preferenceStopTime.Value = ThisPreference.PreferenceStopTime;
                }


                // When editing, a start before today disables the start picker, and a stop date
                // before today makes the whole entry read-only. The start is compared with its
                // full value and the stop by date only, so a stop later today still counts as
                // current. None of this happens once _preferenceTypeChanged is set, which
                // isDefault_CheckedChanged does in edit mode.
                if (ActionType == "edit" && (DateTime)preferenceStartTime.Value < DateTime.Now.Date)
                {
                    if (!_preferenceTypeChanged)
                    {
                        preferenceStartTime.Enabled = false;
                    }
                }
                else
                {
                    // New entries, and edited entries whose start is not in the past, cannot pick
                    // a start before today.
                    preferenceStartTime.CalendarInfo.MinDate = DateTime.Now.Date;
                }

                if (ActionType == "edit" && ((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                {
                    if (!_preferenceTypeChanged)
                    {
                        preferenceStopTime.Enabled = false;
                        buttonCopyPreference.Enabled = false;

                        // The read-only state adds a suffix to the title, disables the toolbar and
                        // its buttons, and locks every item and time bar, so nothing in the
                        // schedule can be changed.
                        this.Text = _orginalPreferenceFormText + AgentPreferencesStrings.PreferenceEntry_ReadOnly;

                        toolStrip1.Enabled = false;
                        toolStripDropDownButton1.Text = AgentPreferencesStrings.SetPreference;
                        toolStripDropDownButton1.Image = _setPreferenceIcon;
                        toolStripDropDownButton1.Enabled = false;
                        addPreference.Enabled = false;
                        addPreference.Image = Resources.Add_Preference_Disabled.ToBitmap();

                        foreach (zalvevikScheduleItem currentItem in zalvevikSchedule1.Items)
                        {
                            currentItem.ReadOnly = true;

                            foreach (zalvevikTimeBarItem timeBarItem in currentItem.TimeBars)
                            {
                                timeBarItem.Locked = true;
                            }
                        }
                    }
                }
                else
                {
                    // The stop picker cannot go before today unless this is an edit of an entry
                    // that already ended.
                    preferenceStopTime.CalendarInfo.MinDate = DateTime.Now.Date;
                }

                preferenceStartTime.CalendarInfo.MaxDate = DateTime.Now.AddYears(20);
                preferenceStopTime.CalendarInfo.MaxDate = DateTime.Now.AddYears(20);

                preferenceStartTime.Format = string.Format(OptimizerStrings.DateFormat_DayOfWeek_ShortDate, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                preferenceStopTime.Format = string.Format(OptimizerStrings.DateFormat_DayOfWeek_ShortDate, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.StampCurrentYear: unexpected failure");
            }
        }

        /// <summary>
        /// Snaps the start time picker to half-hour steps and applies it as the schedule start.
        /// Assigning the snapped value raises this handler again. Because
        /// m_bAllowCalendarTimeChangeProcess is cleared first, that nested call takes the else
        /// branch, sets the flag back to true and returns. The outer call then updates the
        /// schedule. m_tempCalendarStartTime holds the last accepted value and tells an upward step
        /// from a downward one.
        /// </summary>
        private void dateTimePickerStartTime_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // This returns while SetMaxDateForDurationDisplay is changing the picker bounds.
                if (_cancelDateValidation) return;
                if (m_bAllowCalendarTimeChangeProcess)
                {
                    m_bAllowCalendarTimeChangeProcess = false;
                    // These are the snapping cases. Going up within the same hour, from 08:00 to
                    // 08:01, gives 08:00 plus 30, which is 08:30. Going up into another hour, with
                    // 08:30 last accepted and 09:15 shown, gives 08:30 plus 30, which is 09:00.
                    // Going down, with 07:59 shown, subtracts 29 minutes and gives 07:30.
                    if (dateTimePickerStartTime.Value.Minute % 30 != 0)
                    {
                        if (m_tempCalendarStartTime < dateTimePickerStartTime.Value)
                        {
                            if (m_tempCalendarStartTime.Hour == dateTimePickerStartTime.Value.Hour)
                            {
                                m_tempCalendarStartTime = new DateTime(dateTimePickerStartTime.Value.Year, dateTimePickerStartTime.Value.Month, dateTimePickerStartTime.Value.Day, dateTimePickerStartTime.Value.Hour, 0, 0).AddMinutes(m_tempCalendarStartTime.Minute + 30);
                            }
                            else
                            {
                                m_tempCalendarStartTime = m_tempCalendarStartTime.AddMinutes(30);
                            }
                        }
                        else
                        {
                            m_tempCalendarStartTime = dateTimePickerStartTime.Value.AddMinutes(-(dateTimePickerStartTime.Value.Minute % 30));
                        }
                        dateTimePickerStartTime.Value = m_tempCalendarStartTime;
                    }
                    else
                    {
                        // A value already on a half-hour boundary is accepted as it is and becomes
                        // the new reference.
                        m_bAllowCalendarTimeChangeProcess = true;
                        m_tempCalendarStartTime = dateTimePickerStartTime.Value;
                    }
                }
                else
                {
                    m_bAllowCalendarTimeChangeProcess = true;
                    return;
                }
                // The end-before-start check is skipped during initial load. When it fails, the
                // error is shown and the schedule start is left unchanged.
                if (zalvevikSchedule1.Schedules.Count > 0)
                {

                    m_bAllowCalendarTimeChangeProcess = true;

                    if (!m_InitialLoad)
                    {
                        if (dateTimePickerEndTime.Value < dateTimePickerStartTime.Value)
                        {
                            errorProvider1.SetError(dateTimePickerStartTime, AgentPreferencesStrings.PreferencesGridDisplayStart_Cannot_Be_GreaterThan_Stop);
                            return;
                        }
                    }

                    errorProvider1.SetError(dateTimePickerStartTime, "");
                    zalvevikSchedule1.Schedules[0].Start = dateTimePickerStartTime.Value;
                    AddCustomAreas();

                    // Update and Invalidate make the schedule repaint with the new start and
                    // custom areas.
                    zalvevikSchedule1.Update();
                    zalvevikSchedule1.Invalidate();

                    m_bAllowCalendarTimeChangeProcess = true;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.dateTimePickerStartTime: unexpected failure");
            }
        }

        /// <summary>
        /// After initial load, this handler stores the default flag on ThisPreference and checks
        /// that a default preference spans at least a week. In edit mode it reopens the form and
        /// sets _preferenceTypeChanged. It then re-stamps the date pickers, marks saved time bars
        /// as edited, recomputes the visible time range and passes the flag on to OptimizerPlugIn.
        /// </summary>
        private void isDefault_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if ((!m_InitialLoad) && (ThisPreference != null))
                {
                    m_IsCurrentPreferenceChangedAtAll = true;

                    ThisPreference.IsPreferenceDefault = isDefault.Checked;
                    bool belowMinimumDuration = false;
                    if (ThisPreference.IsPreferenceDefault)
                    {
                        // A default preference needs a stop date no earlier than the start date
                        // plus 6 days. For example, Monday the 1st to Sunday the 7th passes, but
                        // Monday the 1st to Saturday the 6th fails.
                        if (ThisPreference.PreferenceStopTime.Date < ThisPreference.PreferenceStartTime.AddDays(6).Date)
                        {
                            errorProvider1.SetError(isDefault, AgentPreferencesStrings.DefaultPreference_MinimimDuration_OneWeek);
                            belowMinimumDuration = true;
                            // DialogResult.None keeps the form open, and OK and Apply stay
                            // disabled. belowMinimumDuration stops the block further down from
                            // enabling them again or clearing this error.
                            DialogResult = DialogResult.None;
                            btnOk.Enabled = false;
                            btnApply.Enabled = false;
                            preferenceStartTime.Enabled = true;
                            preferenceStopTime.Enabled = true;
                            buttonCopyPreference.Enabled = true;
                        }
                    }

                    if (ActionType == "edit")
                    {
                        _preferenceTypeChanged = true;
                        this.Text = _orginalPreferenceFormText;
                        toolStripDropDownButton1.Enabled = true;
                        toolStrip1.Enabled = true;
                        toolStripDropDownButton1.Image = _setPreferenceIcon;
                        toolStripDropDownButton1.Text = AgentPreferencesStrings.SetPreference;
                        addPreference.Image = Resources.Add_Preference_Disabled.ToBitmap();
                    }

                    // The stamping runs after _preferenceTypeChanged is set, so StampCurrentYear
                    // does not lock a past entry whose type was just changed.
                    if (isDefault.Checked)
                    {
                        Stamp2004ForDefault(ThisPreference.PreferenceStartTime, ThisPreference.PreferenceStopTime);
                    }
                    else
                    {
                        StampCurrentYear(ThisPreference.PreferenceStartTime, ThisPreference.PreferenceStopTime);
                    }

                    if (!belowMinimumDuration)
                    {
                        btnOk.Enabled = true;
                        btnApply.Enabled = true;
                        errorProvider1.SetError(isDefault, "");
                    }
                    errorProvider1.SetError(preferenceStartTime, "");
                    errorProvider1.SetError(preferenceStopTime, "");

                    CheckForPreferenceDayAddition();

                    foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                    {
                        item.ReadOnly = false;
                        foreach (zalvevikTimeBarItem timebar in item.TimeBars)
                        {
                            // Bars whose Cargo ID is in m_InitialSavedPreferenceDataIDList get
                            // LocationID "edit", are unlocked, and are drawn with the edited
                            // hatch. ComputeHatchColor is called with the bar's back colour before
                            // m_HatchtAlternativeHatchColor is read as the second colour. Other
                            // bars are left as they are.
                            if (m_InitialSavedPreferenceDataIDList.Contains((string)timebar.Cargo))
                            {
                                timebar.LocationID = "edit";
                                timebar.Locked = false;
                                ComputeHatchColor(timebar.BackColor);
                                timebar.BackColorTo = m_HatchtAlternativeHatchColor;
                                timebar.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                            }
                        }
                    }

                    // The visible range is recomputed last, after the preference dates and pickers
                    // are settled.
                    SetShiftStopTimes();
                    OptimizerPlugIn.IsDefaultCheckedForPreferences = isDefault.Checked;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.isDefault_CheckedChanged: unexpected failure");
            }
        }

        /// <summary>
        /// Opens the import dialog, which lists other preferences and a set of weekdays. On OK, the
        /// handler clears every day row and copies the chosen preference's data onto the rows as
        /// new time bars, each with a fresh ID. It then empties the rows for weekdays not selected
        /// in the dialog and re-enables OK and Apply if the dates and name are valid.
        /// </summary>
        private void buttonCopyPreference_Click(object sender, EventArgs e)
        {
            try
            {
                ImportPreference importPreference = new ImportPreference(ThisPreference.PreferenceName);
                importPreference.OtherPreferenceList = OtherPreferenceList;

                List<DayOfWeek> daysOfWeekToShow = new List<DayOfWeek>();
                importPreference.SortedDayOfWeek = m_sortedDayOfWeek;
                // The dialog shows only the weekdays actually covered when this is a non-default
                // preference that started before today and spans less than a week. For example,
                // Wednesday the 3rd to Friday the 5th gives Wednesday, Thursday and Friday. In
                // every other case all days in m_sortedDayOfWeek are shown.
                if (!ThisPreference.IsPreferenceDefault)
                {
                    if (ThisPreference.PreferenceStartTime.Date < DateTime.Now.Date)
                    {
                        if (ThisPreference.PreferenceStopTime.Date < ThisPreference.PreferenceStartTime.AddDays(6).Date)
                        {
                            for (DateTime startDate = ThisPreference.PreferenceStartTime.Date; startDate <= ThisPreference.PreferenceStopTime.Date; startDate = startDate.AddDays(1).Date)
                            {
                                daysOfWeekToShow.Add(startDate.DayOfWeek);
                            }
                        }
                        else
                        {
                            daysOfWeekToShow = m_sortedDayOfWeek;
                        }
                    }
                    else
                    {
                        daysOfWeekToShow = m_sortedDayOfWeek;
                    }
                }
                else
                {
                    daysOfWeekToShow = m_sortedDayOfWeek;
                }
                importPreference.DaysOfWeekToShow = daysOfWeekToShow;

                if (importPreference.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    m_IsCurrentPreferenceChangedAtAll = true;
                    AgentPreferenceEntry selectedPreferenceEntry = null;
                    List<AgentPreferenceData> selectedPreferenceData = new List<AgentPreferenceData>();
                    if (m_OtherPreferenceList.ContainsKey(importPreference.SelectedPreferenceItemIDToImport))
                    {
                        selectedPreferenceEntry = m_OtherPreferenceList[importPreference.SelectedPreferenceItemIDToImport];
                    }
                    if ((selectedPreferenceEntry != null) && m_AgentPreferenceData.ContainsKey(selectedPreferenceEntry.PreferenceEntryID))
                    {
                        selectedPreferenceData = m_AgentPreferenceData[selectedPreferenceEntry.PreferenceEntryID];
                    }

                    // Every row is cleared. Rows are registered again under their Cargo date's
                    // weekday, but only for weekdays already in m_Day2PreferenceScheduleItem, so
                    // no new keys are added.
                    foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                    {
                        item.TimeBars.Clear();
                        if (m_Day2PreferenceScheduleItem.ContainsKey(Convert.ToDateTime(item.Cargo).DayOfWeek))
                        {
                            m_Day2PreferenceScheduleItem[Convert.ToDateTime(item.Cargo).DayOfWeek] = item;
                        }
                    }
                    foreach (AgentPreferenceData data in selectedPreferenceData)
                    {
                        DateTime startDate = zalvevikSchedule1.Schedules[0].Start;
                        // The imported times keep their time of day but move onto the schedule's
                        // start date. A stop of exactly 00:00 is read as the end of the day. For
                        // example, 18:00–00:00 becomes 18:00 to midnight of the next day instead
                        // of ending before it starts.
                        DateTime dataPreferenceStartTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, data.PreferenceStartTime.Hour, data.PreferenceStartTime.Minute, data.PreferenceStartTime.Second);
                        DateTime dataPreferenceStopTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, data.PreferenceStopTime.Hour, data.PreferenceStopTime.Minute, data.PreferenceStopTime.Second);
                        if ((dataPreferenceStopTime.Hour == 0) && (dataPreferenceStopTime.Minute == 0))
                        {
                            dataPreferenceStopTime = dataPreferenceStartTime.AddDays(1).Date;
                        }
                        // The weekday of the data's start time picks the row. Data whose weekday
                        // has no row, or a null row, is dropped.
                        zalvevikTimeBarItem item = CreateTimeBar(dataPreferenceStartTime, dataPreferenceStopTime, data.PreferenceStartTime.DayOfWeek.ToString(), data.PreferenceType, OptimizerPlugIn.CreateId());
                        if (m_Day2PreferenceScheduleItem.ContainsKey(data.PreferenceStartTime.DayOfWeek))
                        {
                            if (m_Day2PreferenceScheduleItem[data.PreferenceStartTime.DayOfWeek] != null)
                            {
                                m_Day2PreferenceScheduleItem[data.PreferenceStartTime.DayOfWeek].TimeBars.Add(item);
                            }
                        }
                    }

                    if (selectedPreferenceEntry != null)
                    {
                        List<string> importPreferenceDowList = new List<string>();
                        // For a non-default source entry, the last characters of each selected day
                        // name are cut off, as many as Day_Overrides_Indicator has, before the
                        // name is compared with the localized weekday names.
                        foreach (string importPreferenceDow in importPreference.DayOfWeekSelected)
                        {
                            if (!selectedPreferenceEntry.IsPreferenceDefault)
                            {
                                importPreferenceDowList.Add(importPreferenceDow.Remove(importPreferenceDow.Length - AgentPreferencesStrings.Day_Overrides_Indicator.Length));
                            }
                            else
                            {
                                importPreferenceDowList.Add(importPreferenceDow);
                            }
                        }
                        // Rows for weekdays not selected lose their imported bars. This only
                        // happens when the chosen entry was found.
                        foreach (DayOfWeek dow in m_Day2PreferenceScheduleItem.Keys)
                        {
                            if ((m_Day2PreferenceScheduleItem[dow] != null) && (!importPreferenceDowList.Contains(OptimizerStrings.GetLocalizedDayOfWeekString(dow))))
                            {
                                m_Day2PreferenceScheduleItem[dow].TimeBars.Clear();
                            }
                        }
                    }
                    TraceTopics.InteractionOptimizer.verbose("Chose to import");
                    // OK and Apply are re-enabled only when the start date is not after the stop
                    // date and the name is not empty. For a default preference the one-week
                    // minimum must also hold. This block never disables them.
                    if (Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date)
                    {
                        if (ThisPreference.IsPreferenceDefault)
                        {
                            if (Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                            {
                                if (preferenceName.Text != string.Empty)
                                {
                                    btnOk.Enabled = true;
                                    btnApply.Enabled = true;
                                }
                            }
                        }
                        else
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
                    TraceTopics.InteractionOptimizer.verbose("Failed to import");
                }

            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.buttonCopyPreference_Click: unexpected failure");
            }
        }

        private void comboBoxTimeGranularity_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.comboBoxTimeGranularity_SelectedIndexChanged"))
            {
                try
                {
                    if (!m_InitialLoad)
                    {
                        // The selected index gives the granularity and the zoom factor. Index 0
                        // gives 90 and factor 4, index 1 gives 180 and factor 2, and index 2 gives
                        // 270 and factor 1. Any other index changes the granularity but keeps the
                        // previous factor.
                        m_currentGranularity = (comboBoxTimeGranularity.SelectedIndex + 1) * 90;
                        if (comboBoxTimeGranularity.SelectedIndex == 0)
                        {
                            m_zoomFrequencyFctor = 4;
                        }
                        if (comboBoxTimeGranularity.SelectedIndex == 1)
                        {
                            m_zoomFrequencyFctor = 2;
                        }
                        if (comboBoxTimeGranularity.SelectedIndex == 2)
                        {
                            m_zoomFrequencyFctor = 1;
                        }

                        SetZoomLevelView();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.comboBoxTimeGranularity_SelectedIndexChanged: unexpected failure");
                }
            }
        }

        /// <summary>
        /// After initial load, this handler re-stamps the default pickers and validates the dates.
        /// Only if the checks pass does it store both dates on ThisPreference. It then re-marks
        /// saved time bars as edited, without unlocking them, and recomputes the visible time
        /// range.
        /// </summary>
        private void preferenceStartTime_ValueChanged(object sender, EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.preferenceStartTime_ValueChanged"))
            {
                try
                {
                    if (!m_InitialLoad)
                    {
                        m_IsCurrentPreferenceChangedAtAll = true;

                        // m_InitialLoad is held true while Stamp2004ForDefault sets
                        // preferenceStartTime.Value, so the ValueChanged event that assignment
                        // raises does nothing here.
                        m_InitialLoad = true;
                        if (isDefault.Checked)
                        {
                            Stamp2004ForDefault(Convert.ToDateTime(preferenceStartTime.Value), Convert.ToDateTime(preferenceStopTime.Value));
                        }
                        m_InitialLoad = false;

                        // A start date after the stop date, or a default preference shorter than a
                        // week, shows an error, disables OK and Apply, and returns before
                        // ThisPreference is changed.
                        if (Convert.ToDateTime(preferenceStartTime.Value).Date > Convert.ToDateTime(preferenceStopTime.Value).Date)
                        {
                            errorProvider1.SetError(preferenceStartTime, AgentPreferencesStrings.PreferenceEntryStart_Cannot_Be_GreaterThan_Stop);
                            btnOk.Enabled = false;
                            btnApply.Enabled = false;
                            return;
                        }

                        if (ThisPreference.IsPreferenceDefault)
                        {
                            if (Convert.ToDateTime(preferenceStopTime.Value).Date < Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                            {
                                errorProvider1.SetError(preferenceStartTime, AgentPreferencesStrings.DefaultPreference_MinimimDuration_OneWeek);
                                DialogResult = DialogResult.None;
                                btnOk.Enabled = false;
                                btnApply.Enabled = false;
                                return;
                            }
                        }

                        btnOk.Enabled = true;
                        btnApply.Enabled = true;
                        errorProvider1.SetError(isDefault, "");
                        errorProvider1.SetError(preferenceStartTime, "");
                        errorProvider1.SetError(preferenceStopTime, "");

                        // The dates are written only after validation, so an invalid date never
                        // reaches ThisPreference.
                        ThisPreference.PreferenceStartTime = Convert.ToDateTime(preferenceStartTime.Value);
                        ThisPreference.PreferenceStopTime = Convert.ToDateTime(preferenceStopTime.Value);
                        CheckForPreferenceDayAddition();
                        foreach (zalvevikScheduleItem item in zalvevikSchedule1.Items)
                        {
                            foreach (zalvevikTimeBarItem timebar in item.TimeBars)
                            {
                                if (m_InitialSavedPreferenceDataIDList.Contains((string)timebar.Cargo))
                                {
                                    timebar.LocationID = "edit";
                                    ComputeHatchColor(timebar.BackColor);
                                    timebar.BackColorTo = m_HatchtAlternativeHatchColor;
                                    timebar.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                                }
                            }
                        }
                        SetShiftStopTimes();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.preferenceStartTime_ValueChanged: unexpected failure");
                    // m_InitialLoad is reset here in case the exception came while it was held
                    // true, which would otherwise silence this handler from then on.
                    m_InitialLoad = false;
                    errorProvider1.SetError(preferenceStartTime, AgentPreferencesStrings.Invalid_PreferenceEntryDate);
                }
            }
        }
    }
}
