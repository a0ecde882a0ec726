/*
 * Manages one agent's work preference entries. It loads the entries and their preference data from
 * the optimizer server, lists them in a read-only grid, and paints their date ranges on a
 * multi-month calendar, with one colour for default entries and another for non-default ones. Two
 * dictionaries keyed by entry ID are the shared state, and the grid rows, calendar colours,
 * current entry and toolbar/menu enabling are rebuilt from them. Add, edit and import open
 * separate AgentPreferences windows that are registered in the plug-in's
 * CurrentlyViewedPreferences map; when one closes, its last saved entry and data are merged back
 * and the grid is rebuilt. The visible-month, active-day and checkbox handlers do nothing until
 * the Load event marks the form initialized.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;

using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// This dialog allows the user to define Work Preferences
    /// </summary>
    public partial class AddPreferenceEntry : Form
    {
        /// <summary>
        /// Delegate used for thread invokes
        /// </summary>
        public delegate void ThreadDelegate();

        /// <summary>
        /// Gets and sets the value for ThisPreferenceEntry
        /// </summary>
        public AgentPreferenceEntry ThisPreferenceEntry
        {
            get { return m_ThisPreferenceEntry; }
            set { m_ThisPreferenceEntry = value; }
        }

        /// <summary>
        /// Gets and sets the collection of preference entries
        /// </summary>
        public Dictionary<string, AgentPreferenceEntry> AgentPreferenceEntries
        {
            // The setter swaps in a different dictionary instance, and every method here then
            // works on that instance. A later LoadPreferences clears and refills whichever
            // instance is set.
            get { return m_AgentPreferenceEntries; }
            set { m_AgentPreferenceEntries = value; }
        }

        #region Private variables

        /// <summary>
        /// The color dialog control for 'other preference entry' color from the ui
        /// </summary>
        ColorDialog m_colorDialog = new ColorDialog();
        /// <summary>
        /// The default color for the calendar month view
        /// </summary>
        Color m_defaultCalendarMonthViewColor;
        /// <summary>
        /// The default color for the calendar month view selection
        /// </summary>
        Color m_defaultCalendarMonthViewSelectionColor;
        /// <summary>
        /// The tooltip for the calendar month view
        /// </summary>
        Infragistics.Win.ToolTip m_ultrascheduleToolTip;
        /// <summary>
        /// To prevent this form from painting when its not active
        /// </summary>
        bool m_IsInitialized = false;
        /// <summary>
        /// A collection of the perference entries in keyvalue format
        /// </summary>
        Dictionary<string, AgentPreferenceEntry> m_AgentPreferenceEntries = new Dictionary<string, AgentPreferenceEntry>();
        /// <summary>
        /// A collection of the prefence data in keyvalue pair format
        /// </summary>
        Dictionary<string, List<AgentPreferenceData>> m_AgentPreferenceData = new Dictionary<string, List<AgentPreferenceData>>();
        /// <summary>
        /// this preference entry
        /// </summary>
        AgentPreferenceEntry m_ThisPreferenceEntry;
        /// <summary>
        /// The default color for other preferences
        /// </summary>
        Color m_DefaultOtherPreferenceColor;
        /// <summary>
        /// The default color for non default preferences
        /// </summary>
        Color m_DefaultOtherPreferenceColorNonDefault;
        /// <summary>
        /// Name to diplay for a new preference
        /// </summary>
        string m_NewOrSelectedPreference = string.Empty;
        /// <summary>
        /// Context menu object for the datagridview
        /// </summary>
        ContextMenuStrip m_dataGridContextMenuStrip = new ContextMenuStrip();
        /// <summary>
        /// The first day of the week
        /// </summary>
        string m_firstDayOfWeek;
        /// <summary>
        /// Set by toolStripButtonExport_Click just before it calls EditPreference, and cleared at
        /// the end of EditPreference. It decides whether the preference window opens with
        /// ActionType "import" or "edit".
        /// </summary>
        bool _isImport;

        #endregion

        #region Enumerations
        /// <summary>
        /// Context menu items
        /// </summary>
        public enum ContextMenuItems
        {
            /// <summary>
            /// The add item
            /// </summary>
            Add = 0,
            /// <summary>
            /// The edit item
            /// </summary>
            Edit = 1,
            /// <summary>
            /// The remove item
            /// </summary>
            Remove = 2,
            /// <summary>
            /// The copy item
            /// </summary>
            Copy = 4
        }

        /// <summary>
        /// Column names in the datagrid
        /// </summary>
        public enum ColumnNames
        {
            /// <summary>
            /// The preference name column
            /// </summary>
            PreferenceName = 0,
            /// <summary>
            /// The start date column
            /// </summary>
            StartPeriod = 1,
            /// <summary>
            /// The stop date column
            /// </summary>
            StopPeriod = 2,
            /// <summary>
            /// The default column
            /// </summary>
            Default = 3,
            /// <summary>
            /// The preference id column
            /// </summary>
            PreferenceID = 4
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The constructor for the AddPreferenceEntry class
        /// </summary>
        public AddPreferenceEntry()
        {
            try
            {
                // The UI culture is set before InitializeComponent because the designer code reads
                // every caption and layout through ComponentResourceManager, which picks resources
                // for the current thread's UI culture.
                System.Threading.Thread.CurrentThread.CurrentUICulture = OptimizerPlugIn.CurrentUICulture;
                InitializeComponent();

                //Clean up the dictionaries
                OptimizerPlugIn.CurrentlyViewedPreferences.Clear();

                //set the calendar monthview controls
                m_ultrascheduleToolTip = new Infragistics.Win.ToolTip(this.ultraMonthViewMulti1);
                // A zero initial delay makes the tooltip appear as soon as
                // ultraMonthViewMulti1_MouseEnterElement calls Show over a day.
                m_ultrascheduleToolTip.InitialDelay = 0;

                // Header visual styles are switched off so the grid actually uses the black,
                // regular-weight header font set here.
                dataGridView1.EnableHeadersVisualStyles = false;
                DataGridViewCellStyle headerStyle = dataGridView1.ColumnHeadersDefaultCellStyle;
                headerStyle.ForeColor = Color.Black;
                headerStyle.Font = new Font(dataGridView1.Font, FontStyle.Regular);

                // PopulatePreferences makes every row read-only, so EditOnEnter does not open cell
                // editors. With ShowEditingIcon off, the row header shows no pencil glyph.
                dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
                dataGridView1.ShowEditingIcon = false;

                //Get the first day of the week
                PELMEDEX.ThinClient.Desktop.ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "FirstDayOfWeek", out m_firstDayOfWeek);

                //initalize all the internal class level events
                this.KeyPress += new KeyPressEventHandler(AddPreferenceEntry_KeyPress);
                // Loading runs inside the constructor, right after the shared
                // CurrentlyViewedPreferences map was emptied and while m_IsInitialized is still
                // false. Only the direct paint calls inside PopulatePreferences reach the
                // calendar, and the grid handlers below are not attached yet. A failure is caught
                // inside LoadPreferences, so construction carries on.
                LoadPreferences();

                //wire up the grid context events
                ToolStripSeparator seperator = new ToolStripSeparator();
                // The separator at position 3 is hidden, and so is the Copy item added after it,
                // so the menu shows only Add, Edit and Remove.
                seperator.Visible = false;
                ToolStripSeparator seperator1 = new ToolStripSeparator();
                m_dataGridContextMenuStrip.RightToLeft = this.RightToLeft;
                // Items are later looked up by position, so the insertion order must stay Add,
                // Edit, Remove, separator, Copy. These positions match the values of the
                // ContextMenuItems enumeration.
                m_dataGridContextMenuStrip.Items.Add(AgentPreferencesStrings.Add_PreferenceEntry);
                m_dataGridContextMenuStrip.Items[0].Click += new EventHandler(toolStripButtonAddPreferenceEntry_Click);
                m_dataGridContextMenuStrip.Items.Add(AgentPreferencesStrings.Edit_PreferenceEntry);
                m_dataGridContextMenuStrip.Items[1].Click += new System.EventHandler(toolStripButtonEditPreference_Click);
                m_dataGridContextMenuStrip.Items.Add(AgentPreferencesStrings.Remove_PreferenceEntry);
                m_dataGridContextMenuStrip.Items[2].Click += new System.EventHandler(toolStripButtonDeletePreference_Click);
                m_dataGridContextMenuStrip.Items.Add(seperator);
                m_dataGridContextMenuStrip.Items.Add(AgentPreferencesStrings.Copy_PreferenceEntry);
                // The Copy item reuses the Export toolbar handler, which opens the import dialog
                // for the current entry.
                m_dataGridContextMenuStrip.Items[4].Click += new System.EventHandler(toolStripButtonExport_Click);
                m_dataGridContextMenuStrip.Items[4].Visible = false;
                //Match the menu items to the toolbar buttons
                m_dataGridContextMenuStrip.Items[0].Enabled = this.toolStripButtonAddPreferenceEntry.Enabled;
                // Enabled states are copied from the toolbar after LoadPreferences has run
                // ResetButtonState. The Opening handler copies them again each time the menu
                // opens, because the toolbar changes with the selection.
                m_dataGridContextMenuStrip.Items[0].Image = this.toolStripButtonAddPreferenceEntry.Image;
                m_dataGridContextMenuStrip.Items[1].Enabled = this.toolStripButtonEditPreference.Enabled;
                m_dataGridContextMenuStrip.Items[1].Image = this.toolStripButtonEditPreference.Image;
                m_dataGridContextMenuStrip.Items[2].Enabled = this.toolStripButtonDeletePreference.Enabled;
                m_dataGridContextMenuStrip.Items[2].Image = this.toolStripButtonDeletePreference.Image;
                m_dataGridContextMenuStrip.Items[4].Enabled = this.toolStripButtonExport.Enabled;
                m_dataGridContextMenuStrip.Items[4].Image = this.toolStripButtonExport.Image;
                m_dataGridContextMenuStrip.Opening += new CancelEventHandler(m_dataGridContextMenuStrip_Opening);
                dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView1_CellDoubleClick);
                dataGridView1.CellClick += new DataGridViewCellEventHandler(dataGridView1_CellClick);
                dataGridView1.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(dataGridView1_RowHeaderMouseClick);
                // SortCompare replaces the default text comparison for the two date columns, which
                // hold formatted date strings rather than dates.
                dataGridView1.SortCompare += new DataGridViewSortCompareEventHandler(dataGridView1_SortCompare);
                dataGridView1.CellMouseUp += new DataGridViewCellMouseEventHandler(dataGridView1_CellMouseUp);
                dataGridView1.KeyUp += new KeyEventHandler(dataGridView1_KeyUp);
                dataGridView1.DataError += new DataGridViewDataErrorEventHandler(dataGridView1_DataError);
                dataGridView1.KeyDown += new KeyEventHandler(dataGridView1_KeyDown);
                tabControl1.KeyDown += new KeyEventHandler(tabControl1_KeyDown);
                // The calendar shares the grid's context menu, so the Opening handler checks which
                // tab is showing before deciding on Add.
                ultraMonthViewMulti1.ContextMenuStrip = m_dataGridContextMenuStrip;

                //wire up the calendar events
                ultraMonthViewMulti1.MouseDoubleClick += new MouseEventHandler(ultraMonthViewMulti1_MouseDoubleClick);
                // The selected-day colour set here is the same SystemColors.Highlight that
                // CalendarInfo_AfterActiveDayChanged lays over the current entry's days.
                ultraMonthViewMulti1.CalendarLook.DayAppearance.FontData.SizeInPoints = 10f;
                ultraMonthViewMulti1.CalendarLook.SelectedDayAppearance.BackColor = SystemColors.Highlight;
                ultraMonthViewMulti1.MouseEnterElement += new UIElementEventHandler(ultraMonthViewMulti1_MouseEnterElement);
                ultraMonthViewMulti1.MouseLeaveElement += new UIElementEventHandler(ultraMonthViewMulti1_MouseLeaveElement);
                ultraMonthViewMulti1.CalendarInfo.AfterActiveDayChanged += new AfterActiveDayChangedEventHandler(CalendarInfo_AfterActiveDayChanged);
                ultraMonthViewMulti1.VisibleMonthsChanged += new EventHandler(ultraMonthViewMulti1_VisibleMonthsChanged);
                //save default colors
                m_defaultCalendarMonthViewColor = ultraMonthViewMulti1.CalendarLook.DayAppearance.BackColor;
                // Both colours are captured after LoadPreferences. PaintOtherPreferences uses
                // m_defaultCalendarMonthViewColor to clear a day, and
                // CalendarInfo_AfterActiveDayChanged treats any day whose back colour differs from
                // it as painted.
                m_defaultCalendarMonthViewSelectionColor = ultraMonthViewMulti1.CalendarLook.SelectedDayAppearance.BackColor;
                //set the column width
                dataGridView1.Columns[0].FillWeight = 90;
                // Fill weights are proportional, so the name column comes out 1.5 times as wide as
                // each date column and 3 times as wide as the default column. These repeat the
                // weights given in the designer code.
                dataGridView1.Columns[1].FillWeight = 60;
                dataGridView1.Columns[2].FillWeight = 60;
                dataGridView1.Columns[3].FillWeight = 30;
                //save the default colors
                m_DefaultOtherPreferenceColor = buttonSelectOtherPreference.BackColor;
                // The initial colours of the two colour buttons are remembered so
                // btnSetDefault_Click can restore them. Each button's current BackColor is the
                // colour PaintOtherPreferences paints with.
                m_DefaultOtherPreferenceColorNonDefault = buttonSelectOtherPreferenceNonDefault.BackColor;

                //when the tab page changes
                tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_TabIndexChanged);
            }
            catch (Exception ex)
            {
                // A failure anywhere in construction is only logged, so the form can still be
                // shown with whatever state was set before the exception.
                TraceTopics.InteractionOptimizer.exception(ex, "AddPreferenceEntry threw an exception");
            }
        }

        #endregion
        
        /// <summary>
        /// The overridden system event for the form closing
        /// Display a message to tell the user that any open edit preference sessions will be closed down
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            //Must display a Yes/No message box to notify the Agent to close down edit preference sessions
            try 
            { 
                // count the number of open currently viewed prefereces
                int countOpenEditPrefereces = 0;
                // Only open preference windows whose m_IsCurrentPreferenceChangedAtAll flag is set
                // are counted. Windows without changes do not trigger the prompt.
                foreach(AgentPreferences agPref in OptimizerPlugIn.CurrentlyViewedPreferences.Values)
                {
                    if (agPref.m_IsCurrentPreferenceChangedAtAll)
                    {
                        countOpenEditPrefereces++;
                    }
                }

                // With a count of zero, closing goes ahead without asking. With, say, two changed
                // windows, the formatted message reports 2, and answering No keeps this form open.
                if (countOpenEditPrefereces > 0)
                {
                    //show the message box
                    string message = string.Format(AgentPreferencesStrings.PreferenceEntries_Open_Views_WillBeClosed, countOpenEditPrefereces);
                    if (LocalizedMessageBox.Show(message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // cancel the cloase event...return
                        e.Cancel = true;
                    }
                }
            
                // The base call runs after Cancel may have been set, so subscribers to the Closing
                // event see the user's choice.
                base.OnClosing(e);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OnClosing threw an exception");
            }   
        }   

        private void AddPreferenceEntry_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape closes through Close, so the close passes through OnClosing and its prompt
            // about open edit windows.
            if (e.KeyChar == (char)Keys.Escape)
            {
                Close();
            }
        }

        private void ultraMonthViewMulti1_VisibleMonthsChanged(object o, EventArgs e)
        {
            if (m_IsInitialized)
            {
                // Navigating months brings other days into view, and default entries must be
                // projected into whichever years are now visible. Both kinds are cleared first.
                // Each kind whose checkbox is ticked is then painted again; inside each if, the
                // second argument is false, so those calls paint.
                PaintOtherPreferences(true, true);
                PaintOtherPreferences(false, true);

                if (showDefaultOnly.Checked)
                {
                    PaintOtherPreferences(true, !showDefaultOnly.Checked);
                }
                if (showNonDefaultOnly.Checked)
                {
                    PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                }
            }
        }

        /// <summary>
        /// To respond to the user keypress 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dataGridView1_KeyUp(object sender, KeyEventArgs e)
        {
            //delete key
            if (e.KeyCode == Keys.Delete)
            {
                // Delete on the grid goes through the same confirmed removal as the toolbar Delete
                // button.
                RemovePreferences();
            }
        }

        /// <summary>
        /// To respond to the user keypress 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            //escape key
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// To respond to the user keypress 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            //escape key
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// When the tab page changes
        /// </summary>
        private void tabControl1_TabIndexChanged(object o, EventArgs e)
        {
            try
            {
                //Repopulate the preferences
                if (tabControl1.SelectedTab.Name == tabCalendarView.Name)
                {
                    // Switching to the calendar forgets the current entry and the day selection.
                    // Nothing is highlighted until a day is clicked and
                    // CalendarInfo_AfterActiveDayChanged picks an entry again.
                    ThisPreferenceEntry = null;
                    ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges.Clear();
                    // The ticked kinds are repainted, then every day of every visible month gets
                    // black text. This undoes the white text that marks a highlighted entry.
                    if (showDefaultOnly.Checked)
                    {
                        PaintOtherPreferences(true, !showDefaultOnly.Checked);
                    }
                    if (showNonDefaultOnly.Checked)
                    {
                        PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                    }
                    //we need to iterate through each day intsead of iterating through selected date ranges
                    foreach (VisibleMonth selectedMonth in ultraMonthViewMulti1.VisibleMonths)
                    {
                        //Cycle through all the days
                        for (int i = 1; i <= selectedMonth.Month.DaysInMonth; i++)
                        { 
                            //create the selected day
                            DateTime dt = new DateTime(selectedMonth.Month.Year.YearNumber, selectedMonth.Month.MonthNumber, i);
                            //set its font color to black
                            ultraMonthViewMulti1.CalendarLook.GetDayLook(dt, true).Appearance.ForeColor = Color.Black;
                        }// for the day in the month
                    }// forf the visible months
                }// if us the calendar view
                //Grid View
                if (tabControl1.SelectedTab.Name == tabListView.Name)
                {
                    // Focus moves to the grid. If no entry is current, the first selected row's ID
                    // cell (column 4) is matched against the entries to pick one. With no selected
                    // row the test fails for every entry and the current entry stays null.
                    dataGridView1.Select();
                    // test if no preference is selected
                    // and select the default preference if any
                    if (ThisPreferenceEntry == null)
                    {
                        foreach (AgentPreferenceEntry currentPrefEntry in AgentPreferenceEntries.Values)
                        {
                            if (dataGridView1.SelectedRows.Count > 0 && currentPrefEntry.PreferenceEntryID == dataGridView1.SelectedRows[0].Cells[4].Value.ToString())
                            {
                                ThisPreferenceEntry = currentPrefEntry;
                            }
                        }
                    }
                }//if the list view tab is selected
                // Runs for both tabs, so the toolbar reflects the current entry that was just
                // cleared or picked.
                ResetButtonState();
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AgentTimeOffRequest.tabControl1_TabIndexChanged: unexpected failure");
            }
        }

        private void m_dataGridContextMenuStrip_Opening(object o, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Menu items start from the toolbar's enabled states every time the menu opens.
                m_dataGridContextMenuStrip.Items[0].Enabled = this.toolStripButtonAddPreferenceEntry.Enabled;
                m_dataGridContextMenuStrip.Items[1].Enabled = this.toolStripButtonEditPreference.Enabled;
                m_dataGridContextMenuStrip.Items[2].Enabled = this.toolStripButtonDeletePreference.Enabled;
                m_dataGridContextMenuStrip.Items[4].Enabled = this.toolStripButtonExport.Enabled;

                if (tabControl1.SelectedTab.Name == tabCalendarView.Name)
                {
                    if (ultraMonthViewMulti1.CalendarInfo != null && ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges.Count > 0)
                    {
                        if (ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges[0].Days.Count > 0)
                        {
                            // On the calendar, Add is disabled when the first selected range
                            // starts before today's date, so a new entry cannot start in the past
                            // from this menu.
                            if (ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges[0].FirstDay.Date < DateTime.Now.Date)
                            {
                                m_dataGridContextMenuStrip.Items[0].Enabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "m_dataGridContextMenuStrip_Opening threw exception");
            }
        }

        private void dataGridView1_DataError(object o, DataGridViewDataErrorEventArgs e)
        {
            // Logs the failing cell's column and row along with the exception. Handling the event
            // keeps the grid from showing its own error dialog, and Cancel rejects the failing
            // change.
            string error = string.Format("AddPreferenceEntry.dataGridView1_DataError: Error captured in Column =  {0}, Row =  {1}", e.ColumnIndex, e.RowIndex);
            error = string.Intern(error);
            TraceTopics.InteractionOptimizer.note(error);
            TraceTopics.InteractionOptimizer.exception(e.Exception, "AddPreferenceEntry.dataGridView1_DataError: unexpected failure");
            e.Cancel = true;
        }

        /// <summary>
        /// When the user clicks on a day in the calendar
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void ultraMonthViewMulti1_MouseDoubleClick(object o, MouseEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.ultraMonthViewMulti1_DoubleClick"))
            {
                try
                {
                    // Only a left double-click opens an edit. The entry opened is the current one,
                    // set by the last active-day change, not one looked up from the clicked point.
                    if (e.Button == MouseButtons.Left)
                    {
                        EditPreference();
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AgentTimeOffRequest.ultraMonthViewMulti1_DoubleClick: unexpected failure");
                }
            }
        }

        /// <summary>
        /// What happens when you double click on the DataGrid Cell  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_CellDoubleClick(Object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.dataGridView1_CellDoubleClick"))
            {
                try 
                { 
                    // A double-click on the column header reports row -1 and is ignored. Any other
                    // row opens the current entry, which CellClick set on the first click of the
                    // pair.
                    if (e.RowIndex > -1)
                    {
                        EditPreference();
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AgentTimeOffRequest.dataGridView1_CellDoubleClick: unexpected failure");
                }
            }
        }

        /// <summary>
        /// Handle some date sorting issues with DataGrid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            //for the date columns
            try
            {
                //test which column
                if (e.Column.Index == (int)AddPreferenceEntry.ColumnNames.StartPeriod
                    || e.Column.Index == (int)AddPreferenceEntry.ColumnNames.StopPeriod)
                {
                    // Cell values are the formatted strings from PopulatePreferences, parsed back
                    // with the current culture. Default rows carry only month and day, so parsing
                    // assumes the current year. A value that fails to parse throws, Handled stays
                    // false, and the grid falls back to its own comparison.
                    DateTime a = Convert.ToDateTime(e.CellValue1.ToString());
                    DateTime b = Convert.ToDateTime(e.CellValue2.ToString());
                    // DateTime.Compare returns negative, zero or positive as the first date is
                    // earlier, equal or later, which is the ordering SortResult expects.
                    e.SortResult = DateTime.Compare(a, b);
                    //handled
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "dataGridView1_SortCompare thre exception");
            }
        }

        /// <summary>
        /// Load The preference from the server
        /// </summary>
        public void LoadPreferences()
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.LoadPreferences()"))
            {
                try
                {
                    CSchedulePreferenceInfoArray scheduleInfoArray = new CSchedulePreferenceInfoArray();
                    // The count is passed by reference to both server queries and is reset before
                    // the second one.
                    long ulCountAt = 0;
                    //query for all of agent's preference actitivities
                    TraceTopics.InteractionOptimizer.note("AgentPreferences.LoadPreferences: Querying preferencesInfo for Agent ID '{}'", OptimizerPlugIn.OptimizerAgentID);
                    try
                    {
                        // The first query fetches the agent's preference data rows, each tagged
                        // with its entry ID. If it throws, the method returns before anything is
                        // cleared, so previously loaded entries and grid rows stay as they were.
                        OptimizerPlugIn.OptimizerTrans.QuerySchedulePreferenceInfoForAgent(OptimizerPlugIn.OptimizerAgentID, ref scheduleInfoArray, ref ulCountAt);
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.InteractionOptimizer.exception(exception, "AgentTimeOffRequest.LoadPreferences: Exception occured while executing QuerySchedulePreferenceInfoForAgent");
                        return;
                    }
                    //Clear the preference data
                    m_AgentPreferenceData.Clear();
                    //Clear the Preference Entries
                    m_AgentPreferenceEntries.Clear();
                    CSchedulePreferencesEntryArray entryArray = new CSchedulePreferencesEntryArray();

                    ulCountAt = 0;
                    //query for all of agent's preference actitivities
                    TraceTopics.InteractionOptimizer.note("AgentPreferences.LoadPreferences: Querying preferencesEntry for Agent ID '{}'", OptimizerPlugIn.OptimizerAgentID);
                    try
                    {
                        // in order to query the entire range we need to paste random date
                        System.DateTime startDate = new DateTime(2003, 1, 1);
                        // The entry query spans from a fixed early start to December 31 ten years
                        // after the current year. In year Y the window ends on the last day of
                        // Y+10.
                        System.DateTime stopDate = new DateTime(DateTime.Now.Year+10, 12, 31);
                        OptimizerPlugIn.OptimizerTrans.QuerySchedulePreferencesEntries(
                            OptimizerPlugIn.OptimizerAgentID
                            , startDate
                            , stopDate
                            , ref entryArray
                            , ref ulCountAt);
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.InteractionOptimizer.exception(exception, "AgentTimeOffRequest.LoadPreferences: Exception occured while executing QuerySchedulePreferenceInfoForAgent");
                        // A failure here returns after both dictionaries were cleared but before
                        // the grid is rebuilt, so the grid still shows the earlier rows.
                        return;
                    }

                    //load the preference entries
                    foreach (CSchedulePreferencesEntry item in entryArray)
                    {
                        //show only default and preference from last year
                        if (!item.bIsDefault)
                        {
                            // Non-default entries whose local stop year is before last year are
                            // skipped. In year Y, an entry stopping in Y-1 is kept and one
                            // stopping in Y-2 is dropped. Default entries never reach this test
                            // and are always kept.
                            if (item.dtStopDateTimeUTC.ToLocalTime().Year < DateTime.Now.Year - 1)
                            {
                                continue;
                            }
                        }
                        // Every kept entry gets an empty data list, so each entry ID has a key in
                        // m_AgentPreferenceData. Times are converted from UTC to local here, and
                        // the rest of the form works in local time. A duplicate entry ID makes Add
                        // throw, and the outer catch ends the load.
                        m_AgentPreferenceEntries.Add(item.strSchedulePreferencesEntryID, new AgentPreferenceEntry(item.strSchedulePreferencesEntryID, item.strEntryName, item.dtStartDateTimeUTC.ToLocalTime(), item.dtStopDateTimeUTC.ToLocalTime(), item.bIsDefault));
                        m_AgentPreferenceData.Add(item.strSchedulePreferencesEntryID, new List<AgentPreferenceData>());
                    }

                    //load the preference entries
                    foreach (CSchedulePreferenceInfo item in scheduleInfoArray)
                    {
                        // A data row whose entry is not yet known creates that entry from the
                        // entry fields carried on the row itself. This also brings back an entry
                        // the year filter above skipped, if it still has data rows.
                        if (!m_AgentPreferenceEntries.ContainsKey(item.strSchedulePreferencesEntryID))
                        {
                        TraceTopics.InteractionOptimizer.note(
                        "AgentPreferences.LoadPreferences: Adding preference entry with Agent ID '{}', Entry ID '{}', Entry ID '{}', EntryStartTimeUTC '{}', EntryStopTimeUTC '{}', IsEntryDefault '{}'",
                        item.strAgentID, item.strSchedulePreferencesEntryID, item.strSPEEntryName, item.dtSPEStartDateTimeUTC.ToString(), item.dtSPEStopDateTimeUTC.ToString(), item.bSPEIsDefault.ToString());
                            m_AgentPreferenceEntries.Add(
                                item.strSchedulePreferencesEntryID,
                                new AgentPreferenceEntry(
                                    item.strSchedulePreferencesEntryID,
                                    item.strSPEEntryName,
                                    item.dtSPEStartDateTimeUTC.ToLocalTime(),
                                    item.dtSPEStopDateTimeUTC.ToLocalTime(),
                                    item.bSPEIsDefault
                                )
                            );
                        }

                        // Guards the lookup below, so every data row has a list to join even when
                        // its entry came only from this loop.
                        if (!m_AgentPreferenceData.ContainsKey(item.strSchedulePreferencesEntryID))
                        {
                            m_AgentPreferenceData.Add(item.strSchedulePreferencesEntryID, new List<AgentPreferenceData>());
                        }
                        TraceTopics.InteractionOptimizer.note("AgentPreferences.LoadPreferences: Adding preference Data with Preference Data ID '{}', Preference Entry ID '{}'StartTimeUTC '{}', Length(in Minutes) '{}'", item.strSchedulePreferenceID, item.strSchedulePreferencesEntryID, item.dtStartDateTimeUTC.ToString(), item.nLength.ToString());
                        // Each data row becomes an AgentPreferenceData whose stop is the local
                        // start plus nLength minutes. For example, a start at 09:00 with length 90
                        // stops at 10:30. The type comes from the activity type ID and rating
                        // through AgentPreferencesStrings.GetPreferenceType.
                        m_AgentPreferenceData[item.strSchedulePreferencesEntryID].Add(new AgentPreferenceData(item.strSchedulePreferenceID, item.strSchedulePreferencesEntryID, AgentPreferencesStrings.GetPreferenceType(item.strActivityTypeID, (int)item.nRating), item.dtStartDateTimeUTC.ToLocalTime(), item.dtStartDateTimeUTC.ToLocalTime().AddMinutes(item.nLength), string.Empty));
                    }

                    //populate the data grid
                    PopulatePreferences();

                    //Select the Right preference entry if there are multiple entries
                    foreach (AgentPreferenceEntry currentPrefEntry in AgentPreferenceEntries.Values)
                    {
                        // PopulatePreferences clears row selection, so a match here depends on the
                        // grid having selected a row again afterwards. When nothing is selected,
                        // the current entry is left unchanged.
                        if (dataGridView1.SelectedRows.Count > 0 && dataGridView1.SelectedRows[0].Cells[4].Value.ToString() == currentPrefEntry.PreferenceEntryID)
                        {
                            ThisPreferenceEntry = currentPrefEntry;
                        }
                    }
                    //select the data grid
                    dataGridView1.Select();
                    // Resets toolbar enabling from the current entry. During construction, the
                    // context menu copies these states right after this returns.
                    ResetButtonState();
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.LoadPreferences failed");
                }
            }
        }

        /// <summary>
        /// To Populate the preferences
        /// </summary>
        public void PopulatePreferences()
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.PopulatePreferences()"))
            {
                try
                {
                    // The grid is rebuilt from scratch from AgentPreferenceEntries on every call.
                    // Row order, selection and sort are all set again below.
                    dataGridView1.Rows.Clear();
                    
                    // With no entries at all, the current entry is dropped. If entries exist but
                    // the checkboxes filter them all out, the current entry is kept.
                    if(AgentPreferenceEntries.Values.Count == 0)
                    {
                        m_ThisPreferenceEntry = null;
                    }
                    

                    foreach (AgentPreferenceEntry item in AgentPreferenceEntries.Values)
                    {
                        //show only defaults or non-defaults
                        bool add = false;
                        // An entry is listed when the checkbox for its kind is ticked. With both
                        // ticked, as the designer sets them, all entries are listed; with neither
                        // ticked, the grid stays empty.
                        if((showDefaultOnly.Checked && item.IsPreferenceDefault) || 
                            (showNonDefaultOnly.Checked && !item.IsPreferenceDefault))
                        {
                            add = true;
                        }
                        
                        if(add)
                        {
                        //add to the collection 
                        string preferenceStartTime;
                        string preferenceStopTime;
                        // Default entries show month and day only, such as "March  05" in an
                        // English culture, because PaintOtherPreferences repeats them in every
                        // visible year. Non-default entries use the culture's short date pattern.
                        if (item.IsPreferenceDefault)
                        {
                            preferenceStartTime = item.PreferenceStartTime.ToString("MMMM  dd");
                            preferenceStopTime = item.PreferenceStopTime.ToString("MMMM  dd");
                        }
                        else
                        {
                            preferenceStartTime = item.PreferenceStartTime.ToShortDateString();
                            preferenceStopTime = item.PreferenceStopTime.ToShortDateString();
                        }
                            // Cell order must follow ColumnNames: name, start, stop, default flag,
                            // entry ID. Other methods read the entry ID from Cells[4].
                            dataGridView1.Rows.Add(new object[] { item.PreferenceName, preferenceStartTime, preferenceStopTime, item.IsPreferenceDefault, item.PreferenceEntryID});
                            DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
                            // Each tooltip repeats its cell text. Rows.Count - 1 is the row just
                            // added, because sorting happens only after the loop.
                            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[0].ToolTipText = dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[0].Value.ToString();
                        if (item.IsPreferenceDefault)
                        {
                            // Date tooltips are made by parsing the cell text back and formatting
                            // it in the same pattern, so they show the cell's own text. Text that
                            // fails to parse throws, and the catch ends the rebuild with only the
                            // rows added so far.
                            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[1].ToolTipText = Convert.ToDateTime(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[1].Value).ToString("MMMM  dd");
                            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[2].ToolTipText = Convert.ToDateTime(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[2].Value).ToString("MMMM  dd");
                        }
                        else
                        {
                            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[1].ToolTipText = Convert.ToDateTime(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[1].Value).ToString(formatInfo.ShortDatePattern);
                            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[2].ToolTipText = Convert.ToDateTime(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[2].Value).ToString(formatInfo.ShortDatePattern);
                        }
                            dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[3].ToolTipText = dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[3].Value.ToString();
                        }
                    }
                    //set the readonly property
                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                    {
                        // Every row is made read-only and unselected, so after a rebuild no row is
                        // selected until the user or other code selects one.
                        dataGridView1.Rows[i].ReadOnly = true;
                        dataGridView1.Rows[i].Selected = false;
                    }
                    dataGridView1.Columns[1].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    // Rows are sorted by start, latest first, through dataGridView1_SortCompare,
                    // and the glyph on the start column shows that order.
                    dataGridView1.Sort(dataGridView1.Columns[1], ListSortDirection.Descending);
                    dataGridView1.RefreshEdit();

                    //refresh other preference color
                    if (showDefaultOnly.Checked)
                    {
                        // Only ticked kinds are painted here. Days of an unticked kind are cleared
                        // by the checkbox handlers, not by this method.
                        PaintOtherPreferences(true, !showDefaultOnly.Checked);
                    }
                    if (showNonDefaultOnly.Checked)
                    {
                        PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.PopulatePreferences failed");
                }
            }
        }

        /// <summary>
        /// Listener for the Ok button
        /// </summary>
        /// <param name="sender">Object from which the request originated</param>
        /// <param name="e">Information about the event</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Listener for the cancel button
        /// </summary>
        /// <param name="sender">Object from which the request originated</param>
        /// <param name="e">Information about the event</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets other preference color to the calendar view 
        /// </summary>
        /// <param name="bForDefault"></param>
        /// <param name="wantToClear"></param>
        private void PaintOtherPreferences(bool bForDefault, bool wantToClear)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.PaintOtherPreferences()"))
            {
                try
                {
                    // wantToClear restores the calendar's own day colour. Otherwise the colour
                    // comes from the matching colour button, so changing a button's colour changes
                    // what the next paint uses.
                    Color backColor;
                    //If the user wants to 'Clear' the 'Color' attributes from the screen
                    if (wantToClear)
                    {
                        backColor = m_defaultCalendarMonthViewColor;
                    }
                    //If the user wants to 'Paint' the 'Other' preferences
                    else
                    {                        
                        if (bForDefault)
                        {
                            backColor = buttonSelectOtherPreference.BackColor;
                        }
                        else
                        {
                            backColor = buttonSelectOtherPreferenceNonDefault.BackColor;
                        }
                    }
                    //Loop through all the Agent Preference Entries
                    foreach (AgentPreferenceEntry preferenceEntry in AgentPreferenceEntries.Values)
                    {
                        // Only entries of the requested kind are touched, so default and
                        // non-default entries can be painted or cleared independently.
                        if (preferenceEntry.IsPreferenceDefault != bForDefault)
                        {
                            continue;
                        }

                        DateTime startTime = preferenceEntry.PreferenceStartTime.Date;
                        DateTime stopTime = preferenceEntry.PreferenceStopTime.Date;

                        // find year of preferences
                        if (preferenceEntry.IsPreferenceDefault)
                        // get year from visiblemonth
                        {
                            // Default entries recur by month and day. The years list makes each
                            // distinct visible year get painted once, even though several visible
                            // months share a year. With eight visible months spanning two years, a
                            // default entry is painted in both years.
                            List<int> years = new List<int>();
                            //Loop through all the 'Visible Months' on the screen
                            foreach (VisibleMonth visibleYear in ultraMonthViewMulti1.VisibleMonths)
                            {
                                //If the visible year doesn't contain the Year Number add it
                                if (!years.Contains(visibleYear.Month.Year.YearNumber))
                                {
                                    years.Add(visibleYear.Month.Year.YearNumber);
                                    // The entry's month and day are moved into the visible year.
                                    // If the start falls after the stop within that year, the
                                    // while loop does not run and nothing is painted. A February
                                    // 29 moved into a non-leap year makes the constructor throw,
                                    // and the catch ends the whole pass.
                                    startTime = new DateTime(visibleYear.Month.Year.YearNumber,
                                        preferenceEntry.PreferenceStartTime.Date.Month,
                                        preferenceEntry.PreferenceStartTime.Date.Day,
                                        0, 0, 0);
                                    stopTime = new DateTime(visibleYear.Month.Year.YearNumber,
                                        preferenceEntry.PreferenceStopTime.Date.Month,
                                        preferenceEntry.PreferenceStopTime.Date.Day,
                                        0, 0, 0);

                                    //Loop through all the days from start to stop
                                    while (startTime <= stopTime)
                                    {
                                        //Get the Day Look and set the Appearance to the new set color
                                        ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.BackColor = backColor;
                                        // Clearing also resets text to black, removing the white
                                        // text of a previously highlighted entry.
                                        if (wantToClear)
                                        {
                                            ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.Black; //Nothing wrong in setting it black in all cases
                                        }
                                        //Increment the Start Time by 1
                                        startTime = startTime.AddDays(1);
                                    }//while
                                }//if the Visible Month Year Number does not exist in the list then add it
                            }//foreach Visible Month
                        }//if the preference is default
                        else
                        {
                            //Loop through all the Days from Start to Stop
                            while (startTime <= stopTime)
                            {
                                //Get the Day Look and set the Appearance to the new set color
                                ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.BackColor = backColor;
                                if (wantToClear)
                                {
                                    ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.Black;
                                }
                                //Increment the Start Time by 1
                                startTime = startTime.AddDays(1);
                            }//while
                        }//if its a non default
                    }//foreach agent preference entry
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AddPreferenceEntry.PaintOtherPreferences failed");
                }
            }
        }

        void ultraMonthViewMulti1_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            try
            {
                // A tooltip appears only when an entry is current and the pointer is over a
                // selected day inside that entry's range. Every other case hides it.
                if (m_ThisPreferenceEntry != null)
                {
                    DayUIElement dayUIElement = e.Element as DayUIElement;
                    string labelText = overrideLabel.Text;
                    if (dayUIElement != null && ultraMonthViewMulti1.CalendarInfo.GetDay(dayUIElement.Date, true).Selected)
                    {
                        DateTime startTime = m_ThisPreferenceEntry.PreferenceStartTime.Date;
                        DateTime stopTime = m_ThisPreferenceEntry.PreferenceStopTime.Date;
                        if (m_ThisPreferenceEntry.IsPreferenceDefault)
                        {
                            // For a default entry, the range is rebuilt in the hovered day's year,
                            // so the yearly range matches in whichever year is shown.
                            startTime = new DateTime(dayUIElement.Date.Year, startTime.Month, startTime.Day, 0, 0, 0);
                            stopTime = new DateTime(dayUIElement.Date.Year, stopTime.Month, stopTime.Day, 0, 0, 0);
                        }
                        if (dayUIElement.Date >= startTime && dayUIElement.Date <= stopTime)
                        {
                            if (m_ThisPreferenceEntry.IsPreferenceDefault)
                            {
                                labelText = defaultLabel.Text;
                            }
                            // The tooltip shows the entry name followed by a bracketed label:
                            // overrideLabel's text for non-default entries, defaultLabel's text
                            // for default entries.
                            m_ultrascheduleToolTip.ToolTipText = m_ThisPreferenceEntry.PreferenceName + "\n[" + labelText + "]";
                            m_ultrascheduleToolTip.Show();
                        }
                        else
                        {
                            m_ultrascheduleToolTip.Hide();
                        }
                    }
                    else
                    {
                        m_ultrascheduleToolTip.Hide();
                    }
                }
                else
                {
                    m_ultrascheduleToolTip.Hide();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex,
                    "OptimizerAgentSchedule. ultraMonthViewMulti1_MouseEnterElement failed");
            }
        }

        /// <summary>
        /// Runs each time the active calendar day changes. It picks the entry covering that day,
        /// syncs the grid selection to it, and recolours the calendar so that entry's days get
        /// white text and a highlight background.
        /// </summary>
        void CalendarInfo_AfterActiveDayChanged(object sender, AfterActiveDayChangedEventArgs e)
        {
            try
            {
                if (m_IsInitialized)
                {
                    //Get years in the visible range
                    List<int> years = new List<int>();
                    // Collects the distinct years among the visible months. Default entries are
                    // handled once per year in this list.
                    foreach (VisibleMonth visibleYear in ultraMonthViewMulti1.VisibleMonths)
                    {
                        if (!years.Contains(visibleYear.Month.Year.YearNumber))
                        {
                            years.Add(visibleYear.Month.Year.YearNumber);
                        }
                    }

                    // Clean the last change which was possibly done by different preference traversals
                    if (m_ThisPreferenceEntry != null && m_ThisPreferenceEntry.IsPreferenceDefault == true)
                    {
                        // The previous default entry's white text is reset to black in every
                        // visible year before a new entry is chosen.
                        foreach (int year in years)
                        {
                            DateTime startTime = new DateTime(year, m_ThisPreferenceEntry.PreferenceStartTime.Month,
                                                              m_ThisPreferenceEntry.PreferenceStartTime.Day, 0, 0, 0);
                            DateTime stopTime = new DateTime(year, m_ThisPreferenceEntry.PreferenceStopTime.Month,
                                                             m_ThisPreferenceEntry.PreferenceStopTime.Day, 0, 0, 0);

                            while (startTime <= stopTime)
                            {
                                ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.Black;
                                startTime = startTime.AddDays(1);
                            }
                        }
                    }

                    bool isNonDefaultColor = false;                    
                    
                    // If the active day carries the non-default colour, default entries are
                    // skipped in the search below so an overlapping non-default entry wins. The
                    // test compares the day's back colour with the button colour, which painting
                    // copied from the button.
                    if (showNonDefaultOnly.Checked)
                    {
                        // the color of non default preference could be obtained whether the clicked day is selected or not
                        if (ultraMonthViewMulti1.CalendarLook.GetDayLook(e.Day.Date, true).Appearance.BackColor == buttonSelectOtherPreferenceNonDefault.BackColor)
                        {
                            isNonDefaultColor = true;
                        }
                    }

                    // The current entry is cleared and chosen again. If several entries cover the
                    // day, the last one met in dictionary order becomes current.
                    m_ThisPreferenceEntry = null;

                    foreach (AgentPreferenceEntry currentPreferenceEntry in AgentPreferenceEntries.Values)
                    {
                        if (isNonDefaultColor && currentPreferenceEntry.IsPreferenceDefault)
                        {
                            continue;
                        }

                        DateTime startTime = currentPreferenceEntry.PreferenceStartTime.Date;
                        DateTime stopTime = currentPreferenceEntry.PreferenceStopTime.Date;
                        // Default ranges are projected into the active day's year before the
                        // containment test.
                        if (currentPreferenceEntry.IsPreferenceDefault)
                        {
                            startTime = new DateTime(e.Day.Date.Year, startTime.Month, startTime.Day, 0, 0, 0);
                            stopTime = new DateTime(e.Day.Date.Year, stopTime.Month, stopTime.Day, 0, 0, 0);
                        }

                        if (e.Day.Date >= startTime && e.Day.Date <= stopTime) // we consider only the selected day
                        {
                            m_ThisPreferenceEntry = currentPreferenceEntry;

                            foreach(DataGridViewRow row in dataGridView1.Rows)
                            {
                                // The grid row for this entry is selected and all others
                                // deselected, so the list tab and ResetButtonState see the same
                                // entry as the calendar.
                                if (row.Cells[(int)AddPreferenceEntry.ColumnNames.PreferenceID].Value == currentPreferenceEntry.PreferenceEntryID)
                                {
                                    row.Selected = true;
                                }
                                else
                                {
                                    row.Selected = false;
                                }
                            }

                            while (startTime <= stopTime)
                            {
                                // Days of the matching entry that carry a paint colour get white
                                // text, and unpainted days get black. The white text is the marker
                                // the highlight step further down looks for.
                                if (ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.BackColor != 
                                    m_defaultCalendarMonthViewColor)
                                {
                                    ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.White;   
                                }
                                else
                                {
                                    ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.Black;
                                }
                                
                                startTime = startTime.AddDays(1);
                            }
                        }
                        else                     // other ranges are removed from showing in the calendar
                        {
                            // Entries that do not cover the day get black text over their whole
                            // range.
                            while (startTime <= stopTime)
                            {
                                ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.Black;
                                startTime = startTime.AddDays(1);
                            }
                        }

                    } // end of traversal of preferences

                    // we need to set the same for the default preferences in case of 'default only' and no 'non-default prfrs'
                    //  this is done to leave the default preference highlighted in case of the selected day is nondefault
                    if (m_ThisPreferenceEntry != null && 
                        m_ThisPreferenceEntry.IsPreferenceDefault == true && 
                        showDefaultOnly.Checked)
                    {
                        // When defaults are shown, a current default entry gets white text in
                        // every visible year, not only in the active day's year.
                        foreach (int year in years)
                        {
                            DateTime startTime = new DateTime(year, m_ThisPreferenceEntry.PreferenceStartTime.Month,
                                                              m_ThisPreferenceEntry.PreferenceStartTime.Day, 0, 0, 0);
                            DateTime stopTime = new DateTime(year, m_ThisPreferenceEntry.PreferenceStopTime.Month,
                                                             m_ThisPreferenceEntry.PreferenceStopTime.Day, 0, 0, 0);

                            while (startTime <= stopTime)
                            {
                                ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor = Color.White;
                                    startTime = startTime.AddDays(1);
                            }
                        }
                    }
                    
                    // Background colours of the ticked kinds are repainted before highlighting, so
                    // the highlight is laid over fresh paint.
                    if (showDefaultOnly.Checked)
                    {
                        PaintOtherPreferences(true, !showDefaultOnly.Checked);
                    }
                    if (showNonDefaultOnly.Checked)
                    {
                        PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                    }

                    if (m_ThisPreferenceEntry != null)
                    {
                        //For default only, we need to highlight the days when the corresponding
                        //day of the week is selected.
                        if (showDefaultOnly.Checked && m_ThisPreferenceEntry.IsPreferenceDefault)
                        {
                            // Days of the current default entry with white text get the system
                            // highlight as background in each visible year. A default entry
                            // covering the first week of a month is therefore highlighted in both
                            // years when two years are visible.
                            foreach (int year in years)
                            {
                                DateTime startTime = new DateTime(year, m_ThisPreferenceEntry.PreferenceStartTime.Month,
                                                                  m_ThisPreferenceEntry.PreferenceStartTime.Day, 0, 0, 0);
                                DateTime stopTime = new DateTime(year, m_ThisPreferenceEntry.PreferenceStopTime.Month,
                                                                 m_ThisPreferenceEntry.PreferenceStopTime.Day, 0, 0, 0);

                                while (startTime <= stopTime)
                                {
                                    if ((ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor == Color.White))
                                    {
                                        ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.BackColor = SystemColors.Highlight;
                                    }
                                    startTime = startTime.AddDays(1);
                                }
                            }
                        }
                        //For non default only, we need to highlight when the selected day falls in the range
                        else if (!m_ThisPreferenceEntry.IsPreferenceDefault && showNonDefaultOnly.Checked)
                        {
                            // For a non-default entry, the highlight walks its real dates one day
                            // at a time and colours only days whose text was set white above.
                            for (DateTime startTime = m_ThisPreferenceEntry.PreferenceStartTime,
                                stopTime = m_ThisPreferenceEntry.PreferenceStopTime;
                                startTime <= stopTime; startTime = startTime.AddDays(1))
                            {
                                if ((ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.ForeColor == Color.White))
                                {
                                    ultraMonthViewMulti1.CalendarLook.GetDayLook(startTime, true).Appearance.BackColor = SystemColors.Highlight;
                                }
                            }
                        }
                    }

                    // The toolbar follows the entry now current. When no entry covers the day,
                    // Edit, Delete and Export are disabled.
                    ResetButtonState();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex,
                    "OptimizerAgentSchedule.CalendarInfo_AfterActiveDayChanged failed");
            }
        }

        void ultraMonthViewMulti1_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            // Leaving any calendar element hides the tooltip. MouseEnterElement shows it again
            // when a qualifying day is entered.
            m_ultrascheduleToolTip.Hide();
        }

        private void AddPreferenceEntry_Load(object sender, EventArgs e)
        {
            // Load fires after construction, including the LoadPreferences call made in the
            // constructor. From here on, the month, active-day and checkbox handlers do their
            // work.
            m_IsInitialized = true;
        }

        /// <summary>
        /// To take care of greying and enabling the buttons in the edit preferences page
        /// </summary>
        private void ResetButtonState()
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.ResetButtonState"))
            {
                try
                {
                    if (ThisPreferenceEntry != null)
                    {
                        // An entry open in a preference window cannot be deleted from here.
                        // Otherwise Delete is enabled.
                        if (OptimizerPlugIn.CurrentlyViewedPreferences.ContainsKey(ThisPreferenceEntry.PreferenceEntryID))
                        {
                            toolStripButtonDeletePreference.Enabled = false;
                        }
                        else
                        {
                            toolStripButtonDeletePreference.Enabled = true;
                        }
                        // Edit and Export need exactly one selected grid row, even on the calendar
                        // tab, where CalendarInfo_AfterActiveDayChanged keeps the row selection in
                        // step.
                        if (dataGridView1.SelectedRows.Count == 1)
                        {
                            toolStripButtonEditPreference.Enabled = true;
                            if (ThisPreferenceEntry.IsPreferenceDefault == false)//Greyout export if the range is old
                            {
                                // A non-default entry whose stop date is before today cannot be
                                // exported. Default entries can be exported whatever their dates.
                                if (ThisPreferenceEntry.PreferenceStopTime.ToLocalTime().Date < DateTime.Now.Date)
                                {
                                    toolStripButtonExport.Enabled = false;
                                }
                                else
                                {
                                    toolStripButtonExport.Enabled = true;
                                }
                            }
                            else
                            {
                                toolStripButtonExport.Enabled = true;
                            }
                        }
                        else
                        {
                            toolStripButtonEditPreference.Enabled = false;
                            toolStripButtonExport.Enabled = false;
                        }
                    }
                    else
                    {
                        // With no current entry, Delete, Edit and Export are all disabled. This
                        // method never changes Add.
                        toolStripButtonDeletePreference.Enabled = false;
                        toolStripButtonEditPreference.Enabled = false;
                        toolStripButtonExport.Enabled = false;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.ResetButtonState: unexpected failure");
                }
            }
        }

        private void dataGridView1_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.dataGridView1_CellMouseUp"))
            {
                try
                {
                    // A right-click on a data cell opens the shared context menu at the pointer.
                    // Header clicks report index -1 and are ignored.
                    if (e.Button == MouseButtons.Right)
                    {
                        if (e.RowIndex > -1)
                        {
                            if (e.ColumnIndex > -1)
                            {
                                DataGridView grid = sender as DataGridView;
                                // The screen mouse position is converted to grid client
                                // coordinates, because Show with a control expects a position
                                // relative to that control.
                                Point menuPosition = grid.PointToClient(Control.MousePosition);
                                m_dataGridContextMenuStrip.Show(dataGridView1, menuPosition.X, menuPosition.Y);
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.dataGridView1_CellMouseUp: unexpected failure");
                }
            }
        }

        private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.dataGridView1_RowHeaderMouseClick"))
            {
                try
                {
                    // Clicking a row header selects that row alone and makes its entry current by
                    // matching the ID cell in column 4.
                    dataGridView1.ClearSelection();
                    dataGridView1.Rows[e.RowIndex].Selected = true;
                    foreach (AgentPreferenceEntry currentPrefEntry in AgentPreferenceEntries.Values)
                    {
                        if (currentPrefEntry.PreferenceEntryID == dataGridView1.SelectedRows[0].Cells[4].Value.ToString())
                        {
                            ThisPreferenceEntry = currentPrefEntry;
                        }
                    }
                    ResetButtonState();
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.dataGridView1_RowHeaderMouseClick: unexpected failure");
                }
            }
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.dataGridView1_CellClick"))
            {
                try
                {
                    // The current entry follows the first selected row's ID cell. If no row is
                    // selected, SelectedRows[0] throws, the catch logs it, and the current entry
                    // and buttons stay unchanged.
                    foreach (AgentPreferenceEntry currentPrefEntry in AgentPreferenceEntries.Values)
                    {
                        if (currentPrefEntry.PreferenceEntryID == dataGridView1.SelectedRows[0].Cells[4].Value.ToString())
                        {
                            ThisPreferenceEntry = currentPrefEntry;
                        }
                    }
                    ResetButtonState();
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "dataGridView1_CellClick threw exception");
                }
            }
        }

        private void buttonSelectOtherPreferenceNonDefault_Click(object sender, EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.buttonSelectOtherPreferenceNonDefault_Click()"))
            {
                try
                {
                    // One colour dialog instance serves both colour buttons. Repainting happens
                    // only when OK is pressed with a different colour. Painting the ticked kinds
                    // again overwrites the old colour on their days.
                    if (m_colorDialog.ShowDialog() == DialogResult.OK && buttonSelectOtherPreferenceNonDefault.BackColor != m_colorDialog.Color)
                    {
                        buttonSelectOtherPreferenceNonDefault.BackColor = m_colorDialog.Color;
                        if (showDefaultOnly.Checked)
                        {
                            PaintOtherPreferences(true, !showDefaultOnly.Checked);
                        }

                        if (showNonDefaultOnly.Checked)
                        {
                            PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.buttonSelectOtherPreferenceNonDefault_Click failed");
                }
            }
        }

        private void buttonSelectOtherPreference_Click(object sender, EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.buttonSelectOtherPreference_Click()"))
            {
                try
                {
                    // Both ticked kinds are repainted with non-default entries painted last. A day
                    // covered by both a default and a non-default entry therefore ends up with the
                    // non-default colour.
                    if (m_colorDialog.ShowDialog() == DialogResult.OK && buttonSelectOtherPreference.BackColor != m_colorDialog.Color)
                    {
                        buttonSelectOtherPreference.BackColor = m_colorDialog.Color;
                        if (showDefaultOnly.Checked)
                        {
                            PaintOtherPreferences(true, !showDefaultOnly.Checked);
                        }

                        if (showNonDefaultOnly.Checked)
                        {
                            PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.buttonOtherPreference_Click failed");
                }
            }
        }

        private void showNonDefaultOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (m_IsInitialized)
            {
                // Toggling the non-default checkbox drops the calendar selection and rebuilds the
                // grid, which also repaints the ticked kinds.
                ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges.Clear();

                PopulatePreferences();

                // When non-default entries were just hidden, their days are cleared. Default
                // entries are then handled again: painted if their box is ticked, cleared if not.
                // This restores the default colour on overlapping days the first call wiped.
                if (!showNonDefaultOnly.Checked)
                {
                    PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                    PaintOtherPreferences(true, !showDefaultOnly.Checked);
                }

                ResetButtonState();
            }
        }

        private void toolStripButtonAddPreferenceEntry_Click(object sender, EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.toolStripButtonAddPreferenceEntry_Click()"))
            {
                try
                {
                    AddPreference();
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.toolStripButtonAddPreferenceEntry_Click failed");
                }
            }
        }

        /// <summary>
        /// Opens a window for a new non-default entry. Its span defaults to seven days from the
        /// next configured first day of the week; on the calendar tab, a day selection replaces
        /// that span.
        /// </summary>
        private void AddPreference()
        {
            try
            {
                //start with first day of the week
                System.DateTime firstDayOfWeek = DateTime.Now;
                //if the first day of the week is empty
                if (m_firstDayOfWeek == string.Empty)
                {      
                    //set it to default monday
                    m_firstDayOfWeek = (System.DayOfWeek.Monday).ToString();
                }
                
                // avoid infinite loop, we basically need to go a maximum of 7 indexes from now
                int count = 0;
                
                //while it is not the week of the first day
                while (firstDayOfWeek.DayOfWeek.ToString() != m_firstDayOfWeek)
                {
                    // Steps forward from now, one day at a time, until the day's name equals the
                    // configured first day. With Monday configured and today a Wednesday, five
                    // steps land on the next Monday. If today already matches, no step is taken
                    // and the start keeps the current time of day.
                    count++;
                    //set the historical date
                    firstDayOfWeek = firstDayOfWeek.AddDays(1);
                    // A configured value that never equals a DayOfWeek name falls back to Monday
                    // after eight steps, then moves on to the next Monday. The name comparison is
                    // case-sensitive.
                    if (count > 7)
                    {
                        m_firstDayOfWeek = (System.DayOfWeek.Monday).ToString();
                        while (firstDayOfWeek.DayOfWeek.ToString() != m_firstDayOfWeek)
                        {
                            firstDayOfWeek = firstDayOfWeek.AddDays(1);
                        }
                        break;
                    }
                }

                //new AgentPreferenceEntry
                AgentPreferenceEntry addPreferenceEntry = new AgentPreferenceEntry(OptimizerPlugIn.CreateId(), string.Empty, firstDayOfWeek, firstDayOfWeek.AddDays(6), false);

                //If coming from Calendar view
                if (tabControl1.SelectedTab.Name == tabCalendarView.Name && ultraMonthViewMulti1.CalendarInfo != null && ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges.Count > 0)
                {
                    // On the calendar with a selection, the default seven-day span (start plus six
                    // days) is replaced by the first and last days of the first selected range.
                    if (ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges[0].Days.Count > 0)
                    {
                        addPreferenceEntry.PreferenceStartTime = ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges[0].FirstDay.Date;
                        addPreferenceEntry.PreferenceStopTime = ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges[0].LastDay.Date;
                    }
                }

                // The new window's other-preference list receives a copy of every existing entry.
                AgentPreferences agPref = new AgentPreferences();
                agPref.ThisPreference = addPreferenceEntry;
                agPref.OtherPreferenceList.Clear();
                agPref.PreferenceData = m_AgentPreferenceData;

                foreach (AgentPreferenceEntry item in AgentPreferenceEntries.Values)
                {
                    agPref.OtherPreferenceList.Add(item.PreferenceEntryID, new AgentPreferenceEntry(item.PreferenceEntryID, item.PreferenceName, item.PreferenceStartTime, item.PreferenceStopTime, item.IsPreferenceDefault));
                }

                // Entries saved in other open windows replace the copies just made, so the new
                // window sees their latest ranges.
                UpdateFromRecentChanges(agPref);

                // Registering the window under the new entry's ID lets PreferenceDialog_Closed and
                // OnClosing find it. The ID was just created, so normally it is not present yet.
                if (!OptimizerPlugIn.CurrentlyViewedPreferences.ContainsKey(addPreferenceEntry.PreferenceEntryID))
                {
                    OptimizerPlugIn.CurrentlyViewedPreferences.Add(addPreferenceEntry.PreferenceEntryID, agPref);
                }
                // PreferenceDialog_Closed merges the window's last saved entry back when it
                // closes. Show with this form as owner keeps the window modeless.
                agPref.FormClosed += new FormClosedEventHandler(PreferenceDialog_Closed);
                agPref.Show(this);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AddPreferenceEntry.AddPreference failed");
            }
        }

        /// <summary>
        /// Update other preference entries with latest changes
        /// </summary>
        /// <param name="agPref"></param>
        private void UpdateFromRecentChanges(AgentPreferences agPref)
        {
            try
            {
                foreach (KeyValuePair<string, AgentPreferences> item in OptimizerPlugIn.CurrentlyViewedPreferences)
                {
                    // Each open window's LastSavedThisPreference, when set, overwrites or adds a
                    // copy in agPref's other-preference list. Windows with no saved entry are
                    // skipped.
                    AgentPreferenceEntry currentAgEntry = item.Value.LastSavedThisPreference;
                    //if its not null
                    if (currentAgEntry != null)
                    {
                        //if it exists
                        if (agPref.OtherPreferenceList.ContainsKey(currentAgEntry.PreferenceEntryID))
                        {
                            //set the last saved
                            agPref.OtherPreferenceList[currentAgEntry.PreferenceEntryID] = new AgentPreferenceEntry(currentAgEntry.PreferenceEntryID, currentAgEntry.PreferenceName, currentAgEntry.PreferenceStartTime, currentAgEntry.PreferenceStopTime, currentAgEntry.IsPreferenceDefault);
                        }
                        else
                        {
                            agPref.OtherPreferenceList.Add(currentAgEntry.PreferenceEntryID, new AgentPreferenceEntry(currentAgEntry.PreferenceEntryID, currentAgEntry.PreferenceName, currentAgEntry.PreferenceStartTime, currentAgEntry.PreferenceStopTime, currentAgEntry.IsPreferenceDefault));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "UpdateFromRecentChanges failed");
            }
        }

        /// <summary>
        /// When the detail window closes
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void PreferenceDialog_Closed(object o, FormClosedEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.PreferenceDialog_Closed"))
            {
                try
                {
                    // The sender is not used. Instead, every registered window is scanned for its
                    // _isFormGettingClosed flag.
                    List<string> closedPreferences = new List<string>();

                    foreach (KeyValuePair<string, AgentPreferences> agPref in OptimizerPlugIn.CurrentlyViewedPreferences)
                    {
                        if (agPref.Value._isFormGettingClosed)
                        {
                            // A closing window that saved an entry with a non-empty ID has that
                            // entry stored in AgentPreferenceEntries, replacing the old entry or
                            // adding a new one.
                            if (agPref.Value.LastSavedThisPreference != null && 
                                agPref.Value.LastSavedThisPreference.PreferenceEntryID != string.Empty)
                            {
                                if (m_AgentPreferenceEntries.ContainsKey(agPref.Value.LastSavedThisPreference.PreferenceEntryID))
                                {
                                    m_AgentPreferenceEntries[agPref.Value.LastSavedThisPreference.PreferenceEntryID] = agPref.Value.LastSavedThisPreference;
                                }
                                else
                                {
                                    m_AgentPreferenceEntries.Add(agPref.Value.LastSavedThisPreference.PreferenceEntryID, agPref.Value.LastSavedThisPreference);
                                }

                                // avoid the requery, we repaint everything manually
                                // since we are not database bounded and all outside changes are done by the code
                                // we need to clear the color appearance
                                foreach (VisibleMonth visibleMonth in ultraMonthViewMulti1.VisibleMonths)
                                {
                                    // Every day of every visible month is reset to black text on
                                    // white. The grid rebuild then repaints the ticked kinds, so
                                    // colours of the entry's old range do not linger.
                                    for (int i = 1; i <= visibleMonth.Month.DaysInMonth; i++)
                                    {
                                        DateTime date = new DateTime(visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, i);
                                        ultraMonthViewMulti1.CalendarLook.GetDayLook(date, true).Appearance.ForeColor = Color.Black;
                                        ultraMonthViewMulti1.CalendarLook.GetDayLook(date, true).Appearance.BackColor = Color.White;
                                    }
                                }

                                m_ThisPreferenceEntry = agPref.Value.LastSavedThisPreference;
                                // The whole data dictionary is replaced by the closing window's
                                // LastSavedPreferenceData. For a window opened by EditPreference,
                                // that dictionary started as a copy of every entry's data.
                                m_AgentPreferenceData = agPref.Value.LastSavedPreferenceData;
                                // The window is removed under its saved entry's ID, not under the
                                // key it was found by.
                                OptimizerPlugIn.CurrentlyViewedPreferences.Remove(agPref.Value.LastSavedThisPreference.PreferenceEntryID);
                                UpdatePreferenceEntries();
                                // The scan stops after the first window that saved an entry, right
                                // after the map was changed. Keys collected earlier in
                                // closedPreferences are still removed below.
                                break;
                            }
                            else
                            {
                                // we need to remove the entries without being missed the count
                                if (!string.IsNullOrEmpty(agPref.Key))
                                {
                                    // Closing windows that saved nothing are collected here and
                                    // removed after the loop instead of during the enumeration.
                                    closedPreferences.Add(agPref.Key);
                                }
                            }
                        }
                    }

                    // we need to remove the frms from the current collection
                    foreach (string entry in closedPreferences)
                    {
                        if (OptimizerPlugIn.CurrentlyViewedPreferences.ContainsKey(entry))
                        {
                            OptimizerPlugIn.CurrentlyViewedPreferences.Remove(entry);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AddPreferenceEntry.PreferenceDialog_Closed failed");
                }
            }
        }

        private void UpdatePreferenceEntries()
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.UpdatePreferenceEntries"))
            {
                try
                {
                    //reset the preferences
                    PopulatePreferences();

                    //select the key
                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                    {
                        // After the rebuild, the row whose ID cell matches the current entry is
                        // selected and all others are deselected.
                        if (m_ThisPreferenceEntry != null && dataGridView1.Rows[i].Cells[4].Value == m_ThisPreferenceEntry.PreferenceEntryID)
                        {
                            dataGridView1.Rows[i].Selected = true;
                        }
                        else
                        {
                            dataGridView1.Rows[i].Selected = false;
                        }
                    }
                    ResetButtonState();
                    // Activating brings this form back to the front after the preference window
                    // has closed.
                    this.Activate();
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "AddPreferenceEntry.UpdatePreferenceEntries failed");
                }
            }
        }

        private void toolStripButtonEditPreference_Click(object sender, EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AddPreferenceEntry.EditPreference_Click()"))
            {
                try
                {
                    EditPreference();
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.EditPreference_Click failed");
                }
            }
        }

        private void EditPreference()
        {
            try
            {
                // Without a current entry nothing opens, but the button state is still refreshed
                // and the import flag cleared.
                if (ThisPreferenceEntry != null)
                {
                    AgentPreferences agPref = new AgentPreferences();
                    agPref.ThisPreference = ThisPreferenceEntry;
                    /*Sending the action to AgentPreferences*/
                    if (_isImport)
                    {
                        // _isImport is set only by toolStripButtonExport_Click right before
                        // calling here, so only that path opens the window in import mode.
                        agPref.ActionType = "import";
                    }
                    else
                    {
                        agPref.ActionType = "edit";
                    }
                    agPref.OtherPreferenceList.Clear();
                    agPref.PreferenceData = m_AgentPreferenceData;
                    //Clone the data
                    foreach (KeyValuePair<string, List<AgentPreferenceData>> data in m_AgentPreferenceData)
                    {
                        // LastSavedPreferenceData receives, for every entry, a new list holding
                        // new AgentPreferenceData objects. The saved copies are therefore separate
                        // objects from those in m_AgentPreferenceData, and PreferenceDialog_Closed
                        // later adopts this dictionary whole.
                        List<AgentPreferenceData> tempData = new List<AgentPreferenceData>();
                        foreach (AgentPreferenceData item in data.Value)
                        {
                            tempData.Add(new AgentPreferenceData(item.PreferenceDataID, item.PreferenceEntryID, item.PreferenceType, item.PreferenceStartTime, item.PreferenceStopTime, item.DataFlag));
                        }
                        agPref.LastSavedPreferenceData.Add(data.Key, tempData);
                    }
                    // LastSavedThisPreference starts as a copy of the current entry.
                    agPref.LastSavedThisPreference = new AgentPreferenceEntry(this.ThisPreferenceEntry.PreferenceEntryID, this.ThisPreferenceEntry.PreferenceName, this.ThisPreferenceEntry.PreferenceStartTime, this.ThisPreferenceEntry.PreferenceStopTime, this.ThisPreferenceEntry.IsPreferenceDefault);
                    foreach (AgentPreferenceEntry item in AgentPreferenceEntries.Values)
                    {
                        // Every entry except the one being edited goes into the other-preference
                        // list as a copy.
                        if (item.PreferenceEntryID != this.ThisPreferenceEntry.PreferenceEntryID)
                        {
                            agPref.OtherPreferenceList.Add(item.PreferenceEntryID, new AgentPreferenceEntry(item.PreferenceEntryID, item.PreferenceName, item.PreferenceStartTime, item.PreferenceStopTime, item.IsPreferenceDefault));
                        }
                    }

                    UpdateFromRecentChanges(agPref);

                    // If a window for this entry is already registered and placed on a form, that
                    // form is activated and the object built above is not used. Otherwise the new
                    // window is registered and shown.
                    if (OptimizerPlugIn.CurrentlyViewedPreferences.ContainsKey(ThisPreferenceEntry.PreferenceEntryID)
                        && OptimizerPlugIn.CurrentlyViewedPreferences[ThisPreferenceEntry.PreferenceEntryID].FindForm() != null)
                    {
                        OptimizerPlugIn.CurrentlyViewedPreferences[ThisPreferenceEntry.PreferenceEntryID].FindForm().Activate();
                    }
                    else //Open fresh window
                    {
                        // While the window is registered under this entry ID, ResetButtonState
                        // keeps Delete disabled for the entry.
                        OptimizerPlugIn.CurrentlyViewedPreferences.Add(ThisPreferenceEntry.PreferenceEntryID, agPref);
                        agPref.FormClosed += new FormClosedEventHandler(PreferenceDialog_Closed);
                        agPref.Show(this);
                    }
                }
                ResetButtonState();
                // The import flag is cleared after every call, so the next edit opens in edit mode
                // unless Export sets the flag again.
                _isImport = false;
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "EditPreference threw exception");
            }
        }

        private void RemovePreferences()
        {
            try
            {
                // Deletion runs only on Yes. The grid rebuild and selection reset at the end run
                // for either answer.
                if (LocalizedMessageBox.Show(AgentPreferencesStrings.RemovePreferences_Confirmation, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    List<string> entriesToDelete = new List<string>();
                    //calendar view
                    if (tabControl1.SelectedTab.Name == tabCalendarView.Name)
                    {
                        // On the calendar tab, only the current entry is deleted.
                        if (ThisPreferenceEntry != null)
                        {
                            entriesToDelete.Add(ThisPreferenceEntry.PreferenceEntryID);
                        }
                    }
                    else
                    {
                        foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                        {
                            //If the preference entry being deleted has an open view, we Ignore it
                            //So that it does not get removed from the Grid yet because it exists at the server! 
                            if (!OptimizerPlugIn.CurrentlyViewedPreferences.ContainsKey(row.Cells[4].Value.ToString()))
                            {
                                // On the list tab, selected rows whose entry is open in a
                                // preference window are left out.
                                entriesToDelete.Add(row.Cells[4].Value.ToString());
                            }
                        }

                        // If any selected row was left out, the user is told that open views
                        // exist. The remaining rows are still deleted.
                        if (entriesToDelete.Count != dataGridView1.SelectedRows.Count)
                        {
                            LocalizedMessageBox.Show(AgentPreferencesStrings.PreferenceEntries_Open_Views_Exists, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }

                    // repaint other preference colors
                    PaintOtherPreferences(true, true);
                    // Both kinds are cleared before any entry is removed, because clearing walks
                    // the entries' ranges; a range removed first would keep its colour.
                    // PopulatePreferences repaints the remaining entries at the end.
                    PaintOtherPreferences(false, true);

                    foreach (string entryToDelete in entriesToDelete)
                    {
                        if (AgentPreferenceEntries.ContainsKey((entryToDelete)))
                        {
                            AgentPreferenceEntry currentEntry = AgentPreferenceEntries[entryToDelete];
                            TraceTopics.InteractionOptimizer.verbose("AgentPreferences.RemovePreferences: Removing a preference entry.");
                            string removingPreferenceMessage = string.Format("AgentPreferences.RemovePreferences: Removing the preference entry with ID =  {0}, Agent ID = {1}, Entry Name = {2}, IsDefault = {3},  StartTimeUTC = {4}StopTimeUTC = {5}", currentEntry.PreferenceEntryID, OptimizerPlugIn.OptimizerAgentID, currentEntry.PreferenceName, currentEntry.IsPreferenceDefault.ToString(), currentEntry.PreferenceStartTime.ToUniversalTime(), currentEntry.PreferenceStopTime.ToUniversalTime());
                            removingPreferenceMessage = string.Intern(removingPreferenceMessage);
                            TraceTopics.InteractionOptimizer.note(removingPreferenceMessage);
                            long ulCountAt = 0;

                            try{
                                // A failed server delete is only logged. The entry is still
                                // removed locally and disappears from the grid.
                                OptimizerPlugIn.OptimizerTrans.DeleteSchedulePreferencesEntry(currentEntry.PreferenceEntryID, ref ulCountAt);
                            }catch(Exception exception)
                            {
                                TraceTopics.InteractionOptimizer.exception(exception, "AgentPreferences.RemovePreferences: Exception thrown while executing DeleteSchedulePreferencesEntry");
                            }

                            if (AgentPreferenceEntries.ContainsKey(entryToDelete))
                            {
                                AgentPreferenceEntries.Remove(entryToDelete);
                            }
                            // remove entry from the list of other currently editing entries before requery
                            // otherwise it could be repainted in calendar view while query
                            foreach (KeyValuePair<string, AgentPreferences> agPref in OptimizerPlugIn.CurrentlyViewedPreferences)
                            {
                                // The deleted entry is also dropped from every open window's
                                // other-preference list. The break right after Remove leaves the
                                // inner loop before its enumerator moves on.
                                foreach (KeyValuePair<string, AgentPreferenceEntry> item in agPref.Value.OtherPreferenceList)
                                {
                                    if (item.Key == entryToDelete)
                                    {
                                        agPref.Value.OtherPreferenceList.Remove(entryToDelete);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // The grid is rebuilt and the current entry cleared, so ResetButtonState disables
                // Edit, Delete and Export.
                PopulatePreferences();
                dataGridView1.ClearSelection();
                ThisPreferenceEntry = null;
                ResetButtonState();
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "RemovePreferences threw exception");
            }
        }

        private void toolStripButtonDeletePreference_Click(object sender, EventArgs e)
        {
            try
            {
                RemovePreferences();
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "toolStripButtonDeletePreference_Click threw exception");
            }
        }

        private void btnSetDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // Restores both colour buttons to the colours captured in the constructor, then
                // repaints the ticked kinds in those colours.
                buttonSelectOtherPreference.BackColor = m_DefaultOtherPreferenceColor;
                buttonSelectOtherPreferenceNonDefault.BackColor = m_DefaultOtherPreferenceColorNonDefault;
                //repaint
                if (showDefaultOnly.Checked)
                {
                    PaintOtherPreferences(true, !showDefaultOnly.Checked);
                }
                if (showNonDefaultOnly.Checked)
                {
                    PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                }
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "btnSetDefault_Click threw exception");
            }
        }

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            try{
                // Opens the ImportPreference dialog so the current entry can take over another
                // entry's preference data. Without a current entry, nothing happens.
                if (ThisPreferenceEntry != null)
                {
                    ImportPreference imp = new ImportPreference(ThisPreferenceEntry.PreferenceName);
                    Dictionary<string, AgentPreferenceEntry> otherPrefList = new Dictionary<string, AgentPreferenceEntry>();

                    // The dialog receives copies of every other entry to choose from.
                    foreach (AgentPreferenceEntry prefEntry in AgentPreferenceEntries.Values)
                    {
                        if (prefEntry.PreferenceEntryID != ThisPreferenceEntry.PreferenceEntryID)
                        {
                            otherPrefList.Add(prefEntry.PreferenceEntryID, new AgentPreferenceEntry(prefEntry.PreferenceEntryID, prefEntry.PreferenceName, prefEntry.PreferenceStartTime, prefEntry.PreferenceStopTime, prefEntry.IsPreferenceDefault));
                        }
                    }
                    imp.OtherPreferenceList = otherPrefList;
                    //Open Import dialog
                    if (imp.ShowDialog() == DialogResult.OK)
                    {
                        AgentPreferenceEntry currPrefEntry = null;
                        //Clone the data
                        List<AgentPreferenceData> currPrefData = new List<AgentPreferenceData>();
                        // If the selected ID is not in AgentPreferenceEntries, the current entry's
                        // data is left unchanged.
                        if (AgentPreferenceEntries.ContainsKey(imp.SelectedPreferenceItemIDToImport))
                        {
                            currPrefEntry = AgentPreferenceEntries[imp.SelectedPreferenceItemIDToImport];
                        }
                        if (currPrefEntry != null)
                        {
                            //Copy the data of the selected entry
                            if (m_AgentPreferenceData.ContainsKey(currPrefEntry.PreferenceEntryID))
                            {
                                // The chosen entry's data list is placed under the current entry's
                                // ID only if that ID already has a data key. The same list object
                                // then sits under both keys.
                                currPrefData = m_AgentPreferenceData[currPrefEntry.PreferenceEntryID];
                            }
                            if (m_AgentPreferenceData.ContainsKey(ThisPreferenceEntry.PreferenceEntryID))
                            {
                                m_AgentPreferenceData[ThisPreferenceEntry.PreferenceEntryID] = currPrefData;
                            }
                        }
                        // The import flag makes EditPreference open the window with ActionType
                        // "import". EditPreference clears the flag afterwards.
                        _isImport = true;
                        TraceTopics.InteractionOptimizer.verbose("Chose to import");
                        EditPreference();
                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.verbose("Failed to import");
                    }
                }
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.toolStripButtonExport_Click failed");
            }
        }

        private void showDefaultOnly_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_IsInitialized)
                {
                    // Toggling the default checkbox drops the calendar selection and rebuilds the
                    // grid, which also repaints the ticked kinds.
                    ultraMonthViewMulti1.CalendarInfo.SelectedDateRanges.Clear();

                    PopulatePreferences();
                    if (!showDefaultOnly.Checked)
                    {
                        // When defaults were just hidden, their days are cleared. The non-default
                        // kind is then handled again: painted if ticked, so overlapping days
                        // regain its colour, or cleared if not.
                        PaintOtherPreferences(true, !showDefaultOnly.Checked);
                        PaintOtherPreferences(false, !showNonDefaultOnly.Checked);
                    }

                    ResetButtonState();
                }
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "AddPreferenceEntry.showDefaultOnly_CheckedChanged failed");
            }
        }
    }
}
