/*
 * Shows a Windows Forms screen that searches adherence exception records through OptimizerPlugIn,
 * lists them in a ListView whose columns the user can choose, and lets the user excuse, unexcuse
 * or edit them. Load builds the scheduling unit, activity and agent lookups and a default search,
 * then searches and fills the list. Later searches and refreshes reuse m_lastSearchCriteria. Each
 * row maps back to the same CRTAException object held in m_rtaExceptions, so an edit changes that
 * object, sends it to the server and rewrites only the affected visible cells. A
 * RowEditedException leads to an overwrite prompt and a full re-search.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Drawing;
	using System.IO.IsolatedStorage;
	using System.Text;
	using System.Windows.Forms;
    using System.Globalization;
    using PELMEDEX.ThinClient.PlugIn;
    using PELMEDEX.ThinClient.Desktop;
    using PELMEDEX.Windows.Forms;

	/// <summary>
	/// Viewer for CRTAExceptions.
	/// </summary>
	public class AdherenceAdmin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only creates collections and wires handlers. The real data loading waits for the Load
		/// event, because it needs server calls and can fail in ways that are reported in the
		/// message line.
		/// </summary>
		public AdherenceAdmin()
		{
			// Any exception during setup is only traced, so the form object still exists even when
			// some collections or handlers were never attached.
			try
            {
                // This call must come first: StatusCheckAndAdjust below and every handler hookup
                // use the controls that the designer code creates.
                InitializeComponent();
                // The lookup tables start empty. InitSearchDialog later fills the activity and
                // agent maps, and InitExceptionsListView fills the two column maps, both during
                // Load.
                m_activityType2ID = new Hashtable();
                m_id2ActivityType = new Hashtable();
                m_id2Agent = new Hashtable();
                m_searchDialog = new SearchDialog();
                m_schedulingUnits = new ArrayList();
                m_columnName2Column = new Hashtable();
                m_column2ColumnName = new Hashtable();
                m_visibleColumns = new ArrayList();
                // These are placeholder criteria until BuildDefaultSearchCriteria runs in Load.
                // searchButton_Click later replaces this object instead of editing it.
                m_lastSearchCriteria = new AdherenceAdmin.SearchCriteria();
                // An empty result set lets GetTotalSeconds and ShowRowNumbers work before the
                // first search has run.
                m_rtaExceptions = new CRTAExceptionArray();
                m_listViewItem2Exception = new Hashtable();

                // Shows a license, configuration or connection problem in the message line at
                // once. The boolean result is ignored here; searchButton_Click checks it again
                // when the user presses Search.
                this.StatusCheckAndAdjust();

                // The delegate is kept in a field so that Dispose can detach exactly this instance
                // from the shared StatusChanged event.
                m_plugInStatusChanged = new OptimizerPlugIn.PlugInStatusChanged(PluginStatusHasChanged);
                OptimizerPlugIn.StatusChanged += m_plugInStatusChanged;

                // These hover handlers temporarily enlarge the two one-line summary boxes so their
                // full text can be read, and shrink them again when the mouse leaves.
                this.searchOptionsMessage.MouseEnter += new System.EventHandler(this.searchOptionsMessage_MouseEnter);
                this.searchOptionsMessage.MouseLeave += new System.EventHandler(this.searchOptionsMessage_MouseLeave);
                this.lengthsMessage.MouseEnter += new System.EventHandler(this.lengthsMessage_MouseEnter);
                this.lengthsMessage.MouseLeave += new System.EventHandler(this.lengthsMessage_MouseLeave);

			    // F5 released on any of these controls runs RefreshFromDatabase through the same
			    // KeyUp handler. The list view itself is not among them.
			    this.searchButton.KeyUp += new KeyEventHandler(this.AdherenceAdmin_KeyUp);
			    this.refreshButton.KeyUp += new KeyEventHandler(this.AdherenceAdmin_KeyUp);
			    this.messageLine.KeyUp += new KeyEventHandler(this.AdherenceAdmin_KeyUp);
			    this.rowsMessage.KeyUp += new KeyEventHandler(this.AdherenceAdmin_KeyUp);
			    this.lengthsMessage.KeyUp += new KeyEventHandler(this.AdherenceAdmin_KeyUp);
			    this.searchOptionsMessage.KeyUp += new KeyEventHandler(this.AdherenceAdmin_KeyUp);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AdherenceAdmin.ctor failed");
            }
		}

        /// <summary>
        /// Detaching from OptimizerPlugIn.StatusChanged stops the event from keeping a reference to
        /// the closed form. Without it, a later status change would call StatusCheckAndAdjust on
        /// disposed controls.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                OptimizerPlugIn.StatusChanged -= m_plugInStatusChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.PictureBox errorIcon;
        /// <summary>
        /// The columns of this list are rebuilt at run time from m_visibleColumns, so the full
        /// designer column set is replaced during Load.
        /// </summary>
        private System.Windows.Forms.ListView exceptionsListView;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// One menu serves two purposes: it lists the column options and the row actions, and
        /// contextMenu_Popup shows one group or the other.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.ColumnHeader agentCol;
        private System.Windows.Forms.ColumnHeader exceptionTimeCol;
        private System.Windows.Forms.ColumnHeader exceptionTypeCol;
        private System.Windows.Forms.ColumnHeader scheduledActivityCol;
        private System.Windows.Forms.ColumnHeader beforeActualActivityCol;
        private System.Windows.Forms.ColumnHeader afterActualActivityCol;
        private System.Windows.Forms.ColumnHeader exceptionStateCol;
        private System.Windows.Forms.ColumnHeader excusedLengthCol;
        private System.Windows.Forms.ColumnHeader reasonDescriptionCol;
        private System.Windows.Forms.ColumnHeader shiftCol;
        private System.Windows.Forms.ColumnHeader statusCol;
        private System.Windows.Forms.ColumnHeader reviewedTimeCol;
        private System.Windows.Forms.ColumnHeader reviewerUsernameCol;
        private System.Windows.Forms.ColumnHeader modificationTimeCol;
        private System.Windows.Forms.ColumnHeader modifierUsernameCol;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.MenuItem agentColOption;
        private System.Windows.Forms.MenuItem exceptionTimeColOption;
        private System.Windows.Forms.MenuItem scheduledActivityColOption;
        private System.Windows.Forms.MenuItem activityBeforeColOption;
        private System.Windows.Forms.MenuItem activityAfterColOption;
        private System.Windows.Forms.MenuItem manageOption;
        private System.Windows.Forms.MenuItem exceptionStateColOption;
        private System.Windows.Forms.MenuItem totalLengthColOption;
        private System.Windows.Forms.MenuItem excusedLengthColOption;
        private System.Windows.Forms.MenuItem reasonDescriptionColOption;
        private System.Windows.Forms.MenuItem shiftColOption;
        private System.Windows.Forms.MenuItem statusColOption;
        private System.Windows.Forms.MenuItem reviewerUsernameColOption;
        private System.Windows.Forms.MenuItem reviewedTimeColOption;
        private System.Windows.Forms.MenuItem modifierUsernameColOption;
        private System.Windows.Forms.MenuItem modificationTimeColOption;
        private System.Windows.Forms.MenuItem exceptionTypeColOption;
        private System.Windows.Forms.ColumnHeader totalLengthCol;
        private System.Windows.Forms.TextBox messageLine;
        private System.Windows.Forms.TextBox rowsMessage;
        private System.Windows.Forms.TextBox searchOptionsMessage;
        private System.Windows.Forms.MenuItem excuseOption;
        private System.Windows.Forms.MenuItem unexcuseOption;
        private System.Windows.Forms.MenuItem refreshOption;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.TextBox lengthsMessage;

        #region AdherenceAdmin private member data

        /// <summary>
        /// Map from columnName to ColumnHeader
        /// </summary>
        private Hashtable m_columnName2Column;

        /// <summary>
        /// Map from ColumnHeader to columnName
        /// </summary>
        private Hashtable m_column2ColumnName;

        /// <summary>
        /// List containing currently visible columns
        /// </summary>
        private ArrayList m_visibleColumns;

        /// <summary>
        /// List containing unIDed scheduling unit names
        /// </summary>
        private ArrayList m_schedulingUnits;

        /// <summary>
        /// Map from Activity to ActivityTypeID (GUID).
        /// </summary>
        private Hashtable m_activityType2ID;

        /// <summary>
        /// Map from ActivityTypeID (GUID) to Activity.
        /// </summary>
        private Hashtable m_id2ActivityType;

        /// <summary>
        /// Map from AgentID (GUID) to Agent name.
        /// </summary>
        private Hashtable m_id2Agent;

        /// <summary>
        /// Quick mapping between the ListViewItems and CRTAException records
        /// </summary>
        private Hashtable m_listViewItem2Exception;

        /// <summary>
        /// The currently displayed list of CRTAExceptions
        /// </summary>
        private CRTAExceptionArray m_rtaExceptions;

        /// <summary>
        /// The delegate instance used to notify this plugin when the plugin status changes.
        /// </summary>
        private OptimizerPlugIn.PlugInStatusChanged m_plugInStatusChanged;

        /// <summary>
        /// Holds the index of the last clicked column in the current column order. The value -1
        /// means no column has been clicked yet, so the first click on any header sorts ascending.
        /// </summary>
        private int m_sortColumn = -1;

        /// <summary>
        /// This flag is set only after Load has built the lookups and the default criteria.
        /// searchButton_Click refuses to open the search dialog while it is false.
        /// </summary>
        private bool m_searchCriteriaAvailable;

        /// <summary>
        /// Stays true unless a right mouse press inside the list body came first. contextMenu_Popup
        /// reads it to choose the column menu or the row menu, then resets it to true.
        /// </summary>
        private bool m_useHeaderMenu = true;

        /// <summary>
        /// Holds the criteria for the next search or refresh. String filters are null when unused,
        /// and the numeric filters use -1 for no filter.
        /// </summary>
        private SearchCriteria m_lastSearchCriteria;

        /// <summary>
        /// The dialog is created once and reused, so its choices persist between searches.
        /// InitSearchDialog fills its lists.
        /// </summary>
        private SearchDialog m_searchDialog;

        /// <summary>
        /// The size and location of the search summary box are saved on MouseEnter and put back on
        /// MouseLeave.
        /// </summary>
        private Size m_searchMessageSize;

        private Point m_searchMessageLocation;

        /// <summary>
        /// The lengths summary box's geometry is captured on hover so that MouseLeave can return
        /// the box to its single-line layout.
        /// </summary>
        private Size m_lengthsMessageSize;

        private Point m_lengthsMessageLocation;

        /// <summary>
        /// Sum in seconds of nSecsOutOfAdherence over m_rtaExceptions, set after each search. It is
        /// shown through TimeSpan formatting, so 3725 seconds reads as 01:02:05.
        /// </summary>
        private int m_totalExceptionLengths;

        /// <summary>
        /// Sum in seconds of nExcusedLength. It is recomputed after each edit, because edits change
        /// the shared exception objects in place. It is shown only while the mouse hovers over the
        /// lengths box.
        /// </summary>
        private int m_totalExcusedLengths;

        /// <summary>
        /// Generic message shown by handlers whose failure has no more specific text.
        /// </summary>
        private static string sm_unexpectedErrorString = AdherenceManagementStrings.AdherenceValue_Unexpected_Error;

        /// <summary>
        /// Separates ColumnNames values in the saved profile string, for example AGENT:SHIFT.
        /// </summary>
        private static char sm_columnSeparator = ':';

        #endregion

        #region AdherenceAdmin private enums and classes

        /// <summary>
        /// Enum that defines the valid sorting columns.
        /// </summary>
        private enum ColumnNames
        {
            /// <summary>
            /// Member names are written to and parsed back from the saved column profile. Renaming
            /// one makes Enum.Parse fail for layouts already stored. The order here is not the
            /// display order.
            /// </summary>
            AGENT,
            EXCEPTION_TIME,
            EXCEPTION_TYPE,
            SCHEDULED_ACTIVITY,
            ACTIVITY_BEFORE,
            ACTIVITY_AFTER,
            EXCEPTION_STATE,
            TOTAL_LENGTH,
            EXCUSED_LENGTH,
            DESCRIPTION,
            SHIFT,
            STATUS,
            REVIEWED_TIME,
            REVIEWER_USERNAME,
            MODIFICATION_TIME,
            MODIFIER_USERNAME
        }

        /// <summary>
        /// Enum that defines the different error types.
        /// </summary>
        private enum ErrorTypes
        {
            /// <summary>
            /// Chooses the icon, background and font weight that ShowError uses.
            /// </summary>
            Error,
            Warning,
            Information
        }

        /// <summary>
        /// Sorts rows by any column including ascending/descending
        /// </summary>
        private class ListViewItemComparer : IComparer 
        {
            /// <summary>
            /// Index into each row's SubItems, where 0 is the row's own text.
            /// </summary>
            private int m_column;
            private SortOrder m_order;
            /// <summary>
            /// When true, cells are compared as parsed dates. The parameterless constructor leaves
            /// it false, so that instance compares text.
            /// </summary>
            private bool m_sortDateTime;

            /// <summary>
            /// Sorts by the first column in ascending text order.
            /// </summary>
            public ListViewItemComparer() 
            {
                m_column = 0;
                m_order = SortOrder.Ascending;
            }

            /// <summary>
            /// exceptionsListView_ColumnClick creates a new instance on every header click, so
            /// these settings never change after construction.
            /// </summary>
            public ListViewItemComparer(int column, SortOrder order, bool sortDateTime) 
            {
                m_column = column;
                m_order = order;
                m_sortDateTime = sortDateTime;
            }

            /// <summary>
            /// Returns a negative value when x sorts before y. The cell text is taken from the same
            /// column index of both rows.
            /// </summary>
            public int Compare(object x, object y) 
            {
                string xString = null;
                string yString = null;
                
                try
                {
                    xString = ((ListViewItem) x).SubItems[m_column].Text;
                    yString = ((ListViewItem) y).SubItems[m_column].Text;
                }
                catch(ArgumentOutOfRangeException)
                {
                    // A row without this column counts as equal to the other row, so the sort does
                    // not fail.
                    return 0;
                }

                int result = -1;

                // None should always be at the top
                if((xString == null) || xString.Equals(AdherenceManagementStrings.AdherenceValue_None))
                {
                    // Two None cells are equal. None compared with anything else sorts first in
                    // ascending order.
                    if(AdherenceManagementStrings.AdherenceValue_None.Equals(yString))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }

                    // The sign flip for descending order moves None rows to the bottom as well.
                    if(this.m_order == SortOrder.Descending)
                    {
                        result *= -1;
                    }

                    return result;
                }
                else if((yString == null) || yString.Equals(AdherenceManagementStrings.AdherenceValue_None))
                {
                    // Here only y is None, so x sorts after it, before the descending flip.
                    result = 1;

                    if(this.m_order == SortOrder.Descending)
                    {
                        result *= -1;
                    }

                    return result;
                }

                // Date columns are parsed so that chronological order wins over character order,
                // where for example a later day could have text that sorts lower.
                if(this.m_sortDateTime)
                {
                    try
                    {
                        DateTime xDateTime = System.DateTime.Parse(xString);
                        DateTime yDateTime = System.DateTime.Parse(yString);

                        result = System.DateTime.Compare(xDateTime, yDateTime);
                    }
                    catch
                    {
                        // If either cell fails to parse, this one pair falls back to text
                        // comparison while the other pairs still compare as dates.
                        result = String.Compare(xString, yString);
                    }
                }
                else
                {
                    // String.Compare uses the current culture, so duration and name texts are
                    // compared character by character, not by value.
                    result = String.Compare(xString, yString);
                }

                // Descending order just negates the ascending result.
                if(this.m_order == SortOrder.Descending)
                {
                    result *= -1;
                }
                
                return result;
            }
        }

        /// <summary>
        /// Defines all the parameters input by the user on a search - all empty are default values
        /// </summary>
        private class SearchCriteria
        {
            #region SearchCriteria private member data

            /// <summary>
            /// String filters stay null when not used. The setters below never store null, so a
            /// value once set sticks to this object.
            /// </summary>
            private string schedulingUnit;
            private string shift;
            private string workgroup;
            private string agent;
            private string beforeActivityID;
            private string afterActivityID;
            /// <summary>
            /// Numeric filters use -1 to mean no filter, and ToString skips them in that case. Any
            /// other value is a chosen option number.
            /// </summary>
            private long exceptionType;
            private long exceptionState;
            private long reviewed;
            /// <summary>
            /// Both bounds are kept in UTC. ToString converts them to local time for display.
            /// </summary>
            private DateTime startTime;
            private DateTime endTime;

            #endregion

            /// <summary>
            /// Fields keep their language defaults: strings are null and numbers are 0. Callers
            /// therefore set every numeric filter explicitly, because 0 is not the no-filter value.
            /// </summary>
            public SearchCriteria()
            {
            }

            /// <summary>
            /// Builds the readable filter summary. Each active filter adds one formatted fragment
            /// followed by the list separator. The start and end times always close the text, so
            /// even an unfiltered search lists its time window. id2Activity turns stored activity
            /// IDs back into names.
            /// </summary>
            public string ToString(ref Hashtable id2Activity)
            {
                StringBuilder strBuilder = new StringBuilder();

                try
                {
                    // The separator goes after every fragment except the end time, so the text
                    // never ends with a separator.
                    string listSeparator = OptimizerStrings.ListSeparator;
                    if((schedulingUnit != null) && (schedulingUnit.Length > 0))
                    {
                        strBuilder.Append(
                            String.Format(
                            AdherenceManagementStrings.SearchOptionsSU, schedulingUnit));
                        strBuilder.Append(listSeparator);
                    }

                    if((workgroup != null) && (workgroup.Length > 0))
                    {
                        strBuilder.Append(
                            String.Format(
                            AdherenceManagementStrings.SearchOptionsWorkGroup, workgroup));
                            strBuilder.Append(listSeparator);
                    }

                    if((agent != null) && (agent.Length > 0))
                    {
                        strBuilder.Append(
                            String.Format(AdherenceManagementStrings.SearchOptionsAgent, agent));
                        strBuilder.Append(listSeparator);
                    }

                    if((shift != null) && (shift.Length > 0))
                    {
                        strBuilder.Append(
                            String.Format(AdherenceManagementStrings.SearchOptionsShift, shift));
                        strBuilder.Append(listSeparator);
                    }

                    // The value -1 means the type filter is off. Any other stored number is turned
                    // back into its display name through the localized strings.
                    if(exceptionType != -1)
                    {
                        string typeValue = 
                            AdherenceManagementStrings.GetRTAExceptionTypeName(Convert.ToInt32(exceptionType));
                        strBuilder.Append(
                            String.Format(
                            AdherenceManagementStrings.SearchOptionsExceptionType, typeValue));
                        strBuilder.Append(listSeparator);
                    }

                    if(exceptionState != -1)
                    {
                        string stateValue = 
                            AdherenceManagementStrings.GetRTAExcusedName(Convert.ToInt32(exceptionState));
                        strBuilder.Append(
                            String.Format(
                            AdherenceManagementStrings.SearchOptionsExceptionState, stateValue));
                        strBuilder.Append(listSeparator);
                    }

                    // An activity ID that has no entry in id2Activity is left out of the summary
                    // instead of printing the raw ID.
                    if((beforeActivityID != null) && (beforeActivityID.Length > 0))
                    {
                        string activity = id2Activity[beforeActivityID] as string;
                        if((activity != null) && (activity.Length > 0))
                        {
                            strBuilder.Append(
                                String.Format(
                                AdherenceManagementStrings.SearchOptionsActivityBefore, activity));
                            strBuilder.Append(listSeparator);
                        }
                    }

                    if((afterActivityID != null) && (afterActivityID.Length > 0))
                    {
                        string activity = id2Activity[afterActivityID] as string;
                        if((activity != null) && (activity.Length > 0))
                        {
                            strBuilder.Append(
                                String.Format(
                                AdherenceManagementStrings.SearchOptionsActivityAfter, activity));
                            strBuilder.Append(listSeparator);
                        }
                    }

                    if(reviewed != -1)
                    {
                        string reviewedValue =
                            AdherenceManagementStrings.GetRTAReviewedName(Convert.ToInt32(reviewed));
                        strBuilder.Append(
                            String.Format(
                            AdherenceManagementStrings.SearchOptionsReviewed, reviewedValue));
                        strBuilder.Append(listSeparator);
                    }

                    // ToLocalTime undoes the UTC conversion made when the criteria were stored.
                    strBuilder.Append(
                        String.Format(
                        AdherenceManagementStrings.SearchOptionsStartTime, startTime.ToLocalTime()));
                    strBuilder.Append(listSeparator);
                    strBuilder.Append(
                        String.Format(
                        AdherenceManagementStrings.SearchOptionsEndTime, endTime.ToLocalTime()));
                }
                catch(Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "SearchCriteria.toString failed");
                    // Any failure yields null, which String.Format in SearchForRTAExceptions
                    // renders as empty text inside the search options message.
                    return null;
                }
                
                return strBuilder.ToString();
            }

            #region SearchCriteria properties

            /// <summary>
            /// Setting null is ignored. A string filter can only be cleared by replacing the whole
            /// SearchCriteria object, and searchButton_Click does exactly that.
            /// </summary>
            public string SchedulingUnit
            {
                get { return schedulingUnit; }
                set { if(value != null) schedulingUnit = value; }
            }

            public string Shift
            {
                get { return shift; }
                set { if(value != null) shift = value; }
            }

            public string Workgroup
            {
                get { return workgroup; }
                set { if(value != null) workgroup = value; }
            }

            public string Agent
            {
                get { return agent; }
                set { if(value != null) agent = value; }
            }

            public string BeforeActivityID
            {
                get { return beforeActivityID; }
                set { if(value != null) beforeActivityID = value; }
            }

            public string AfterActivityID
            {
                get { return afterActivityID; }
                set { if(value != null) afterActivityID = value; }
            }

            /// <summary>
            /// The numeric setters accept any value, including -1 for no filter.
            /// </summary>
            public long ExceptionType
            {
                get { return exceptionType; }
                set { exceptionType = value; }
            }

            public long ExceptionState
            {
                get { return exceptionState; }
                set { exceptionState = value; }
            }

            public long Reviewed
            {
                get { return reviewed; }
                set { reviewed = value; }
            }

            /// <summary>
            /// Nothing here checks that StartTime comes before EndTime. SearchForRTAExceptions does
            /// that check before calling the server.
            /// </summary>
            public DateTime StartTime
            {
                get { return startTime; }
                set { startTime = value; }
            }

            public DateTime EndTime
            {
                get { return endTime; }
                set { endTime = value; }
            }

            #endregion
        }

        #endregion

        #region AdherenceAdmin methods

        #region Initialization

        #region Search Dialog and ListView Initialization

        /// <summary>
        /// Initializes the search dialog.
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        private bool InitSearchDialog()
        {
            // Get the lists for the search
            try
            {
                // These are the scheduling units the user may access. They are matched below
                // against the units the server reports.
                string [] allowedSU = OptimizerPlugIn.AllowedSchedulingUnits;
                // Keys are scheduling unit names. The whole table is also handed to the search
                // dialog later.
                Hashtable schedulingUnits = OptimizerPlugIn.GetSchedulingUnits();
                string [] unsortedSU = new string[schedulingUnits.Keys.Count];

                if(schedulingUnits.Keys.Count > 0)
                {
                    // Check if the user has ACLs for these scheduling units
                    schedulingUnits.Keys.CopyTo(unsortedSU, 0);
                    // Keeps each allowed unit that also appears among the server's keys, in the
                    // order of the allowed list. An allowed unit the server does not know is
                    // dropped, and a name allowed twice is added twice.
                    foreach(string clientSU in allowedSU)
                    {
                        foreach(string eicSU in unsortedSU)
                        {
                            if(eicSU.Equals(clientSU))
                            {
                                m_schedulingUnits.Add(eicSU);
                                break;
                            }
                        }
                    }
                }

                // With no usable unit the form shows an error and Load stops, so no default search
                // is ever built.
                if(m_schedulingUnits.Count == 0)
                {
                    ShowError(AdherenceManagementStrings.NoSchedulingUnits, ErrorTypes.Error);
                    return false;
                }

                // The units are copied in the order found above; nothing is sorted in this method.
                string[] sortedSU = new string[m_schedulingUnits.Count];
                m_schedulingUnits.CopyTo(sortedSU);
            
                // Every activity type ID gets a localized name. Both directions are stored because
                // the dialog and the list work with names, while the search and the records use
                // IDs.
                ArrayList activityIDs = OptimizerPlugIn.GetActivityTypeIDs();
                string[] sortedActivities = new string[activityIDs.Count];

                for(int index = 0; index < activityIDs.Count; index++)
                {
                    string activityID = Convert.ToString(activityIDs[index]);
                    string activityName = OptimizerStrings.GetLocalActivityNameForID(activityID);

                    // If two IDs share a localized name, this map keeps the last ID seen, while
                    // the reverse map keeps both.
                    m_activityType2ID[activityName] = activityID;
                    m_id2ActivityType[activityID] = activityName;

                    sortedActivities[index] = activityName;
                }

                // Shifts and the full scheduling unit table go to the dialog together with the
                // filtered unit list and the activity names.
                m_searchDialog.SetDynamicSearchOptions(sortedSU, sortedActivities, 
                    schedulingUnits, OptimizerPlugIn.GetShifts());

                // Set the agent ID to name map
                Hashtable agents = OptimizerPlugIn.GetAgentID2NameMap();
                // Copies agent names into the local map used for the agent and reviewer columns.
                // An existing key is overwritten.
                foreach(string key in agents.Keys)
                {
                    m_id2Agent[key] = agents[key];
                }
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.InitSearchDialog failed");
                // Any failure returns false, and Load treats that the same as having no scheduling
                // unit.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Initialize ListView object.
        /// </summary>
        private void InitExceptionsListView()
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.InitExceptionsListView"))
            {
                // Details view with full-row and multiple selection lets the excuse, unexcuse and
                // manage actions work on several rows at once.
                exceptionsListView.View = View.Details;
                exceptionsListView.LabelEdit = false;
                exceptionsListView.FullRowSelect = true;
                exceptionsListView.MultiSelect = true;
                exceptionsListView.GridLines = true;
                exceptionsListView.Sorting = SortOrder.Ascending;

                // Handlers are attached here rather than in the constructor, so they exist only
                // after Load got past InitSearchDialog.
                this.exceptionsListView.ColumnClick += new ColumnClickEventHandler(this.exceptionsListView_ColumnClick);
                this.exceptionsListView.DoubleClick += new EventHandler(this.exceptionsListView_DoubleClick);
                exceptionsListView.ContextMenu = this.contextMenu;
                this.contextMenu.Popup += new EventHandler(this.contextMenu_Popup);
                this.manageOption.Click += new EventHandler(this.manageOption_Click);
                this.excuseOption.Click += new EventHandler(this.excuseOption_Click);
                this.unexcuseOption.Click += new EventHandler(this.unexcuseOption_Click);
                this.refreshOption.Click += new EventHandler(this.refreshOption_Click);
                this.exceptionsListView.MouseDown += new MouseEventHandler(this.exceptionsListView_MouseDown);
                this.exceptionsListView.SelectedIndexChanged += new EventHandler(exceptionsListView_SelectedIndexChanged);

                // Context menu options
                this.agentColOption.Click += new EventHandler(this.agentColOption_Click);
                // Each column option toggles its own check mark and then calls HideColumn or
                // ShowColumn for its ColumnNames value.
                this.exceptionTimeColOption.Click += new EventHandler(this.exceptionTimeColOption_Click);
                this.exceptionTypeColOption.Click += new EventHandler(this.exceptionTypeColOption_Click);
                this.scheduledActivityColOption.Click += new EventHandler(this.scheduledActivityColOption_Click);
                this.activityBeforeColOption.Click += new EventHandler(this.activityBeforeColOption_Click);
                this.activityAfterColOption.Click += new EventHandler(this.activityAfterColOption_Click);
                this.reasonDescriptionColOption.Click += new EventHandler(this.reasonDescriptionColOption_Click);
                this.excusedLengthColOption.Click += new EventHandler(this.excusedLengthColOption_Click);
                this.totalLengthColOption.Click += new EventHandler(this.totalLengthColOption_Click);
                this.exceptionStateColOption.Click += new EventHandler(this.exceptionStateColOption_Click);
                this.shiftColOption.Click += new EventHandler(this.shiftColOption_Click);
                this.statusColOption.Click += new EventHandler(this.statusColOption_Click);
                this.modificationTimeColOption.Click += new EventHandler(this.modificationTimeColOption_Click);
                this.modifierUsernameColOption.Click += new EventHandler(this.modifierUsernameColOption_Click);
                this.reviewedTimeColOption.Click += new EventHandler(this.reviewedTimeColOption_Click);
                this.reviewerUsernameColOption.Click += new EventHandler(this.reviewerUsernameColOption_Click);

                // Column headers
                agentCol.Text = AdherenceManagementStrings.AgentColText;
                // Header captions come from localized strings and replace the designer texts.
                exceptionTimeCol.Text = AdherenceManagementStrings.ExceptionTimeColText;
                scheduledActivityCol.Text = AdherenceManagementStrings.ScheduledActivityColText;
                beforeActualActivityCol.Text = AdherenceManagementStrings.BeforeActualActivityColText;
                afterActualActivityCol.Text = AdherenceManagementStrings.AfterActualActivityColText;
                reasonDescriptionCol.Text = AdherenceManagementStrings.ReasonDescriptionColText;
                excusedLengthCol.Text = AdherenceManagementStrings.ExcusedLengthColText;
                totalLengthCol.Text = AdherenceManagementStrings.TotalLengthColText;
                exceptionTypeCol.Text = AdherenceManagementStrings.ExceptionTypeColText;
                exceptionStateCol.Text = AdherenceManagementStrings.ExceptionStateColText;
                shiftCol.Text = AdherenceManagementStrings.ShiftColText;
                statusCol.Text = AdherenceManagementStrings.StatusColText;
                modificationTimeCol.Text = AdherenceManagementStrings.ModificationTimeColText;
                modifierUsernameCol.Text = AdherenceManagementStrings.ModifierUsernameColText;
                reviewedTimeCol.Text = AdherenceManagementStrings.ReviewedTimeColText;
                reviewerUsernameCol.Text = AdherenceManagementStrings.ReviewerUsernameColText;

                // Map the column names to the columns
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.AGENT,
                    agentCol);
                // This table and the reverse table below must list the same sixteen pairs.
                // PopulateExceptionsListView uses the reverse table and GetColumnIndex uses this
                // one, and Hashtable.Add throws if a key appears twice.
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.EXCEPTION_TIME, 
                    this.exceptionTimeCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.EXCEPTION_TYPE, 
                    this.exceptionTypeCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.SCHEDULED_ACTIVITY, 
                    this.scheduledActivityCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.ACTIVITY_BEFORE, 
                    this.beforeActualActivityCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.ACTIVITY_AFTER, 
                    this.afterActualActivityCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.EXCEPTION_STATE, 
                    this.exceptionStateCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.TOTAL_LENGTH, 
                    this.totalLengthCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.EXCUSED_LENGTH, 
                    this.excusedLengthCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.DESCRIPTION, 
                    this.reasonDescriptionCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.SHIFT, 
                    this.shiftCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.STATUS, 
                    this.statusCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.REVIEWED_TIME, 
                    this.reviewedTimeCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.REVIEWER_USERNAME, 
                    this.reviewerUsernameCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.MODIFICATION_TIME, 
                    this.modificationTimeCol);
                m_columnName2Column.Add(
                    AdherenceAdmin.ColumnNames.MODIFIER_USERNAME, 
                    this.modifierUsernameCol);

                // Map the columns to the column names - again
                m_column2ColumnName.Add(
                    agentCol,
                    AdherenceAdmin.ColumnNames.AGENT);
                // The reverse lookup is used when filling rows: it turns each header in the
                // current column order back into the ColumnNames value that selects its text.
                m_column2ColumnName.Add(
                    this.exceptionTimeCol,
                    AdherenceAdmin.ColumnNames.EXCEPTION_TIME);
                m_column2ColumnName.Add(
                    this.exceptionTypeCol,
                    AdherenceAdmin.ColumnNames.EXCEPTION_TYPE);
                m_column2ColumnName.Add(
                    this.scheduledActivityCol,
                    AdherenceAdmin.ColumnNames.SCHEDULED_ACTIVITY);
                m_column2ColumnName.Add(
                    this.beforeActualActivityCol,
                    AdherenceAdmin.ColumnNames.ACTIVITY_BEFORE);
                m_column2ColumnName.Add(
                    this.afterActualActivityCol,
                    AdherenceAdmin.ColumnNames.ACTIVITY_AFTER);
                m_column2ColumnName.Add(
                    this.exceptionStateCol,
                    AdherenceAdmin.ColumnNames.EXCEPTION_STATE);
                m_column2ColumnName.Add(
                    this.totalLengthCol,
                    AdherenceAdmin.ColumnNames.TOTAL_LENGTH);
                m_column2ColumnName.Add(
                    this.excusedLengthCol,
                    AdherenceAdmin.ColumnNames.EXCUSED_LENGTH);
                m_column2ColumnName.Add(
                    this.reasonDescriptionCol,
                    AdherenceAdmin.ColumnNames.DESCRIPTION);
                m_column2ColumnName.Add(
                    this.shiftCol,
                    AdherenceAdmin.ColumnNames.SHIFT);
                m_column2ColumnName.Add(
                    this.statusCol,
                    AdherenceAdmin.ColumnNames.STATUS);
                m_column2ColumnName.Add(
                    this.reviewedTimeCol,
                    AdherenceAdmin.ColumnNames.REVIEWED_TIME);
                m_column2ColumnName.Add(
                    this.reviewerUsernameCol,
                    AdherenceAdmin.ColumnNames.REVIEWER_USERNAME);
                m_column2ColumnName.Add(
                    this.modificationTimeCol,
                    AdherenceAdmin.ColumnNames.MODIFICATION_TIME);
                m_column2ColumnName.Add(
                    this.modifierUsernameCol,
                    AdherenceAdmin.ColumnNames.MODIFIER_USERNAME);

                // Load the visible columns
                this.LoadVisibleColumns();
                // LoadVisibleColumns must run first, because this call rebuilds the header list
                // from m_visibleColumns and drops the designer's full column set.
                this.UpdateExceptionListColumns();
            }
        }

        #endregion

        /// <summary>
        /// Presets a default scheduling unit, search time window, and no other search options.
        /// </summary>
        private void BuildDefaultSearchCriteria()
        {
            // Create a default search criteria - Use the first scheduling unit
            m_lastSearchCriteria.SchedulingUnit = (m_schedulingUnits[0] as string);
            // The setters ignore these null assignments, so the fields keep their current values.
            // On the fresh object from the constructor those values are still null.
            m_lastSearchCriteria.Workgroup = null;
            m_lastSearchCriteria.Shift = null;
            m_lastSearchCriteria.Agent = null;
            m_lastSearchCriteria.BeforeActivityID = null;
            m_lastSearchCriteria.AfterActivityID = null;
            // The value -1 switches off the type, state and reviewed filters.
            m_lastSearchCriteria.ExceptionType = -1;
            m_lastSearchCriteria.ExceptionState = -1;
            m_lastSearchCriteria.Reviewed = -1;

            // Default start/end times to include for the search -- In UTC
            m_lastSearchCriteria.StartTime = new DateTime(
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).ToUniversalTime();
            // The window runs from local midnight today, converted to UTC, to fourteen days after
            // the current UTC instant.
            m_lastSearchCriteria.EndTime = DateTime.UtcNow.Add(new TimeSpan(14, 0, 0, 0));
        }

        #endregion

        #region Search Operations

        /// <summary>
        /// Searches the database based on the last used search parameters.
        /// </summary>
        private void SearchForRTAExceptions()
        {
            // The wait cursor is restored in the finally block even if the search throws.
            Cursor.Current = Cursors.WaitCursor;
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.SearchForRTAExceptions"))
            {
                try
                {
                    SearchCriteria searchCriteria = m_lastSearchCriteria;
                    // A start later than the end only shows a warning. The previous results and
                    // summaries stay as they were.
                    if(searchCriteria.StartTime.CompareTo(searchCriteria.EndTime) > 0)
                    {
                        TraceTopics.InteractionOptimizer.status("AdherenceAdmin.SearchForRTAExceptions: start time later than end time");
                        ShowError(AdherenceManagementStrings.SearchStartAfterEndWarning, ErrorTypes.Warning);
                    }
                    else
                    {
                        // Replaces the result set with the server's answer. The row map is filled
                        // separately by PopulateExceptionsListView, which callers run next.
                        m_rtaExceptions = OptimizerPlugIn.SearchRTAExceptions(
                            searchCriteria.SchedulingUnit, searchCriteria.Shift,
                            searchCriteria.Workgroup, searchCriteria.Agent,
                            searchCriteria.BeforeActivityID, searchCriteria.AfterActivityID,
                            searchCriteria.ExceptionType, searchCriteria.ExceptionState,
                            searchCriteria.Reviewed, searchCriteria.StartTime,
                            searchCriteria.EndTime);

                        // When the server returns more rows than the configured maximum, an
                        // informational message asks the user to narrow the criteria.
                        if(m_rtaExceptions.Count > OptimizerStrings.Max_ResultSet_Size)
                        {
                            m_rtaExceptions.RemoveAt(OptimizerStrings.Max_ResultSet_Size);
                            TraceTopics.InteractionOptimizer.verbose(
                                "AdherenceAdmin.SearchForRTAExceptions: search returned more results than could be displayed");
                            ShowError(AdherenceManagementStrings.SearchRefineCriteria, 
                                ErrorTypes.Information);
                        }

                        // Both totals are recomputed from the new set. Only the total appears in
                        // the box until the mouse hovers over it.
                        this.m_totalExceptionLengths = GetTotalSeconds(false);
                        this.m_totalExcusedLengths = GetTotalSeconds(true);

                        // TimeSpan formatting shows days once the sum reaches 24 hours, so 90000
                        // seconds displays as 1.01:00:00.
                        TimeSpan ts = new TimeSpan(0, 0, m_totalExceptionLengths);
                        lengthsMessage.Text = String.Format(
                            AdherenceManagementStrings.AdherenceSumTotalLengths, ts.ToString());

                        // The summary describes the criteria actually used for this search.
                        searchOptionsMessage.Text = String.Format(
                            AdherenceManagementStrings.AdherenceSearchOptions,
                            this.m_lastSearchCriteria.ToString(ref m_id2ActivityType));
                    }
                }
                catch(Exception exc)
                {
                    // Failures end here with only a trace entry. Callers continue and refill the
                    // list from whatever m_rtaExceptions held before.
                    TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.SearchForRTAExceptions failed");
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// returns the seconds represented in the CRTAExceptionList as of now.
        /// </summary>
        /// <param name="excusedTime">should excused time be returned? 
        ///     (otherwise it is by default total out of adherence time).</param>
        /// <returns>The number of seconds as an integer</returns>
        private int GetTotalSeconds(bool excusedTime)
        {
            // Example: three exceptions of 60, 120 and 30 seconds give 210.
            int seconds = 0;

            try
            {
                // excusedTime picks which per-exception field is summed: the excused length or the
                // whole out-of-adherence length.
                if(excusedTime)
                {
                    foreach (CRTAException exception in m_rtaExceptions)
                    {
                        // Convert.ToInt32 throws for values outside the int range. Any such
                        // failure makes the method return 0 instead of a partial sum.
                        seconds += Convert.ToInt32(exception.nExcusedLength);
                    }
                }
                else
                {
                    foreach (CRTAException exception in m_rtaExceptions)
                    {
                        seconds += Convert.ToInt32(exception.nSecsOutOfAdherence);
                    }
                }
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.GetTotalSeconds failed");
                return 0;
            }

            return seconds;
        }

        /// <summary>
        /// Displays the number of rows selected and the resulting set size
        /// along with the row name for each.
        /// </summary>
        private void ShowRowNumbers()
        {
            try
            {
                // The selected count comes from the list, but the total comes from
                // m_rtaExceptions. That keeps the total right even just after the list was
                // cleared.
                int selected = exceptionsListView.SelectedIndices.Count;
                int count = m_rtaExceptions.Count;

                string selectedName;
                // Singular wording is used only for exactly one. Example: one selected out of five
                // gives the singular name for the first number and the plural for the second.
                if(selected == 1)
                {
                    selectedName = AdherenceManagementStrings.AdherenceNameSingularRow;
                }
                else
                {
                    selectedName = AdherenceManagementStrings.AdherenceNamePluralRow;
                }

                string countName;
                if(count == 1)
                {
                    countName = AdherenceManagementStrings.AdherenceNameSingularRow;
                }
                else
                {
                    countName = AdherenceManagementStrings.AdherenceNamePluralRow;
                }

                rowsMessage.Text = String.Format(AdherenceManagementStrings.RowNumbers, 
                    selected, selectedName, count, countName);
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.ShowRowNumbers failed");
            }
        }

        #endregion

        #region Search Event handler

        /// <summary>
        /// Event handler for the Search button.
        /// Asks for new search parameters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchButton_Click(object sender, EventArgs e)
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.searchButton_Click"))
            {
                try
                {
                    // Load has not finished building the lookups and default criteria, so no
                    // search can be formed yet.
                    if(!m_searchCriteriaAvailable)
                    {
                        LocalizedMessageBox.Show(this, AdherenceManagementStrings.MajorLoadFailure,
                            AdherenceManagementStrings.MajorFailureLoadingCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Rechecks license, configuration and connection. On failure the reason is
                    // already shown in the message line.
                    if(!this.StatusCheckAndAdjust())
                    {
                        return;
                    }

                    // Cancel leaves the previous criteria and results untouched.
                    if(m_searchDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }

                    // A fresh object is needed because the string setters ignore null. Without it,
                    // filters from the last search could not be cleared.
                    m_lastSearchCriteria = new SearchCriteria();

                    // Need to convert the UI string to parameters
                    string workgroup = m_searchDialog.Workgroup;
                    // The dialog's everything choice means no filter, which is stored as null.
                    if(AdherenceManagementStrings.AdherenceValue_Everything.Equals(workgroup))
                    {
                        workgroup = null;
                    }
                    m_lastSearchCriteria.Workgroup = workgroup;

                    string shift = m_searchDialog.Shift;
                    if(AdherenceManagementStrings.AdherenceValue_Everything.Equals(shift))
                    {
                        shift = null;
                    }
                    m_lastSearchCriteria.Shift = shift;

                    string agent = m_searchDialog.Agent;
                    // An empty agent text means no agent filter.
                    if(agent.Length == 0)
                    {
                        agent = null;
                    }
                    m_lastSearchCriteria.Agent = agent;

                    string activityBefore = m_searchDialog.ActivityBefore;
                    if(AdherenceManagementStrings.AdherenceValue_Everything.Equals(activityBefore))
                    {
                        activityBefore = null;
                    }
                    else
                    {
                        // Converts the chosen display name to its activity ID. A name missing from
                        // the map gives null, which the setter ignores, so the filter stays off.
                        activityBefore = (string) m_activityType2ID[activityBefore];
                    }
                    m_lastSearchCriteria.BeforeActivityID = activityBefore;

                    string activityAfter = m_searchDialog.ActivityAfter;
                    if(AdherenceManagementStrings.AdherenceValue_Everything.Equals(activityAfter))
                    {
                        activityAfter = null;
                    }
                    else
                    {
                        activityAfter = (string) m_activityType2ID[activityAfter];
                    }
                    m_lastSearchCriteria.AfterActivityID = activityAfter;

                    // -1 means the filter is off. Otherwise the chosen text is mapped to its
                    // number by the localized string helpers.
                    long exceptionType = -1;
                    if(!AdherenceManagementStrings.AdherenceValue_Everything.Equals(m_searchDialog.ExceptionType))
                    {
                        exceptionType =
                            AdherenceManagementStrings.GetRTAExceptionType(m_searchDialog.ExceptionType);
                    }
                    m_lastSearchCriteria.ExceptionType = exceptionType;

                    long exceptionState = -1;
                    if(!AdherenceManagementStrings.AdherenceValue_Everything.Equals(m_searchDialog.ExceptionState))
                    {
                        exceptionState =
                             AdherenceManagementStrings.GetRTAExcused(m_searchDialog.ExceptionState);
                    }
                    m_lastSearchCriteria.ExceptionState = exceptionState;

                    long reviewed = -1;
                    if(!AdherenceManagementStrings.AdherenceValue_Everything.Equals(m_searchDialog.Reviewed))
                    {
                        reviewed = AdherenceManagementStrings.GetRTAReviewed(m_searchDialog.Reviewed);
                    }
                    m_lastSearchCriteria.Reviewed = reviewed;

                    // Dialog times are local and are stored as UTC, the same as the default
                    // criteria.
                    m_lastSearchCriteria.StartTime = m_searchDialog.StartTime.ToUniversalTime();
                    m_lastSearchCriteria.EndTime = m_searchDialog.EndTime.ToUniversalTime();

                    m_lastSearchCriteria.SchedulingUnit = m_searchDialog.SchedulingUnit;

                    // Searches first, then refills the list from the new m_rtaExceptions.
                    SearchForRTAExceptions();
                    PopulateExceptionsListView();
                }
                catch(CommunicationFailureException)
                {
                    // Server and license failures are reported in the message line instead of a
                    // message box.
                    TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.searchButton_Click: failed with a CommunicationFailureException");
                    this.ShowError(AdherenceManagementStrings.CommunicationFailure, ErrorTypes.Warning);
                }
                catch(LicenseFailureException lfe)
                {
                    // The exception message tells which license is missing, the plug-in license or
                    // the adherence license, and so chooses the text shown.
                    if(lfe.Message.Equals(OptimizerConfigurationConstants.NoOptimizerLicense))
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.searchButton_Click: failed because no Optimizer plug-in license available");
                        this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoOptimizerLicense, ErrorTypes.Error);
                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.searchButton_Click: failed because no Optimizer RTA license available");
                        this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense, ErrorTypes.Error);
                    }
                }
                catch(Exception exc)
                {
                    TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.searchButton_Click failed");
                }
            }
        }

        #endregion

        #region Populating the ListView

        /// <summary>
        /// Populate the exceptions ListView with CRTAExceptions.
        /// </summary>
        private void PopulateExceptionsListView()
        {
            try
            {
                // Layout is suspended while rows are added. The finally block resumes it on every
                // path.
                this.SuspendLayout();

                // Clearing drops all rows. The row counter is refreshed with zero selected before
                // the new rows arrive.
                exceptionsListView.Items.Clear();
                this.ShowRowNumbers();

				// With every column hidden, no row can be built, so the list stays empty.
				if(exceptionsListView.Columns.Count == 0)
				{
					this.ResumeLayout();
					return;
				}
				
                // Fill the exceptions list.
                foreach (CRTAException exception in m_rtaExceptions)
                {
                    // Column order is the order of Columns, so the first header decides the item
                    // text and the others become sub-items in the same order.
                    ColumnNames columnName = 
                        (ColumnNames)m_column2ColumnName[exceptionsListView.Columns[0]];

                    ListViewItem rowItem = new ListViewItem(this.GetColumnText(columnName, exception));

                    for(int index = 1; index < exceptionsListView.Columns.Count; index++)
                    {
                        columnName = (ColumnNames)m_column2ColumnName[exceptionsListView.Columns[index]];

                        // Example: with only AGENT and SHIFT visible, each row's text is the agent
                        // name and its single sub-item is the shift.
                        rowItem.SubItems.Add(new ListViewItem.ListViewSubItem(
                            rowItem, this.GetColumnText(columnName, exception)));
                    }

                    // Adding rows
                    exceptionsListView.Items.Add(rowItem);

                    // Quick mapping
                    m_listViewItem2Exception.Add(rowItem, exception);
				}
			
                exceptionsListView.Refresh();
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.PopulateExceptionsListView failed");
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        #endregion

        #region Updating CRTAExceptions

        /// <summary>
        /// Update a CRTAException in the database.
        /// </summary>
        /// <param name="exception">The actual CRTAException object</param>
        /// <param name="overWrite">Should an overwrite be forced?</param>
        /// <param name="exceptionState">Exception state to overload</param>
        private void UpdateRTAException(ref CRTAException exception, bool overWrite, string exceptionState)
        {
            // The cursor is set before the record changes and reset in finally after the server
            // call.
            Cursor.Current = Cursors.WaitCursor;

            // Setting nVersion to 0 is how a forced overwrite is requested. Callers pass true only
            // after the user chose to overwrite a conflicting change.
            if(overWrite)
            {
                exception.nVersion = 0;
            }

            // Not excused clears the excused length, and excused copies the whole out-of-adherence
            // length. Any other state keeps the current excused length.
            if(exceptionState.Equals(AdherenceManagementStrings.eRTA_Not_Excused))
            {
                exception.nExcusedLength = 0;
            }
            else if(exceptionState.Equals(AdherenceManagementStrings.eRTA_Excused))
            {
                exception.nExcusedLength = exception.nSecsOutOfAdherence;
            }

            // Main attribute being changed
            exception.nExcused = AdherenceManagementStrings.GetRTAExcused(exceptionState);

            // Update the review time and reviewer
            exception.dtReviewDateTimeUTC = DateTime.UtcNow;

            // The reviewer ID is set only when an agent ID is known, but the review time is always
            // marked as present.
            string optimizerAgent = OptimizerPlugIn.OptimizerAgentID;
            if(optimizerAgent != null && (optimizerAgent.Length > 0))
            {
                exception.strReviewerID = optimizerAgent;
                exception.strReviewerID_NULL_ = false;
            }
            exception.dtReviewDateTimeUTC_NULL_ = false;

            // The modification stamp uses the current UTC time and the user's name, not the agent
            // ID.
            exception.dtModifyDateTimeUTC = DateTime.UtcNow;
            exception.strModifierUserID = OptimizerPlugIn.OptimizerAgentName;

            try
            {
                // The exception object was already changed in place, so the in-memory record keeps
                // the new values even when this call fails. RowEditedException is not caught here
                // and reaches the caller.
                OptimizerPlugIn.UpdateRTAException(ref exception);
            }
            catch(CommunicationFailureException)
            {
                TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.UpdateRTAExceptions: failed with a CommunicationFailureException");
                this.ShowError(AdherenceManagementStrings.CommunicationFailure, ErrorTypes.Warning);
            }
            catch(LicenseFailureException lfe)
            {
                if(lfe.Message.Equals(OptimizerConfigurationConstants.NoOptimizerLicense))
                {
                    TraceTopics.InteractionOptimizer.error("AdherenceAdmin.UpdateRTAExceptions: failed because no Optimizer plug-in license is available");
                    this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoOptimizerLicense, ErrorTypes.Error);
                }
                else
                {
                    TraceTopics.InteractionOptimizer.error("AdherenceAdmin.UpdateRTAExceptions: failed because no Optimizer RTA license is available");
                    this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense, ErrorTypes.Error);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Update a CRTAException in the database.
        /// </summary>
        /// <param name="exception">The actual CRTAException object</param>
        /// <param name="overWrite">Should an overwrite be forced?</param>
        /// <param name="exceptionState">Exception state to overload</param>
        /// <param name="excusedLength">Excused length to overload</param>
        /// <param name="description">Description to overload</param>
        /// <param name="reviewed">Reviewed to overload</param>
        private void UpdateRTAException(ref CRTAException exception, bool overWrite,
            string exceptionState, string excusedLength, string description, CheckState reviewed)
        {
            // change tracks whether any field differs, so a dialog closed without edits sends
            // nothing to the server.
            bool change = false;

            if(overWrite)
            {
                change = true;
                exception.nVersion = 0;
            }

            // Compares the state number derived from the dialog text with the stored number.
            if(exception.nExcused != AdherenceManagementStrings.GetRTAExcused(exceptionState))
            {
                change = true;
                exception.nExcused = AdherenceManagementStrings.GetRTAExcused(exceptionState);
            }

            // The excused length arrives as interval text; for example, an interval of five
            // minutes becomes 300 seconds before the comparison.
            if(exception.nExcusedLength != interval2Seconds(excusedLength))
            {
                change = true;
                exception.nExcusedLength = interval2Seconds(excusedLength);
            }

            // The description comparison is exact and case-sensitive.
            if(!description.Equals(exception.strReasonDescription))
            {
                change = true;
                exception.strReasonDescription = description;
            }

            // Checked always counts as a change and restamps the review time with the current
            // time, even when the record was already reviewed.
            if(reviewed == CheckState.Checked)
            {
                change = true;
                exception.dtReviewDateTimeUTC = DateTime.UtcNow;
                exception.dtReviewDateTimeUTC_NULL_ = false;

                string optimizerAgent = OptimizerPlugIn.OptimizerAgentID;
                if(optimizerAgent != null && (optimizerAgent.Length > 0))
                {
                    exception.strReviewerID = optimizerAgent;
                    exception.strReviewerID_NULL_ = false;
                }
            }
            else if(reviewed == CheckState.Unchecked)
            {
                // Unchecked clears the reviewer and review time by setting their NULL flags. The
                // indeterminate state leaves the review data alone.
                change = true;
                exception.strReviewerID = "";
                exception.dtReviewDateTimeUTC_NULL_ = true;
                exception.strReviewerID_NULL_ = true;
            }

            // Only a real change stamps the modifier and contacts the server. RowEditedException
            // still reaches the caller, which decides about overwriting.
            if(change)
            {
                exception.dtModifyDateTimeUTC = DateTime.UtcNow;
                exception.strModifierUserID = OptimizerPlugIn.OptimizerAgentName;

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    OptimizerPlugIn.UpdateRTAException(ref exception);
                }
                catch(CommunicationFailureException)
                {
                    TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.UpdateRTAExceptions: failed with a CommunicationFailureException");
                    this.ShowError(AdherenceManagementStrings.CommunicationFailure, ErrorTypes.Warning);
                }
                catch(LicenseFailureException lfe)
                {
                    if(lfe.Message.Equals(OptimizerConfigurationConstants.NoOptimizerLicense))
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.UpdateRTAExceptions: failed because no Optimizer plug-in license is available");
                        this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoOptimizerLicense, ErrorTypes.Error);
                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.UpdateRTAExceptions: failed because no Optimizer RTA license is available");
                        this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense, ErrorTypes.Error);
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

        }

        /// <summary>
        /// Updates the ListView items with the modified information for a given row.
        /// </summary>
        /// <param name="exception">The updated CRTAException</param>
        /// <param name="index">Row index to overload</param>
        private void UpdateExceptionsListView(ref CRTAException exception, int index)
        {
            // Only columns an edit can change are refreshed, and only while their menu option is
            // checked, because the check marks follow m_visibleColumns. index is a position in
            // SelectedItems, not in Items.
            if(this.exceptionStateColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.EXCEPTION_STATE);
            }

            if(this.excusedLengthColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.EXCUSED_LENGTH);
            }

            if(this.reasonDescriptionColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.DESCRIPTION);
            }

            if(this.modificationTimeColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.MODIFICATION_TIME);
            }

            if(this.modifierUsernameColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.MODIFIER_USERNAME);
            }

            if(this.reviewedTimeColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.REVIEWED_TIME);
            }

            if(this.reviewerUsernameColOption.Checked)
            {
                this.UpdateExceptionsListViewItem(ref exception, index, ColumnNames.REVIEWER_USERNAME);
            }
        }

        /// <summary>
        /// Update a ListViewItem.
        /// </summary>
        /// <param name="exception">The updated CRTAException</param>
        /// <param name="index">Index of the selected row to update.</param>
        /// <param name="column">The column to update.</param>
        private void UpdateExceptionsListViewItem(ref CRTAException exception, int index,
            ColumnNames column)
        {
            // Finds the column's current position, then rewrites that cell of the index-th
            // selected row with freshly formatted text.
            int columnIndex = this.GetColumnIndex(column);
            exceptionsListView.SelectedItems[index].SubItems[columnIndex].Text = 
                this.GetColumnText(column, exception);
        }

        #endregion

        #region Plugin status

        /// <summary>
        /// Method called when the plugin status has changed.
        /// </summary>
        private void PluginStatusHasChanged()
        {
            // Runs on every plug-in status change to refresh the message line and the list's
            // visibility.
            this.StatusCheckAndAdjust();
        }

        /// <summary>
        /// Checks the status of the configuration and adjusts the GUI accordingly.
        /// </summary>
        /// <returns>true if the Optimizer plug-in is configured enabled</returns>
        private bool StatusCheckAndAdjust()
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.StatusCheckAndAdjust"))
            {
                // Starts as available. Each failed check below can clear it, but only the first
                // failing check sets the text shown.
                bool available = true;
                string unavailableReason;

                try
                {
                    unavailableReason = "";

                    // Clears any earlier message and shows the list again before the checks run.
                    this.HideError();
                    exceptionsListView.Visible = true;

                    // Licensed?
                    if(!OptimizerPlugIn.IsLicensed)
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.StatusCheckAndAdjust: No Optimizer plugin license.");
                        // Both license checks use the same message, and a missing license also
                        // hides the list.
                        unavailableReason = AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense;
                        available = false;
                        exceptionsListView.Visible = false;
                    }

                    if(!OptimizerPlugIn.IsRtaLicensed)
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.StatusCheckAndAdjust: No Optimizer RTA license.");

                        // A reason already set by an earlier check takes priority; in that case
                        // this check only writes a trace entry.
                        if(unavailableReason == "")
                        {
                            unavailableReason = AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense;
                            available = false;
                            exceptionsListView.Visible = false;
                        }
                    }

                    // Configured On?
                    if(!OptimizerPlugIn.PlugInEnabled)
                    {
                        // A disabled plug-in, a connection problem or missing transactions keep
                        // the list visible, unlike missing licenses.
                        TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.StatusCheckAndAdjust: PlugIn disabled.");

                        if(unavailableReason == "")
                        {
                            unavailableReason = AdherenceManagementStrings.PlugInDisabled;
                            available = false;
                        }
                    }

                    // The connection up?
                    if(!ConnManager.Up)
                    {
                        TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.StatusCheckAndAdjust: Connection down.");

                        if(unavailableReason == "")
                        {
                            unavailableReason = AdherenceManagementStrings.ConnectionDown;
                            available = false;
                        }
                    }

                    // Trans available?
                    if(!OptimizerPlugIn.TransAvailable)
                    {
                        TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.StatusCheckAndAdjust: Trans unavailable.");

                        if(unavailableReason == "")
                        {
                            unavailableReason = AdherenceManagementStrings.NoTransAvailable;
                            available = false;
                        }
                    }

                    // Example: unlicensed and disconnected shows only the license reason, while
                    // the connection problem is only traced.
                    if(!available)
                    {
                        this.ShowError(unavailableReason, ErrorTypes.Error);
                    }
                }
                catch(Exception exc)
                {
                    // After an exception, the method returns whatever available held when the
                    // failure happened.
                    TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.StatusCheckAndAdjust failed");
                }

                return available;
            }
        }

        #endregion

        #region Show or Hide Error Messages

        /// <summary>
        /// Hides the error message, and error icon.
        /// </summary>
        private void HideError()
        {
            // Empties and hides the message line together with its icon, so a later ShowError
            // starts from a hidden state.
            this.messageLine.Text = "";
            this.messageLine.Visible = false;
            this.errorIcon.Visible = false;
        }

        /// <summary>
        /// Displays the error message, and error icon.
        /// </summary>
        /// <param name="error">The error message string to be displayed.</param>
        private void ShowError(string error, ErrorTypes type)
        {
            // Warnings and errors share the highlighted background and bold font and differ only
            // in their icon. Information uses a white background and regular font.
            if (type == ErrorTypes.Warning) 
            {
                // A new Font is built from the form's font on each call.
                this.errorIcon.Image = Bitmap.FromHicon(SystemIcons.Warning.Handle);
                this.messageLine.BackColor = Color.FromArgb(255, 255, 128);
                this.messageLine.Font = new Font(this.Font, FontStyle.Bold);
            }
            else if (type == ErrorTypes.Error) 
            {
                this.errorIcon.Image = Bitmap.FromHicon(SystemIcons.Error.Handle);
                this.messageLine.BackColor = Color.FromArgb(255, 255, 128);
                this.messageLine.Font = new Font(this.Font, FontStyle.Bold);
            }
            else if (type == ErrorTypes.Information) 
            {
                this.errorIcon.Image = Bitmap.FromHicon(SystemIcons.Information.Handle);
                this.messageLine.BackColor = Color.White;
                this.messageLine.Font = new Font(this.Font, FontStyle.Regular);
            }

            // The text is set and shown for every type. A type not listed above keeps the previous
            // icon and styling.
            this.messageLine.Text = error;
            this.messageLine.Visible = true;
            this.errorIcon.Visible = true;
        }

        #endregion

        #region Event Handlers - Manage / Excuse / Unexcuse

        /// <summary>
        /// Event handler for the Manage menu option. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manageOption_Click(object sender, EventArgs e)
        {
            // Same entry point as double-clicking a row. What happens depends on how many rows are
            // selected.
            this.ShowEditExceptionsDialog();
        }

        /// <summary>
        /// Event handler for the double click of an exception row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionsListView_DoubleClick(object sender, EventArgs e)
        {
            // Opens the edit dialog for whatever rows are selected at the moment of the
            // double-click.
            this.ShowEditExceptionsDialog();
        }

        /// <summary>
        /// Event handler for the Excuse menu option.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void excuseOption_Click(object sender, EventArgs e)
        {
            try
            {
                // One row goes through the single-record path with its own overwrite prompt.
                // Several rows use the batch path with overwrite-all and discard-all choices. No
                // selection does nothing.
                if(exceptionsListView.SelectedItems.Count == 1)
                {
                    this.ChangeExceptionState(AdherenceManagementStrings.eRTA_Excused);
                }
                else if(exceptionsListView.SelectedItems.Count > 1)
                {
                    this.ChangeExceptionsState(AdherenceManagementStrings.eRTA_Excused);
                }
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.excuseOption_Click failed");
                // Failures from either path end with the generic message instead of leaving the
                // form in an unknown state without notice.
                this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
            }
        }

        /// <summary>
        /// Event handler for the Unexcuse menu option.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void unexcuseOption_Click(object sender, EventArgs e)
        {
            try
            {
                // Same dispatch by selection count as excuseOption_Click, with the not-excused
                // state, which also clears the excused length.
                if(exceptionsListView.SelectedItems.Count == 1)
                {
                    this.ChangeExceptionState(AdherenceManagementStrings.eRTA_Not_Excused);
                }
                else if(exceptionsListView.SelectedItems.Count > 1)
                {
                    this.ChangeExceptionsState(AdherenceManagementStrings.eRTA_Not_Excused);
                }
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.uxexcuseOption_Click failed");
                this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
            }
        }

        #region Exception change state helpers

        /// <summary>
        /// Change a CRTAException state to the given state.
        /// Uses the information in the selected Row.
        /// </summary>
        /// <param name="exceptionState">The new exception state to set.</param>
        private void ChangeExceptionState(string exceptionState)
        {
            // Declared outside the try so the RowEditedException handler can still name the agent
            // and time of the failed record.
            CRTAException exception = null;

            try
            {
                // Looks up the same CRTAException object the first selected row was built from.
                exception = (CRTAException)m_listViewItem2Exception[exceptionsListView.SelectedItems[0]];
                this.UpdateRTAException(ref exception, false, exceptionState);
                // Index 0 refers to the first selected row, which matches the record updated
                // above.
                this.UpdateExceptionsListView(ref exception, 0);

                // The excused total is recomputed from m_rtaExceptions, which holds the edited
                // object itself.
                this.m_totalExcusedLengths = this.GetTotalSeconds(true);
            }
            catch(RowEditedException)
            {
                // Another change reached the server first. The user either forces this change or
                // keeps the other one.
                ConfirmEditOverwriteDialog dlg = new ConfirmEditOverwriteDialog();
                dlg.Agent = this.GetColumnText(ColumnNames.AGENT, exception);
                dlg.ExceptionTime = this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception);
                dlg.ShowDialog();
                if(dlg.Response == eConfirmEditResponse.Overwrite)
                {
                    this.UpdateRTAException(ref exception, true, exceptionState);
                }

                // Whatever the answer, a full re-search replaces the list so it shows what the
                // server now holds.
                this.SearchForRTAExceptions();
                this.PopulateExceptionsListView();
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.ChangeExceptionState failed");
                this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
            }
        }

        /// <summary>
        /// Changes CRTAException states to the given state.
        /// Uses the information in the selected Rows.
        /// </summary>
        /// <param name="exceptionState">The new exception state to set.</param>
        private void ChangeExceptionsState(string exceptionState)
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.ChangeExceptionsState"))
            {
                try
                {
                    // discard and overwrite remember an all choice and apply it to every later
                    // row. needsToPopulate records that at least one conflict happened.
                    bool discard = false;
                    bool overwrite = false;
                    bool needsToPopulate = false;

                    for(int index=0; index < exceptionsListView.SelectedItems.Count; index++)
                    {
                        CRTAException exception = 
                            (CRTAException)m_listViewItem2Exception[exceptionsListView.SelectedItems[index]];

                        // After OverwriteAll, every remaining row is forced. A failure other than
                        // a conflict leaves the loop through the outer catch.
                        if(overwrite)
                        {
                            this.UpdateRTAException(ref exception, true, exceptionState);
                        }
                        else
                        {
                            // After DiscardAll, later rows are still sent normally, but their
                            // conflicts are skipped silently. Their cells are not refreshed here,
                            // and the final re-search updates them instead.
                            if(discard)
                            {
                                try
                                {
                                    this.UpdateRTAException(ref exception, false, exceptionState);
                                }
                                catch(RowEditedException)
                                {
                                }
                            }
                            else 
                            {
                                try
                                {
                                    this.UpdateRTAException(ref exception, false, exceptionState);
                                    // index is the row's position within SelectedItems, the same
                                    // collection this loop walks.
                                    this.UpdateExceptionsListView(ref exception, index);

                                }
                                catch(RowEditedException)
                                {
                                    needsToPopulate = true;
                                    ConfirmMultipleEditsOverwriteDialog dlg = new ConfirmMultipleEditsOverwriteDialog();
                                    dlg.Agent = this.GetColumnText(ColumnNames.AGENT, exception);
                                    dlg.ExceptionTime = this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception);
                                    dlg.ShowDialog();
                                    // Overwrite forces only this row, and OverwriteAll also forces
                                    // the rest. DiscardAll skips later conflicts, and any other
                                    // answer leaves this row as the server has it.
                                    if(dlg.Response == eConfirmEditResponse.Overwrite)
                                    {
                                        this.UpdateRTAException(ref exception, true, exceptionState);
                                    }
                                    else if(dlg.Response == eConfirmEditResponse.OverwriteAll)
                                    {
                                        overwrite = true;
                                        this.UpdateRTAException(ref exception, true, exceptionState);
                                    }
                                    else if(dlg.Response == eConfirmEditResponse.DiscardAll)
                                    {
                                        discard = true;
                                    }
                                }
                            }
                        }
                    }

                    // Example: three rows with a conflict on the second and OverwriteAll chosen
                    // force rows two and three, then re-search because needsToPopulate is true.
                    if(needsToPopulate)
                    {
                        this.SearchForRTAExceptions();
                        this.PopulateExceptionsListView();
                    }
                    else
                    {
                        this.m_totalExcusedLengths = this.GetTotalSeconds(true);
                    }
                }
                catch(Exception exc)
                {
                    TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.ChangeExceptionsState failed");
                    this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
                }
            }
        }

        #endregion

        #region Show Edit Exceptions Dialog

        /// <summary>
        /// Show the AdherenceEventDialog.
        /// </summary>
        private void ShowEditExceptionsDialog()
        {
            try
            {
                // Clears any earlier message before a dialog opens.
                this.HideError();

                // Get the exception data
                ListView.SelectedListViewItemCollection selectedRows =
                    exceptionsListView.SelectedItems;

                if(selectedRows.Count == 1)
                {
                    ShowSingleExceptionDialog(ref selectedRows);
                }
                else if(selectedRows.Count > 1)
                {
                    ShowMultipleExceptionsDialog(ref selectedRows);
                }

                else
                {
                    // With nothing selected, an informational hint is shown instead of a dialog.
                    ShowError(AdherenceManagementStrings.SelectExceptionsMessage, 
                        ErrorTypes.Information);
                }
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.ShowEditExceptionsDialog failed");
                this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
            }
        }

        /// <summary>
        /// Launch the AdherenceEventDialog for a single exception.
        /// </summary>
        /// <param name="rows">
        /// Should be only 1
        /// </param>
        private void ShowSingleExceptionDialog(ref ListView.SelectedListViewItemCollection rows)
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.ShowSingleExceptionDialog"))
            {
                // Takes the record behind the only selected row. The same object is edited and
                // stays in m_rtaExceptions.
                CRTAException exception = 
                    (CRTAException)m_listViewItem2Exception[rows[0]];

                AdherenceEventDialog dlg = new AdherenceEventDialog();
                // The dialog receives the same formatted texts the list would show. They are
                // computed from the record whether or not those columns are visible.
                dlg.Agent = this.GetColumnText(ColumnNames.AGENT, exception);
                dlg.ExceptionTime = this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception);
                dlg.ExceptionType = this.GetColumnText(ColumnNames.EXCEPTION_TYPE, exception);
                dlg.ActivityBefore = this.GetColumnText(ColumnNames.ACTIVITY_BEFORE, exception);
                dlg.ActivityAfter = this.GetColumnText(ColumnNames.ACTIVITY_AFTER, exception);
                dlg.ExceptionState = this.GetColumnText(ColumnNames.EXCEPTION_STATE, exception);
                dlg.TotalLength = this.GetColumnText(ColumnNames.TOTAL_LENGTH, exception);
                dlg.ExcusedLength = this.GetColumnText(ColumnNames.EXCUSED_LENGTH, exception);
                dlg.ReasonDescription = this.GetColumnText(ColumnNames.DESCRIPTION, exception);

                // A missing or empty reviewer makes the record count as unreviewed, and both NULL
                // flags are set so the record reads that way consistently.
                if(exception.strReviewerID_NULL_ || exception.strReviewerID == null || exception.strReviewerID.Length == 0)
                {
                    dlg.InitReviewedOptions(false);
                    exception.strReviewerID_NULL_ = true;
                    exception.dtReviewDateTimeUTC_NULL_ = true;
                }
                else
                {
                    dlg.InitReviewedOptions(true);
                }

                // Only OK applies changes. The overload used here sends nothing when no field
                // differs.
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        this.UpdateRTAException(ref exception, false, dlg.ExceptionState, dlg.ExcusedLength,
                            dlg.ReasonDescription, dlg.Reviewed);
                        // Refreshes the visible editable cells of the first selected row, then the
                        // excused total.
                        this.UpdateExceptionsListView(ref exception, 0);
                        this.m_totalExcusedLengths = this.GetTotalSeconds(true);
                    }
                    catch(RowEditedException)
                    {
                        // On a conflict the user may force the edit with the same dialog values.
                        // Either way the list is reloaded from the server.
                        ConfirmEditOverwriteDialog conDlg = new ConfirmEditOverwriteDialog();
                        conDlg.Agent = this.GetColumnText(ColumnNames.AGENT, exception);
                        conDlg.ExceptionTime = this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception);
                        conDlg.ShowDialog();
                        if(conDlg.Response == eConfirmEditResponse.Overwrite)
                        {
                            this.UpdateRTAException(ref exception, true, dlg.ExceptionState, dlg.ExcusedLength,
                                dlg.ReasonDescription, dlg.Reviewed);
                        }

                        this.SearchForRTAExceptions();
                        this.PopulateExceptionsListView();
                    }
                }
            }
        }

        /// <summary>
        /// Launch the AdherenceEventDialog for multiple exceptions.
        /// </summary>
        /// <param name="rows">
        /// Should be greater than 1
        /// </param>
        private void ShowMultipleExceptionsDialog(ref ListView.SelectedListViewItemCollection rows)
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.ShowMultipleExceptionsDialog"))
            {
                // The first selected row seeds the combined values. Later rows can only turn them
                // into the multiple marker or a fallback.
                CRTAException exception = 
                    (CRTAException)m_listViewItem2Exception[rows[0]];

                // Find the combined values for multiple rows
                string agent = this.GetColumnText(ColumnNames.AGENT, exception);
                string exceptionType = this.GetColumnText(ColumnNames.EXCEPTION_TYPE, exception);
                string activityBefore = this.GetColumnText(ColumnNames.ACTIVITY_BEFORE, exception);
                string activityAfter = this.GetColumnText(ColumnNames.ACTIVITY_AFTER, exception);
                string exceptionState = this.GetColumnText(ColumnNames.EXCEPTION_STATE, exception);
                string description = this.GetColumnText(ColumnNames.DESCRIPTION, exception);

                // Parses the displayed start time text back to a DateTime for the average.
                DateTime exTime = System.DateTime.Parse(
                    this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception));
                // Each tick count is divided by 1000 before summing, which keeps the running sum
                // smaller. The average is multiplied back below, losing less than 1000 ticks.
                long ticks = exTime.Ticks / 1000;

                int totalLength = AdherenceAdmin.interval2Seconds(
                    this.GetColumnText(ColumnNames.TOTAL_LENGTH, exception) );

                int totalLengthSum = totalLength;
                int minLengthValue = totalLength;
                int maxLengthValue = totalLength;

                // The group counts as reviewed only if every selected record has a reviewer.
                bool reviewed = true;
                if(exception.strReviewerID_NULL_ || exception.strReviewerID == null 
                    || exception.strReviewerID.Length == 0)
                {
                    reviewed = false;
                    exception.strReviewerID_NULL_ = true;
                    exception.dtReviewDateTimeUTC_NULL_ = true;
                }

                for(int index = 1; index < rows.Count; index++)
                {
                    exception = (CRTAException)m_listViewItem2Exception[rows[index]];
                    // Any agent, type or activity that differs from the first row is shown as the
                    // multiple marker.
                    if(!agent.Equals(this.GetColumnText(ColumnNames.AGENT, exception)))
                    {
                        agent = AdherenceManagementStrings.AdherenceValueMultiple;
                    }
                    if(!exceptionType.Equals(this.GetColumnText(ColumnNames.EXCEPTION_TYPE, exception)))
                    {
                        exceptionType = AdherenceManagementStrings.AdherenceValueMultiple; ;
                    }
                    if(!activityBefore.Equals(this.GetColumnText(ColumnNames.ACTIVITY_BEFORE, exception)))
                    {
                        activityBefore = AdherenceManagementStrings.AdherenceValueMultiple; ;
                    }

                    if(!activityAfter.Equals(this.GetColumnText(ColumnNames.ACTIVITY_AFTER, exception)))
                    {
                        activityAfter = AdherenceManagementStrings.AdherenceValueMultiple; ;
                    }
                    // Differing states fall back to not excused, which also makes the excused
                    // length default to None further down.
                    if(!exceptionState.Equals(
                        this.GetColumnText(ColumnNames.EXCEPTION_STATE, exception)))
                    {
                        exceptionState = AdherenceManagementStrings.eRTA_Not_Excused;
                    }
                    // Differing descriptions show an empty description.
                    if(!description.Equals(
                        this.GetColumnText(ColumnNames.DESCRIPTION, exception)))
                    {
                        description = "";
                    }

                    // The length sum, minimum and maximum come from the displayed length texts,
                    // converted back to seconds.
                    totalLength = AdherenceAdmin.interval2Seconds(
                        this.GetColumnText(ColumnNames.TOTAL_LENGTH, exception) );

                    totalLengthSum += totalLength;

                    if(totalLength < minLengthValue)
                    {
                        minLengthValue = totalLength;
                    }

                    if(totalLength > maxLengthValue)
                    {
                        maxLengthValue = totalLength;
                    }

                    exTime = System.DateTime.Parse(this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception));
                    ticks += exTime.Ticks / 1000;

                    if(exception.strReviewerID_NULL_ || exception.strReviewerID == null 
                        || exception.strReviewerID.Length == 0)
                    {
                        reviewed = false;
                        exception.strReviewerID_NULL_ = true;
                        exception.dtReviewDateTimeUTC_NULL_ = true;
                    }
                }

                // Example: lengths of 60, 120 and 300 seconds give an average of 160, a minimum of
                // 60 and a maximum of 300. Start times at 10:00 and 12:00 average to 11:00.
                int averageTotalLength = totalLengthSum/rows.Count;
                long averageTicks = ticks/rows.Count;
                DateTime averageExceptionTime = new DateTime(averageTicks*1000);

                // Now create and load the dialog box with the data.
                MultipleAdherenceEventsDialog dlg = new MultipleAdherenceEventsDialog();
                dlg.Agent = agent;
                dlg.ExceptionType = exceptionType;
                dlg.ActivityBefore = activityBefore;
                dlg.ActivityAfter = activityAfter;
                dlg.ExceptionState = exceptionState;
                dlg.AverageTotalLength = AdherenceAdmin.seconds2Interval(averageTotalLength);
                dlg.MinimumTotalLength = AdherenceAdmin.seconds2Interval(minLengthValue);
                dlg.MaximumTotalLength = AdherenceAdmin.seconds2Interval(maxLengthValue);
                dlg.ExceptionTime = averageExceptionTime.ToString();
                dlg.ReasonDescription = description;
                dlg.NumberOfExceptions = rows.Count.ToString();

                // A partially excused group proposes the shortest total length, which fits within
                // every row. A fully excused group proposes everything, and any other state
                // proposes none.
                if(exceptionState.Equals(AdherenceManagementStrings.eRTA_PartiallyExcused))
                {
                    dlg.ExcusedLength = 
                        AdherenceAdmin.seconds2Interval(minLengthValue);
                }
                else if(exceptionState.Equals(AdherenceManagementStrings.eRTA_Excused))
                {
                    dlg.ExcusedLength = 
                        AdherenceManagementStrings.AdherenceValue_Everything;
                }
                else
                {
                    dlg.ExcusedLength = 
                        AdherenceManagementStrings.AdherenceValue_None;
                }

                dlg.InitReviewedOptions(reviewed);

                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    // Now go through each of the rows and update accordingly.

                    bool discard = false;
                    // Same all-choice flags as in ChangeExceptionsState, applied to each row
                    // below.
                    bool overwrite = false;
                    bool needsToPopulate = false;

                    for(int index=0; index < rows.Count; index++)
                    {
                        exception = (CRTAException)m_listViewItem2Exception[rows[index]];

                        // Adjust the given length when necessary
                        totalLength = interval2Seconds(this.GetColumnText(ColumnNames.TOTAL_LENGTH, exception));
                        // Per-row excused length: everything copies this row's total, none gives a
                        // zero interval, and a longer value is cut to the row's total.
                        string adjustedLength = "";

                        if(dlg.ExcusedLength.Equals(AdherenceManagementStrings.AdherenceValue_Everything))
                        {
                            adjustedLength = this.GetColumnText(ColumnNames.TOTAL_LENGTH, exception);
                        }
                        else if(dlg.ExcusedLength.Equals(AdherenceManagementStrings.AdherenceValue_None))
                        {
                            adjustedLength = AdherenceAdmin.seconds2Interval(0);
                        }
                        else if(interval2Seconds(dlg.ExcusedLength) > totalLength)
                        {
                            // Example: 00:10:00 entered for a row whose total is 00:04:00 is
                            // stored as 00:04:00.
                            adjustedLength = 
                                this.GetColumnText(ColumnNames.TOTAL_LENGTH, exception);
                        }
                        else
                        {
                            adjustedLength = dlg.ExcusedLength;
                        }

                        if(overwrite)
                        {
                            // Forced writes after OverwriteAll do not rewrite cells here. The
                            // closing re-search, triggered by the earlier conflict, shows them.
                            this.UpdateRTAException(ref exception, true, dlg.ExceptionState, adjustedLength,
                                    dlg.ReasonDescription, dlg.Reviewed);
                        }
                        else
                        {
                            if(discard)
                            {
                                try
                                {
                                    this.UpdateRTAException(ref exception, false, dlg.ExceptionState, adjustedLength,
                                    dlg.ReasonDescription, dlg.Reviewed);
                                }
                                catch(RowEditedException)
                                {
                                }
                            }
                            else 
                            {
                                try
                                {
                                    this.UpdateRTAException(ref exception, false, dlg.ExceptionState, adjustedLength,
                                    dlg.ReasonDescription, dlg.Reviewed);
                                    // index is this row's position among the selected rows and is
                                    // used to rewrite its visible cells.
                                    this.UpdateExceptionsListView(ref exception, index);
                                }
                                catch(RowEditedException)
                                {
                                    needsToPopulate = true;
                                    ConfirmMultipleEditsOverwriteDialog conDlg = new ConfirmMultipleEditsOverwriteDialog();
                                    conDlg.Agent = this.GetColumnText(ColumnNames.AGENT, exception);
                                    conDlg.ExceptionTime = this.GetColumnText(ColumnNames.EXCEPTION_TIME, exception);
                                    conDlg.ShowDialog();
                                    if(conDlg.Response == eConfirmEditResponse.Overwrite)
                                    {
                                        this.UpdateRTAException(ref exception, true, dlg.ExceptionState, adjustedLength,
                                            dlg.ReasonDescription, dlg.Reviewed);
                                    }
                                    else if(conDlg.Response == eConfirmEditResponse.OverwriteAll)
                                    {
                                        overwrite = true;
                                        this.UpdateRTAException(ref exception, true, dlg.ExceptionState, adjustedLength,
                                            dlg.ReasonDescription, dlg.Reviewed);
                                    }
                                    else if(conDlg.Response == eConfirmEditResponse.DiscardAll)
                                    {
                                        discard = true;
                                    }
                                }
                            }
                        }
                    }

                    // Any conflict reloads the whole list. Otherwise only the excused total needs
                    // recomputing, because the cells were already updated.
                    if(needsToPopulate)
                    {
                        this.SearchForRTAExceptions();
                        this.PopulateExceptionsListView();
                    }
                    else
                    {
                        this.m_totalExcusedLengths = this.GetTotalSeconds(true);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Get Column Text

        /// <summary>
        /// Translate a CRTAException to text that will be displayed in the ListView.
        /// </summary>
        /// <param name="column">Which column.</param>
        /// <param name="exception">The exception to convert.</param>
        /// <returns>A string.</returns>
        private string GetColumnText(ColumnNames column, CRTAException exception)
        {
            // Starts empty, so a column value not handled below gives empty text.
            string colName = "";

            try
            {
                switch (column)
                {
                    // An activity ID with no entry in m_id2ActivityType gives null text.
                    case ColumnNames.ACTIVITY_AFTER:
                        colName = 
                            (string)(m_id2ActivityType[exception.strAfterActualActivityID]);
                        break;
                    case ColumnNames.ACTIVITY_BEFORE:
                        colName = 
                            (string)m_id2ActivityType[exception.strBeforeActualActivityID];
                        break;
                    case ColumnNames.AGENT:
                        colName = 
                            (string)m_id2Agent[exception.strAgentID];
						// An agent ID that is missing from m_id2Agent, or maps to an empty name,
						// shows the unknown marker.
						if (colName == null || colName.Length == 0)
						    colName = AdherenceManagementStrings.AdherenceValue_Unknown;
                        break;
                    case ColumnNames.DESCRIPTION:
                        colName = exception.strReasonDescription;
                        break;
                    case ColumnNames.EXCEPTION_STATE:
                        int exceptionStateInt =
                            Convert.ToInt32(exception.nExcused);
                        colName = AdherenceManagementStrings.GetRTAExcusedName(exceptionStateInt);
                        break;
                    case ColumnNames.EXCEPTION_TIME:
                        // The start time is shown as stored, without the local-time conversion
                        // used for modification and review times.
                        DateTime exTime = exception.dtStartDateTime;
                        colName = exTime.ToString();
                        break;
                    case ColumnNames.EXCEPTION_TYPE:
                        int exceptionTypeInt =
                            Convert.ToInt32(exception.nExceptionType);
                        colName = AdherenceManagementStrings.GetRTAExceptionTypeName(exceptionTypeInt);
                        break;
                    // Lengths are stored in seconds and shown as intervals through
                    // seconds2Interval.
                    case ColumnNames.EXCUSED_LENGTH:
                        int exLenInt =
                            Convert.ToInt32(exception.nExcusedLength);
                        colName = AdherenceAdmin.seconds2Interval(exLenInt);
                        break;
                    case ColumnNames.SCHEDULED_ACTIVITY:
                        colName = 
                            (string)m_id2ActivityType[exception.strScheduledActivityID];
                        break;
                    case ColumnNames.SHIFT:
                        colName = 
                            exception.strShift;
                        break;
                    case ColumnNames.STATUS:
                        colName = 
                            exception.strStatusKey;
                        break;
                    case ColumnNames.TOTAL_LENGTH:
                        int totalLengthInt =
                            Convert.ToInt32(exception.nSecsOutOfAdherence);
                        colName = AdherenceAdmin.seconds2Interval(totalLengthInt);
                        break;
                    case ColumnNames.MODIFIER_USERNAME:
                        // A NULL flag or an empty name shows None, and ListViewItemComparer sorts
                        // such cells first in ascending order.
                        if(exception.strModifierUserID_NULL_ || exception.strModifierUserID.Length == 0)
                        {
                            colName = AdherenceManagementStrings.AdherenceValue_None;
                        }
                        else 
                        {
                            colName = exception.strModifierUserID;
                        }
                        break;
                    case ColumnNames.MODIFICATION_TIME:
                        DateTime modTime;
                        // Zero ticks counts the same as a NULL flag. Otherwise the UTC time is
                        // converted to local time for display.
                        if(exception.dtModifyDateTimeUTC_NULL_ || exception.dtModifyDateTimeUTC.Ticks == 0)
                        {
                            colName = AdherenceManagementStrings.AdherenceValue_None;
                        }
                        else
                        {
                            modTime = exception.dtModifyDateTimeUTC.ToLocalTime();
                            colName = modTime.ToString();
                        }
                        break;
                    case ColumnNames.REVIEWER_USERNAME:
                        if(exception.strReviewerID_NULL_ || exception.strReviewerID.Length == 0)
                        {
                            colName = AdherenceManagementStrings.AdherenceValue_None;
                        }
                        else 
                        {
                            // The reviewer is stored as an agent ID and is resolved through the
                            // same agent map as the agent column.
                            colName = 
                                (string)m_id2Agent[exception.strReviewerID];
						    if (colName == null)
						        colName = AdherenceManagementStrings.AdherenceValue_Unknown;
                        }
                        break;
                    case ColumnNames.REVIEWED_TIME:
                        DateTime revTime;
                        if(exception.dtReviewDateTimeUTC_NULL_ || exception.dtReviewDateTimeUTC.Ticks == 0)
                        {
                            colName = AdherenceManagementStrings.AdherenceValue_None;
                        }
                        else
                        {
                            revTime = exception.dtReviewDateTimeUTC.ToLocalTime();
                            colName = revTime.ToString();
                        }
                        break;
                }
            }
            catch(Exception exc)
            {
                // Any failure yields the unknown marker, so one bad field does not stop a row or
                // dialog from being filled.
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.GetColumnText failed");
                colName = AdherenceManagementStrings.AdherenceValue_Unknown;
            }
            return colName;
        }

        /// <summary>
        /// Get the ListView index of a given column.
        /// </summary>
        /// <param name="column">Which column to get the index of.</param>
        /// <returns>An index (int) or -1 if not found.</returns>
        private int GetColumnIndex(ColumnNames column)
        {
            // Returns -1 when the column is hidden, because its header is then not in Columns.
            ColumnHeader columnHeader = (ColumnHeader)m_columnName2Column[column];
            return exceptionsListView.Columns.IndexOf(columnHeader);
        }

        #endregion

        #region Interval2Seconds and Seconds2Interval functions

        /// <summary>
        /// Converts a time interval to seconds.
        /// </summary>
        /// <param name="interval">The time interval as string: hh:mm:ss</param>
        /// <returns></returns>
        public static int interval2Seconds(string interval)
        {
            // Parsing uses the interval pattern from OptimizerStrings as the long time pattern.
            DateTimeFormatInfo dtInfo = new DateTimeFormatInfo();
            dtInfo.LongTimePattern = OptimizerStrings.DateFormat_TimeSpan_Seconds;

            DateTime time = DateTime.Parse(
                interval, dtInfo);

            // Only the time of day is used, so days cannot be expressed. Example: a parsed time of
            // 1 h 30 min 15 s gives 3600 + 1800 + 15 = 5415.
            return (3600 * time.Hour + 60 * time.Minute + time.Second);
        }

        /// <summary>
        /// The inverse of interval2Seconds: it splits seconds into hours, minutes and seconds and
        /// formats them with the same pattern.
        /// </summary>
        public static string seconds2Interval(int seconds)
        {
            int remainder = seconds/(24*3600);

            // start from the remainder of full days - that will be the base left
            int secsleft = seconds - remainder*24*3600;

            // Example: 5415 seconds gives 1 hour with 1815 seconds left, which splits into 30
            // minutes and 15 seconds.
            int hours = seconds/3600;
            secsleft = seconds - hours*3600;

            int minutes = secsleft/60;
            secsleft -= minutes*60;

            // A fixed calendar day only carries the time so it can be formatted. The DateTime
            // constructor accepts hours 0 to 23, so the input must stay under 86400 seconds.
            DateTime time = new DateTime(2000, 01, 01, hours, minutes, secsleft);
            
            return time.ToString(OptimizerStrings.DateFormat_TimeSpan_Seconds);
        }

        #endregion

        #region Other events - selected, columnclick

        /// <summary>
        /// Event handler for the selected index change for ListView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the selected-row count current as the selection changes.
            this.ShowRowNumbers();
        }

        /// <summary>
        /// Event handler to sort the exceptions on a column.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionsListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                // A new column starts ascending, and clicking the same column again flips the
                // order.
                if (e.Column != m_sortColumn)
                {
                    m_sortColumn = e.Column;
                    exceptionsListView.Sorting = SortOrder.Ascending;
                }
                else
                {
                    if(exceptionsListView.Sorting == SortOrder.Ascending)
                    {
                        exceptionsListView.Sorting = SortOrder.Descending;
                    }
                    else
                    {
                        exceptionsListView.Sorting = SortOrder.Ascending;
                    }
                }

                bool sortDateTime = false;

                // Only the three time columns compare as dates. Their positions are looked up on
                // each click because hiding and showing columns moves them.
                if(e.Column == this.GetColumnIndex(ColumnNames.EXCEPTION_TIME) ||
                    e.Column == this.GetColumnIndex(ColumnNames.MODIFICATION_TIME) ||
                    e.Column == this.GetColumnIndex(ColumnNames.REVIEWED_TIME))
                {
                    sortDateTime = true;
                }

                // Setting a new comparer makes the ListView sort its rows again using it.
                exceptionsListView.ListViewItemSorter = new ListViewItemComparer(e.Column,
                    exceptionsListView.Sorting, sortDateTime);
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.exceptionsListView_ColumnClick failed");
            }
        }

        #endregion

        #region Handle right click context menu

        /// <summary>
        /// Determine when a mouse is right clicked.  
        /// If on the column header the whole column header menu appears.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionsListView_MouseDown(object sender, MouseEventArgs e)
        {
            // A right press inside the list switches the next popup to the row menu. When this
            // handler does not run before the popup, the column chooser is shown.
            if(e.Button == MouseButtons.Right)
            {
                m_useHeaderMenu = false;
            }
        }

        /// <summary>
        /// Display the appropriate popup menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            try
            {
                // The flag is read once per popup and reset below, so each right-click starts from
                // column mode.
                if(this.m_useHeaderMenu)
                {
                    // Column mode shows every option, then hides the four row actions.
                    foreach(MenuItem menuItem in contextMenu.MenuItems)
                    {
                        menuItem.Visible = true;
                    }

                    manageOption.Visible = false;
                    excuseOption.Visible = false;
                    unexcuseOption.Visible = false;
                    refreshOption.Visible = false;
                }
                else
                {
                    foreach(MenuItem menuItem in contextMenu.MenuItems)
                    {
                        menuItem.Visible = false;
                    }

                    // The row actions need a selection; refresh is always offered.
                    if(exceptionsListView.SelectedIndices.Count > 0)
                    {
                        manageOption.Visible = true;
                        excuseOption.Visible = true;
                        unexcuseOption.Visible = true;
                    }
                    
                    refreshOption.Visible = true;
                }

                // Reset for the next time
                m_useHeaderMenu = true;
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.contextMenu_Popup failed");
            }
        }

        #region Create and Save/Load Visible Columns

        /// <summary>
        /// Resets the exception list ListView based on the list of visible columns.
        /// </summary>
        private void UpdateExceptionListColumns()
        {
            // Clearing first detaches the shared ColumnHeader objects, which are then added back
            // in m_visibleColumns order, so a newly shown column appears last.
            exceptionsListView.Columns.Clear();

            foreach(ColumnNames columnName in m_visibleColumns)
            {
                ColumnHeader column0ne = (ColumnHeader)m_columnName2Column[columnName];
                exceptionsListView.Columns.Add(column0ne);
            }
        }

        /// <summary>
        /// Loads the management columns from the ProfileManager.
        /// Updates the context menu accordingly.
        /// </summary>
        private void LoadVisibleColumns()
        {
            string visibleColumns;
            bool defaultColumns = false;
            
            try
            {
                // Layouts are stored per Optimizer agent ID under one profile key.
                bool profileExists = ProfileManager.GetValue("AdherenceManagementColumns", 
                    OptimizerPlugIn.OptimizerAgentID, out visibleColumns);
                if(profileExists && (visibleColumns.Length > 0))
                {
                    // Example: the stored text AGENT:SHIFT gives the columns AGENT and then SHIFT.
                    string[] columns = visibleColumns.Split(sm_columnSeparator);
                    foreach(string column in columns)
                    {
                        ColumnNames columnVal = 
                            (ColumnNames)Enum.Parse(typeof(ColumnNames), column);
                        m_visibleColumns.Add(columnVal);
                    }
                    // Set only when a stored layout was read. Any exception leaves it false, so
                    // the full default set is added.
                    defaultColumns = true;
                }
            }
            catch(Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "AdherenceAdmin.LoadVisibleColumns: error occurred");
            }

            // If no profile exists use the defaults (all columns)
            if(!defaultColumns)
            {
                // The defaults list all sixteen columns, with the modifier pair placed before the
                // reviewer pair.
                m_visibleColumns.AddRange(new object[] {
                    ColumnNames.AGENT,
                    ColumnNames.EXCEPTION_TIME,
                    ColumnNames.EXCEPTION_TYPE,
                    ColumnNames.SCHEDULED_ACTIVITY,
                    ColumnNames.ACTIVITY_BEFORE,
                    ColumnNames.ACTIVITY_AFTER,
                    ColumnNames.EXCEPTION_STATE,
                    ColumnNames.TOTAL_LENGTH,
                    ColumnNames.EXCUSED_LENGTH,
                    ColumnNames.DESCRIPTION,
                    ColumnNames.SHIFT,
                    ColumnNames.STATUS,
                    ColumnNames.MODIFIER_USERNAME,
                    ColumnNames.MODIFICATION_TIME,
                    ColumnNames.REVIEWER_USERNAME,
                    ColumnNames.REVIEWED_TIME
                });
            }

            // First uncheck
            foreach(MenuItem item in contextMenu.MenuItems)
            {
                // The row action items are unchecked as well; only the column options get checked
                // below.
                item.Checked = false;
            }

            // Check the visible ones
            if(m_visibleColumns.Contains(ColumnNames.AGENT))
            {
                // Each check mark mirrors m_visibleColumns. UpdateExceptionsListView and the
                // option click handlers read these marks later.
                agentColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.EXCEPTION_TIME))
            {
                exceptionTimeColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.EXCEPTION_TYPE))
            {
                exceptionTypeColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.SCHEDULED_ACTIVITY))
            {
                scheduledActivityColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.ACTIVITY_BEFORE))
            {
                activityBeforeColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.ACTIVITY_AFTER))
            {
                activityAfterColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.EXCEPTION_STATE))
            {
                exceptionStateColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.TOTAL_LENGTH))
            {
                totalLengthColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.EXCUSED_LENGTH))
            {
                excusedLengthColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.DESCRIPTION))
            {
                reasonDescriptionColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.SHIFT))
            {
                shiftColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.STATUS))
            {
                statusColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.REVIEWER_USERNAME))
            {
                reviewerUsernameColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.REVIEWED_TIME))
            {
                reviewedTimeColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.MODIFIER_USERNAME))
            {
                modifierUsernameColOption.Checked = true;
            }
            if(m_visibleColumns.Contains(ColumnNames.MODIFICATION_TIME))
            {
                modificationTimeColOption.Checked = true;
            }
        }

        /// <summary>
        /// Saves the visible columns to the ProfileManager.
        /// </summary>
        private void SaveVisibleColumns()
        {
            StringBuilder visibleColumns = new StringBuilder();

            foreach(ColumnNames columnName in m_visibleColumns)
            {
                // Example: AGENT and SHIFT build AGENT:SHIFT: and the trailing separator is
                // removed below.
                visibleColumns.Append(columnName.ToString()).Append(sm_columnSeparator);
            }
            // An empty list stores an empty string, which LoadVisibleColumns treats as no layout
            // and replaces with the defaults.
            if(visibleColumns.Length > 1)
            {
                visibleColumns.Remove(visibleColumns.Length-1, 1);
            }

            // The layout is saved at once on every show or hide, under the same key and agent ID
            // that LoadVisibleColumns reads.
            ProfileManager.SetValue("AdherenceManagementColumns", 
                OptimizerPlugIn.OptimizerAgentID, visibleColumns.ToString());
        }

        #endregion

        /// <summary>
        /// Hides the given column from the ListView. 
        /// Updates the column list, profileManager, and context menu.
        /// </summary>
        /// <param name="column">Which column to hide</param>
        private void HideColumn(ColumnNames column)
        {
            try
            {
                // Removes the first matching entry, rebuilds the headers, saves the layout and
                // refills rows from the current results without a new search.
                m_visibleColumns.Remove(column);
                this.UpdateExceptionListColumns();
                this.SaveVisibleColumns();
                this.PopulateExceptionsListView();
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.HideColumn failed");
            }
        }

        /// <summary>
        /// Shows the given column on the ListView. 
        /// Updates the column list, profileManager, and context menu.
        /// </summary>
        /// <param name="column"></param>
        private void ShowColumn(ColumnNames column)
        {
            try
            {
                // Appends the column to the end of the current order, then rebuilds, saves and
                // refills the same way as HideColumn.
                m_visibleColumns.Add(column);
                this.UpdateExceptionListColumns();
                this.SaveVisibleColumns();
                this.PopulateExceptionsListView();
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.ShowColumn failed");
            }
        }
        #region Specific context column other options

        /// <summary>
        /// Event handler of the agent column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void agentColOption_Click(object sender, EventArgs e)
        {
            // The check mark is flipped before hiding or showing, so it matches m_visibleColumns,
            // which UpdateExceptionsListView relies on.
            if(agentColOption.Checked)
            {
                agentColOption.Checked = false;
                this.HideColumn(ColumnNames.AGENT);
            }
            else
            {
                agentColOption.Checked = true;
                this.ShowColumn(ColumnNames.AGENT);
            }
        }

        /// <summary>
        /// Event handler of the exception time column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionTimeColOption_Click(object sender, EventArgs e)
        {
            // Hiding this column also takes it out of the date-sorting check in
            // exceptionsListView_ColumnClick until it is shown again.
            if(exceptionTimeColOption.Checked)
            {
                exceptionTimeColOption.Checked = false;
                this.HideColumn(ColumnNames.EXCEPTION_TIME);
            }
            else
            {
                exceptionTimeColOption.Checked = true;
                this.ShowColumn(ColumnNames.EXCEPTION_TIME);
            }
        }

        /// <summary>
        /// Event handler of the exception type column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionTypeColOption_Click(object sender, EventArgs e)
        {
            // Exception type text is regenerated from the records, so showing it again needs no
            // new search.
            if(exceptionTypeColOption.Checked)
            {
                exceptionTypeColOption.Checked = false;
                this.HideColumn(ColumnNames.EXCEPTION_TYPE);
            }
            else
            {
                exceptionTypeColOption.Checked = true;
                this.ShowColumn(ColumnNames.EXCEPTION_TYPE);
            }
        }

        /// <summary>
        /// Event handler of the scheduled activity column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scheduledActivityColOption_Click(object sender, EventArgs e)
        {
            // Scheduled activity names come from m_id2ActivityType when the rows are refilled.
            if(scheduledActivityColOption.Checked)
            {
                scheduledActivityColOption.Checked = false;
                this.HideColumn(ColumnNames.SCHEDULED_ACTIVITY);
            }
            else
            {
                scheduledActivityColOption.Checked = true;
                this.ShowColumn(ColumnNames.SCHEDULED_ACTIVITY);
            }
        }

        /// <summary>
        /// Event handler of the activity before column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void activityBeforeColOption_Click(object sender, EventArgs e)
        {
            // The before and after activity columns are filled through the same ID-to-name map.
            if(activityBeforeColOption.Checked)
            {
                activityBeforeColOption.Checked = false;
                this.HideColumn(ColumnNames.ACTIVITY_BEFORE);
            }
            else
            {
                activityBeforeColOption.Checked = true;
                this.ShowColumn(ColumnNames.ACTIVITY_BEFORE);
            }
        }

        /// <summary>
        /// Event handler of the activity after column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void activityAfterColOption_Click(object sender, EventArgs e)
        {
            // Same toggle pattern; the layout is saved on every click.
            if(activityAfterColOption.Checked)
            {
                activityAfterColOption.Checked = false;
                this.HideColumn(ColumnNames.ACTIVITY_AFTER);
            }
            else
            {
                activityAfterColOption.Checked = true;
                this.ShowColumn(ColumnNames.ACTIVITY_AFTER);
            }
        }

        /// <summary>
        /// Event handler of the reason / description column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reasonDescriptionColOption_Click(object sender, EventArgs e)
        {
            // The description column is one of those UpdateExceptionsListView rewrites after an
            // edit, but only while this option is checked.
            if(reasonDescriptionColOption.Checked)
            {
                reasonDescriptionColOption.Checked = false;
                this.HideColumn(ColumnNames.DESCRIPTION);
            }
            else
            {
                reasonDescriptionColOption.Checked = true;
                this.ShowColumn(ColumnNames.DESCRIPTION);
            }
        }

        /// <summary>
        /// Event handler of the excused length column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void excusedLengthColOption_Click(object sender, EventArgs e)
        {
            // While this option is unchecked, a changed excused length is not written into the
            // list until the next refill.
            if(excusedLengthColOption.Checked)
            {
                excusedLengthColOption.Checked = false;
                this.HideColumn(ColumnNames.EXCUSED_LENGTH);
            }
            else
            {
                excusedLengthColOption.Checked = true;
                this.ShowColumn(ColumnNames.EXCUSED_LENGTH);
            }
        }

        /// <summary>
        /// Event handler of the total length column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void totalLengthColOption_Click(object sender, EventArgs e)
        {
            // Total length does not change through edits, so it is never refreshed in place.
            if(totalLengthColOption.Checked)
            {
                totalLengthColOption.Checked = false;
                this.HideColumn(ColumnNames.TOTAL_LENGTH);
            }
            else
            {
                totalLengthColOption.Checked = true;
                this.ShowColumn(ColumnNames.TOTAL_LENGTH);
            }
        }

        /// <summary>
        /// Event handler of the exception state column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exceptionStateColOption_Click(object sender, EventArgs e)
        {
            // State cells are rewritten after excuse and unexcuse only while this option is
            // checked.
            if(exceptionStateColOption.Checked)
            {
                exceptionStateColOption.Checked = false;
                this.HideColumn(ColumnNames.EXCEPTION_STATE);
            }
            else
            {
                exceptionStateColOption.Checked = true;
                this.ShowColumn(ColumnNames.EXCEPTION_STATE);
            }
        }

        /// <summary>
        /// Event handler of the shift column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shiftColOption_Click(object sender, EventArgs e)
        {
            // Shift text is shown as it is stored in the record.
            if(shiftColOption.Checked)
            {
                shiftColOption.Checked = false;
                this.HideColumn(ColumnNames.SHIFT);
            }
            else
            {
                shiftColOption.Checked = true;
                this.ShowColumn(ColumnNames.SHIFT);
            }
        }

        /// <summary>
        /// Event handler of the status column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statusColOption_Click(object sender, EventArgs e)
        {
            // Status shows the record's status key as stored.
            if(statusColOption.Checked)
            {
                statusColOption.Checked = false;
                this.HideColumn(ColumnNames.STATUS);
            }
            else
            {
                statusColOption.Checked = true;
                this.ShowColumn(ColumnNames.STATUS);
            }
        }

        /// <summary>
        /// Event handler of the modification time column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void modificationTimeColOption_Click(object sender, EventArgs e)
        {
            // Modification time cells are refreshed after edits while this column is visible, and
            // they sort as dates.
            if(modificationTimeColOption.Checked)
            {
                modificationTimeColOption.Checked = false;
                this.HideColumn(ColumnNames.MODIFICATION_TIME);
            }
            else
            {
                modificationTimeColOption.Checked = true;
                this.ShowColumn(ColumnNames.MODIFICATION_TIME);
            }
        }

        /// <summary>
        /// Event handler of the modifier username column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void modifierUsernameColOption_Click(object sender, EventArgs e)
        {
            // The modifier name shows None when it is empty or flagged NULL.
            if(modifierUsernameColOption.Checked)
            {
                modifierUsernameColOption.Checked = false;
                this.HideColumn(ColumnNames.MODIFIER_USERNAME);
            }
            else
            {
                modifierUsernameColOption.Checked = true;
                this.ShowColumn(ColumnNames.MODIFIER_USERNAME);
            }
        }

        /// <summary>
        /// Event handler of the reviewed time column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reviewedTimeColOption_Click(object sender, EventArgs e)
        {
            // Review time is sorted as a date in exceptionsListView_ColumnClick.
            if(reviewedTimeColOption.Checked)
            {
                reviewedTimeColOption.Checked = false;
                this.HideColumn(ColumnNames.REVIEWED_TIME);
            }
            else
            {
                reviewedTimeColOption.Checked = true;
                this.ShowColumn(ColumnNames.REVIEWED_TIME);
            }
        }

        /// <summary>
        /// Event handler of the reviewer username column context menu item option click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reviewerUsernameColOption_Click(object sender, EventArgs e)
        {
            // Reviewer names are resolved from agent IDs through m_id2Agent whenever the rows are
            // filled.
            if(reviewerUsernameColOption.Checked)
            {
                reviewerUsernameColOption.Checked = false;
                this.HideColumn(ColumnNames.REVIEWER_USERNAME);
            }
            else
            {
                reviewerUsernameColOption.Checked = true;
                this.ShowColumn(ColumnNames.REVIEWER_USERNAME);
            }
        }

        #endregion

        #endregion

        #region Refresh Database

        /// <summary>
        /// Event handler of the refresh button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            this.RefreshFromDatabase();
        }

        /// <summary>
        /// Event handler of the refresh option menu click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshOption_Click(object sender, EventArgs e)
        {
            this.RefreshFromDatabase();
        }

        /// <summary>
        /// Refreshes the data (from the database via search) for the current set of exceptions.
        /// </summary>
        private void RefreshFromDatabase()
        {
            // Re-runs m_lastSearchCriteria, so the refreshed data keeps the last filters and time
            // window.
            try
            {
                SearchForRTAExceptions();
                PopulateExceptionsListView();
            }
            catch(CommunicationFailureException)
            {
                TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.RefreshFromDatabase: failed with a CommunicationFailureException");
                this.ShowError(AdherenceManagementStrings.CommunicationFailure, ErrorTypes.Warning);
            }
            catch(LicenseFailureException lfe)
            {
                if(lfe.Message.Equals(OptimizerConfigurationConstants.NoOptimizerLicense))
                {
                    TraceTopics.InteractionOptimizer.error("AdherenceAdmin.RefreshFromDatabase: failed because no Optimizer plug-in license is available");
                    this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoOptimizerLicense, ErrorTypes.Error);
                }
                else
                {
                    TraceTopics.InteractionOptimizer.error("AdherenceAdmin.RefreshFromDatabase: failed because no Optimizer RTA license is available");
                    this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense, ErrorTypes.Error);
                } 
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.RefreshFromDatabase failed");
                this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
            }
        }

        #endregion

        #region KeyUp Capture

        /// <summary>
        /// Catch to capture the F5 and Refresh if detected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdherenceAdmin_KeyUp(object sender, KeyEventArgs e)
        {
            // Only releasing F5 triggers the refresh. This handler is attached to the buttons and
            // text boxes in the constructor.
            if(e.KeyCode == Keys.F5)
            {
                this.RefreshFromDatabase();
            }
        }

        #endregion

        #region Search Options and Total Length sizing message
        
        #region Search Options Message Expanding/Contracting

        /// <summary>
        /// Expands the search options message when the mouse enters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchOptionsMessage_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // The geometry is saved before resizing so that MouseLeave restores the exact
                // original box.
                m_searchMessageLocation = searchOptionsMessage.Location;
                m_searchMessageSize = searchOptionsMessage.Size;

                // The integer arithmetic runs left to right: 120 characters in a 300-pixel box
                // give 720 / 300 = 2, and 2 * 16 = 32 extra pixels. When the length times 6 is
                // below the width, nothing is added.
                int addHeight = searchOptionsMessage.Text.Length * 6 / searchOptionsMessage.Size.Width * 16;

                searchOptionsMessage.Multiline = true;
                // The box grows upward by moving its top by the added height, so its bottom edge
                // stays in place.
                searchOptionsMessage.Location = new Point(searchOptionsMessage.Location.X, 
                    searchOptionsMessage.Location.Y - addHeight);
                searchOptionsMessage.Size = new Size(searchOptionsMessage.Size.Width, 20 + addHeight);
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.searchOptionsMessage_MouseEnter failed");
            }
        }

        /// <summary>
        /// Contracts the search options message when the mouse exits.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchOptionsMessage_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Restores the single-line box saved on MouseEnter.
                searchOptionsMessage.Multiline = false;
                searchOptionsMessage.Location = m_searchMessageLocation;
                searchOptionsMessage.Size = m_searchMessageSize;
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.searchOptionsMessage_MouseLeave failed");
            }
        }

        #endregion

        #region Lenghts Message Expanding/Contracting 

        /// <summary>
        /// Expands the total lengths message when the mouse enters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lengthsMessage_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                m_lengthsMessageLocation = lengthsMessage.Location;
                m_lengthsMessageSize = lengthsMessage.Size;

                // The expanded box always gains exactly one extra line of height.
                int addHeight = 16;
            
                lengthsMessage.Multiline = true;
                lengthsMessage.Location = new Point(lengthsMessage.Location.X, 
                    lengthsMessage.Location.Y - addHeight);
                lengthsMessage.Size = new Size(lengthsMessage.Size.Width, 20 + addHeight);

                TimeSpan ts = new TimeSpan(0, 0, this.m_totalExceptionLengths);
                TimeSpan es = new TimeSpan(0, 0, this.m_totalExcusedLengths);
                // Hovering shows both totals on two lines; MouseLeave goes back to the total
                // alone.
                lengthsMessage.Text = String.Format(
                    AdherenceManagementStrings.AdherenceSumTotalLengths, ts.ToString())
                    + System.Environment.NewLine 
                    + String.Format(
                    AdherenceManagementStrings.SumOfExcusedLengths, es.ToString());
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.lengthsMessage_MouseEnter failed");
            }
        }

        /// <summary>
        /// Contracts the total lengths message when the mouse exits.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lengthsMessage_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                lengthsMessage.Multiline = false;
                lengthsMessage.Location = m_lengthsMessageLocation;
                lengthsMessage.Size = m_lengthsMessageSize;

                // Rebuilds the single-line text from the stored total instead of keeping the
                // two-line version.
                TimeSpan ts = new TimeSpan(0, 0, this.m_totalExceptionLengths);
                lengthsMessage.Text = String.Format(
                    AdherenceManagementStrings.AdherenceSumTotalLengths, ts.ToString());
            }
            catch(Exception exc)
            {
                TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.lengthsMessage_MouseLeave failed");
            }
        }

        #endregion

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdherenceAdmin));
            this.exceptionsListView = new System.Windows.Forms.ListView();
            this.agentCol = new System.Windows.Forms.ColumnHeader();
            this.exceptionTimeCol = new System.Windows.Forms.ColumnHeader();
            this.exceptionTypeCol = new System.Windows.Forms.ColumnHeader();
            this.scheduledActivityCol = new System.Windows.Forms.ColumnHeader();
            this.beforeActualActivityCol = new System.Windows.Forms.ColumnHeader();
            this.afterActualActivityCol = new System.Windows.Forms.ColumnHeader();
            this.exceptionStateCol = new System.Windows.Forms.ColumnHeader();
            this.totalLengthCol = new System.Windows.Forms.ColumnHeader();
            this.excusedLengthCol = new System.Windows.Forms.ColumnHeader();
            this.reasonDescriptionCol = new System.Windows.Forms.ColumnHeader();
            this.shiftCol = new System.Windows.Forms.ColumnHeader();
            this.reviewedTimeCol = new System.Windows.Forms.ColumnHeader();
            this.reviewerUsernameCol = new System.Windows.Forms.ColumnHeader();
            this.modificationTimeCol = new System.Windows.Forms.ColumnHeader();
            this.modifierUsernameCol = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.agentColOption = new System.Windows.Forms.MenuItem();
            this.exceptionTimeColOption = new System.Windows.Forms.MenuItem();
            this.exceptionTypeColOption = new System.Windows.Forms.MenuItem();
            this.scheduledActivityColOption = new System.Windows.Forms.MenuItem();
            this.activityBeforeColOption = new System.Windows.Forms.MenuItem();
            this.activityAfterColOption = new System.Windows.Forms.MenuItem();
            this.exceptionStateColOption = new System.Windows.Forms.MenuItem();
            this.totalLengthColOption = new System.Windows.Forms.MenuItem();
            this.excusedLengthColOption = new System.Windows.Forms.MenuItem();
            this.reasonDescriptionColOption = new System.Windows.Forms.MenuItem();
            this.shiftColOption = new System.Windows.Forms.MenuItem();
            this.reviewerUsernameColOption = new System.Windows.Forms.MenuItem();
            this.reviewedTimeColOption = new System.Windows.Forms.MenuItem();
            this.modifierUsernameColOption = new System.Windows.Forms.MenuItem();
            this.modificationTimeColOption = new System.Windows.Forms.MenuItem();
            this.manageOption = new System.Windows.Forms.MenuItem();
            this.excuseOption = new System.Windows.Forms.MenuItem();
            this.unexcuseOption = new System.Windows.Forms.MenuItem();
            this.refreshOption = new System.Windows.Forms.MenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.errorIcon = new System.Windows.Forms.PictureBox();
            this.messageLine = new System.Windows.Forms.TextBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.rowsMessage = new System.Windows.Forms.TextBox();
            this.refreshButton = new System.Windows.Forms.Button();
            this.searchOptionsMessage = new System.Windows.Forms.TextBox();
            this.lengthsMessage = new System.Windows.Forms.TextBox();
            this.statusCol = new System.Windows.Forms.ColumnHeader();
            this.statusColOption = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // exceptionsListView
            // 
            this.exceptionsListView.AllowColumnReorder = true;
            resources.ApplyResources(this.exceptionsListView, "exceptionsListView");
            this.exceptionsListView.BackColor = System.Drawing.SystemColors.Window;
            this.exceptionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.agentCol,
            this.exceptionTimeCol,
            this.exceptionTypeCol,
            this.scheduledActivityCol,
            this.beforeActualActivityCol,
            this.afterActualActivityCol,
            this.exceptionStateCol,
            this.totalLengthCol,
            this.excusedLengthCol,
            this.reasonDescriptionCol,
            this.shiftCol,
            this.statusCol,
            this.reviewedTimeCol,
            this.reviewerUsernameCol,
            this.modificationTimeCol,
            this.modifierUsernameCol});
            this.exceptionsListView.Name = "exceptionsListView";
            this.exceptionsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.exceptionsListView.UseCompatibleStateImageBehavior = false;
            this.exceptionsListView.View = System.Windows.Forms.View.Details;
            // 
            // agentCol
            // 
            resources.ApplyResources(this.agentCol, "agentCol");
            // 
            // exceptionTimeCol
            // 
            resources.ApplyResources(this.exceptionTimeCol, "exceptionTimeCol");
            // 
            // exceptionTypeCol
            // 
            resources.ApplyResources(this.exceptionTypeCol, "exceptionTypeCol");
            // 
            // scheduledActivityCol
            // 
            resources.ApplyResources(this.scheduledActivityCol, "scheduledActivityCol");
            // 
            // beforeActualActivityCol
            // 
            resources.ApplyResources(this.beforeActualActivityCol, "beforeActualActivityCol");
            // 
            // afterActualActivityCol
            // 
            resources.ApplyResources(this.afterActualActivityCol, "afterActualActivityCol");
            // 
            // exceptionStateCol
            // 
            resources.ApplyResources(this.exceptionStateCol, "exceptionStateCol");
            // 
            // totalLengthCol
            // 
            resources.ApplyResources(this.totalLengthCol, "totalLengthCol");
            // 
            // excusedLengthCol
            // 
            resources.ApplyResources(this.excusedLengthCol, "excusedLengthCol");
            // 
            // reasonDescriptionCol
            // 
            resources.ApplyResources(this.reasonDescriptionCol, "reasonDescriptionCol");
            // 
            // shiftCol
            // 
            resources.ApplyResources(this.shiftCol, "shiftCol");
            // 
            // reviewedTimeCol
            // 
            resources.ApplyResources(this.reviewedTimeCol, "reviewedTimeCol");
            // 
            // reviewerUsernameCol
            // 
            resources.ApplyResources(this.reviewerUsernameCol, "reviewerUsernameCol");
            // 
            // modificationTimeCol
            // 
            resources.ApplyResources(this.modificationTimeCol, "modificationTimeCol");
            // 
            // modifierUsernameCol
            // 
            resources.ApplyResources(this.modifierUsernameCol, "modifierUsernameCol");
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.agentColOption,
            this.exceptionTimeColOption,
            this.exceptionTypeColOption,
            this.scheduledActivityColOption,
            this.activityBeforeColOption,
            this.activityAfterColOption,
            this.exceptionStateColOption,
            this.totalLengthColOption,
            this.excusedLengthColOption,
            this.reasonDescriptionColOption,
            this.shiftColOption,
            this.statusColOption,
            this.reviewerUsernameColOption,
            this.reviewedTimeColOption,
            this.modifierUsernameColOption,
            this.modificationTimeColOption,
            this.manageOption,
            this.excuseOption,
            this.unexcuseOption,
            this.refreshOption});
            // 
            // agentColOption
            // 
            this.agentColOption.Checked = true;
            this.agentColOption.Index = 0;
            resources.ApplyResources(this.agentColOption, "agentColOption");
            // 
            // exceptionTimeColOption
            // 
            this.exceptionTimeColOption.Checked = true;
            this.exceptionTimeColOption.Index = 1;
            resources.ApplyResources(this.exceptionTimeColOption, "exceptionTimeColOption");
            // 
            // exceptionTypeColOption
            // 
            this.exceptionTypeColOption.Checked = true;
            this.exceptionTypeColOption.Index = 2;
            resources.ApplyResources(this.exceptionTypeColOption, "exceptionTypeColOption");
            // 
            // scheduledActivityColOption
            // 
            this.scheduledActivityColOption.Checked = true;
            this.scheduledActivityColOption.Index = 3;
            resources.ApplyResources(this.scheduledActivityColOption, "scheduledActivityColOption");
            // 
            // activityBeforeColOption
            // 
            this.activityBeforeColOption.Checked = true;
            this.activityBeforeColOption.Index = 4;
            resources.ApplyResources(this.activityBeforeColOption, "activityBeforeColOption");
            // 
            // activityAfterColOption
            // 
            this.activityAfterColOption.Checked = true;
            this.activityAfterColOption.Index = 5;
            resources.ApplyResources(this.activityAfterColOption, "activityAfterColOption");
            // 
            // exceptionStateColOption
            // 
            this.exceptionStateColOption.Checked = true;
            this.exceptionStateColOption.Index = 6;
            resources.ApplyResources(this.exceptionStateColOption, "exceptionStateColOption");
            // 
            // totalLengthColOption
            // 
            this.totalLengthColOption.Checked = true;
            this.totalLengthColOption.Index = 7;
            resources.ApplyResources(this.totalLengthColOption, "totalLengthColOption");
            // 
            // excusedLengthColOption
            // 
            this.excusedLengthColOption.Checked = true;
            this.excusedLengthColOption.Index = 8;
            resources.ApplyResources(this.excusedLengthColOption, "excusedLengthColOption");
            // 
            // reasonDescriptionColOption
            // 
            this.reasonDescriptionColOption.Checked = true;
            this.reasonDescriptionColOption.Index = 9;
            resources.ApplyResources(this.reasonDescriptionColOption, "reasonDescriptionColOption");
            // 
            // shiftColOption
            // 
            this.shiftColOption.Checked = true;
            this.shiftColOption.Index = 10;
            resources.ApplyResources(this.shiftColOption, "shiftColOption");
            // 
            // reviewerUsernameColOption
            // 
            this.reviewerUsernameColOption.Checked = true;
            this.reviewerUsernameColOption.Index = 12;
            resources.ApplyResources(this.reviewerUsernameColOption, "reviewerUsernameColOption");
            // 
            // reviewedTimeColOption
            // 
            this.reviewedTimeColOption.Checked = true;
            this.reviewedTimeColOption.Index = 13;
            resources.ApplyResources(this.reviewedTimeColOption, "reviewedTimeColOption");
            // 
            // modifierUsernameColOption
            // 
            this.modifierUsernameColOption.Checked = true;
            this.modifierUsernameColOption.Index = 14;
            resources.ApplyResources(this.modifierUsernameColOption, "modifierUsernameColOption");
            // 
            // modificationTimeColOption
            // 
            this.modificationTimeColOption.Checked = true;
            this.modificationTimeColOption.Index = 15;
            resources.ApplyResources(this.modificationTimeColOption, "modificationTimeColOption");
            // 
            // manageOption
            // 
            this.manageOption.Index = 16;
            resources.ApplyResources(this.manageOption, "manageOption");
            // 
            // excuseOption
            // 
            this.excuseOption.Index = 17;
            resources.ApplyResources(this.excuseOption, "excuseOption");
            // 
            // unexcuseOption
            // 
            this.unexcuseOption.Index = 18;
            resources.ApplyResources(this.unexcuseOption, "unexcuseOption");
            // 
            // refreshOption
            // 
            this.refreshOption.Index = 19;
            resources.ApplyResources(this.refreshOption, "refreshOption");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            // 
            // errorIcon
            // 
            resources.ApplyResources(this.errorIcon, "errorIcon");
            this.errorIcon.Name = "errorIcon";
            this.errorIcon.TabStop = false;
            // 
            // messageLine
            // 
            this.messageLine.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.messageLine, "messageLine");
            this.messageLine.Name = "messageLine";
            this.messageLine.ReadOnly = true;
            // 
            // searchButton
            // 
            resources.ApplyResources(this.searchButton, "searchButton");
            this.searchButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchButton.Name = "searchButton";
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // rowsMessage
            // 
            resources.ApplyResources(this.rowsMessage, "rowsMessage");
            this.rowsMessage.BackColor = System.Drawing.SystemColors.Control;
            this.rowsMessage.Name = "rowsMessage";
            this.rowsMessage.ReadOnly = true;
            // 
            // refreshButton
            // 
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // searchOptionsMessage
            // 
            resources.ApplyResources(this.searchOptionsMessage, "searchOptionsMessage");
            this.searchOptionsMessage.BackColor = System.Drawing.SystemColors.Control;
            this.searchOptionsMessage.Name = "searchOptionsMessage";
            this.searchOptionsMessage.ReadOnly = true;
            // 
            // lengthsMessage
            // 
            resources.ApplyResources(this.lengthsMessage, "lengthsMessage");
            this.lengthsMessage.Name = "lengthsMessage";
            this.lengthsMessage.ReadOnly = true;
            // 
            // statusCol
            // 
            resources.ApplyResources(this.statusCol, "statusCol");
            // 
            // statusColOption
            // 
            this.statusColOption.Checked = true;
            this.statusColOption.Index = 11;
            resources.ApplyResources(this.statusColOption, "statusColOption");
            // 
            // AdherenceAdmin
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lengthsMessage);
            this.Controls.Add(this.searchOptionsMessage);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.rowsMessage);
            this.Controls.Add(this.messageLine);
            this.Controls.Add(this.errorIcon);
            this.Controls.Add(this.exceptionsListView);
            this.Controls.Add(this.searchButton);
            this.Name = "AdherenceAdmin";
            this.Load += new System.EventHandler(this.AdherenceAdmin_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region AdherenceAdmin Load operation

        private void AdherenceAdmin_Load(object sender, EventArgs e)
        {
            using(TraceTopics.InteractionOptimizer.scope("AdherenceAdmin.AdherenceAdmin_Load"))
            {
                try
                {
                    // The cursor is reset in finally on every path.
                    Cursor.Current = Cursors.WaitCursor;

                    // Without the lookups and at least one scheduling unit nothing else can run,
                    // so Load stops and m_searchCriteriaAvailable stays false.
                    if(!this.InitSearchDialog())
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.AdherenceAdmin_Load: failed because user does not have access to any scheduling units.");
                        return;
                    }

                    // When no agent ID is known yet, one is assigned here. The user's own ID is
                    // added to the agent map so their name resolves in the agent and reviewer
                    // columns.
                    if(OptimizerPlugIn.OptimizerAgentID == null)
                    {
                        OptimizerPlugIn.AssignOptimizerAgentID();
                        string id = OptimizerPlugIn.OptimizerAgentID;
                        if(id != null && id.Length > 0)
                        {
                            m_id2Agent[id] = OptimizerPlugIn.OptimizerAgentName;
                        }
                    }

                    // Order matters: the list columns and menus must exist before rows are built,
                    // and the availability flag is raised only after the default criteria exist.
                    this.InitExceptionsListView();
                    this.BuildDefaultSearchCriteria();
                    m_searchCriteriaAvailable = true;

                    // The first search uses the default window, from today's local midnight to
                    // fourteen days ahead.
                    this.SearchForRTAExceptions();
                    this.PopulateExceptionsListView();

                    TraceTopics.InteractionOptimizer.verbose("AdherenceAdmin.AdherenceAdmin_Load completed successfully");
                }
                catch(CommunicationFailureException)
                {
                    TraceTopics.InteractionOptimizer.warning("AdherenceAdmin.Adherence_Admin_Load: failed with a CommunicationFailureException");
                    // Server and license failures during Load are shown the same way as in
                    // searchButton_Click, leaving the form open with an explanation.
                    this.ShowError(AdherenceManagementStrings.CommunicationFailure, ErrorTypes.Warning);
                }
                catch(LicenseFailureException lfe)
                {
                    if(lfe.Message.Equals(OptimizerConfigurationConstants.NoOptimizerLicense))
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.AdherenceAdmin_Load: failed because no Optimizer plug-in license available");
                        this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoOptimizerLicense, ErrorTypes.Error);
                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.error("AdherenceAdmin.AdherenceAdmin_Load: failed because no Optimizer RTA license available");
                        this.ShowError(AdherenceManagementStrings.AdherenceManagement_Unavailable_NoAdherenceMgLicense, ErrorTypes.Error);
                    }
                }
                catch(Exception exc)
                {
                    TraceTopics.InteractionOptimizer.exception(exc, "AdherenceAdmin.AdherenceAdmin_Load: error occurred");
                    this.ShowError(sm_unexpectedErrorString, ErrorTypes.Error);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        #endregion
        #endregion
	}
}
