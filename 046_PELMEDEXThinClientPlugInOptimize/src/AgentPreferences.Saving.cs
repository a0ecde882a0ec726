/*
 * Saves an agent's schedule preference entry and its preference data through
 * OptimizerPlugIn.OptimizerTrans, and handles the form events that check the entry's dates, its
 * name and the calendar's display end. SaveAgentPreferenceData reports progress through
 * saveAgentPreference, the worker that btnApply_Click starts once ApplyChanges succeeds. Shared
 * state ties the parts together. m_InitialSavedPreferenceDataIDList holds the IDs known to be
 * stored, and each calendar time bar carries its ID in Cargo and an add or edit flag in
 * LocationID. The stop-time handler flags every stored bar edit so the next save rewrites it.
 * m_InitialLoad and m_bAllowCalendarTimeChangeProcess keep handlers from reacting to changes the
 * code makes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
// using Infragistics.Win.UltraWinSchedule;  // nothing of it is used here; its DayOfWeek would hide System.DayOfWeek
using Zalvevik.WinControl.Schedule;
using Zalvevik.PIM;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.Data.TransactionBuilder;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class AgentPreferences : Form
    {
        /// <summary>
        /// Used to save all the Preference Data and Delete the Unsaved if any
        /// </summary>
        public void SaveAgentPreferenceData() // Raised by Worker Thread
        {
            // Builds one CSchedulePreference per item of the current entry's list and writes each
            // add or edit. It then deletes every baseline ID that is missing from the list and
            // rebuilds the baseline from the time bars. IDs whose insert or update threw are
            // collected in failedPreferenceDataIDList, so their bars keep their flags for a later
            // save.
            using (ScopeTrace tracer = TraceTopics.InteractionOptimizer.scope("AgentPreferences.SaveAgentPreferenceData"))
            {
                // Any exception outside the per-call try blocks is logged by the outer catch and
                // not rethrown. The caller gets no sign of the failure, and the remaining steps,
                // including the baseline rebuild, do not run.
                try
                {
                    List<AgentPreferenceData> preferenceDataList = new List<AgentPreferenceData>();
                    List<string> failedPreferenceDataIDList = new List<string>();
                    // When no list is stored for the current entry, preferenceDataList stays empty
                    // and no writes happen, and the delete pass below removes every ID in the
                    // baseline.
                    if (m_AgentPreferenceData.ContainsKey(ThisPreference.PreferenceEntryID))
                    {
                        // This is the stored list itself rather than a copy, so the delete pass
                        // below compares against exactly the items just processed.
                        preferenceDataList = m_AgentPreferenceData[ThisPreference.PreferenceEntryID];
                        // Progress starts at 20 and grows by 10 per item, capped at 80 when
                        // reported: the first item reports 20, the seventh reports 80, and every
                        // later item also reports 80.
                        int progressPercentage = 20;
                        foreach (AgentPreferenceData preferenceData in preferenceDataList)
                        {
                            // Every item gets a fully built record, even one whose DataFlag is
                            // neither add nor edit; such a record is simply never sent.
                            CSchedulePreference newPreference = new CSchedulePreference();

                            // The record reuses the item's own ID and the current entry's ID, so
                            // an update addresses the row that an earlier insert wrote under the
                            // same ID.
                            newPreference.strSchedulePreferenceID = preferenceData.PreferenceDataID;
                            newPreference.strSchedulePreferencesEntryID = ThisPreference.PreferenceEntryID;
                            
                            // Rating codes 3 and 4 are stored as rating 2 plus an activity type,
                            // Meal for 3 and Break for 4; any other code is stored as the rating
                            // itself.
                            if (AgentPreferencesStrings.GetPreferenceRatingForPreferenceType(preferenceData.PreferenceType) == 3)
                            {
                                newPreference.nRating = 2;
                                newPreference.strActivityTypeID = OptimizerPlugIn.GetActivityTypeId(OptimizerStrings.ActivityName_Meal);
                            }
                            else if (AgentPreferencesStrings.GetPreferenceRatingForPreferenceType(preferenceData.PreferenceType) == 4)
                            {
                                newPreference.nRating = 2;
                                newPreference.strActivityTypeID = OptimizerPlugIn.GetActivityTypeId(OptimizerStrings.ActivityName_Break);
                            }
                            else
                            {
                                newPreference.nRating = AgentPreferencesStrings.GetPreferenceRatingForPreferenceType(preferenceData.PreferenceType);
                            }

                            // ToUniversalTime treats a local or unspecified time as local and
                            // leaves a time already marked UTC unchanged.
                            newPreference.dtStartDateTimeUTC = preferenceData.PreferenceStartTime.ToUniversalTime();
                            // Length is the whole minutes between start and stop, truncated by the
                            // cast: a bar from 09:00 to 10:30 gives 90.
                            newPreference.nLength = (long)(preferenceData.PreferenceStopTime - preferenceData.PreferenceStartTime).TotalMinutes;
                            newPreference.dtModifyDateTimeUTC = DateTime.Now.ToUniversalTime();
                            // Here the modifier is the agent ID, whereas SaveAgentPreferenceEntry
                            // records the agent name.
                            newPreference.strModifierUserID = OptimizerPlugIn.OptimizerAgentID;

                            // The add and edit checks are separate ifs on exact lower-case text;
                            // any other value, including an empty one, matches neither, and the
                            // item is not written.
                            if (preferenceData.DataFlag == "add")
                            {
                                #region Raise WorkerThread Reportprogress Event
                                // Progress is reported only for items that are written, and the
                                // cap leaves room for the 80 and 90 reported after the loop.
                                if (progressPercentage > 80)
                                {
                                    progressPercentage = 80;
                                }
                                saveAgentPreference.ReportProgress(progressPercentage);
                                #endregion

                                // Since preference data is being added newly, we call this method to insert it
                                TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreferenceData: Inserting a new preference data.");
                                string preferenceDataInsertLog = String.Format("AgentPreferences.SaveAgentPreferenceData: Inserting the preference data with Preference Entry ID =  {0}, Preference Data ID =  {1}" +
                                    "ActivityType ID = {2}, StartTimeUTC = {3}" +
                                    "StopTimeUTC = {4}",
                                    ThisPreference.PreferenceEntryID, preferenceData.PreferenceDataID,
                                    OptimizerPlugIn.OptimizerAgentID,
                                    preferenceData.PreferenceStartTime.ToUniversalTime(),
                                    preferenceData.PreferenceStopTime.ToUniversalTime());
                                preferenceDataInsertLog = String.Intern(preferenceDataInsertLog);
                                TraceTopics.InteractionOptimizer.note(preferenceDataInsertLog);
                                long lTransID = 0;
                                try
                                {
                                    // A failed insert does not stop the save; the loop goes on
                                    // with the next item.
                                    OptimizerPlugIn.OptimizerTrans.InsertSchedulePreference(newPreference, ref lTransID);
                                }
                                catch (Exception ex)
                                {
                                    TraceTopics.InteractionOptimizer.exception(ex,
                                        "AgentPreferences.SaveAgentPreferenceData: Exception thrown while executing InsertSchedulePreference");
                                    // Recording the ID makes the rebuild below leave the bar's add
                                    // flag in place and keep its ID out of the baseline, so a
                                    // later save inserts it again rather than deleting it.
                                    failedPreferenceDataIDList.Add(preferenceData.PreferenceDataID);
                                }
                            }

                            if (preferenceData.DataFlag == "edit")
                            {
                                #region Raise WorkerThread Reportprogress Event
                                if (progressPercentage > 80)
                                {
                                    progressPercentage = 80;
                                }
                                saveAgentPreference.ReportProgress(progressPercentage);
                                #endregion

                                // Since preference data is being modified, we call this method to update the existing row
                                TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreferenceData: Updating preference data.");
                                string preferenceDataUpdateLog = String.Format("AgentPreferences.SaveAgentPreferenceData: Updating the preference data with Preference Entry ID =  {0}, Preference Data ID =  {1}" +
                                    "ActivityType ID = {2}, StartTimeUTC = {3}" +
                                    "StopTimeUTC = {4}",
                                    ThisPreference.PreferenceEntryID, preferenceData.PreferenceDataID,
                                    OptimizerPlugIn.OptimizerAgentID,
                                    preferenceData.PreferenceStartTime.ToUniversalTime(),
                                    preferenceData.PreferenceStopTime.ToUniversalTime());
                                preferenceDataUpdateLog = String.Intern(preferenceDataUpdateLog);
                                TraceTopics.InteractionOptimizer.note(preferenceDataUpdateLog);
                                long lTransID = 0;
                                try
                                {
                                    OptimizerPlugIn.OptimizerTrans.UpdateSchedulePreference(newPreference, ref lTransID);
                                }
                                catch (Exception ex)
                                {
                                    TraceTopics.InteractionOptimizer.exception(ex,
                                        "AgentPreferences.SaveAgentPreferenceData: Exception thrown while executing UpdateSchedulePreference");
                                    // A failed update keeps its ID in the baseline and also keeps
                                    // its edit flag, so the next save tries the update again.
                                    failedPreferenceDataIDList.Add(preferenceData.PreferenceDataID);
                                }
                            }
                            // The counter advances for every item, written or not, so skipped
                            // items still move later reports toward the cap.
                            progressPercentage = progressPercentage + 10;
                        }
                    }
                    // Reported on every path, so a save with no data for the entry goes straight
                    // to 80.
                    saveAgentPreference.ReportProgress(80);

                    // Each ID that was stored when the baseline was last built, but is no longer
                    // in the current list, is deleted from the store. The inner loop is a linear
                    // search, so the cost grows with baseline size times list size.
                    foreach (string previousSavedPreferenceDataID in m_InitialSavedPreferenceDataIDList)
                    {
                        bool IsPreferenceDataIDExist = false;

                        foreach (AgentPreferenceData preferenceData in preferenceDataList)
                        {
                            if (preferenceData.PreferenceDataID == previousSavedPreferenceDataID)
                            {
                                IsPreferenceDataIDExist = true;
                                break;
                            }
                        }
                        if (!IsPreferenceDataIDExist)
                        {
                            TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreferenceData: Deleting preference data.");
                            string preferenceDataDeleteLog = String.Format("AgentPreferences.SaveAgentPreferenceData: Deleting the preference data with Preference Data ID =  {0}",
                                previousSavedPreferenceDataID);
                            preferenceDataDeleteLog = String.Intern(preferenceDataDeleteLog);
                            TraceTopics.InteractionOptimizer.note(preferenceDataDeleteLog);
                            long lTransID = 0;
                            try
                            {
                                OptimizerPlugIn.OptimizerTrans.DeleteSchedulePreference(previousSavedPreferenceDataID, ref lTransID);
                            }
                            catch (Exception ex)
                            {
                                // A failed delete is only logged. Its ID is not added to
                                // failedPreferenceDataIDList, so the rebuild below gives it no
                                // special handling.
                                TraceTopics.InteractionOptimizer.exception(ex,
                                    "AgentPreferences.SaveAgentPreferenceData: Exception thrown while executing DeleteSchedulePreference");
                            }
                        }
                    }

                    // The baseline is rebuilt from the calendar time bars so the next save
                    // compares against what has just been written. Each bar's LocationID, which
                    // holds its add or edit flag, is cleared unless its write did not succeed.
                    m_InitialSavedPreferenceDataIDList.Clear();
                    // The rebuild walks the time bars of every day rather than preferenceDataList,
                    // reading each bar's Cargo as its preference data ID; days mapped to null are
                    // skipped.
                    foreach (KeyValuePair<DayOfWeek, zalvevikScheduleItem> kvp in m_Day2PreferenceScheduleItem)
                    {
                        if (kvp.Value != null)
                        {
                            foreach (zalvevikTimeBarItem timebarItem in kvp.Value.TimeBars)
                            {
                                // For a bar whose write failed, the flag is left as it is. A
                                // non-add bar already had a stored row, so its ID stays in the
                                // baseline. A failed add is left out, so no later save tries to
                                // delete a row that was never written.
                                if (failedPreferenceDataIDList.Contains(timebarItem.Cargo as string))
                                {
                                    if (timebarItem.LocationID != "add")
                                    {
                                        m_InitialSavedPreferenceDataIDList.Add(timebarItem.Cargo as string);
                                    }
                                    continue;
                                }
                                m_InitialSavedPreferenceDataIDList.Add(timebarItem.Cargo as string);
                                // Clearing the flag marks the bar as saved; the stop-time handler
                                // may later set it back to edit.
                                timebarItem.LocationID = string.Empty;
                            }
                        }
                    }
                    saveAgentPreference.ReportProgress(90);
                }
                catch(Exception saveAgentPrefException)
                {
                    TraceTopics.InteractionOptimizer.exception(saveAgentPrefException, "AgentPreferences.SaveAgentPreferenceData: unexpected failure");
                }
            }
        }

        /// <summary>
        /// Used to save information about Preference Entry i.e. Name, IsDefault, preferenceStart Time and End Time
        /// </summary>
        public bool SaveAgentPreferenceEntry(AgentPreferenceEntry preferenceEntry, bool IsNew) // Raised By Worker Thread
        {
            // Builds a CSchedulePreferencesEntry from the given entry and inserts it when IsNew is
            // true, otherwise updates it. The method returns false only when the insert or update
            // call throws. Errors anywhere else are logged by the outer catch, and the method
            // still returns true.
            using (ScopeTrace tracer = TraceTopics.InteractionOptimizer.scope("AgentPreferences.SaveAgentPreferenceEntry"))
            {
                try
                {
                    CSchedulePreferencesEntry newPreferenceEntry = new CSchedulePreferencesEntry();
                    newPreferenceEntry.strSchedulePreferencesEntryID = preferenceEntry.PreferenceEntryID;
                    newPreferenceEntry.strAgentID = OptimizerPlugIn.OptimizerAgentID;
                    newPreferenceEntry.strEntryName = preferenceEntry.PreferenceName;
                    newPreferenceEntry.bIsDefault = preferenceEntry.IsPreferenceDefault;
                    
                    // The range is widened to whole days. Start becomes local midnight of its date
                    // and stop becomes 23:59 of its date (1439 minutes after midnight), each then
                    // converted to UTC. A stop of 15:00 on a given day is therefore stored as
                    // 23:59 local time that day, shifted by the UTC offset.
                    newPreferenceEntry.dtStartDateTimeUTC = preferenceEntry.PreferenceStartTime.Date.ToUniversalTime();
                    newPreferenceEntry.dtStopDateTimeUTC = preferenceEntry.PreferenceStopTime.Date.AddMinutes(1439).ToUniversalTime();
                    newPreferenceEntry.dtModifyDateTimeUTC = DateTime.Now.ToUniversalTime();
                    
                    // Get current logged in user name
                    newPreferenceEntry.strModifierUserID = OptimizerPlugIn.OptimizerAgentName;

                    if (IsNew)
                    {
                        // Since preference entry is being added newly, we call this method to insert it
                        TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreferenceEntry: Inserting a new preference entry.");
                        // The logged start and stop are the raw entry times converted to UTC, not
                        // the day-widened values that are actually sent.
                        string preferenceEntryInsertLog = string.Format("AgentPreferences.SaveAgentPreferenceEntry: Inserting the preference entry with ID =  {0}, Agent ID = {1}, Entry Name = {2}, IsDefault = {3}, " +
                            " StartTimeUTC = {4}" +
                            "StopTimeUTC = {5}",
                            preferenceEntry.PreferenceEntryID, OptimizerPlugIn.OptimizerAgentID,
                            preferenceEntry.PreferenceName, preferenceEntry.IsPreferenceDefault.ToString(), preferenceEntry.PreferenceStartTime.ToUniversalTime(), preferenceEntry.PreferenceStopTime.ToUniversalTime());
                        preferenceEntryInsertLog = String.Intern(preferenceEntryInsertLog);
                        TraceTopics.InteractionOptimizer.note(preferenceEntryInsertLog);

                        // Insert the new preference entry
                        long lTransID = 0;
                        try
                        {
                            OptimizerPlugIn.OptimizerTrans.InsertSchedulePreferencesEntry(newPreferenceEntry, ref lTransID);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.SaveAgentPreferenceEntry: Exception thrown while executing InsertSchedulePreferencesEntry");
                            return false;
                        }
                    }
                    else
                    {
                        // Since the preference form is to display the detail of already existing entry,
                        // we call this method to update the exist entry information
                        TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreferenceEntry: Updating existing preference entry.");
                        // These repeat the assignments made above from the same sources; only the
                        // timestamp can differ, by the moments in between.
                        newPreferenceEntry.dtModifyDateTimeUTC = DateTime.Now.ToUniversalTime();
                        newPreferenceEntry.strModifierUserID = OptimizerPlugIn.OptimizerAgentName;
                        string preferenceEntryUpdateLog = String.Format("AgentPreferences.SaveAgentPreferenceEntry: Updating the preference entry with ID =  {0}, Agent ID = {1}, Entry Name = {2}, IsDefault = {3}, " +
                            " StartTimeUTC = {4}" +
                            "StopTimeUTC = {5}",
                            preferenceEntry.PreferenceEntryID, OptimizerPlugIn.OptimizerAgentID,
                            preferenceEntry.PreferenceName, preferenceEntry.IsPreferenceDefault.ToString(), preferenceEntry.PreferenceStartTime.ToUniversalTime(), preferenceEntry.PreferenceStopTime.ToUniversalTime());
                        preferenceEntryUpdateLog = String.Intern(preferenceEntryUpdateLog);
                        TraceTopics.InteractionOptimizer.note(preferenceEntryUpdateLog);

                        // Update the preference entry
                        long lTransID = 0;
                        try
                        {
                            OptimizerPlugIn.OptimizerTrans.UpdateSchedulePreferencesEntry(newPreferenceEntry, ref lTransID);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.SaveAgentPreferenceEntry: Exception thrown while executing UpdateSchedulePreferencesEntry");
                            return false;
                        }
                    }
                }
                catch (Exception saveAgentPrefException)
                {
                    TraceTopics.InteractionOptimizer.exception(saveAgentPrefException, "AddPreferenceEntry.SaveAgentPreferenceEntry failed");
                }
                return true;
            }
        }
        
        
        /// <summary>
        /// Checks if the end time checkup condition should be checked and then if
        /// save button should be disabled.
        /// </summary>
        private void preferenceStopTime_ValueChanged(object sender, EventArgs e)
        {
            using (ScopeTrace tracer = TraceTopics.InteractionOptimizer.scope("AgentPreferences.preferenceStopTime_ValueChanged"))
            {
                try
                {
                    // The handler acts only when m_InitialLoad is false. It sets the flag to true
                    // while Stamp2004ForDefault reworks the dates, so value-changed events raised
                    // by that work are ignored, then clears it again.
                    if (!m_InitialLoad)
                    {
                        // Set before validation, so even a rejected stop time counts as a change
                        // to the preference.
                        m_IsCurrentPreferenceChangedAtAll = true;
                        m_InitialLoad = true;
                        // Step 10: When ‘Stop Time’ is changed and if Is Default is True,
                        //          then timeline should be updated and set to 1 week and 
                        //          schedule properties such as ‘isBackDated’, ‘isOffDayAllowed’ 
                        //          should be updated properly as stamp 2004 functionality.
                        if (isDefault.Checked)
                        {
                            Stamp2004ForDefault(Convert.ToDateTime(preferenceStartTime.Value), Convert.ToDateTime(preferenceStopTime.Value));
                        }
                        m_InitialLoad = false;
                        // When the start is after the stop, OK and Apply are both disabled and the
                        // error is shown on the stop picker; nothing is copied into
                        // ThisPreference.
                        if (Convert.ToDateTime(preferenceStartTime.Value) > Convert.ToDateTime(preferenceStopTime.Value))
                        {
                            errorProvider1.SetError(preferenceStopTime, AgentPreferencesStrings.PreferenceEntryStart_Cannot_Be_GreaterThan_Stop);
                            btnOk.Enabled = false;
                            btnApply.Enabled = false;
                        }
                        else
                        {
                            // A default preference must span at least seven calendar days, so its
                            // stop date may not be earlier than the start date plus six. A start
                            // on day 1 with a stop on day 6 is rejected, and a stop on day 7
                            // passes. This tests ThisPreference.IsPreferenceDefault, not the
                            // isDefault box read above.
                            if (ThisPreference.IsPreferenceDefault)
                            {
                                if (Convert.ToDateTime(preferenceStopTime.Value).Date < Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date)
                                {
                                    errorProvider1.SetError(preferenceStopTime, AgentPreferencesStrings.DefaultPreference_MinimimDuration_OneWeek);
                                    // Setting DialogResult to None keeps a modal form from
                                    // closing.
                                    DialogResult = DialogResult.None;
                                    btnOk.Enabled = false;
                                    btnApply.Enabled = false;
                                    return;
                                }
                            }
                            // Only after both checks pass are all three error marks cleared and
                            // the new dates copied into ThisPreference, before
                            // CheckForPreferenceDayAddition runs.
                            btnOk.Enabled = true;
                            btnApply.Enabled = true;
                            errorProvider1.SetError(isDefault, "");
                            errorProvider1.SetError(preferenceStartTime, "");
                            errorProvider1.SetError(preferenceStopTime, "");
                            ThisPreference.PreferenceStartTime = Convert.ToDateTime(preferenceStartTime.Value);
                            ThisPreference.PreferenceStopTime = Convert.ToDateTime(preferenceStopTime.Value);
                            // Step 11: If user had chosed the end time to be less than the timeline,
                            //          then app should add new check wise days(sun,mon) based on changed
                            //          preference  duration.
                            CheckForPreferenceDayAddition();
                            // Every bar whose ID is in the saved baseline is flagged edit and
                            // drawn hatched, so the next SaveAgentPreferenceData updates it with
                            // the new dates. Bars not yet stored keep their own flag. Each bar's
                            // back colour is passed to ComputeHatchColor before
                            // m_HatchtAlternativeHatchColor is read as its gradient end colour.
                            foreach (zalvevikScheduleItem scheduleItem in zalvevikSchedule1.Items)
                            {
                                foreach (zalvevikTimeBarItem appointment in scheduleItem.TimeBars)
                                {
                                    if (m_InitialSavedPreferenceDataIDList.Contains(appointment.Cargo as string))
                                    {
                                        appointment.LocationID = "edit";
                                        ComputeHatchColor(appointment.BackColor);
                                        appointment.BackColorTo = m_HatchtAlternativeHatchColor;
                                        appointment.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                                    }
                                }
                            }
                            SetShiftStopTimes(); 
                        }
                    }
                }
                catch (Exception timeException)
                {
                    TraceTopics.InteractionOptimizer.exception(timeException, "AgentPreferences.preferenceStopTime_ValueChanged: unexpected failure");
                    // Resetting m_InitialLoad here matters: if an exception struck while it was
                    // true, this handler would otherwise ignore every later change.
                    m_InitialLoad = false;
                    errorProvider1.SetError(preferenceStopTime, AgentPreferencesStrings.Invalid_PreferenceEntryDate);
                }
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // An override (non-default) preference whose stop date is already past is refused
                // with a warning and nothing is saved; default preferences skip this check.
                if (!this.isDefault.Checked)
                {
                    if (((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                    {
                        LocalizedMessageBox.Show(AgentPreferencesStrings.Override_Preference_PastDate_SaveWarning,
                            _orginalPreferenceFormText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }
                // ApplyChanges decides whether to save. On true, Apply is disabled before the
                // worker starts, so this button cannot start the save again until something
                // enables it.
                if (ApplyChanges())
                {
                    // Disables the 'Apply' button after saving preference data and entry
                    this.btnApply.Enabled = false;

                    // Executes the worker thread that saves the preference data and entry into database
                    this.saveAgentPreference.RunWorkerAsync();
                }
                else
                {
                    btnApply.Enabled = true;
                }
            }
            catch (Exception saveException)
            {
                TraceTopics.InteractionOptimizer.exception(saveException, "AgentPreferences.btnApply_Click: unexpected failure");
            }
            // Apply leaves DialogResult at None on every path, so it saves without closing the
            // form.
            this.DialogResult = DialogResult.None;
        }


        /// <summary>
        /// Visual Clue:
        /// Used to Display visual clue that preference name value is changed and once again saved
        /// </summary>
        private void preferenceName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // During initial load the change is not counted and no error is shown, but the
                // buttons still follow whether the name is empty; the error mark is cleared again
                // once text returns.
                if (!m_InitialLoad)
                {
                    m_IsCurrentPreferenceChangedAtAll = true;
                }
                if (this.preferenceName.Text == String.Empty)
                {
                    this.btnApply.Enabled = false;
                    this.btnOk.Enabled = false;
                    if (!m_InitialLoad)
                    {
                        this.errorProvider1.SetError(this.preferenceName, AgentPreferencesStrings.EnterPreferenceName);
                    }
                }
                else
                {
                    this.btnApply.Enabled = true;
                    this.btnOk.Enabled = true;
                    if (!m_InitialLoad)
                    {
                        this.errorProvider1.SetError(this.preferenceName, "");
                    }
                }
            }
            catch (Exception saveException)
            {
                TraceTopics.InteractionOptimizer.exception(saveException, "preferenceName_TextChanged failed");
            }
        }



        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }
        
        private void preferenceStartTime_BeforeDropDown(object sender, CancelEventArgs e)
        {
        }

        private void preferenceStopTime_BeforeDropDown(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Used to check whether the value selected for end time is valid (All the 30 mins are valid)
        /// Also called when the date changes through the combo box
        /// </summary>
        private void dateTimePickerEndTime_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Since we are clearing the error from the start time control, if the date is invalid.
                // Need to cancel the process, if the current date is contaning minutes other than 30, 0
                if (_cancelDateValidation)
                    return;

                // m_bAllowCalendarTimeChangeProcess guards against the handler's own write to the
                // picker. It is set false before rounding, and writing the picker raises this
                // handler again. That nested call finds the flag false, sets it back to true and
                // returns at once, and the outer call then goes on to update the schedule.
                if (m_bAllowCalendarTimeChangeProcess)
                {
                    m_bAllowCalendarTimeChangeProcess = false;
                    //Validate whether the selected time contains 30 or 0 as minutes, other wise we make it round
                    //minutes.
                    if ((dateTimePickerEndTime.Value.Minute % 30) != 0)
                    {
                        // Minutes off the half-hour grid are moved onto it, judged against
                        // m_tempCalendarEndTime, the last accepted end. An EndTimeDuration above
                        // 1410 (except 1438) gives 23:59 of the preference start date, and exactly
                        // 1438 gives 23:30 of the picker's day. A later value steps up: within the
                        // same hour, 14:30 then 14:31 gives 15:00; across hours, 30 is added to
                        // the old value, so 14:30 then 15:01 also gives 15:00. Otherwise the value
                        // rounds down, so 14:47 becomes 14:30.
                        if (EndTimeDuration > 1410 && EndTimeDuration != 1438)
                            m_tempCalendarEndTime = (ThisPreference.PreferenceStartTime).Date.AddMinutes(1439);
                        else if (EndTimeDuration == 1438)
                            m_tempCalendarEndTime = new DateTime(dateTimePickerEndTime.Value.Year, dateTimePickerEndTime.Value.Month, dateTimePickerEndTime.Value.Day, 23, 30, 0);
                        // The only time we need to accommodate the increment or decrement is when the m_tempCalendarEndTime
                        // is lesser than the dateTimePickerEndTime.
                        //          For example: m_tempCalendarEndTime = 8/13/2005 2:30:00 PM &
                        //                       dateTimePickerEndTime.Value = 8/13/2005 3:00:00 PM
                        else if (m_tempCalendarEndTime < dateTimePickerEndTime.Value)
                        {
                            // The hours are the same. So we need to only the minutes.
                            if (m_tempCalendarEndTime.Hour == dateTimePickerEndTime.Value.Hour)
                                m_tempCalendarEndTime = new DateTime(dateTimePickerEndTime.Value.Year,
                                    dateTimePickerEndTime.Value.Month, dateTimePickerEndTime.Value.Day,
                                    dateTimePickerEndTime.Value.Hour, 0, 0).AddMinutes(m_tempCalendarEndTime.Minute + 30);
                            else
                                m_tempCalendarEndTime = m_tempCalendarEndTime.AddMinutes(30);
                        }
                        else
                            m_tempCalendarEndTime = dateTimePickerEndTime.Value.AddMinutes(-1 * (dateTimePickerEndTime.Value.Minute % 30));
                        // Writing the rounded value back raises this handler again; because the
                        // flag was set false above, that nested call only restores the flag.
                        this.dateTimePickerEndTime.Value = m_tempCalendarEndTime;
                    }
                    else
                    {
                        // An already aligned value re-arms the flag here and becomes the new last
                        // accepted end.
                        m_bAllowCalendarTimeChangeProcess = true;
                        m_tempCalendarEndTime = dateTimePickerEndTime.Value;
                    }

                }
                else
                {
                    // Reached by the nested call from the write-back above, or by any change that
                    // arrives while the flag is false; it only re-arms the flag.
                    m_bAllowCalendarTimeChangeProcess = true;
                    return;
                }
                // Check for the zalvevikSchedule count, because we cannot set the 'end property of zalvevikSchedule if 
                // there is no schedule in the zalvevikSchedule object
                if (this.zalvevikSchedule1.Schedules.Count > 0)
                {
                    m_bAllowCalendarTimeChangeProcess = true;
                    // An end before the display start leaves the error on the start picker and
                    // returns without moving the schedule end. During initial load the order is
                    // not checked.
                    if (!m_InitialLoad && dateTimePickerEndTime.Value < dateTimePickerStartTime.Value)
                    {
                        errorProvider1.SetError(dateTimePickerStartTime, AgentPreferencesStrings.PreferencesGridDisplayStart_Cannot_Be_GreaterThan_Stop);
                        return;
                    }
                    errorProvider1.SetError(dateTimePickerStartTime, "");
                    // Only the first schedule's End is moved. Custom areas are then rebuilt for
                    // the new range, and the control is updated and invalidated so it repaints.
                    this.zalvevikSchedule1.Schedules[0].End = dateTimePickerEndTime.Value;
                    AddCustomAreas();
                    zalvevikSchedule1.Update();
                    zalvevikSchedule1.Invalidate();
                }
            }
            catch (Exception endTimeException)
            {
                TraceTopics.InteractionOptimizer.exception(endTimeException, "AgentPreferences.dateTimePickerEndTime: unexpected failure");
            }
        }

        /// <summary>
        /// Disposes the form's component container, when one exists, before the base form disposes
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
