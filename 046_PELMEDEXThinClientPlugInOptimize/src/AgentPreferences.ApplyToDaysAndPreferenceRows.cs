/*
 * Backs the editing form for one agent preference, shown as one schedule row per day, each holding
 * coloured time bars. The handlers here stretch a selected bar to its day's shift hours, copy
 * selected bars onto every other day, and record a selection for later pasting. InitPreferenceRows
 * builds the day rows and loads saved bars, and CreateTimeBar makes every bar they need. The
 * handlers share the form's fields: the current row, the IDs of bars loaded from saved data (so a
 * trimmed bar can be marked "edit"), and a colour field that ComputeHatchColor sets and its
 * callers read straight after. Selection changes on a bar come back through
 * tbItem_BarPropertyChanged, which restyles the bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Zalvevik.PIM;
using Zalvevik.WinControl.Schedule;
using Zalvevik.WinControl;
using System.Drawing.Drawing2D;
// using Infragistics.Win.UltraWinSchedule;  // nothing of it is used here; its DayOfWeek would hide System.DayOfWeek
using PELMEDEX.IceLib;
// using PELMEDEX.IceLib.People.Configuration;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class AgentPreferences : Form
    {
        #region toolStripDropDownButton1 ToolStripMenuItem Events
        /// <summary>
        /// Works only on the first selected bar in m_currentScheduleItem. It moves the bar to that
        /// day's shift window, clears or trims the other bars it now covers, and adds it back under
        /// a new ID.
        /// </summary>
        private void ApplyForEntireDay_Click(object o, EventArgs e)
        {
            using(TraceTopics.InteractionOptimizer.scope( "AgentPreferences.ApplyForEntireDay_Click" ))
            {
            try
            {
                // Set before any checks, so the preference counts as changed even if nothing is
                // selected.
                m_IsCurrentPreferenceChangedAtAll = true;
                List<zalvevikTimeBarItem> tbRemove = new List<zalvevikTimeBarItem>();
                List<zalvevikTimeBarItem> tbAdd = new List<zalvevikTimeBarItem>();
                zalvevikTimeBarItem tbItSelected = null;
                // With no current row, the only thing that runs is the unselect call at the end.
                if (m_currentScheduleItem != null)
                {
                    foreach (zalvevikTimeBarItem tbit in m_currentScheduleItem.TimeBars)
                    {
                        if (tbit.IsSelected)
                        {
                            tbItSelected = (zalvevikTimeBarItem)tbit;
                            // tbItSelected is already set when this break leaves, so a day without
                            // shift times still clears overlaps using the bar's own unchanged
                            // span.
                            if (!OptimizerPlugIn.PreferenceShiftStartStopTimes.ContainsKey(Convert.ToDateTime(m_currentScheduleItem.Cargo).DayOfWeek))
                                break;
                            // Element 0 is the shift start and element 1 the shift end; only their
                            // hour and minute are copied onto the bar's own date.
                            DateTime startDateTime = OptimizerPlugIn.PreferenceShiftStartStopTimes[Convert.ToDateTime(m_currentScheduleItem.Cargo).DayOfWeek][0];
                            DateTime endDateTime = OptimizerPlugIn.PreferenceShiftStartStopTimes[Convert.ToDateTime(m_currentScheduleItem.Cargo).DayOfWeek][1];
                            // This compares the full stored DateTime values, dates included. When
                            // start is earlier, the shift fits in one day, e.g. 08:00 and 17:00
                            // give the bar 08:00–17:00 on its date.
                            if (startDateTime < endDateTime)
                            {
                                tbItSelected.Start = new DateTime(tbItSelected.Start.Year, tbItSelected.Start.Month, tbItSelected.Start.Day, startDateTime.Hour, startDateTime.Minute, 0);
                                // A row with no CustomAreas runs the bar to the next midnight
                                // instead, e.g. Tuesday 08:00 gives an end of Wednesday 00:00.
                                if (m_currentScheduleItem.CustomAreas.Count == 0)
                                {
                                    tbItSelected.End = tbItSelected.Start.AddDays(1).Date;
                                    break;
                                }
                                tbItSelected.End = new DateTime(tbItSelected.Start.Year, tbItSelected.Start.Month, tbItSelected.Start.Day, endDateTime.Hour, endDateTime.Minute, 0);
                                break;
                            }
                            // Overnight or equal times, e.g. 22:00 and 06:00: the bar becomes
                            // 00:00–06:00 on its date, and a second bar for 22:00 to the next
                            // midnight is queued in tbAdd.
                            tbItSelected.Start = tbItSelected.Start.Date;
                            tbItSelected.End = new DateTime(tbItSelected.Start.Year, tbItSelected.Start.Month, tbItSelected.Start.Day, endDateTime.Hour, endDateTime.Minute, 0);
                            DateTime startDateTimeNew = new DateTime(tbItSelected.Start.Year, tbItSelected.Start.Month, tbItSelected.Start.Day, startDateTime.Hour, startDateTime.Minute, 0);
                            // The evening part gets a fresh ID from CreateId and keeps the
                            // selected bar's location and type.
                            tbAdd.Add(CreateTimeBar(startDateTimeNew, startDateTimeNew.AddDays(1).Date, tbItSelected.Location, tbItSelected.TaskID, OptimizerPlugIn.CreateId()));
                            break;
                        }
                    }
                    // Only the selected bar's final span is used to clear overlaps; the queued
                    // evening bar is not checked against the others.
                    if(tbItSelected != null)
                    {
                        DateTime tbItStart = tbItSelected.Start;
                        DateTime tbItEnd = tbItSelected.End;
                        foreach (zalvevikTimeBarItem tbit in m_currentScheduleItem.TimeBars)
                        {
                            // A bar lying fully inside the span is removed. The selected bar
                            // always meets this test, so it is removed too and then added again at
                            // the end.
                            if (tbit.Start >= tbItStart && tbit.End <= tbItEnd)
                            {
                                tbRemove.Add(tbit);
                            }
                            else if (tbit.Start < tbItStart && tbit.End > tbItEnd)
                            {
                                // A bar that sticks out past both ends is split around the span,
                                // e.g. an existing 06:00–20:00 bar and a span of 08:00–17:00 leave
                                // 06:00–08:00 and 17:00–20:00, both with new IDs.
                                tbRemove.Add(tbit);
                                tbAdd.Add(CreateTimeBar(tbit.Start, tbItStart, tbit.Location, tbit.TaskID, OptimizerPlugIn.CreateId()));
                                tbAdd.Add(CreateTimeBar(tbItEnd, tbit.End, tbit.Location, tbit.TaskID, OptimizerPlugIn.CreateId()));
                            }
                            else if (tbit.Start < tbItStart && tbit.End > tbItStart && tbit.End <= tbItEnd)
                            {
                                // A bar that overlaps only the span's start is cut back to end
                                // where the span starts. If it came from saved data, LocationID
                                // "edit" marks it as modified.
                                tbit.End = tbItStart;
                                if(m_InitialSavedPreferenceDataIDList.Contains(tbit.Cargo))
                                {
                                    tbit.LocationID = "edit";
                                }
                            }
                            else if (tbit.Start >= tbItStart && tbit.End > tbItEnd && tbit.Start < tbItEnd)
                            {
                                // The mirror case: a bar that overlaps only the span's end now
                                // starts where the span ends.
                                tbit.Start = tbItEnd;
                                if (m_InitialSavedPreferenceDataIDList.Contains(tbit.Cargo))
                                {
                                    tbit.LocationID = "edit";
                                }
                            }
                        }
                        // Removals and additions wait until the loop ends, so TimeBars is not
                        // changed while it is being enumerated.
                        foreach(zalvevikTimeBarItem tbitRemove in tbRemove)
                            m_currentScheduleItem.TimeBars.Remove(tbitRemove);
                        foreach(zalvevikTimeBarItem tbitRemove in tbAdd)
                            m_currentScheduleItem.TimeBars.Add(tbitRemove);

                        // Puts the selected span back as a new bar with a new ID, replacing the
                        // one removed at the containment test.
                        m_currentScheduleItem.TimeBars.Add(CreateTimeBar(tbItSelected.Start, tbItSelected.End, tbItSelected.Location, tbItSelected.TaskID, OptimizerPlugIn.CreateId()));
                    }
                            // Enables OK and Apply only when the start date is not after the stop
                            // date, the name is not empty, and either the preference is not
                            // default or it covers at least seven days (stop date at or after
                            // start + 6). The buttons are never disabled here.
                            if(Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date)
                            {
                                if (ThisPreference.IsPreferenceDefault == false || Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                                {
                                    if (preferenceName.Text != String.Empty)
                                    {
                                        btnOk.Enabled = true;
                                        btnApply.Enabled = true;
                                    }
                                }
                            }
                    // Update followed by Invalidate repaints the schedule with the changed bars.
                    zalvevikSchedule1.Update();
                    zalvevikSchedule1.Invalidate();
                }
                // Runs even when there is no current row, so every click ends with no bar
                // selected.
                UnselectAllTimeBars();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and any changes already made to the bars stay
                // in place.
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.ApplyForEntireDay_Click threw an exception");
            }
            }
        }

        /// <summary>
        /// Copies every selected bar, with its exact Start and End, onto each row except
        /// sItemSelected, clearing or trimming the bars it covers in each target row.
        /// </summary>
        private void ApplyAllDays_Click(object o, EventArgs e)
        {
            using(TraceTopics.InteractionOptimizer.scope("AgentPreferences.ApplyAllDays_Click"))
            {
            try
            {
                m_IsCurrentPreferenceChangedAtAll = true;
                // Selected bars are gathered from all rows. sItemSelected ends up as the last row
                // holding one, and only that row is skipped as a target.
                List<zalvevikTimeBarItem> tbItSelecteds = new List<zalvevikTimeBarItem>();
                zalvevikScheduleItem sItemSelected = null;
                foreach (zalvevikScheduleItem sItem in zalvevikSchedule1.Items)
                {
                    foreach (zalvevikTimeBarItem tbit in sItem.TimeBars)
                    {
                        if (tbit.IsSelected)
                        {
                            sItemSelected = sItem;
                            tbItSelecteds.Add(tbit);
                        }
                    }
                }
                foreach (zalvevikScheduleItem sItem in zalvevikSchedule1.Items)
                {
                    // With nothing selected no row changes, but the button check and unselect
                    // below still run.
                    if (sItemSelected != null && sItem != sItemSelected)
                    {
                        foreach (zalvevikTimeBarItem tbItSelected in tbItSelecteds)
                        {
                            // Each selected bar is handled on its own with fresh lists, so a later
                            // selected bar also clears bars added for an earlier one.
                            DateTime tbItStart = tbItSelected.Start;
                            DateTime tbItEnd = tbItSelected.End;
                            List<zalvevikTimeBarItem> tbRemove = new List<zalvevikTimeBarItem>();
                            List<zalvevikTimeBarItem> tbAdd = new List<zalvevikTimeBarItem>();

                            foreach (zalvevikTimeBarItem tbit in sItem.TimeBars)
                            {
                                if (tbit.Start >= tbItStart && tbit.End <= tbItEnd)
                                {
                                    tbRemove.Add(tbit);
                                }
                                else if (tbit.Start < tbItStart && tbit.End > tbItEnd)
                                {
                                    // Same split as in ApplyForEntireDay: a covering bar is
                                    // replaced by the two pieces that stick out before and after
                                    // the span.
                                    tbRemove.Add(tbit);
                                    tbAdd.Add(CreateTimeBar(tbit.Start, tbItStart, tbit.Location, tbit.TaskID, OptimizerPlugIn.CreateId()));
                                    tbAdd.Add(CreateTimeBar(tbItEnd, tbit.End, tbit.Location, tbit.TaskID, OptimizerPlugIn.CreateId()));

                                }
                                else if (tbit.Start < tbItStart && tbit.End > tbItStart && tbit.End <= tbItEnd)
                                {
                                    // Trimmed bars are restyled as edited here. ComputeHatchColor
                                    // must run first because it sets the field read on the next
                                    // line.
                                    ComputeHatchColor(tbit.BackColor);
                                    tbit.BackColorTo = m_HatchtAlternativeHatchColor;
                                    tbit.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                                    tbit.End = tbItStart;
                                    if (m_InitialSavedPreferenceDataIDList.Contains(tbit.Cargo))
                                    {
                                        tbit.LocationID = "edit";
                                    }
                                }
                                else if (tbit.Start >= tbItStart && tbit.End > tbItEnd && tbit.Start < tbItEnd)
                                {
                                    // Same restyling for a bar that overlaps the span's end before
                                    // its start moves.
                                    ComputeHatchColor(tbit.BackColor);
                                    tbit.BackColorTo = m_HatchtAlternativeHatchColor;
                                    tbit.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                                    tbit.Start = tbItEnd;
                                    if (m_InitialSavedPreferenceDataIDList.Contains(tbit.Cargo))
                                    {
                                        tbit.LocationID = "edit";
                                    }
                                }
                            }
                            foreach (zalvevikTimeBarItem tbitRemove in tbRemove)
                                sItem.TimeBars.Remove(tbitRemove);
                            foreach (zalvevikTimeBarItem tbitRemove in tbAdd)
                                sItem.TimeBars.Add(tbitRemove);

                            // The copy's Location is the target row's day name, parsed from the
                            // row's Cargo date string, and it gets a new ID.
                            sItem.TimeBars.Add(CreateTimeBar(tbItSelected.Start, tbItSelected.End, Convert.ToDateTime(sItem.Cargo).DayOfWeek.ToString(), tbItSelected.TaskID, OptimizerPlugIn.CreateId()));
                        }
                    }
                }
                // Same enabling rule as in ApplyForEntireDay.
                if (Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date)
                {
                    if (ThisPreference.IsPreferenceDefault == false || Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                    {
                        if (preferenceName.Text != String.Empty)
                        {
                            btnOk.Enabled = true;
                            btnApply.Enabled = true;
                        }
                    }
                }
                zalvevikSchedule1.Update();
                zalvevikSchedule1.Invalidate();
                UnselectAllTimeBars();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.ApplyAllDays_Click threw an exception");
            }
            }
        }

        /// <summary>
        /// Forwards to CopyClick.
        /// </summary>
        private void Copy_Click(object o, EventArgs e)
        {
            CopyClick();
        }

        

        #endregion

        /// <summary>
        /// Stores the selected bars under "Copy" in m_ActionType2TimeBars, dropping any earlier
        /// Copy or Paste entry. The list holds references to the bars, not new bars.
        /// </summary>
        private void CopyClick()
        {
            using(TraceTopics.InteractionOptimizer.scope("AgentPreferences.Copy_Click"))
            {
            try
            {
                List<zalvevikTimeBarItem> tbCopies = new List<zalvevikTimeBarItem>();
                String dayString = String.Empty;
                int itemCount = 0;
                bool copyPasteStarted = false;
                foreach(zalvevikScheduleItem sItem in zalvevikSchedule1.Items)
                {
                    foreach(zalvevikTimeBarItem tbit in sItem.TimeBars)
                    {
                        if(tbit.IsSelected)
                        {
                            // dayString keeps the Cargo of the first row holding a selection;
                            // itemCount only ever goes from 0 to 1.
                            if (itemCount == 0)
                            {
                                dayString = sItem.Cargo;
                                itemCount++;
                            }
                            else
                            {
                                // A selected bar in any other row flags the selection as spanning
                                // days.
                                if(sItem.Cargo != dayString)
                                    copyPasteStarted = true;
                            }
                            tbCopies.Add(tbit);
                        }
                    }
                    // Checked once a row is finished, so bars from the second row are added first
                    // and then cleared. A multi-day selection therefore stores an empty list, as
                    // does no selection at all.
                    if (copyPasteStarted)
                    {
                        tbCopies.Clear();
                        break;
                    }
                }
                // Removing Paste as well means a new copy discards any earlier paste entry.
                if (m_ActionType2TimeBars.ContainsKey("Paste"))
                    m_ActionType2TimeBars.Remove("Paste");
                if (m_ActionType2TimeBars.ContainsKey("Copy"))
                    m_ActionType2TimeBars.Remove("Copy");
                m_ActionType2TimeBars.Add("Copy", tbCopies);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.Copy_Click threw an exception");
            }
            }
        }

        #region Add Preference Rows
        /// <summary>
        /// Builds the week order, creates a row for each day in the preference's range, loads saved
        /// bars into those rows, then makes the form read-only or editable.
        /// </summary>
        private void InitPreferenceRows()
        {
            using(TraceTopics.InteractionOptimizer.scope( "ApplyTOR.InitPreferenceRows" ))
            {
            try
            {
                DateTime dateVal = System.DateTime.Now;
                // An empty first-day setting falls back to Monday.
                if(m_firstDayOfWeek == string.Empty)
                    m_firstDayOfWeek = DayOfWeek.Monday.ToString();
                //First set the sortedDayofWeek list
                int count = 0;
                // Walks forward from today to the next date with the configured first day. E.g.
                // from a Wednesday with Monday configured, 5 steps reach next Monday. A name that
                // matches no DayOfWeek ends the walk after 8 steps and falls back to Monday.
                while (dateVal.DayOfWeek.ToString() != m_firstDayOfWeek)
                {
                    count = count + 1;
                    dateVal = dateVal.AddDays(1);
                    if (count > 7 )
                    {
                        m_firstDayOfWeek = DayOfWeek.Monday.ToString();
                        while (dateVal.DayOfWeek.ToString() != m_firstDayOfWeek)
                        dateVal = dateVal.AddDays(1);
                        break;
                    }
                }
                // Both collections are cleared first so the method can run again. Each of the
                // seven days maps to null until a row is made for it.
                m_sortedDayOfWeek.Clear();
                m_Day2PreferenceScheduleItem.Clear();
                count = 0;
                while (count < 7)
                {
                    m_sortedDayOfWeek.Add(dateVal.DayOfWeek);
                    m_Day2PreferenceScheduleItem.Add(dateVal.DayOfWeek, null);
                    count ++;
                    dateVal = dateVal.AddDays(1);
                }
                // The range is capped at seven days: an end more than 5 days after the start
                // becomes start + 6 days. E.g. Monday 00:00 to the next Sunday 10:00 becomes
                // Sunday 00:00.
                DateTime StartDateTime = ThisPreference.PreferenceStartTime;
                DateTime EndDateTime = ThisPreference.PreferenceStopTime;
                if (EndDateTime > StartDateTime.AddDays(5))
                    EndDateTime = StartDateTime.AddDays(6);
                // One row for each date from start to end inclusive, added in calendar order; an
                // end before the start gives no rows.
                while(EndDateTime >= StartDateTime)
                {
                    {
                        // The row title is the localized day name. Cargo keeps that date as a
                        // string, which the apply handlers read back with Convert.ToDateTime.
                        this.m_Day2PreferenceScheduleItem[StartDateTime.DayOfWeek] = new zalvevikScheduleItem(OptimizerStrings.GetLocalizedDayOfWeekString(StartDateTime.DayOfWeek));
                        this.m_Day2PreferenceScheduleItem[StartDateTime.DayOfWeek].Cargo = StartDateTime.ToString();
                        if (this.m_Day2PreferenceScheduleItem.ContainsKey(StartDateTime.DayOfWeek))
                        {
                            if (this.m_Day2PreferenceScheduleItem[StartDateTime.DayOfWeek]!=null)
                                zalvevikSchedule1.Items.Add(this.m_Day2PreferenceScheduleItem[StartDateTime.DayOfWeek]);
                        }
                        StartDateTime = StartDateTime.AddDays(1);
                    }
                }
                // Default preferences have their rows re-added in the sorted week order, so the
                // week begins with the configured first day rather than the range's start.
                if (ThisPreference.IsPreferenceDefault)
                {
                    zalvevikSchedule1.Items.Clear();
                    foreach(DayOfWeek dow in m_sortedDayOfWeek)
                    {
                        if (this.m_Day2PreferenceScheduleItem.ContainsKey(dow))
                        {
                            if (this.m_Day2PreferenceScheduleItem[dow]!=null)
                                zalvevikSchedule1.Items.Add(this.m_Day2PreferenceScheduleItem[dow]);
                        }
                    }
                }
                SetZoomLevelView();
                // Add Preference Data to appropraite zalvevikScheduleItem
                List<AgentPreferenceData> dataValue = new List<AgentPreferenceData>();
                // Saved bars are keyed by PreferenceEntryID; a missing entry leaves the list
                // empty.
                if(m_AgentPreferenceData.ContainsKey(ThisPreference.PreferenceEntryID))
                {
                    dataValue = m_AgentPreferenceData[ThisPreference.PreferenceEntryID];
                }
                foreach(AgentPreferenceData apd in dataValue)
                {
                    // Recorded so a later trim of this bar can mark it "edit".
                    m_InitialSavedPreferenceDataIDList.Add(apd.PreferenceDataID);
                    // The bar's date is the preference's start date with the saved time of day.
                    // Its row is picked by the saved start's DayOfWeek, not by this date.
                    DateTime tbStart = new DateTime(ThisPreference.PreferenceStartTime.Year,
                                                    ThisPreference.PreferenceStartTime.Month,
                                                    ThisPreference.PreferenceStartTime.Day,
                                                    apd.PreferenceStartTime.Hour,
                                                    apd.PreferenceStartTime.Minute,
                                                    apd.PreferenceStartTime.Second);
                    DateTime tbEnd = new DateTime(ThisPreference.PreferenceStartTime.Year,
                                                    ThisPreference.PreferenceStartTime.Month,
                                                    ThisPreference.PreferenceStartTime.Day,
                                                    apd.PreferenceStopTime.Hour,
                                                    apd.PreferenceStopTime.Minute,
                                                    apd.PreferenceStopTime.Second);
                    // A 00:00 end means midnight at the end of the day, e.g. saved 18:00–00:00
                    // becomes 18:00 to the next day's 00:00, instead of an end earlier than the
                    // start.
                    if (tbEnd.Hour == 0 && tbEnd.Minute == 0)
                        tbEnd = tbStart.AddDays(1).Date;

                    zalvevikTimeBarItem tbItem = CreateTimeBar(tbStart,
                                                            tbEnd,
                                                            apd.PreferenceStartTime.DayOfWeek.ToString(),
                                                            apd.PreferenceType,
                                                            apd.PreferenceDataID);
                    // Outside import, the two colours are made equal so the hatch shows no
                    // contrast, and LocationID is cleared to replace CreateTimeBar's "add" and
                    // mark the bar as unchanged.
                    if (ActionType!="import")
                        tbItem.BackColorTo = tbItem.BackColor;
                    tbItem.LocationID = string.Empty;
                    // Saved bars for a day that has no row in this range are dropped.
                    if (m_Day2PreferenceScheduleItem.ContainsKey(apd.PreferenceStartTime.DayOfWeek) && m_Day2PreferenceScheduleItem[apd.PreferenceStartTime.DayOfWeek] != null)
                    {
                        m_Day2PreferenceScheduleItem[apd.PreferenceStartTime.DayOfWeek].TimeBars.Add(tbItem);
                    }
                }
                // An import counts as an unsaved change, then becomes an edit so the read-only
                // check below applies to it.
                if (ActionType == "import")
                {
                    btnOk.Enabled = true;
                    btnApply.Enabled = true;
                    m_IsCurrentPreferenceChangedAtAll = true;
                    ActionType = "edit";
                }

                // A non-default preference being edited whose stop date is before today opens
                // read-only: toolbar disabled, rows and bars locked, and the method returns early.
                if(isDefault.Checked == false && (ActionType == "edit"))
                {
                    if( ((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                    {
                        this.Text = _orginalPreferenceFormText + AgentPreferencesStrings.PreferenceEntry_ReadOnly;
                        toolStrip1.Enabled = false;
                        toolStripDropDownButton1.Text = AgentPreferencesStrings.SetPreference;
                        toolStripDropDownButton1.Enabled = false;
                        addPreference.Enabled = false;
                        addPreference.Image = PELMEDEX.ThinClient.PlugIn.Optimizer.Properties.Resources.Add_Preference_Disabled.ToBitmap();

                        foreach( zalvevikScheduleItem sItem in zalvevikSchedule1.Items)
                        {
                            sItem.ReadOnly = true;
                            foreach (zalvevikTimeBarItem tbit in sItem.TimeBars)
                            {
                                tbit.Locked = true;
                            }
                        }
                        zalvevikSchedule1.Update();
                        zalvevikSchedule1.Invalidate();
                        return;
                    }
                }

                    // Every other case leaves the form editable and unlocks all rows and bars.
                    this.Text = _orginalPreferenceFormText;
                    toolStrip1.Enabled = true;
                    toolStripDropDownButton1.Text = AgentPreferencesStrings.SetPreference;
                    toolStripDropDownButton1.Enabled = true;
                    addPreference.Enabled = true;
                    addPreference.Image = PELMEDEX.ThinClient.PlugIn.Optimizer.Properties.Resources.Add_Preference_Disabled.ToBitmap();
                    foreach (zalvevikScheduleItem sItem in zalvevikSchedule1.Items)
                    {
                        sItem.ReadOnly = false;
                        foreach (zalvevikTimeBarItem tbit in sItem.TimeBars)
                        {
                            tbit.Locked = false;
                        }
                    }
                zalvevikSchedule1.Update();
                zalvevikSchedule1.Invalidate();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ApplyTOR.InitScheduleRows threw an exception");
            }
            }
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// prefID becomes the TaskID and picks the colour through ColorFromToolstripText,
        /// preferenceDataID goes into Cargo, and preferenceItemName into Location. New bars are
        /// marked "add" and shown hatched.
        /// </summary>
        public zalvevikTimeBarItem CreateTimeBar(DateTime startTime, DateTime endTime, string preferenceItemName, string prefID, string preferenceDataID)
        {
            using(TraceTopics.InteractionOptimizer.scope( "AgentPreferences.CreateTimeBar" ))
            {
            try
            {

                zalvevikTimeBarItem tbNew = new zalvevikTimeBarItem();
                // Subscribing here is how every bar made through this method gets its selection
                // restyling.
                tbNew.BarPropertyChanged += new zalvevikTimeBarItem.BarPropChangeHandler(tbItem_BarPropertyChanged);
                tbNew.Style = zalvevikAppointmentItem.AppointmentStyle.Default;
                tbNew.Start = startTime;
                tbNew.End = endTime;
                tbNew.TaskID = prefID;
                tbNew.BackColor = ColorFromToolstripText(prefID);
                tbNew.ForeColor = Color.Black;
                tbNew.Cargo = preferenceDataID;
                tbNew.Location = preferenceItemName;
                tbNew.LocationID = "add";
                // Must come right before BackColorTo, because it sets the shared colour field read
                // there.
                ComputeHatchColor(tbNew.BackColor);
                tbNew.BackColorTo = m_HatchtAlternativeHatchColor;
                tbNew.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                return tbNew;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.CreateTimeBar threw an exception");
                // On failure a bare bar is returned, with no handler, colours or times set.
                return new zalvevikTimeBarItem();
            }
            }
        }

        void tbItem_BarPropertyChanged(zalvevikTimeBarItem item, zalvevikTimeBarItem.BarProperty prop)
        {
            try
            {
                // Only changes to IsSelected lead to restyling; other property changes are
                // ignored.
                if (prop == zalvevikTimeBarItem.BarProperty.IsSelected)
                    CheckForSelection(item);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "tbItem_BarPropertyChanged failed");
            }
        }

        /// <summary>
        /// Check for unselected and return to status quo
        /// </summary>
        private void CheckForSelection(zalvevikTimeBarItem item)
        {
            //if the item is selected, highlight the time bar
            if (item.IsSelected)
            {
                // A selected bar only changes pattern; its colours stay as they are.
                item.HatchStyle = HatchStyle.DiagonalCross;
                return;
            }

            // On deselect the edited pattern comes back. Bars marked "edit" or "add" keep the
            // contrast colour, while others get BackColorTo equal to BackColor, so the hatch draws
            // in a single colour.
            ComputeHatchColor(item.BackColor);
            item.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
            if (item.LocationID == "edit" || item.LocationID == "add")
            {
                item.BackColorTo = m_HatchtAlternativeHatchColor;
                return;
            }
            item.BackColorTo = item.BackColor;
        }

        /// <summary>
        /// Returns nothing and overwrites m_HatchtAlternativeHatchColor on each call. It picks
        /// white when half the blue is above red or green, e.g. (0,0,255) gives 127 &gt; 0, so
        /// white. Otherwise it picks the system highlight, e.g. (255,255,0) or grey (128,128,128),
        /// where 64 is not above 128.
        /// </summary>
        public void ComputeHatchColor(Color backColor)
        {
            // check if dark background
            if (backColor.B/2 > backColor.R || backColor.B/2 > backColor.G)
            {
                m_HatchtAlternativeHatchColor = Color.White;
            }
            else
            {
                m_HatchtAlternativeHatchColor = SystemColors.Highlight;
            }
        }
        #endregion

        /// <summary>
        /// Fills the name and default flag, sets the dates, marks the preference saved unless it is
        /// being added, disables OK and Apply, and loads the grid.
        /// </summary>
        private void AgentPreferences_Load(object sender, System.EventArgs e)
        {
            using(TraceTopics.InteractionOptimizer.scope( "AgentPreferences.AgentPreferences_Load" ))
            {
            try
            {
                preferenceName.Text = ThisPreference.PreferenceName;
                isDefault.Checked = ThisPreference.IsPreferenceDefault;

                // Saves the drop-down's current icon into _setPreferenceIcon before the rest of
                // the setup runs.
                _setPreferenceIcon = toolStripDropDownButton1.Image;
                // Default and non-default preferences get their dates set through different
                // helpers.
                if(ThisPreference.IsPreferenceDefault == true)
                {
                    Stamp2004ForDefault(ThisPreference.PreferenceStartTime, ThisPreference.PreferenceStopTime);
                }
                else
                {
                    StampCurrentYear(ThisPreference.PreferenceStartTime, ThisPreference.PreferenceStopTime);
                }
                if(ActionType != "add")
                {
                    ThisPreference.IsLastChangesSaved = true;
                }
                else
                {
                    ThisPreference.IsLastChangesSaved = false;
                }
                // Both buttons start disabled; the edit handlers enable them once the form is
                // valid.
                btnApply.Enabled = false;
                btnOk.Enabled = false;

                LoadPreferenceGrid();

                 toolStripDropDownButton1.Text = AgentPreferencesStrings.SetPreference;
                 OptimizerPlugIn.IsDefaultCheckedForPreferences = isDefault.Checked;

                 SetShiftStopTimes();
                 // Cleared only when every step succeeds; an exception earlier leaves
                 // m_InitialLoad as it was.
                 m_InitialLoad = false;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.AgentPreferences_Load: unexpected failure");
            }
            }

        }
    }
}
