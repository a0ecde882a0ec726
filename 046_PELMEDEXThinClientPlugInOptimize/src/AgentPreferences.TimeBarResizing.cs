/*
 * Sets up a single-day time-bar schedule for editing agent preferences and keeps its bars
 * consistent while the user resizes, moves, copies and pastes them. InitPreference builds the
 * schedule and the seven-item context menu and subscribes every handler. Each BeforeTimeBarSize
 * event appends the resized bar, its new start and end, and its row to four lists kept at the same
 * index, then starts resizedTimer. On its second tick the timer calls AdjustresizeTimes, which
 * trims, splits or removes the other bars overlapped by each resized bar, then clears the lists
 * and counters for the next batch. The mouse, key and menu-opening handlers decide which actions
 * are allowed from the current selection, the copy buffer and whether the cursor is over the list
 * area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zalvevik;
using Zalvevik.WinControl;
using Zalvevik.WinControl.Schedule;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.ThinClient.PlugIn.Optimizer.Properties;
using PELMEDEX.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using System.Linq;
using PELMEDEX.IceLib.Data.TransactionBuilder;
// using PELMEDEX.ThinClient.ClientTypes.Communication;  // binds nothing in the tree
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class AgentPreferences : Form
    {
//         private zalvevikSchedule.EventBeforeToolTipsHandler m_beforeToolTipsHandler;  // declared once, in AgentPreferences.cs
//         private Infragistics.Win.ToolTip m_ToolTip;
//         private bool m_MouseDownFired = false;
//         private zalvevikScheduleItem m_currentScheduleItem;
// 
//         public bool m_IsCurrentPreferenceChangedAtAll = false;
//         private Infragistics.Win.ToolTip m_dbischeduleToolTip;
//         public bool m_IsKeyPressed = false;
//         private int m_resizeEventsCount = 0;
//         private int m_totalEventsExpected = 0;
//         private int m_waitUntilEventCount = 0;
//         private int m_checkForWaitUntilEventCount = 0;
//         private bool m_bIsWaitCountAlreadyComputed = false;
//         private bool _preferenceTypeChanged = false;
//         private bool _timeBarDropOccured = false;
//         public AgentPreferenceEntry ThisPreference { get; set; }

        private void InitPreference()
        {
            // Runs once to configure the schedule control; calling it again would add another
            // schedule, seven more menu items and a second subscription to every event, while the
            // handlers below only read Schedules[0] and Items[0..6].
            using (ScopeTrace trace = TraceTopics.InteractionOptimizer.scope("AgentPreferences.InitPreference()", new object[0]))
            {
                try
                {
                    // The range bar covers one calendar day, from midnight to 23:59 on the date
                    // chosen in preferenceStartTime; the time of day in that picker is dropped.
                    var objRangeBar = new zalvevikScheduleObject();

                    objRangeBar.Start = Convert.ToDateTime(preferenceStartTime.Value).Date;
                    objRangeBar.End = new DateTime(Convert.ToDateTime(preferenceStartTime.Value).Year, Convert.ToDateTime(preferenceStartTime.Value).Month, Convert.ToDateTime(preferenceStartTime.Value).Day, 23, 59, 0);

                    objRangeBar.RulerBorder = enumBorderType.C3Lowered;
                    objRangeBar.RulerBackColor = Color.LightCyan;
                    objRangeBar.RulerBackColorTo = Color.RoyalBlue;
                    objRangeBar.RulerFillType = enumFillType.Gradient;
                    // The ruler font is parsed from its text form by the standard Font type
                    // converter.
                    objRangeBar.RulerFont = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString("Microsoft Sans Serif, 8.25pt, style=Bold");
                    // Ruler labels follow the current culture's short time format, so they show,
                    // for example, "9:00 AM" or "09:00" depending on the user's locale.
                    DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                    objRangeBar.DateFormat = dtfi.ShortTimePattern;
                    objRangeBar.SplitRuler = false;
                    objRangeBar.TimeFormat = dtfi.ShortTimePattern;
                    objRangeBar.OverlapWidth = 3;
                    objRangeBar.OverlapColor = Color.Black;
                    objRangeBar.DisplayOverlap = true;
                    objRangeBar.AltColorEven = zalvevikSchedule1.AltColorEven;
                    objRangeBar.AltColorOdd = zalvevikSchedule1.AltColorOdd;
                    objRangeBar.AlternateColor = true;
                    zalvevikSchedule1.VertGridLines = true;
                    // With SnapToGrid on, created, moved and resized bars align to the grid lines,
                    // which are in minutes as set just below.
                    zalvevikSchedule1.SnapToGrid = true;

                    objRangeBar.TimeType = enumTimeType.Minutes;
                    objRangeBar.DisplayTimeLines = true;
                    objRangeBar.TimeLineColor = Color.Black;
                    objRangeBar.TimeLineWidth = zalvevikScheduleObject.enumTimeLineWidth.Thick;

                    zalvevikSchedule1.Schedules.Add(objRangeBar);

                    // Index 0 is the range bar added on the line above, provided no other schedule
                    // was added before this call.
                    zalvevikSchedule1.Schedules[0].RulerAlign = zalvevikScheduleObject.enumRulerAlign.Group;

                    // The order of these seven Add calls fixes the indexes used when click
                    // handlers and images are attached below and in
                    // m_preferenceContextMenu_Opening; adding or reordering an entry means
                    // updating both places.
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.Preferences_Apply_AllDays);
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.Preferences_Apply_EntireDay);
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.Copy_Preference);
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.Paste_Preference);
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.Remove_Preference);
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.Swap_Preference);
                    m_preferenceContextMenu.Items.Add(AgentPreferencesStrings.View_ShiftDetails_For_PreferenceDay);

                    zalvevikSchedule1.ListClick += new zalvevikSchedule.EventListClickHandler(zalvevikSchedule1_ListClick);

                    zalvevikSchedule1.TipsOnCreateBar = true;
                    zalvevikSchedule1.TipsOnChangeBar = true;
                    zalvevikSchedule1.TipsOnOverBar = true;

                    // The handler delegate is kept in a field as well as subscribed, so the same
                    // instance is available later.
                    m_beforeToolTipsHandler = new zalvevikSchedule.EventBeforeToolTipsHandler(zalvevikSchedule1_BeforeToolTips);
                    zalvevikSchedule1.BeforeToolTips += m_beforeToolTipsHandler;
                    m_ToolTip = new Infragistics.Win.ToolTip(zalvevikSchedule1);

                    // Lets a time bar be dragged vertically from one schedule row to another as
                    // well as along the time axis.
                    zalvevikSchedule1.AllowVertMoves = true;//To Enable Vertical Time bar movement across schedule item rows & Enabling the drag over of Time bars.

                    zalvevikSchedule1.MouseEnter += new EventHandler(zalvevikSchedule1_MouseEnter);
                    zalvevikSchedule1.MouseUp += new MouseEventHandler(zalvevikSchedule1_MouseUp);
                    zalvevikSchedule1.MouseDown += new MouseEventHandler(zalvevikSchedule1_MouseDown);
                    zalvevikSchedule1.TimeBarClick += new zalvevikSchedule.EventTimeBarClickHandler(zalvevikSchedule1_TimeBarClick);
                    zalvevikSchedule1.AfterTimeBarMoved += new zalvevikSchedule.EventAfterTimeBarMovedHandler(zalvevikSchedule1_AfterTimeBarMoved);
                    zalvevikSchedule1.DragEnter += new DragEventHandler(zalvevikSchedule1_DragEnter);

                    zalvevikSchedule1.BeforeTimeBarInsert += new zalvevikSchedule.EventBeforeTimeBarInsertHandler(zalvevikSchedule1_BeforeTimeBarInsert);
                    zalvevikSchedule1.AfterTimeBarInserted += new zalvevikSchedule.EventAfterTimeBarInsertedHandler(zalvevikSchedule1_AfterTimeBarInserted);

                    zalvevikSchedule1.ContextMenuStrip = m_preferenceContextMenu;

                    zalvevikSchedule1.ItemMouseOver += new zalvevikSchedule.EventItemMouseOverHandler(zalvevikSchedule1_ItemMouseOver);

                    zalvevikSchedule1.KeyUp += new KeyEventHandler(zalvevikSchedule1_KeyUp);
                    zalvevikSchedule1.KeyDown += new KeyEventHandler(zalvevikSchedule1_KeyDown);

                    // The BeforeTimeBarSize and BeforeTimeBarMove handlers feed the batched
                    // overlap adjustment driven by resizedTimer.
                    zalvevikSchedule1.BeforeTimeBarSize += new zalvevikSchedule.EventBeforeTimeBarSizeHandler(zalvevikSchedule1_BeforeTimeBarSize);
                    zalvevikSchedule1.BeforeTimeBarMove += new zalvevikSchedule.EventBeforeTimeBarMoveHandler(zalvevikSchedule1_BeforeTimeBarMove);
                    zalvevikSchedule1.Click += new EventHandler(zalvevikSchedule1_Click);

                    m_preferenceContextMenu.Items[0].Click += new EventHandler(ApplyAllDays_Click);
                    m_preferenceContextMenu.Items[0].Image = Resources.applyPreferenceAllDays.ToBitmap();
                    m_preferenceContextMenu.Items[1].Click += new EventHandler(ApplyForEntireDay_Click);
                    m_preferenceContextMenu.Items[1].Image = Resources.row_preferences.ToBitmap();
                    m_preferenceContextMenu.Items[2].Click += new EventHandler(Copy_Click);
                    m_preferenceContextMenu.Items[2].Image = Resources.copyPreferenceData.ToBitmap();
                    m_preferenceContextMenu.Items[3].Click += new EventHandler(Paste_Click);
                    m_preferenceContextMenu.Items[3].Image = Resources.pastePreferenceData.ToBitmap();
                    m_preferenceContextMenu.Items[4].Click += new EventHandler(Delete_Click);
                    m_preferenceContextMenu.Items[4].Image = Resources.removePreferenceData.ToBitmap();
                    m_preferenceContextMenu.Items[5].Click += new EventHandler(Swap_Click);
                    m_preferenceContextMenu.Items[5].Image = Resources.swapPreferenceData.ToBitmap();
                    m_preferenceContextMenu.Items[6].Click += new EventHandler(ShiftDetails_Click);
                    m_preferenceContextMenu.Items[6].Image = Resources.Info_Round_Green_16_n_i8.ToBitmap();
                    // Every menu item is enabled or disabled afresh each time the menu opens,
                    // based on the selection at that moment.
                    m_preferenceContextMenu.Opening += new System.ComponentModel.CancelEventHandler(m_preferenceContextMenu_Opening);

                    // Loads the configured first day of the week into m_firstDayOfWeek through its
                    // out parameter.
                    ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "FirstDayOfWeek", out m_firstDayOfWeek);

                }
                catch (Exception excep)
                {
                    // Any failure while building the schedule is traced and swallowed, so the form
                    // still opens with whatever setup finished before the error.
                    TraceTopics.InteractionOptimizer.exception(excep, "AgentPreferences.InitPreference() unexpected failure");
                }
            }
        }


        /// <summary>
        /// Settles each bar recorded by BeforeTimeBarSize against the other bars in its row,
        /// working through the four parallel lists up to m_totalEventsExpected. With a resized bar
        /// now at 09:00–11:00, another bar at 09:30–10:30 is removed, one at 08:00–12:00 becomes
        /// 08:00–09:00 and 11:00–12:00, one at 08:00–10:00 is cut to 08:00–09:00, one at
        /// 10:00–12:00 becomes 11:00–12:00, and one at 11:00–12:00 is left unchanged.
        /// </summary>
        private void AdjustresizeTimes()
        {
            try
            {
                for (int iCount = 0; iCount < m_totalEventsExpected; iCount++)
                {
                    // If an entry is missing from the lists, the method returns at once, skipping
                    // the rest of the batch and also the redraw, overlap display and deselection
                    // at the end.
                    if (m_scheduleItems.Count > iCount && m_scheduleItems[iCount] != null && m_adjustedTimeBars[iCount] != null)
                    {
#pragma warning disable 0219
                        DateTime pastePositionBeforeOperation = m_startPastePositions[iCount];
                        DateTime pastePositionAfterOperation = m_stopPastePositions[iCount];
#pragma warning restore 0219
                    }
                    else
                    {
                        return;
                    }

                    // Removals and splits are gathered first and applied after the foreach below,
                    // so the row's TimeBars collection is not altered while it is being
                    // enumerated.
                    List<zalvevikTimeBarItem> timeBarsToBeRemoved = new List<zalvevikTimeBarItem>();
                    List<zalvevikTimeBarItem> splittedTimeBarsOnPaste = new List<zalvevikTimeBarItem>();

                    DateTime xstartPastePosition = m_startPastePositions[iCount];
                    DateTime xpastePositionHasEnded = m_stopPastePositions[iCount];

                    foreach (zalvevikTimeBarItem availableTimeBar in m_scheduleItems[iCount].TimeBars)
                    {
                        // The resized bar itself is compared by reference and skipped, so it keeps
                        // its new range.
                        if (availableTimeBar != m_adjustedTimeBars[iCount])
                        {
                            if (availableTimeBar.Start >= xstartPastePosition && availableTimeBar.End <= xpastePositionHasEnded)
                            {//comfortably within paste area //dipose
                                timeBarsToBeRemoved.Add(availableTimeBar);
                            }
                            else if (availableTimeBar.Start < xstartPastePosition && availableTimeBar.End > xpastePositionHasEnded)
                            {//encompasses the paste //split current and remove
                                timeBarsToBeRemoved.Add(availableTimeBar);

                                // The two replacement pieces keep the original bar's location and
                                // task but get new ids from OptimizerPlugIn.CreateId, so they
                                // count as new bars rather than edits of the removed one.
                                splittedTimeBarsOnPaste.Add(CreateTimeBar(availableTimeBar.Start, xstartPastePosition,
                                                                                    availableTimeBar.Location,
                                                                                    availableTimeBar.TaskID,
                                                                                    OptimizerPlugIn.CreateId()));
                                splittedTimeBarsOnPaste.Add(CreateTimeBar(xpastePositionHasEnded, availableTimeBar.End,
                                                                                        availableTimeBar.Location,
                                                                                        availableTimeBar.TaskID,
                                                                                        OptimizerPlugIn.CreateId()));


                            }
                            else if (availableTimeBar.Start < xstartPastePosition && availableTimeBar.End > xstartPastePosition && availableTimeBar.End <= xpastePositionHasEnded)
                            {//Overlaps from the left side //adjust end to start point of target
                                // A trimmed bar is given the edited hatch pattern and the hatch
                                // colour derived from its own back colour, the same marking
                                // BeforeTimeBarSize gives the resized bar.
                                ComputeHatchColor(availableTimeBar.BackColor);
                                availableTimeBar.BackColorTo = m_HatchtAlternativeHatchColor;
                                availableTimeBar.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;

                                availableTimeBar.End = xstartPastePosition;
                                // Bars whose Cargo was in the preference data loaded at start are
                                // tagged "edit" in LocationID; bars created during this session
                                // stay untagged.
                                if (m_InitialSavedPreferenceDataIDList.Contains(availableTimeBar.Cargo))
                                {
                                    availableTimeBar.LocationID = "edit";
                                }
                            }

                            else if (availableTimeBar.Start >= xstartPastePosition && availableTimeBar.End > xpastePositionHasEnded && availableTimeBar.Start < xpastePositionHasEnded)
                            {//Overlaps from the right side //adjust start to is-end point of target
                                ComputeHatchColor(availableTimeBar.BackColor);
                                availableTimeBar.BackColorTo = m_HatchtAlternativeHatchColor;
                                availableTimeBar.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;

                                availableTimeBar.Start = xpastePositionHasEnded;
                                if (m_InitialSavedPreferenceDataIDList.Contains(availableTimeBar.Cargo))
                                {
                                    availableTimeBar.LocationID = "edit";
                                }
                            }
                        }
                    }

                    foreach (zalvevikTimeBarItem timebarRemover in timeBarsToBeRemoved)
                    {
                        m_scheduleItems[iCount].TimeBars.Remove(timebarRemover);
                    }

                    foreach (zalvevikTimeBarItem splittedTimeBar in splittedTimeBarsOnPaste)
                    {
                        m_scheduleItems[iCount].TimeBars.Add(splittedTimeBar);
                    }


                }
                zalvevikSchedule1.Update();
                zalvevikSchedule1.Invalidate();
                // Overlap display was turned off in BeforeTimeBarSize while the user dragged and
                // is turned back on only after the batch is settled.
                zalvevikSchedule1.Schedules[0].DisplayOverlap = true;
                UnselectAllTimeBars();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.AdjustresizeTimes() unexpected failure");
            }
        }

        /// <summary>
        /// Fires for each bar being resized. It marks the bar as edited, may enable the OK and
        /// Apply buttons, and queues the bar for AdjustresizeTimes instead of fixing overlaps here.
        /// </summary>
        void zalvevikSchedule1_BeforeTimeBarSize(object sender, BeforeTimeBarSizeEventArgs e)
        {
            try
            {
                zalvevikSchedule1.Schedules[0].DisplayOverlap = false;
                m_IsCurrentPreferenceChangedAtAll = true;
                m_MouseDownFired = false;

                // The resized bar is always hatched as edited, whether or not it conflicts with
                // another bar.
                e.TimeBarItem.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;
                ComputeHatchColor(e.TimeBarItem.BackColor);
                e.TimeBarItem.BackColorTo = m_HatchtAlternativeHatchColor;

                TimeBarItemCollection conflictedTimebars = zalvevikSchedule1.TimeBarConflicts(e.TimeBarItem, e.ScheduleItem);

                foreach (zalvevikTimeBarItem timeBar in conflictedTimebars)
                {
                    ComputeHatchColor(e.TimeBarItem.BackColor);
                    e.TimeBarItem.BackColorTo = m_HatchtAlternativeHatchColor;
                    e.TimeBarItem.HatchStyle = AgentPreferencesStrings.EditedPreferencePattern;

                }
                // OK and Apply are only ever enabled here, never disabled. This needs a start date
                // no later than the stop date, a non-empty preference name, and either a
                // non-default preference or a range of at least seven days: a default preference
                // starting on the 1st needs a stop date on the 7th or later.
                if ((Convert.ToDateTime(preferenceStartTime.Value).Date <= Convert.ToDateTime(preferenceStopTime.Value).Date))
                {
                    if (!(ThisPreference.IsPreferenceDefault)
                        || (Convert.ToDateTime(preferenceStopTime.Value).Date >= Convert.ToDateTime(preferenceStartTime.Value).AddDays(6).Date))
                    {
                        if (preferenceName.Text != string.Empty)
                        {
                            btnOk.Enabled = true;
                            btnApply.Enabled = true;
                        }
                    }

                }

                // These four Adds must stay together and in this order, because AdjustresizeTimes
                // reads all four lists at the same index.
                m_adjustedTimeBars.Add(e.TimeBarItem);
                m_startPastePositions.Add(e.Start);
                m_stopPastePositions.Add(e.End);
                m_scheduleItems.Add(e.ScheduleItem);

                if (m_InitialSavedPreferenceDataIDList.Contains(e.TimeBarItem.Cargo))
                {
                    e.TimeBarItem.LocationID = "edit";
                }

                // m_totalEventsExpected bounds the loop in AdjustresizeTimes. Calling Start on a
                // timer that is already running leaves it running, so one batch can collect
                // several resize events.
                m_totalEventsExpected++;
                resizedTimer.Start();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_BeforeTimeBarSize unexpected failure");
            }
        }

        /// <summary>
        /// The first tick after a batch starts only bumps m_resizeEventsCount; the second tick runs
        /// AdjustresizeTimes, so the adjustment happens at least one full timer interval after the
        /// timer was first started.
        /// </summary>
        private void resizedTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_resizeEventsCount == 0)
                {
                    m_resizeEventsCount++;
                }
                else
                {
                    AdjustresizeTimes();

                    //reset all counters;
                    m_totalEventsExpected = 0;
                    m_resizeEventsCount = 0;
                    // Clearing m_bIsWaitCountAlreadyComputed lets the next BeforeTimeBarMove count
                    // the selected bars again for the new batch.
                    m_bIsWaitCountAlreadyComputed = false;// flag to compute the count again is reset
                    m_waitUntilEventCount = 0;
                    m_checkForWaitUntilEventCount = 0;
                    // The four parallel lists are cleared together, so the next resize starts
                    // again at index 0 in each.
                    m_scheduleItems.Clear();
                    m_startPastePositions.Clear();
                    m_stopPastePositions.Clear();
                    m_adjustedTimeBars.Clear();

                    resizedTimer.Stop();
                }
            }
            catch (Exception err)
            {
                TraceTopics.InteractionOptimizer.exception(err, "AgentPreferences.resizedTimer_Tick failed");
            }
        }

        void zalvevikSchedule1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // With Control held, key value 67 runs CopyClick; m_IsKeyPressed is true only
                // while that call runs.
                if (e.Control && e.KeyValue == 67)
                {
                    m_IsKeyPressed = true;
                    CopyClick();
                    m_IsKeyPressed = false;

                }
                // With Control held, key value 86 pastes once into each selected schedule row,
                // setting m_currentScheduleItem to that row before each PasteClick call.
                if (e.Control && e.KeyValue == 86)
                {

                    // Pasting is refused when editing an existing, non-default preference whose
                    // type is unchanged and whose stop date is before today; the context menu
                    // applies the same test.
                    if ((!(_preferenceTypeChanged)) && (!isDefault.Checked) && (ActionType == "edit"))
                    {
                        if (((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                        {
                            return;
                        }
                    }
                    m_IsKeyPressed = true;
                    foreach (zalvevikScheduleItem scheduleItem in zalvevikSchedule1.Items)
                    {
                        if (scheduleItem.Selected)
                        {
                            m_currentScheduleItem = scheduleItem;
                            PasteClick();
                        }
                    }
                    m_IsKeyPressed = false;
                }
            }
            catch (Exception excep)
            {
                TraceTopics.InteractionOptimizer.exception(excep, "zalvevikSchedule1_KeyDown threw an exception");
            }
        }

        void zalvevikSchedule1_KeyUp(object sender, KeyEventArgs e)
        {
            // Deletion runs on key release rather than key press, so holding Delete down triggers
            // DeletePreferences once.
            if (e.KeyCode == Keys.Delete)
            {
                DeletePreferences();
            }
        }

        /// <summary>
        /// On each mouse move over a row, shows a tooltip when the cursor is outside that weekday's
        /// shift and finishes any pending time-bar drop at the rounded cursor time.
        /// </summary>
        void zalvevikSchedule1_ItemMouseOver(object sender, ItemMouseOverEventArgs e)
        {
            try
            {
                DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                DateTime startPreferenceDate = ThisPreference.PreferenceStartTime.Date;
                var shiftStartStop = new List<DateTime>();
                // The tooltip is hidden first, so it only stays visible while the cursor remains
                // in the outside-shift region.
                m_dbischeduleToolTip.Hide();

                // Focusing the schedule on hover makes sure key presses reach its KeyDown and
                // KeyUp handlers.
                zalvevikSchedule1.Select();

                if (e.ScheduleItem != null)
                {
                    // Each row's Cargo holds a date; its weekday picks that day's shift start and
                    // stop from OptimizerPlugIn.PreferenceShiftStartStopTimes, and rows with no
                    // entry for their weekday are ignored.
                    if (OptimizerPlugIn.PreferenceShiftStartStopTimes.ContainsKey(Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek))
                    {
                        shiftStartStop = OptimizerPlugIn.PreferenceShiftStartStopTimes[Convert.ToDateTime(e.ScheduleItem.Cargo).DayOfWeek];
                        // Only a two-element entry, start then stop, is used; both times are moved
                        // onto the preference's start date with their time of day kept, so they
                        // can be compared with the cursor time on the schedule.
                        if (shiftStartStop.Count == 2)
                        {
                            shiftStartStop[0] = new DateTime(startPreferenceDate.Year, startPreferenceDate.Month, startPreferenceDate.Day, shiftStartStop[0].Hour, shiftStartStop[0].Minute, shiftStartStop[0].Second);
                            shiftStartStop[1] = new DateTime(startPreferenceDate.Year, startPreferenceDate.Month, startPreferenceDate.Day, shiftStartStop[1].Hour, shiftStartStop[1].Minute, shiftStartStop[1].Second);
                            DateTime mouseOverTime = zalvevikSchedule1.DateTimeAt(zalvevikSchedule1.PointToClient(Cursor.Position));

                            // A cursor over the list column, rather than the time area, exits
                            // here, skipping both the tooltip and any pending drop.
                            if (IsMouseOverOnListArea(mouseOverTime)) { return; }

                            var t = string.Empty;
                            var p_start = string.Empty;
                            var p_end = string.Empty;

                            bool isBetween = false;
                            bool toolTipStart = false;
                            bool toolTipEnd = false;

                            // When start is later than stop, the shift runs past midnight and the
                            // off-shift hours lie between stop and start: for 22:00–06:00, a
                            // cursor at 12:00 counts as outside the shift.
                            if (shiftStartStop[0] > shiftStartStop[1])//overnight shift
                            {
                                if ((mouseOverTime >= shiftStartStop[1] && mouseOverTime <= shiftStartStop[0]))
                                {
                                    isBetween = true;
                                }
                            }
                            else
                            {
                                // For a daytime shift such as 09:00–17:00, 08:00 sets toolTipStart
                                // and 18:00 sets toolTipEnd; the shift boundaries themselves count
                                // as inside.
                                toolTipStart = mouseOverTime < shiftStartStop[0];
                                toolTipEnd = mouseOverTime > shiftStartStop[1];
                            }

                            if (isBetween || toolTipStart || toolTipEnd)
                            {
                                //we have a shift
                                if (e.ScheduleItem.CustomAreas.Count > 0)
                                {
                                    // The message format takes the shift start and stop as its two
                                    // arguments, both in the culture's short time format.
                                    t = AgentPreferencesStrings.Region_Outside_Shift_StartTime_StopTime_Constraints;

                                    p_start = shiftStartStop[0].ToString(dtfi.ShortTimePattern);
                                    p_end = shiftStartStop[1].ToString(dtfi.ShortTimePattern);

                                    m_dbischeduleToolTip.ToolTipText = string.Format(t, p_start, p_end);
                                    m_dbischeduleToolTip.Show();
                                }
                            }

                            // _timeBarDropOccured is set elsewhere; the drop is completed here on
                            // the next mouse-over, using the cursor time rounded by
                            // GetRoundedCurrentCursorDateTime, and the flag is cleared even when
                            // the rounded position falls in the list area and nothing is dropped.
                            if (_timeBarDropOccured)
                            {
                                TraceTopics.InteractionOptimizer.verbose("Processing the timebar drop event at {}", mouseOverTime.ToString());
                                DateTime timeBarResizingDropedPosition = GetRoundedCurrentCursorDateTime();
                                if (!IsMouseOverOnListArea(timeBarResizingDropedPosition))
                                {
                                    ExecutePreferenceDrop(timeBarResizingDropedPosition, e.ScheduleItem);
                                }
                                _timeBarDropOccured = false;
                            }
                        }
                        // The current row is recorded only for rows whose weekday has a shift
                        // entry, and not when the cursor is over the list area.
                        m_currentScheduleItem = e.ScheduleItem;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_ItemMouseOver unexpected failure");
            }
        }

        /// <summary>
        /// Clicking a time bar deselects every schedule row, so row selection and bar selection are
        /// counted separately when the context menu opens.
        /// </summary>
        void zalvevikSchedule1_TimeBarClick(object sender, TimeBarClickEventArgs e)
        {
            zalvevikSchedule1.Select();
            foreach (zalvevikScheduleItem scheduleItem in zalvevikSchedule1.Items)
            {
                scheduleItem.Selected = false; //unselct the schedule item.
            }
        }

        /// <summary>
        /// Starts with all seven items disabled and turns each one back on only when the current
        /// selection allows it.
        /// </summary>
        void m_preferenceContextMenu_Opening(object o, EventArgs e)
        {
            try
            {
                m_preferenceContextMenu.Items[0].Enabled = false; //Apply Preference to all days
                m_preferenceContextMenu.Items[2].Enabled = false; //To Copy Preference
                m_preferenceContextMenu.Items[3].Enabled = false; //To Paste Preference
                m_preferenceContextMenu.Items[4].Enabled = false; //To Delete Preference
                m_preferenceContextMenu.Items[5].Enabled = false; // To Swap Preference
                m_preferenceContextMenu.Items[6].Enabled = false; //To Shift Details
                m_preferenceContextMenu.Items[1].Enabled = false; //To Apply Preference to Entire Day


                // For a past, non-default preference being edited with its type unchanged, the
                // menu opens with every item disabled.
                if ((!(_preferenceTypeChanged)) && (!isDefault.Checked) && (ActionType == "edit"))
                {
                    if (((DateTime)preferenceStopTime.Value).Date < DateTime.Now.Date)
                    {
                        return;
                    }
                }

                int scheduleItemsSelectedCount = 0;
                int timeBarItemsSelectedCount = 0;
                // Maps a row's Cargo to how many of its bars are selected; only rows with at least
                // one selected bar are added, so its Count is the number of rows holding selected
                // bars.
                var groupedScheduleItemTimeBars = new Dictionary<string, int>();

                foreach (zalvevikScheduleItem scheduleItem in zalvevikSchedule1.Items)
                {
                    int timesBarCountPerScheduleItem = 0;

                    if (scheduleItem.Selected)
                    {
                        scheduleItemsSelectedCount++;
                    }
                    foreach (zalvevikTimeBarItem timebar in scheduleItem.TimeBars)
                    {
                        if (timebar.IsSelected)
                        {
                            timeBarItemsSelectedCount++;
                            timesBarCountPerScheduleItem++;
                        }
                    }
                    if (timesBarCountPerScheduleItem > 0 && !groupedScheduleItemTimeBars.ContainsKey(scheduleItem.Cargo))
                    {
                        groupedScheduleItemTimeBars.Add(scheduleItem.Cargo, timesBarCountPerScheduleItem);
                    }
                    // Paste is offered only when the "Copy" list in m_ActionType2TimeBars holds
                    // bars. If the right-click was on the list column, a selected row must already
                    // have been counted among the rows visited so far in this loop.
                    if (m_ActionType2TimeBars.ContainsKey("Copy") && m_ActionType2TimeBars["Copy"].Count > 0)
                    {
                        DateTime copyOverPositionDay = Convert.ToDateTime(scheduleItem.Cargo);
                        if (IsMouseDownOnListArea())
                        {
                            if (scheduleItemsSelectedCount > 0)
                            {
                                m_preferenceContextMenu.Items[3].Enabled = true;
                            }
                        }
                        else { m_preferenceContextMenu.Items[3].Enabled = true; }
                    }
                }
                if (scheduleItemsSelectedCount == 2 && timeBarItemsSelectedCount > 0)
                {
                    m_preferenceContextMenu.Items[5].Enabled = true; // Swap Preference is enable only if 2 schedules and time bars are selected.
                }
                if (scheduleItemsSelectedCount == 1 && IsMouseDownOnListArea())
                {
                    m_preferenceContextMenu.Items[6].Enabled = true; //Shift details is enabled only when 1 list item is selected and the mouse went down on the list area.
                }
                if (timeBarItemsSelectedCount > 0)
                {
                    m_preferenceContextMenu.Items[4].Enabled = true;
                }
                // Copy and apply-to-all-days need selected bars that all lie in one row, with at
                // most one row itself selected.
                if (timeBarItemsSelectedCount > 0 && scheduleItemsSelectedCount <= 1 && groupedScheduleItemTimeBars.Count <= 1)
                {
                    m_preferenceContextMenu.Items[2].Enabled = true; //copy only if timebars are selected accross 1 list item
                    m_preferenceContextMenu.Items[0].Enabled = true; // apply all days only if timebar is selected accross 1 list item
                }
                // Exactly one selected bar and no selected rows enables apply-for-entire-day.
                if (timeBarItemsSelectedCount == 1 && scheduleItemsSelectedCount == 0)
                {
                    m_preferenceContextMenu.Items[1].Enabled = true; // apply for entire day is enabled only when a single timebar per 1 list item is selected.
                }

            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "m_preferenceContextMenu_Opening unexpected failure");
            }
        }

        /// <summary>
        /// Applies the list-area test to m_MouseDownDate, which is set elsewhere, and returns false
        /// if that test throws.
        /// </summary>
        private bool IsMouseDownOnListArea()
        {
            try
            {
                return IsMouseOverOnListArea(m_MouseDownDate);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "IsMouseDownOnListArea unexpected failure");
            }
            return false;
        }

        /// <summary>
        /// Tells the list column apart from the time area by the year of the date under the cursor.
        /// It returns false when that year is within one year of the first row's date or within one
        /// year of currentYear, and true for any other year. For a first row in year Y, cursor
        /// dates in years Y-1, Y and Y+1 count as the time area.
        /// </summary>
        private bool IsMouseOverOnListArea(DateTime mouseOverTime)
        {
            try
            {
                // Items[0] must exist; with no rows the indexer throws, the error is traced, and
                // the method returns false.
                var preferenceStartDate = Convert.ToDateTime(zalvevikSchedule1.Items[0].Cargo);

                int currentYear = 2004;//4leap year is acceptable.

                if (mouseOverTime.Year != preferenceStartDate.Year &&
                    mouseOverTime.Year != preferenceStartDate.AddYears(1).Year &&
                    mouseOverTime.Year != preferenceStartDate.AddYears(-1).Year &&
                    mouseOverTime.Year != currentYear + 1 &&
                    mouseOverTime.Year != currentYear &&
                    mouseOverTime.Year != currentYear - 1)
                {
                    return true;//This is List area.
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.IsMouseOverOnListArea unexpected failure");
            }
            return false;
        }

        void zalvevikSchedule1_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicking the schedule gives it focus, so the Delete key and the Control-key copy
                // and paste handlers receive key events.
                zalvevikSchedule1.Select();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_Click unexpected failure");
            }
        }

        /// <summary>
        /// Counts the selected bars once per batch: the flag stops a recount on later move events
        /// until resizedTimer_Tick resets it, so m_waitUntilEventCount holds the number of bars
        /// selected when the first move of the batch began.
        /// </summary>
        void zalvevikSchedule1_BeforeTimeBarMove(object sender, BeforeTimeBarMoveEventArgs e)
        {
            try
            {
                if (!m_bIsWaitCountAlreadyComputed)
                {
                    m_bIsWaitCountAlreadyComputed = true;
                    m_waitUntilEventCount = 0;
                    foreach (zalvevikScheduleItem scheduleItem in (zalvevikSchedule1.Items))
                    {
                        foreach (zalvevikTimeBarItem timebar in scheduleItem.TimeBars)
                        {
                            if (timebar.IsSelected)
                            {
                                m_waitUntilEventCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.zalvevikSchedule1_BeforeTimeBarMove unexpected failure");
            }
        }
    }
}
