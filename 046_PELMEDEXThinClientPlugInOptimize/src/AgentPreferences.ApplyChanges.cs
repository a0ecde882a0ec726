/*
 * Drives the editing side of the agent preference form: picking a preference type, laying out one
 * schedule row per weekday, graying hours outside the agent's shift, and validating and packing
 * the drawn time bars for saving. Rows live in m_Day2PreferenceScheduleItem, keyed by weekday, and
 * each row's Cargo holds the date string that CheckForPreferenceDayAddition assigns and
 * ApplyChanges later parses back. ApplyChanges turns each time bar into an AgentPreferenceData
 * stored under the preference entry ID. btnOk_Click and OnClosing call it first and start the
 * saveAgentPreference worker only when it returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
// using PELMEDEX.IceLib.People.Configuration;  // binds nothing in the tree
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

using Microsoft.Win32;

// using Infragistics.Win.UltraWinSchedule;  // nothing of it is used here; its DayOfWeek would hide System.DayOfWeek
using Infragistics.Win;
// using Infragistics.Win.UltraWinToolbars;  // binds nothing in the tree
using Infragistics.Win.UltraWinEditors;

using Zalvevik;
using Zalvevik.WinControl;
using Zalvevik.PIM;
using Zalvevik.WinControl.Schedule;
using zalvevikPim = Zalvevik.PIM;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer 
{
    public partial class AgentPreferences : Form
    {
        #region Variables

//         bool m_closedByOk;  // declared once, in AgentPreferences.cs
        #endregion

        private void wouldPreferMealToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The color starts as White and stays White when no persisted type maps to
            // Prefer_Meal, or when that type has no entry in m_preferenceType2Color. The lookup
            // has two steps: find the preference type whose persistence name is Prefer_Meal, then
            // read that type's color. The first matching type that has a color ends the scan.
            try
            {
                m_PreferenceColor = Color.White;

                foreach (var pair in AgentPreferencesStrings.PreferenceType2PersistenceName)
                {
                    if (pair.Value == AgentPreferencesStrings.Prefer_Meal)
                    {
                        if (m_preferenceType2Color.ContainsKey(pair.Key))
                        {
                            m_PreferenceColor = m_preferenceType2Color[pair.Key];
                            break;
                        }
                    }
                }

                // The drop-down button now shows the chosen type. The drag source addPreference,
                // which LoadPreferenceGrid leaves disabled, becomes usable with its enabled icon.
                // ChangeTimeBarColor runs after m_PreferenceColor has been set, so it sees the new
                // color.
                toolStripDropDownButton1.Text = PrefMeal.Text;
                toolStripDropDownButton1.Image = PrefMeal.Image;
                addPreference.Enabled = true;
                addPreference.Image = Properties.Resources.Add_Preference_Enabled.ToBitmap();
                ChangeTimeBarColor();               
            }
            catch (Exception ex) { TraceTopics.InteractionOptimizer.exception(ex, "wouldPreferMealToolStripMenuItem_Click threw exception"); }
        }
        /// <summary>
        /// Uses the same two-step color lookup as the meal handler, but for Prefer_Break. It falls
        /// back to White when no type or color matches, then updates the button and enables
        /// dragging in the same way.
        /// </summary>
        private void wouldPreferBreakToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_PreferenceColor = Color.White;

                foreach (var pair in AgentPreferencesStrings.PreferenceType2PersistenceName)
                {
                    if (pair.Value == AgentPreferencesStrings.Prefer_Break)
                    {
                        if (m_preferenceType2Color.ContainsKey(pair.Key))
                        {
                            m_PreferenceColor = m_preferenceType2Color[pair.Key];
                            break;
                        }
                    }
                }

                toolStripDropDownButton1.Text = PrefBreak.Text;
                toolStripDropDownButton1.Image = PrefBreak.Image;
                addPreference.Enabled = true;
                addPreference.Image = Properties.Resources.Add_Preference_Enabled.ToBitmap();
                ChangeTimeBarColor();
                
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.wouldPreferBreakToolStripMenuItem_Click: unexpected failure");
            }
        }

        /// <summary>
        /// Recolors every selected time bar in all weekday rows to the current m_PreferenceColor,
        /// whatever color the bar had before. Rows whose dictionary value is null, meaning days not
        /// shown, are skipped. Only BackColor changes; times and cargo stay as they are.
        /// </summary>
        public void ChangePreferencesForSelectedTimeBars()
        {
            using (var scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.ChangePreferencesForSelectedTimeBars"))
            {
                try
                {
                    //selected time bars, regardless of whether drawn in red or green can be changed to whatever the current preference wants to be
                    foreach (var preferencePair in m_Day2PreferenceScheduleItem)
                    {
                        if (preferencePair.Value != null)
                        {
                            foreach (zalvevikTimeBarItem timeBarTemp in preferencePair.Value.TimeBars)
                            {
                                if (timeBarTemp.IsSelected)
                                {
                                    timeBarTemp.BackColor = m_PreferenceColor;
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.ChangePreferencesForSelectedTimeBars()(): unexpected failure");
                }
            }
        }
        /// <summary>
        /// Returns the minutes since midnight of the start picker, truncated. Example: 09:30:40
        /// gives 570.67 total minutes and returns 570. The date part of the picker value is
        /// ignored.
        /// </summary>
        public int StartTimeDuration
        {
            get { return (int)dateTimePickerStartTime.Value.TimeOfDay.TotalMinutes; }
        }
        /// <summary>
        /// Uses the same conversion for the end picker, so an end of 00:00 gives 0, not 1440.
        /// </summary>
        public int EndTimeDuration
        {
            get { return (int)dateTimePickerEndTime.Value.TimeOfDay.TotalMinutes; }

        }

        /// <summary>
        /// Rebuilds the visible weekday rows for the chosen date range. It moves every existing bar
        /// onto the preference start date and makes sure each weekday in the range has a row whose
        /// Cargo is that day's date. It then drops rows outside a non-default range and refills the
        /// schedule control in display order.
        /// </summary>
        public void CheckForPreferenceDayAddition()
        {
            try
            {
                // Only the date parts of the two picker values are used; their times of day are
                // dropped.
                DateTime startDate = Convert.ToDateTime(preferenceStartTime.Value).Date;
                DateTime endDate = Convert.ToDateTime(preferenceStopTime.Value).Date;                
                DateTime preferenceStartTime1 = startDate;

                // The range is capped at one week: an end more than five days after the start is
                // pulled back to start plus six days. Example: start Monday the 1st and end the
                // 20th gives an end of Sunday the 7th, so the loop below visits seven distinct
                // weekdays. An end of the 6th is kept.
                if (endDate > startDate.AddDays(5))
                    endDate = startDate.AddDays(6);

                // m_Day2PreferenceScheduleItem contains the day, zalvevikScheduleItem entry
                foreach (zalvevikScheduleItem tempItem in zalvevikSchedule1.Items)
                {
                    foreach (zalvevikTimeBarItem tbItem in tempItem.TimeBars)
                    {
                        // Each bar keeps its time of day and its length but moves onto the date of
                        // ThisPreference.PreferenceStartTime, the same date AddCustomAreas uses
                        // for the gray areas. Example: a bar from 10:00 to 11:30 on any day
                        // becomes 10:00 to 11:30 on that date. The end is rebuilt from the saved
                        // length, so a bar running past midnight keeps its full length.
                        TimeSpan preAdjustETime = tbItem.End - tbItem.Start;
                        DateTime adjustDuration = new DateTime(ThisPreference.PreferenceStartTime.Year, ThisPreference.PreferenceStartTime.Month,
                                                               ThisPreference.PreferenceStartTime.Day, tbItem.Start.Hour, tbItem.Start.Minute,
                                                               tbItem.Start.Second);
                        tbItem.Start = adjustDuration;
                        tbItem.End = tbItem.Start.Add(preAdjustETime);
                    }
                }

                // Every date in the capped range gets a row for its weekday, created with the
                // localized day name if missing. Cargo is overwritten with that date's string even
                // for an existing row. ApplyChanges later reads the date back from this string
                // with Convert.ToDateTime.
                while (preferenceStartTime1 <= endDate)
                {
                    if (m_Day2PreferenceScheduleItem[preferenceStartTime1.DayOfWeek] == null)
                        m_Day2PreferenceScheduleItem[preferenceStartTime1.DayOfWeek] = new zalvevikScheduleItem(OptimizerStrings.GetLocalizedDayOfWeekString(preferenceStartTime1.DayOfWeek));

                    m_Day2PreferenceScheduleItem[preferenceStartTime1.DayOfWeek].Cargo = preferenceStartTime1.ToString();

                    preferenceStartTime1 = preferenceStartTime1.AddDays(1);
                }

                // Only non-default preferences drop rows here. A row whose Cargo weekday matches
                // no weekday in the range is set to null rather than removed, so its key stays for
                // later lookups. Example: a Monday to Wednesday range keeps three rows and nulls
                // the other four, while any range of seven days keeps all of them.
                if (!ThisPreference.IsPreferenceDefault)
                {
                    List<DayOfWeek> dayOfWeekToDelete = new List<DayOfWeek>();
                    // Keys to drop are gathered first and nulled after the loop, so the dictionary
                    // is not written while it is being enumerated.
                    foreach (KeyValuePair<DayOfWeek, zalvevikScheduleItem> keyValuePair in m_Day2PreferenceScheduleItem)
                    {
                        bool dayOfWeekExistsInDuration = false;
                        if (keyValuePair.Value != null)
                        {
                            preferenceStartTime1 = startDate;

                            if (endDate > startDate.AddDays(5))
                                endDate = startDate.AddDays(6);
                            while (preferenceStartTime1 <= endDate)
                            {
                                if (Convert.ToDateTime(keyValuePair.Value.Cargo).DayOfWeek == preferenceStartTime1.DayOfWeek)
                                {
                                    dayOfWeekExistsInDuration = true;
                                }

                                preferenceStartTime1 = preferenceStartTime1.AddDays(1);
                            }
                            if (!dayOfWeekExistsInDuration)
                            {
                                dayOfWeekToDelete.Add(keyValuePair.Key);
                            }
                        }
                    }
                    foreach (DayOfWeek dayOfWeek in dayOfWeekToDelete)
                    {
                        m_Day2PreferenceScheduleItem[dayOfWeek] = null;
                    }
                }

                // The control is emptied and refilled from the dictionary, so rows nulled above
                // disappear and only non-null rows are shown.
                zalvevikSchedule1.Items.Clear();

                // Default preferences list their rows in the fixed m_sortedDayOfWeek order.
                // Non-default ones follow the calendar from the start date, so a range starting on
                // a Thursday lists Thursday first.
                if (ThisPreference.IsPreferenceDefault)
                {
                    foreach (DayOfWeek key in m_sortedDayOfWeek)
                    {
                        if (m_Day2PreferenceScheduleItem.ContainsKey(key))
                        {
                            if (m_Day2PreferenceScheduleItem[key] != null)
                            {
                                zalvevikSchedule1.Items.Add(m_Day2PreferenceScheduleItem[key]);
                            }
                        }
                    }
                }
                else
                {
                    // The range is read from the pickers and capped again, because
                    // preferenceStartTime1 was used as a loop cursor above.
                    preferenceStartTime1 = Convert.ToDateTime(preferenceStartTime.Value).Date;
                    endDate = Convert.ToDateTime(preferenceStopTime.Value).Date;

                    if (endDate > preferenceStartTime1.AddDays(5))
                        endDate = preferenceStartTime1.AddDays(6);
                    while (preferenceStartTime1 <= endDate)
                    {
                        if (m_Day2PreferenceScheduleItem.ContainsKey(preferenceStartTime1.DayOfWeek))
                        {
                            if (m_Day2PreferenceScheduleItem[preferenceStartTime1.DayOfWeek] != null)
                            {
                                zalvevikSchedule1.Items.Add(m_Day2PreferenceScheduleItem[preferenceStartTime1.DayOfWeek]);
                            }
                        }
                        preferenceStartTime1 = preferenceStartTime1.AddDays(1);
                    }
                }
                // Update and Invalidate make the control repaint with the rebuilt rows.
                zalvevikSchedule1.Update();
                zalvevikSchedule1.Invalidate();
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.CheckForPreferenceDayAddition(): unexpected failure");
            }
        }

        /// <summary>
        /// Grays the parts of each shown day that lie outside the agent's shift, using times from
        /// OptimizerPlugIn.PreferenceShiftStartStopTimes keyed by weekday. The areas are dated on
        /// ThisPreference.PreferenceStartTime, which is where CheckForPreferenceDayAddition places
        /// all bars, so bars and gray areas share one day axis.
        /// </summary>
        private void AddCustomAreas()
        {
            try
            {
                #region Code for adding graying of the area where shift might have to be adjusted
                // clear our the custom areas first
                foreach (var preferencePair in m_Day2PreferenceScheduleItem)
                {
                    // Every row first loses its old areas, so repeated calls do not stack grays.
                    if (preferencePair.Value != null)
                    {
                        preferencePair.Value.CustomAreas.Clear();
                    }
                }


                // now add the custom areas , this is done on the day basis only
                DateTime temp = ThisPreference.PreferenceStartTime.Date;
                foreach (var preferencePair in m_Day2PreferenceScheduleItem)
                {
                    if (preferencePair.Value != null)
                    {
                        // The midnight to 23:59 pair is only a starting value. When the weekday
                        // has no shift entry, nothing is added for that row, so the day stays
                        // fully ungrayed.
                        List<DateTime> startEnd = new List<DateTime>();
                        startEnd.Add(new DateTime(temp.Year, temp.Month, temp.Day, 0, 0, 0));
                        startEnd.Add(new DateTime(temp.Year, temp.Month, temp.Day, 23, 59, 00));
                        if (OptimizerPlugIn.PreferenceShiftStartStopTimes.ContainsKey(preferencePair.Key))
                        {
                            // startEnd now refers to the list held in
                            // PreferenceShiftStartStopTimes. The next two assignments therefore
                            // rewrite that stored list in place, keeping each time of day but
                            // moving it onto the preference start date.
                            startEnd = OptimizerPlugIn.PreferenceShiftStartStopTimes[preferencePair.Key];
                            startEnd[0] = new DateTime(temp.Year, temp.Month, temp.Day, startEnd[0].Hour, startEnd[0].Minute,
                                                           startEnd[0].Second);
                            startEnd[1] = new DateTime(temp.Year, temp.Month, temp.Day, startEnd[1].Hour, startEnd[1].Minute,
                                                       startEnd[1].Second);

                            // A normal day shift grays from midnight up to the shift start and
                            // from the shift end up to 23:59. Example: an 08:00 to 17:00 shift
                            // gives 00:00 to 08:00 and 17:00 to 23:59. Either piece is skipped
                            // when it is five minutes or shorter, so a shift starting at 00:05
                            // gets no leading area.
                            if (startEnd[0] < startEnd[1])
                            {
                                // custom area for each preference item
                                zalvevikCustomArea zalvevikCustomArea1 = new zalvevikCustomArea(startEnd[0].Date, startEnd[0], false);
                                zalvevikCustomArea1.BackColor = Color.Gray;

                                zalvevikCustomArea zalvevikCustomArea2 = new zalvevikCustomArea(startEnd[1],

                                                                       (startEnd[0].Date).AddMinutes((1439)), false);
                                zalvevikCustomArea2.BackColor = Color.Gray;
                                if ((zalvevikCustomArea1.End - zalvevikCustomArea1.Start).TotalMinutes > 5)
                                {
                                    preferencePair.Value.CustomAreas.Add(zalvevikCustomArea1);
                                }
                                if ((zalvevikCustomArea2.End - zalvevikCustomArea2.Start).TotalMinutes > 5)
                                {
                                    preferencePair.Value.CustomAreas.Add(zalvevikCustomArea2);
                                }
                            }
                            else
                            {
                                // When the start is not before the end, as with a 22:00 to 06:00
                                // shift, one gray area runs from the end to the start, here 06:00
                                // to 22:00, with no five-minute check. Equal times give a
                                // zero-length area.
                                zalvevikCustomArea zalvevikCustomArea1 = new zalvevikCustomArea(startEnd[1], startEnd[0], false);
                                zalvevikCustomArea1.BackColor = Color.Gray;

                                preferencePair.Value.CustomAreas.Add(zalvevikCustomArea1);
                            }
                        }
                    }
                }

                #endregion
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.AddCustomAreas: unexpected failure");
            }
        }


        /// <summary>
        /// Asks before discarding edits when the form closes without a successful OK and something
        /// has changed. Cancel keeps the form open. Yes cancels this close and saves the way OK
        /// does. No lets the close go ahead.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!m_closedByOk && m_IsCurrentPreferenceChangedAtAll)
                {
                    DialogResult dialogResult = LocalizedMessageBox.Show(AgentPreferencesStrings.Edit_Preference, this._orginalPreferenceFormText, MessageBoxButtons.YesNoCancel);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (dialogResult == DialogResult.Yes)
                    {
                        // On Yes the close is always cancelled, so the form stays open while
                        // saving. A past stop date or a failed ApplyChanges also leaves it open,
                        // with m_closedByOk false, so the user can correct the entry.
                        DialogResult = DialogResult.None;
                        e.Cancel = true;
                        if (!isDefault.Checked)
                        {
                            // A non-default preference whose stop date is before today is refused
                            // with a warning. Default preferences skip this date check.
                            if (((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                            {
                                LocalizedMessageBox.Show(AgentPreferencesStrings.Override_Preference_PastDate_SaveWarning,
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                m_closedByOk = false;
                                return;
                            }
                        }
                        if (ApplyChanges())
                        {
                            m_closedByOk = true;
                            // The save runs on the worker only after ApplyChanges has filled
                            // m_AgentPreferenceData for this entry.
                            saveAgentPreference.RunWorkerAsync();
                        }
                        else
                        {
                            m_closedByOk = false;
                            return;
                        }
                    }
                    else
                    {
                        // On No, a newly added preference loses its entry ID and the close
                        // proceeds through the base handler.
                        if (ActionType == "add")
                        {
                            ThisPreference.PreferenceEntryID = String.Empty;
                        }
                        _isFormGettingClosed = true;
                        base.OnClosing(e);
                    }
                }
                else
                {
                    // There is nothing to ask about here: either OK already succeeded or nothing
                    // changed.
                    _isFormGettingClosed = true;
                    base.OnClosing(e);
                }
            }
            catch (Exception ex) { TraceTopics.InteractionOptimizer.exception(ex, "OnClosing failed"); m_closedByOk = false; e.Cancel = true; }
        }
        /// <summary>
        /// With Apply enabled, OK validates and saves. Otherwise nothing is pending and the form
        /// simply closes.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (btnApply.Enabled == true)
                {
                    // Resetting DialogResult to None keeps a modal form open after this click
                    // while the date check, ApplyChanges and the save run.
                    DialogResult = DialogResult.None;
                    if (!isDefault.Checked)
                    {
                        if (((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                        {
                            LocalizedMessageBox.Show(AgentPreferencesStrings.Override_Preference_PastDate_SaveWarning, this._orginalPreferenceFormText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }

                    if (ApplyChanges())
                    {
                        m_closedByOk = true;
                        // Both buttons stay disabled while the save runs, so further clicks cannot
                        // start it a second time.
                        btnOk.Enabled = false;
                        btnApply.Enabled = false;                        
                        saveAgentPreference.RunWorkerAsync();                      
                        
                    }
                    else
                    {
                        // On failure the buttons are re-enabled so the user can fix the input and
                        // retry. ApplyChanges has already shown or set the error.
                        m_closedByOk = false;
                        btnOk.Enabled = true;
                        btnApply.Enabled = true;                        
                    }
                }
                else
                {
                    _isFormGettingClosed = true;
                    Close();
                }
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.btnOk_Click failed");
            }

        }

        /// <summary>
        /// Validates the form and turns the drawn time bars into the AgentPreferenceData list for
        /// this entry, stored in m_AgentPreferenceData. It returns false without touching
        /// m_AgentPreferenceData on a lost connection, an unreadable date picker, a bad name or
        /// date range, or overlapping bars. On the later failures, ThisPreference may already hold
        /// the rejected form values.
        /// </summary>
        private bool ApplyChanges()
        {
            try
            {
                // When ConnManager.Up or OptimizerPlugIn.TransAvailable is false, the save is
                // refused at once, before any form value is copied.
                if (!ConnManager.Up || !OptimizerPlugIn.TransAvailable)
                {
                    LocalizedMessageBox.Show(AgentPreferencesStrings.Error_ConnectingToServer_SavingPreference,
                                                this._orginalPreferenceFormText, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    TraceTopics.InteractionOptimizer.error("Changes made could not be saved. Error connecting to the server.");
                    return false;
                }

                int intervalValue = 15;
                // Each picker value is test-cast to DateTime. A null or non-DateTime value throws
                // here and is reported next to that picker. A good value clears any earlier error
                // on the picker.
                try
                {
                    DateTime dt = (DateTime)preferenceStartTime.Value;
                    errorProvider1.SetError(preferenceStartTime, "");
                }
                catch (Exception)
                {
                    TraceTopics.InteractionOptimizer.error("Changes made could not be saved. Error Validating the datetime control for preference start time.");
                    errorProvider1.SetError(preferenceStartTime, AgentPreferencesStrings.Invalid_PreferenceEntryDate);
                    return false;
                }
                try
                {
                    DateTime dt = (DateTime)preferenceStopTime.Value;
                    errorProvider1.SetError(preferenceStopTime, "");
                }
                catch (Exception)
                {
                    TraceTopics.InteractionOptimizer.error("Changes made could not be saved. Error Validating the datetime control for preference stop time.");
                    errorProvider1.SetError(preferenceStopTime, AgentPreferencesStrings.Invalid_PreferenceEntryDate);
                    return false;
                }

                // validations
                ThisPreference.PreferenceName = preferenceName.Text;
                // The form values are copied into ThisPreference before they are checked, so on a
                // validation failure ThisPreference already holds the rejected values.
                ThisPreference.PreferenceStartTime = Convert.ToDateTime(preferenceStartTime.Value);
                ThisPreference.PreferenceStopTime = Convert.ToDateTime(preferenceStopTime.Value);
                ThisPreference.IsPreferenceDefault = isDefault.Checked;

                // Checks run in order and the first failure wins: an empty name for a new entry,
                // then a start date after the stop date, then, for defaults only, a span shorter
                // than a week. Example: a default starting on the 1st must stop on the 7th or
                // later, so stopping on the 6th is refused. All three errors are shown on the name
                // field.
                if (ActionType == "add" & ThisPreference.PreferenceName == String.Empty)
                {
                    errorProvider1.SetError(this.preferenceName, AgentPreferencesStrings.Valid_PreferenceEntryName);
                    DialogResult = DialogResult.None;
                    return false;
                }
                else if (ThisPreference.PreferenceStartTime.Date > ThisPreference.PreferenceStopTime.Date)
                {
                    errorProvider1.SetError(this.preferenceName, AgentPreferencesStrings.PreferenceEntryStart_Cannot_Be_GreaterThan_Stop);
                    DialogResult = DialogResult.None;
                    return false;
                }
                else if (ThisPreference.IsPreferenceDefault)
                {
                    if (ThisPreference.PreferenceStopTime.Date < ThisPreference.PreferenceStartTime.AddDays(6).Date)
                    {
                        errorProvider1.SetError(preferenceName, AgentPreferencesStrings.DefaultPreference_MinimimDuration_OneWeek);
                        DialogResult = DialogResult.None;
                        return false;
                    }
                }

                errorProvider1.SetError(this.preferenceName, "");


                // checking if timebar overlap with each other and having required granularity
                intervalValue = 15;

                // Granularity index 1 means 30 minutes, index 2 means 60, and any other index
                // keeps 15.
                if (comboBoxTimeGranularity.SelectedIndex == 1)
                {
                    intervalValue = 30;
                }
                if (comboBoxTimeGranularity.SelectedIndex == 2)
                {
                    intervalValue = 60;
                }

                // timeBarOverlap only ever turns true, so one conflicting bar anywhere fails the
                // whole save. Every bar is still checked and rounded.
                bool timeBarOverlap = false;
                int intervalInMins = 15;


                foreach (zalvevikScheduleItem scheduleItemObject in zalvevikSchedule1.Items)
                {
                    foreach (zalvevikTimeBarItem timeBarItemObject in scheduleItemObject.TimeBars)
                    {
                        // The on-grid test always uses 15 minutes, while rounding uses the
                        // selected granularity. Example with 30: a bar starting at 09:10 fails the
                        // test and is passed to Convert2RoundedTime with 30, while one starting at
                        // 09:15 passes and is left as is.
                        if (timeBarItemObject.Start.Minute % intervalInMins != 0)
                        {
                            TraceTopics.InteractionOptimizer.warning("Time bar starting at \'{}\' fails granularity requirements. Readjusting...", timeBarItemObject.Start);
                            timeBarItemObject.Start = OptimizerPlugIn.Convert2RoundedTime(timeBarItemObject.Start, intervalValue);
                        }
                        if (timeBarItemObject.End.Minute % intervalInMins != 0)
                        {
                            TraceTopics.InteractionOptimizer.warning("Time bar ending at \'{}\' fails granularity requirements. Readjusting...", timeBarItemObject.End);
                            timeBarItemObject.End = OptimizerPlugIn.Convert2RoundedTime(timeBarItemObject.End, intervalValue);
                        }
                        // The conflict check runs after rounding, so it sees the adjusted times.
                        timeBarOverlap = zalvevikSchedule1.TimeBarConflicts(timeBarItemObject, scheduleItemObject).Count > 0 ? true : timeBarOverlap;
                    }
                }

                if (timeBarOverlap)
                {
                    LocalizedMessageBox.Show(AgentPreferencesStrings.Preference_TimeBar_Overlap_Warning,
                                        this._orginalPreferenceFormText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return false;
                }

                // For default preferences the start is rebuilt with the fixed year written here,
                // keeping month and day and dropping the time. CheckForPreferenceEntryOverlappings
                // applies the same year when comparing defaults.
                DateTime sunDayOfThisWeekDate = ThisPreference.PreferenceStartTime;
                if (ThisPreference.IsPreferenceDefault == true)
                {
                    sunDayOfThisWeekDate = new DateTime(2004, ThisPreference.PreferenceStartTime.Month, ThisPreference.PreferenceStartTime.Day, 0, 0, 0);
                }

                List<AgentPreferenceData> tempListOfAgentPreferenceData = new List<AgentPreferenceData>();

                foreach (KeyValuePair<DayOfWeek, zalvevikScheduleItem> keyValuePair in m_Day2PreferenceScheduleItem)
                {
                    if (keyValuePair.Value != null)
                    {
                        foreach (zalvevikTimeBarItem timeBarItem in keyValuePair.Value.TimeBars)
                        {
                            // The row's date comes from its Cargo string. For a default preference
                            // it is replaced by the day, within the seven days from
                            // sunDayOfThisWeekDate, that has the same weekday. Example: a window
                            // starting on a Tuesday and a Friday row give the window's fourth day.
                            DateTime candidateDate = Convert.ToDateTime(keyValuePair.Value.Cargo);

                            if (ThisPreference.IsPreferenceDefault)
                            {
                                for (DateTime itrDate = sunDayOfThisWeekDate; itrDate <= sunDayOfThisWeekDate.AddDays(6); itrDate = itrDate.AddDays(1))
                                {
                                    if (itrDate.DayOfWeek == candidateDate.DayOfWeek)
                                    {
                                        candidateDate = itrDate;
                                        break;
                                    }
                                }
                            }

                            // Only the bar's time of day is kept; its date comes from
                            // candidateDate.
                            DateTime savingStartTime = new DateTime(candidateDate.Year, candidateDate.Month, candidateDate.Day, timeBarItem.Start.Hour, timeBarItem.Start.Minute, timeBarItem.Start.Second);
                            DateTime savingEndTime = new DateTime(candidateDate.Year, candidateDate.Month, candidateDate.Day, timeBarItem.End.Hour, timeBarItem.End.Minute, timeBarItem.End.Second);

                            // A bar ending at 00:00 would otherwise end before it starts on the
                            // same date, so its end becomes midnight of the next day. Example:
                            // 22:00 to 00:00 on the 3rd is saved as the 3rd at 22:00 to the 4th at
                            // 00:00.
                            if ((savingEndTime.Hour == 0) && (savingEndTime.Minute == 0))
                                savingEndTime = savingStartTime.AddDays(1).Date;
                            // Each entry carries the bar's Cargo, TaskID and LocationID together
                            // with this preference's entry ID.
                            tempListOfAgentPreferenceData.Add(new AgentPreferenceData(timeBarItem.Cargo, ThisPreference.PreferenceEntryID,
                                                                                        timeBarItem.TaskID, savingStartTime,
                                                                                        savingEndTime, timeBarItem.LocationID));
                        }

                    }
                }

                // Default preferences store start and stop with the same fixed year and no time of
                // day, matching the dates used for the bars above.
                if (ThisPreference.IsPreferenceDefault)
                {
                    ThisPreference.PreferenceStartTime = new DateTime(sunDayOfThisWeekDate.Year, ThisPreference.PreferenceStartTime.Month, ThisPreference.PreferenceStartTime.Day, 0,
                                                                     0, 0);
                    ThisPreference.PreferenceStopTime = new DateTime(sunDayOfThisWeekDate.Year, ThisPreference.PreferenceStopTime.Month, ThisPreference.PreferenceStopTime.Day, 0, 0,
                                                                     0);
                }
                // The new list replaces any earlier one for the same entry ID, so applying twice
                // does not duplicate bars.
                if (m_AgentPreferenceData.ContainsKey(ThisPreference.PreferenceEntryID))
                    m_AgentPreferenceData[ThisPreference.PreferenceEntryID] = tempListOfAgentPreferenceData;
                else
                    m_AgentPreferenceData.Add(ThisPreference.PreferenceEntryID, tempListOfAgentPreferenceData);

                // IsLastChangesSaved is cleared to mark the data as applied but not yet saved.
                // Callers start the save only after this method returns true.
                ThisPreference.IsLastChangesSaved = false;

                return true;
            }

            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ApplyChanges threw exception");
                return false;
            }
        }

        /// <summary>
        /// Returns false after a warning when this preference's date range shares a day with
        /// another preference of the same kind: default against default, or non-default against
        /// non-default. A default may overlap a non-default. If the check itself throws, the
        /// failure is traced and true is still returned.
        /// </summary>
        public bool CheckForPreferenceEntryOverlappings()
        {
            using (var scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.CheckForPreferenceEntryOverlappings()"))
                try
                {


                    DateTime modifiedStartDate = ThisPreference.PreferenceStartTime;
                    DateTime modifiedStopDate = ThisPreference.PreferenceStopTime;

                    // Defaults are compared using the fixed year that ApplyChanges stores them
                    // with, keeping month and day.
                    if (ThisPreference.IsPreferenceDefault)
                    {
                        modifiedStartDate = new DateTime(2004, modifiedStartDate.Month, modifiedStartDate.Day, 0, 0, 0);
                        modifiedStopDate = new DateTime(2004, modifiedStopDate.Month, modifiedStopDate.Day, 0, 0, 0);
                    }
                    // iterate through OtherPreferenceDateRange
                    foreach (AgentPreferenceEntry agentPreferenceEntry in OtherPreferenceList.Values)
                    {
                        // Together the two clauses hold whenever the other entry and this one have
                        // at least one day in common. Example: another entry from the 10th to the
                        // 15th against this 8th to 12th fails the first clause but matches the
                        // second.
                        if ((agentPreferenceEntry.PreferenceStartTime.Date <= modifiedStartDate.Date
                             && agentPreferenceEntry.PreferenceStopTime.Date >= modifiedStartDate.Date) ||
                            (agentPreferenceEntry.PreferenceStartTime.Date <= modifiedStopDate.Date
                             && agentPreferenceEntry.PreferenceStopTime.Date >= modifiedStartDate.Date))
                        {
                            // The second half of each condition compares the other entry's flag
                            // with this preference's flag. These two branches therefore fire only
                            // when both are default or both are non-default.
                            if (agentPreferenceEntry.IsPreferenceDefault && agentPreferenceEntry.IsPreferenceDefault == ThisPreference.IsPreferenceDefault)
                            {
                                LocalizedMessageBox.Show(
                                       string.Format(AgentPreferencesStrings.Preference_Default_Default_Overlap_Warning, agentPreferenceEntry.PreferenceName), this._orginalPreferenceFormText, MessageBoxButtons.OK,
                                       MessageBoxIcon.Warning);
                                DialogResult = DialogResult.None;
                                return false;
                            }
                            else if (!agentPreferenceEntry.IsPreferenceDefault && !agentPreferenceEntry.IsPreferenceDefault == !ThisPreference.IsPreferenceDefault)
                            {
                                LocalizedMessageBox.Show(string.Format(AgentPreferencesStrings.Preference_NonDefault_NonDefault_Overlap_Warning, agentPreferenceEntry.PreferenceName), this._orginalPreferenceFormText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                DialogResult = DialogResult.None;
                                return false;
                            }
                        }
                    }
                    TraceTopics.InteractionOptimizer.verbose("New/edited preference does not overlap with adjacent preferences. Hence applying...");
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.CheckForPreferenceEntryOverlappings failed");

                }

            return true;

        }

        /// <summary>
        /// Pushes the just-saved preference into the OtherPreferenceList of every other open
        /// preference form, so their overlap checks see its new dates. The form whose key equals
        /// the saved entry ID is skipped.
        /// </summary>
        private void BroadCastChangesToViewers()
        {
            try
            {
                foreach (KeyValuePair<string, AgentPreferences> agentPreferencesEntry in OptimizerPlugIn.CurrentlyViewedPreferences)
                {
                    if (agentPreferencesEntry.Key != LastSavedThisPreference.PreferenceEntryID)
                    {
                        bool preferenceEntryExists = false;
                        // A matching entry is replaced by a new AgentPreferenceEntry built from
                        // the saved fields, and the scan stops right after that write. When
                        // nothing matches, the LastSavedThisPreference object itself is added
                        // under its ID.
                        foreach (KeyValuePair<string, AgentPreferenceEntry> preferenceEntry in agentPreferencesEntry.Value.OtherPreferenceList)
                        {
                            if (preferenceEntry.Key == LastSavedThisPreference.PreferenceEntryID)
                            {
                                preferenceEntryExists = true;
                                agentPreferencesEntry.Value.OtherPreferenceList[preferenceEntry.Key] = new AgentPreferenceEntry(LastSavedThisPreference.PreferenceEntryID, LastSavedThisPreference.PreferenceName, LastSavedThisPreference.PreferenceStartTime, LastSavedThisPreference.PreferenceStopTime, LastSavedThisPreference.IsPreferenceDefault);
                                break;
                            }
                        }
                        if (!preferenceEntryExists)
                            agentPreferencesEntry.Value.OtherPreferenceList.Add(LastSavedThisPreference.PreferenceEntryID, LastSavedThisPreference);
                    }

                }

            }
            catch (Exception ex) { TraceTopics.InteractionOptimizer.exception(ex, "BroadCastChangesToViewers failed"); }
        }
        /// <summary>
        /// The close goes through OnClosing, which asks about unsaved changes when some exist.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }



        /// <summary>
        /// Sets up the schedule grid. InitPreference and InitPreferenceRows run first, then drag
        /// and drop is wired and the time bar style is added.
        /// </summary>
        private void LoadPreferenceGrid()
        {
            using (var scope = TraceTopics.InteractionOptimizer.scope("AgentPreferences.LoadPreferenceGrid()"))
                try
                {
                    InitPreference();
                    // based on the summary data populate the rows
                    InitPreferenceRows();

                    // Drag and drop is wired inside its own try block, so a failure there is
                    // traced without skipping the styling below. addPreference starts disabled
                    // until a type is chosen from the drop-down menu.
                    try
                    {
                        zalvevikSchedule1.DragEnter += new DragEventHandler(zalvevikSchedule1_DragEnter);
                        zalvevikSchedule1.BeforeTimeBarDrop +=new zalvevikSchedule.EventBeforeTimeBarDropHandler(zalvevikSchedule1_BeforeTimeBarDrop);
                        zalvevikSchedule1.AllowDrop = true;
                        addPreference.MouseDown +=new MouseEventHandler(dragDropPreference_MouseDown);
                        addPreference.Enabled = false;
                        dragPreferenceToolTip.SetToolTip(addPreference, AgentPreferencesStrings.Preference_DragDrop_ToolTipText);                                        
                        dragPreferenceToolTip.ShowAlways = true;
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.LoadPreferenceGrid(): Exception occured while registering for drag drop event");
                    }

                    // Rows get a height offset of 3, and one added time bar style sets the bar
                    // height to 15.
                    zalvevikSchedule1.ItemHeightOffset = 3;

                    zalvevikTimeBarStyle zalvevikTimeBarStyle1 = new zalvevikTimeBarStyle();
                    zalvevikTimeBarStyle1.BarHeight = 15;
                    zalvevikSchedule1.TimeBarStyles.Add(zalvevikTimeBarStyle1);
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.LoadPreferenceGrid(): unexpected failure");
                }
        }
    }
}
