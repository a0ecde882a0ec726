/*
 * Shows live queue statistics for one workgroup in a WinForms panel. A stats watch pushes
 * WorkgroupStats snapshots, which fill six StatItem controls, and a one-second timer recomputes
 * the longest-waiting duration from the latest snapshot. Connection callbacks start the watch and
 * enable or disable the controls. User-settings callbacks decide whether the self-activation
 * checkbox is shown and enabled, and the activated-workgroups event sets whether it is checked.
 * Callbacks that may arrive off the UI thread are reposted with BeginInvoke before they touch
 * controls. Dispose stops the watch and detaches the panel from the shared managers.
 */
namespace PELMEDEX.ThinClient.QueueStats
{
    #region Imports

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Timers;
    using System.Windows.Forms;

    using PELMEDEX.IceLib.People;
    using PELMEDEX.ThinClient.Common;
    using PELMEDEX.ThinClient.Config;
    using PELMEDEX.ThinClient.Desktop;

    #endregion Imports

    /// <summary>
    /// A panel that contains the stats of a particular workgroup.
    /// </summary>
    internal class QueueStatPanel : UserControl, IConnManagerCallback, IUserSettingsCallback
    {
        #region Delegates

        /// <summary>
        /// Used by UpdateDisabledState to post InternalUpdateDisabledState to the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void UpdateDisabledStateDelegate();

        #endregion

        #region Consts

        /// <summary>
        /// EDGESPACING is the pixel margin from the panel edge to the first item and the vertical
        /// gap inside a column. STATSPACING is the horizontal gap between columns and the padding
        /// under the last item.
        /// </summary>
        private const int EDGESPACING = 8;
        private const int STATSPACING = 15;

        /// <summary>
        /// Index 0 is the culture's time separator and 1 to 3 are hours, minutes and seconds, so
        /// ":" with "1", "05", "09" gives "1:05:09".
        /// </summary>
        private const string DURATION_FORMAT = "{1}{0}{2}{0}{3}";

        #endregion

        #region Statics

        /// <summary>
        /// Possible QueueType of an ACD queue, as set in the queue's configuration
        /// </summary>
        private static readonly string ACDQueueType = "ACD";
        /// <summary>
        /// Shown when a count arrives as -1 or when the longest-waiting time is not set.
        /// </summary>
        private static readonly string NA = Localization.LoadString("NA");
        /// <summary>
        /// Stand in for the hour and the two-digit minute and second fields when the waiting
        /// timestamp is not before now, so the text reads 0:00:00 instead of negative parts.
        /// </summary>
        private static readonly string ZERO_ONE = 0.ToString();
        private static readonly string ZERO_TWO = 0.ToString("D2");
        #endregion

        #region UI Data

        private System.Windows.Forms.Panel _panelBorder;
        private System.Windows.Forms.Panel _panelCaption;
        private System.Windows.Forms.Label _lbCaption;
        private System.Windows.Forms.CheckBox _chkActivated;

        private System.Windows.Forms.Panel _panelBottom;

        private StatItem _statInteractionsWaiting;
        private StatItem _statAgentsLoggedIn;
        private StatItem _statOnAcdInteraction;
        private StatItem _statLongestInteractionWaiting;
        private StatItem _statOnAfterCallWork;
        private StatItem _statAvailableAgents;

        /// <summary>
        /// True from the start-watch request in NewConn until Dispose stops the watch or ConnKilled
        /// drops it. Dispose sends the stop request only while this is set.
        /// </summary>
        private bool _watchingStats;

        private PanelButtons _panelButtons;

        /// <summary>
        /// Created enabled with a 1000 ms interval and this panel as SynchronizingObject, so ticks
        /// run on the UI thread.
        /// </summary>
        private System.Timers.Timer _timerLongestInteractionWaiting;

        private System.Windows.Forms.LinkLabel _linkShiftPeriodStats;
        private System.Windows.Forms.Panel _panelShiftPeriodStats;

        #endregion

        #region Data

        /// <summary>
        /// The six stat items in layout order. LayoutStatItems fills each column from top to bottom
        /// before starting the next one.
        /// </summary>
        private readonly ArrayList _statitems = new ArrayList();

        /// <summary>
        /// Stays "NotSet" when the constructor gets a null or empty name, and that text is then
        /// used for the caption and watch requests.
        /// </summary>
        private readonly string _workgroupName = "NotSet";

        private readonly System.ComponentModel.Container _components;
        /// <summary>
        /// Re-entrancy guard: LayoutStatItems sets Height, which raises Resize again while a layout
        /// is running.
        /// </summary>
        private bool _bLayout;

        /// <summary>
        /// Latest snapshot from the stats watch. Null means no data yet or a new or killed
        /// connection, and the display shows blanks.
        /// </summary>
        private WorkgroupStats _workgroupsstats;

        /// <summary>
        /// Created on the first link click, and set back to null when that form closes.
        /// </summary>
        private ShiftPeriodStats _formShiftPeriodStats;
        #endregion

        #region Constructor
        public QueueStatPanel(string workgroupName)
        {
            InitializeComponent();

            // The order of these adds fixes where each item lands in the columns.
            _statitems.Add(_statInteractionsWaiting);
            _statitems.Add(_statLongestInteractionWaiting);
            _statitems.Add(_statAgentsLoggedIn);
            _statitems.Add(_statAvailableAgents);
            _statitems.Add(_statOnAcdInteraction);
            _statitems.Add(_statOnAfterCallWork);

            // No snapshot exists yet, so this blanks every value and does the first layout.
            UpdateDisplay();

            if (string.IsNullOrEmpty(workgroupName))
            {
                TraceTopics.QueueStats.error("QueueStatPanel.QueueStatPanel not a valid workgroup");
            }
            else
            {
                TraceTopics.QueueStats.note("QueueStatPanel.QueueStatPanel valid workgroup: {}", workgroupName);
                _workgroupName = workgroupName;
            }

            _lbCaption.Text = " " + _workgroupName + "    ";

            // Registers this panel so that UserSettingsValuesChanged reports later membership and
            // activate-self changes.
            ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
            // Settings changes arrive only later, so the checkbox visibility is set once now.
            UpdateActiveVisibility();
            ActivatedWorkgroupsManager.Instance.ActivatedWorkgroupsChanged += OnActivatedWorkgroupsChanged;
            ConnManager.Subscribe(this);
        }

        #endregion

        #region Properties

        public PanelButtons PanelButtons
        {
            get { return _panelButtons; }
        }

        public string WorkgroupName
        {
            get { return _workgroupName; }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The stop-watch request is only sent while the connection is up and a watch is
                // running, because a killed connection has already dropped the watch. The
                // ActivatedWorkgroupsChanged handler and the connection callback are always
                // removed so that the singletons do not keep their references to this panel.
                if (ConnManager.Up && _watchingStats)
                {
                    ConnManager.Queue.BeginWorkgroupStatsStopWatch(_workgroupName, WorkgroupStatsEvent, null, null);
                    _watchingStats = false;
                }
                if (ConnManager.Up)
                    ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
                ActivatedWorkgroupsManager.Instance.ActivatedWorkgroupsChanged -= OnActivatedWorkgroupsChanged;
                ConnManager.Unsubscribe(this);

                // Stopped before disposal so that no further tick writes to the disposed stat
                // items.
                _timerLongestInteractionWaiting.Stop();
                _timerLongestInteractionWaiting.Dispose();

                if (_components != null)
                    _components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region UserInterface

        /// <summary>
        /// Builds the control tree, applies localized resources and wires the link, checkbox and
        /// timer handlers. Layouts are suspended until every child is added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueStatPanel));
            this._panelBorder = new System.Windows.Forms.Panel();
            this._panelBottom = new System.Windows.Forms.Panel();
            this._statInteractionsWaiting = new PELMEDEX.ThinClient.QueueStats.StatItem();
            this._statAgentsLoggedIn = new PELMEDEX.ThinClient.QueueStats.StatItem();
            this._statOnAcdInteraction = new PELMEDEX.ThinClient.QueueStats.StatItem();
            this._statOnAfterCallWork = new PELMEDEX.ThinClient.QueueStats.StatItem();
            this._statAvailableAgents = new PELMEDEX.ThinClient.QueueStats.StatItem();
            this._statLongestInteractionWaiting = new PELMEDEX.ThinClient.QueueStats.StatItem();
            this._panelCaption = new System.Windows.Forms.Panel();
            this._panelShiftPeriodStats = new System.Windows.Forms.Panel();
            this._linkShiftPeriodStats = new System.Windows.Forms.LinkLabel();
            this._panelButtons = new PELMEDEX.ThinClient.Common.PanelButtons();
            this._chkActivated = new System.Windows.Forms.CheckBox();
            this._lbCaption = new System.Windows.Forms.Label();
            this._timerLongestInteractionWaiting = new System.Timers.Timer();
            this._panelBorder.SuspendLayout();
            this._panelBottom.SuspendLayout();
            this._panelCaption.SuspendLayout();
            this._panelShiftPeriodStats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._timerLongestInteractionWaiting)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelBorder
            // 
            resources.ApplyResources(this._panelBorder, "_panelBorder");
            this._panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelBorder.Controls.Add(this._panelBottom);
            this._panelBorder.Controls.Add(this._panelCaption);
            this._panelBorder.Name = "_panelBorder";
            // 
            // _panelBottom
            // 
            resources.ApplyResources(this._panelBottom, "_panelBottom");
            this._panelBottom.Controls.Add(this._statInteractionsWaiting);
            this._panelBottom.Controls.Add(this._statAgentsLoggedIn);
            this._panelBottom.Controls.Add(this._statOnAcdInteraction);
            this._panelBottom.Controls.Add(this._statOnAfterCallWork);
            this._panelBottom.Controls.Add(this._statAvailableAgents);
            this._panelBottom.Controls.Add(this._statLongestInteractionWaiting);
            this._panelBottom.Name = "_panelBottom";
            // 
            // _statInteractionsWaiting
            // 
            resources.ApplyResources(this._statInteractionsWaiting, "_statInteractionsWaiting");
            this._statInteractionsWaiting.BackColor = System.Drawing.SystemColors.Control;
            this._statInteractionsWaiting.DockPadding.All = 1;
            this._statInteractionsWaiting.Name = "_statInteractionsWaiting";
            this._statInteractionsWaiting.StatName = resources.GetString("_statInteractionsWaiting.StatName");
            this._statInteractionsWaiting.StatValue = "0";
            this._statInteractionsWaiting.TabStop = false;
            // 
            // _statAgentsLoggedIn
            // 
            resources.ApplyResources(this._statAgentsLoggedIn, "_statAgentsLoggedIn");
            this._statAgentsLoggedIn.BackColor = System.Drawing.SystemColors.Control;
            this._statAgentsLoggedIn.DockPadding.All = 1;
            this._statAgentsLoggedIn.Name = "_statAgentsLoggedIn";
            this._statAgentsLoggedIn.StatName = resources.GetString("_statAgentsLoggedIn.StatName");
            this._statAgentsLoggedIn.StatValue = "0";
            this._statAgentsLoggedIn.TabStop = false;
            // 
            // _statOnAcdInteraction
            // 
            resources.ApplyResources(this._statOnAcdInteraction, "_statOnAcdInteraction");
            this._statOnAcdInteraction.BackColor = System.Drawing.SystemColors.Control;
            this._statOnAcdInteraction.DockPadding.All = 1;
            this._statOnAcdInteraction.Name = "_statOnAcdInteraction";
            this._statOnAcdInteraction.StatName = resources.GetString("_statOnAcdInteraction.StatName");
            this._statOnAcdInteraction.StatValue = "0";
            this._statOnAcdInteraction.TabStop = false;
            // 
            // _statOnAfterCallWork
            // 
            resources.ApplyResources(this._statOnAfterCallWork, "_statOnAfterCallWork");
            this._statOnAfterCallWork.BackColor = System.Drawing.SystemColors.Control;
            this._statOnAfterCallWork.DockPadding.All = 1;
            this._statOnAfterCallWork.Name = "_statOnAfterCallWork";
            this._statOnAfterCallWork.StatName = resources.GetString("_statOnAfterCallWork.StatName");
            this._statOnAfterCallWork.StatValue = "0";
            this._statOnAfterCallWork.TabStop = false;
            // 
            // _statAvailableAgents
            // 
            resources.ApplyResources(this._statAvailableAgents, "_statAvailableAgents");
            this._statAvailableAgents.BackColor = System.Drawing.SystemColors.Control;
            this._statAvailableAgents.DockPadding.All = 1;
            this._statAvailableAgents.Name = "_statAvailableAgents";
            this._statAvailableAgents.StatName = resources.GetString("_statAvailableAgents.StatName");
            this._statAvailableAgents.StatValue = "0";
            this._statAvailableAgents.TabStop = false;
            // 
            // _statLongestInteractionWaiting
            // 
            resources.ApplyResources(this._statLongestInteractionWaiting, "_statLongestInteractionWaiting");
            this._statLongestInteractionWaiting.BackColor = System.Drawing.SystemColors.Control;
            this._statLongestInteractionWaiting.DockPadding.All = 1;
            this._statLongestInteractionWaiting.Name = "_statLongestInteractionWaiting";
            this._statLongestInteractionWaiting.StatName = resources.GetString("_statLongestInteractionWaiting.StatName");
            this._statLongestInteractionWaiting.StatValue = "00:00:00";
            this._statLongestInteractionWaiting.TabStop = false;
            // 
            // _panelCaption
            // 
            resources.ApplyResources(this._panelCaption, "_panelCaption");
            this._panelCaption.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._panelCaption.Controls.Add(this._panelShiftPeriodStats);
            this._panelCaption.Controls.Add(this._chkActivated);
            this._panelCaption.Controls.Add(this._lbCaption);
            this._panelCaption.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelCaption.Name = "_panelCaption";
            // 
            // _panelShiftPeriodStats
            // 
            resources.ApplyResources(this._panelShiftPeriodStats, "_panelShiftPeriodStats");
            this._panelShiftPeriodStats.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._panelShiftPeriodStats.Controls.Add(this._linkShiftPeriodStats);
            this._panelShiftPeriodStats.Controls.Add(this._panelButtons);
            this._panelShiftPeriodStats.Name = "_panelShiftPeriodStats";
            // 
            // _linkShiftPeriodStats
            // 
            resources.ApplyResources(this._linkShiftPeriodStats, "_linkShiftPeriodStats");
            this._linkShiftPeriodStats.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._linkShiftPeriodStats.Name = "_linkShiftPeriodStats";
            this._linkShiftPeriodStats.TabStop = true;
            this._linkShiftPeriodStats.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkShiftPeriodStats);
            // 
            // _panelButtons
            // 
            resources.ApplyResources(this._panelButtons, "_panelButtons");
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.ParentReference = this;
            this._panelButtons.ShowCloseButton = true;
            this._panelButtons.ShowDownButton = true;
            this._panelButtons.ShowUpButton = true;
            this._panelButtons.TabStop = false;
            // 
            // _chkActivated
            // 
            resources.ApplyResources(this._chkActivated, "_chkActivated");
            this._chkActivated.Name = "_chkActivated";
            this._chkActivated.Click += new System.EventHandler(this.OnActiveClicked);
            // 
            // _lbCaption
            // 
            resources.ApplyResources(this._lbCaption, "_lbCaption");
            this._lbCaption.Name = "_lbCaption";
            // 
            // _timerLongestInteractionWaiting
            // 
            this._timerLongestInteractionWaiting.Enabled = true;
            this._timerLongestInteractionWaiting.Interval = 1000;
            this._timerLongestInteractionWaiting.SynchronizingObject = this;
            this._timerLongestInteractionWaiting.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimerTick);
            // 
            // QueueStatPanel
            // 
            this.Controls.Add(this._panelBorder);
            this.DockPadding.Left = 5;
            this.DockPadding.Right = 5;
            this.DockPadding.Top = 5;
            resources.ApplyResources(this, "$this");
            this.Name = "QueueStatPanel";
            this._panelBorder.ResumeLayout(false);
            this._panelBottom.ResumeLayout(false);
            this._panelCaption.ResumeLayout(false);
            this._panelShiftPeriodStats.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._timerLongestInteractionWaiting)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The checkbox stays in the caption only when the connection is up, the workgroup's queue
        /// type is ACD and the user's WORKGROUP_MEMBERSHIP setting lists the workgroup (ignoring
        /// case). In every other case it is removed from the caption's controls, though the control
        /// object is kept for a later re-add.
        /// </summary>
        private void UpdateActiveVisibility()
        {
            bool visible = false;

            if (ConnManager.Up && !String.IsNullOrEmpty(_workgroupName))
            {
                bool workgroupIsAcd = WorkgroupHasACDQueue(_workgroupName);

                bool userconfigured = false;

                if (workgroupIsAcd)
                {
                    string[] userConfiguredWorkgroups;
                    ConnManager.UserSettings.UserSettingsGetValue(Permissions.WORKGROUP_MEMBERSHIP, out userConfiguredWorkgroups);

                    if (userConfiguredWorkgroups != null && userConfiguredWorkgroups.Length > 0)
                    {
                        foreach (string workgroup in userConfiguredWorkgroups)
                        {
                            if (String.Equals(workgroup, _workgroupName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                userconfigured = true;
                                break;
                            }
                        }
                    }
                }

                visible = workgroupIsAcd && userconfigured;
            }

            if (!visible)
            {
                _panelCaption.Controls.Remove(_chkActivated);
            }
            else
            {
                // Suspended so that the add and the reorder cause one layout pass.
                _panelCaption.SuspendLayout();
                _panelCaption.Controls.Add(_chkActivated);
                // Gives the checkbox the label's child index, which moves the label one place
                // later in the caption's child order.
                _panelCaption.Controls.SetChildIndex(_chkActivated, _panelCaption.Controls.GetChildIndex(_lbCaption));
                _panelCaption.ResumeLayout();
            }
        }

        /// <summary>
        /// Searches the workgroups in WorkgroupDetailsManager.MemberOf. The first name match,
        /// ignoring case, decides the result by comparing its QueueType to "ACD". If there is no
        /// match, or the name is empty, the result is false.
        /// </summary>
        private bool WorkgroupHasACDQueue(string workgroup)
        {
            if (String.IsNullOrEmpty(workgroup))
            {
                return false;
            }

            foreach (WorkgroupDetails groupDetails in WorkgroupDetailsManager.MemberOf.WorkgroupDetails)
            {
                if (String.Equals(groupDetails.Name, workgroup, StringComparison.InvariantCultureIgnoreCase))
                {
                    return String.Equals(groupDetails.QueueType, ACDQueueType, StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        /// <summary>
        /// The checkbox is enabled only while connected and only when the WORKGROUP_ACTIVATE_SELF
        /// setting lists this workgroup. A null or empty list leaves it disabled.
        /// </summary>
        private void UpdateActiveState()
        {
            if (!ConnManager.Up)
            {
                _chkActivated.Enabled = false;
                return;
            }

            bool foundname = false;

            string[] memberof = null;
            ConnManager.UserSettings.UserSettingsGetValue(Permissions.WORKGROUP_ACTIVATE_SELF, out memberof);

            if (memberof != null && memberof.Length > 0)
            {
                foreach (string name in memberof)
                {
                    if (string.Equals(name, _workgroupName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        foundname = true;
                        break;
                    }
                }
            }

            _chkActivated.Enabled = foundname;
        }

        /// <summary>
        /// By the time Click fires, the checkbox has already toggled, so Checked holds the
        /// requested state. While disconnected the toggle is reverted, so the box never shows an
        /// unsent change.
        /// </summary>
        private void OnActiveClicked(object sender, EventArgs e)
        {
            if (ConnManager.Up)
            {
                TraceTopics.QueueStats.note("QueueStatPanel.OnActiveClicked setting {} to {}", _workgroupName, _chkActivated.Checked);
                ConnManager.Queue.BeginWorkgroupActivateSelf(
                    new string[]{_workgroupName}, 
                    new bool[]{_chkActivated.Checked}, 
                    ActivateComplete, null);
            }
            else
            {
                TraceTopics.QueueStats.error("QueueStatPanel.OnActiveClicked conn is down");
                _chkActivated.Checked = !_chkActivated.Checked;
            }
        }

        /// <summary>
        /// The async callback may arrive on another thread, so it reposts itself to the UI thread
        /// first. A false result from EndWorkgroupActivateSelf flips the checkbox back, undoing the
        /// user's click. A null result or a down connection is only logged, and the checkbox stays
        /// as the user left it.
        /// </summary>
        private void ActivateComplete(IAsyncResult result)
        {
            if (InvokeRequired)
            {
                AsyncCallback callback = ActivateComplete;
                BeginInvoke(callback, new object[] { result });
                return;
            }

            if (result != null && ConnManager.Up)
            {
                if (ConnManager.Queue.EndWorkgroupActivateSelf(result) == false)
                {
                    TraceTopics.QueueStats.error("QueueStatPanel.ActivateComplete failed {}", ConnManager.ErrorState.GetLastErrorText());
                    _chkActivated.Checked = !_chkActivated.Checked;
                }
            }
            else
            {
                TraceTopics.QueueStats.error("QueueStatPanel.ActivateComplete conn is down or result is null {}", _workgroupName);
            }
        }

        #region Disabled State

        /// <summary>
        /// The stat area and the up, down and close buttons follow the connection state. The
        /// checkbox's enabled state also depends on the activate-self setting.
        /// </summary>
        private void InternalUpdateDisabledState()
        {
            _panelBottom.Enabled = ConnManager.Up;

            _panelButtons.Enabled = ConnManager.Up;

            UpdateActiveState();
        }
        /// <summary>
        /// Connection callbacks may arrive off the UI thread, so the update is posted there when
        /// needed.
        /// </summary>
        private void UpdateDisabledState()
        {
            if (InvokeRequired)
            {
                var d = new UpdateDisabledStateDelegate(InternalUpdateDisabledState);

                BeginInvoke(d);
            }
            else
            {
                InternalUpdateDisabledState();
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// The guard skips the nested Resize raised when LayoutStatItems changes Height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (_bLayout == false)
            {
                _bLayout = true;
                LayoutStatItems();
                _bLayout = false;
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Every item gets the widest MinimumWidth so the columns line up. The item count is then
        /// divided by the column count from CalcColumns. With CalcColumns returning 1, 2, 3 or 6,
        /// the six items split evenly: three columns give two per column, holding items 0-1, 2-3
        /// and 4-5.
        /// </summary>
        private void LayoutStatItems()
        {
            if (_statitems.Count == 0)
            {
                return;
            }

            this.SuspendLayout();

            #region Figure out what the width of each item should be

            int statItemWidth = 0;

            foreach (StatItem statItem in _statitems)
            {
                statItemWidth = Math.Max(statItemWidth, statItem.MinimumWidth);
            }

            foreach (StatItem statItem in _statitems)
            {
                statItem.Width = statItemWidth;
            }

            #endregion

            int numColumns = CalcColumns(statItemWidth);

            int statVPerCol = _statitems.Count / numColumns;

            int numStatsInThisRow = 0;

            int left = EDGESPACING;
            int top = EDGESPACING;

            for (int i = 0; i < _statitems.Count; i++)
            {
                var statItem = _statitems[i] as StatItem;

                statItem.Left = left;
                statItem.Top = top;

                // When this item fills its column, the panel height is set from the column's
                // bottom. The next column then starts at the top margin, one item width plus
                // STATSPACING to the right.
                if (numStatsInThisRow == statVPerCol - 1)
                {
                    Height = _panelBottom.Top + top + statItem.Height + STATSPACING;

                    numStatsInThisRow = 0;

                    top = EDGESPACING;
                    left += STATSPACING;
                    left += statItem.Width;
                }
                else
                {
                    numStatsInThisRow++;

                    top += EDGESPACING;
                    top += statItem.Height;
                }
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Counts how many item widths fit between the two edge margins, then snaps the count. Zero
        /// becomes 1, 4 or 5 become 3, and anything above 6 becomes 6, so six items always divide
        /// evenly. For example, a client width of 400 and an item width of 120 give (400-16)/120 =
        /// 3.
        /// </summary>
        private int CalcColumns(int numWidth)
        {
            // We need some spacing between edges of the panel and ends of the stat items,
            // in addition to the spacing between stat items.

            int columns = (ClientSize.Width - EDGESPACING * 2) / numWidth;

            if (columns == 0)
            {
                columns = 1;
            }
            else if (columns == 4 || columns == 5)
            {
                columns = 3;
            }
            else if (columns > 6)
            {
                columns = 6;
            }
            else
            {
                // Give us a clue to see if we need to go from 2 columns to 1
                int fudge = ClientSize.Width - EDGESPACING * 2 - numWidth * columns;

                // Continuing the example, 384 - 3*120 leaves 24 pixels, which is under 30, so 3
                // columns drop to 2. Two columns need at least STATSPACING left over.
                if ((columns == 2 && fudge < STATSPACING)
                    || (columns == 3 && fudge < 30))
                {
                    columns--;
                }
            }

            return columns;
        }

        #endregion

        #region WorkgroupStats

        /// <summary>
        /// Callback from the stats watch, which is reposted to the UI thread. It is ignored after
        /// disposal or when the event names another workgroup (ignoring case). Otherwise it stores
        /// the snapshot and redraws.
        /// </summary>
        public void WorkgroupStatsEvent(string workgroup, WorkgroupStatsEventArgs args)
        {
            if (InvokeRequired)
            {
                TraceTopics.QueueStats.verbose("QueueStatPanel.WorkgroupStatsEvent, (workgroup={}) InvokeRequired - invoking", _workgroupName);
                var dlg = new WorkgroupStatsEventDelegate(WorkgroupStatsEvent);
                BeginInvoke(dlg, new object[] { workgroup, args });
                return;
            }

            // A posted call can run after the panel has been disposed.
            if (IsDisposed)
            {
                return;
            }

            if (!string.Equals(workgroup, _workgroupName, StringComparison.InvariantCultureIgnoreCase))
            {
                TraceTopics.QueueStats.warning("QueueStatPanel.WorkgroupStatsEvent got event for wrong workgroup:{} watchedgroup:{}", workgroup, _workgroupName);
                return;
            }

            TraceTopics.QueueStats.verbose("QueueStatPanel.WorkgroupStatsEvent received workgroup stats for {}, updating display: {}", _workgroupName, args.WorkgroupStats);

            _workgroupsstats = args.WorkgroupStats;
            UpdateDisplay();
        }

        /// <summary>
        /// A null snapshot blanks the five counts, and otherwise each count goes through SetValue.
        /// The timer text and the layout are then refreshed too, because both depend on the current
        /// values.
        /// </summary>
        private void UpdateDisplay()
        {
            if (_workgroupsstats == null)
            {
                TraceTopics.QueueStats.verbose("QueueStatPanel.UpdateDisplay _workgroupstats for {} is null, clearing values", _workgroupName);

                _statAgentsLoggedIn.StatValue = string.Empty;
                _statAvailableAgents.StatValue = string.Empty;
                _statInteractionsWaiting.StatValue = string.Empty;
                _statOnAcdInteraction.StatValue = string.Empty;
                _statOnAfterCallWork.StatValue = string.Empty;
            }
            else
            {
                TraceTopics.QueueStats.verbose("QueueStatPanel.UpdateDisplay _workgroupstats for {} is not null, updating values", _workgroupName);

                SetValue(_statAgentsLoggedIn, _workgroupsstats.AgentsLoggedIn);
                SetValue(_statAvailableAgents, _workgroupsstats.AgentsAvailable);
                SetValue(_statInteractionsWaiting, _workgroupsstats.InteractionsWaiting);
                SetValue(_statOnAcdInteraction, _workgroupsstats.OnACD);
                SetValue(_statOnAfterCallWork, _workgroupsstats.OnACW);
            }

            UpdateTimerDisplay();
            LayoutStatItems();

        }

        /// <summary>
        /// -1 is shown as the localized NA text. Every other value, including 0, is shown as a
        /// number.
        /// </summary>
        private void SetValue(StatItem statitem, int value)
        {
            if (value != -1)
            {
                statitem.StatValue = value.ToString();
            }
            else
            {
                statitem.StatValue = NA;
            }
        }

        #region Timer

        /// <summary>
        /// Runs on the UI thread because the timer's SynchronizingObject is this panel.
        /// </summary>
        private void OnTimerTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateTimerDisplay();
        }

        /// <summary>
        /// Shows the time elapsed since LongestInteractionWaiting. For example, now 10:15:30 and a
        /// timestamp of 09:10:05 show 1:05:25. The hour field is TimeSpan.Hours (0-23), so whole
        /// days are not part of the text. A timestamp at or after now shows 0:00:00, and a missing
        /// snapshot shows blank.
        /// </summary>
        private void UpdateTimerDisplay()
        {
            if (_workgroupsstats == null)
            {
                _statLongestInteractionWaiting.StatValue = string.Empty;
            }
            else
            {
                if (!_workgroupsstats.LongestInteractionWaitingSet)
                {
                    _statLongestInteractionWaiting.StatValue = NA;
                }
                else
                {
                    DateTime now = DateTime.Now;
                    DateTime longestInteractionWaiting = _workgroupsstats.LongestInteractionWaiting;

                    bool quiet = now > longestInteractionWaiting;

                    TimeSpan timeSpan = now - longestInteractionWaiting;

                    string text = string.Format(DURATION_FORMAT,
                                                CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
                                                quiet ? timeSpan.Hours.ToString() : ZERO_ONE,
                                                quiet ? timeSpan.Minutes.ToString("D2") : ZERO_TWO,
                                                quiet ? timeSpan.Seconds.ToString("D2") : ZERO_TWO);

                    _statLongestInteractionWaiting.StatValue = text;
                }
            }
        }

        #endregion

        #endregion

        #region Activated Workgroups

        /// <summary>
        /// Raised by ActivatedWorkgroupsManager whenever its list changes, and passed on to
        /// UpdateCheckedState.
        /// </summary>
        private void OnActivatedWorkgroupsChanged(object sender, EventArgs e)
        {
            UpdateCheckedState();
        }

        /// <summary>
        /// Runs on the UI thread and does nothing after disposal or while the checkbox is disabled.
        /// The box is checked exactly when the workgroup is in ActivatedWorkgroups, ignoring case.
        /// Setting Checked raises CheckedChanged but not the Click that OnActiveClicked handles, so
        /// no activation request is sent from here.
        /// </summary>
        private void UpdateCheckedState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateCheckedState));
            }
            else
            {
                if (IsDisposed || !_chkActivated.Enabled)
                {
                    return;
                }

                bool newState = false;

                IList<string> groups = ActivatedWorkgroupsManager.Instance.ActivatedWorkgroups;
                if (groups != null)
                {
                    foreach (string groupName in groups)
                    {
                        if (groupName.Equals(_workgroupName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            TraceTopics.QueueStats.note("QueueStatPanel.OnActivatedWorkgroupsChanged updating checkbox to {}", true);
                            newState = true;
                            break;
                        }
                    }
                }

                // Update checkbox to current IceServer settings
                if (_chkActivated.Checked != newState)
                {
                    _chkActivated.Checked = newState;
                }
            }
        }

        #endregion

        #region Connection

        #region IConnManagerCallback

        /// <summary>
        /// A new connection discards the old snapshot and starts a fresh watch whose events go to
        /// WorkgroupStatsEvent. It then syncs the enabled and checked states.
        /// </summary>
        public void NewConn()
        {
            _workgroupsstats = null;
            ConnManager.Queue.BeginWorkgroupStatsStartWatch(_workgroupName, WorkgroupStatsEvent, null, null);
            _watchingStats = true;

            UpdateDisabledState();

            UpdateCheckedState();
        }

        /// <summary>
        /// The killed connection has already dropped the watch, so the flag is cleared to keep
        /// Dispose from sending a stop request.
        /// </summary>
        public void ConnKilled()
        {
            _workgroupsstats = null;
            _watchingStats = false;

            UpdateDisabledState();
        }

        /// <summary>
        /// ConnDown and ConnUp only change the enabled state, and the snapshot and watch are kept.
        /// </summary>
        public void ConnDown()
        {
            UpdateDisabledState();
        }

        public void ConnUp()
        {
            UpdateDisabledState();
        }

        #endregion

        #endregion

        #region ShiftPeriodStats

        /// <summary>
        /// Reuses the open form or creates one that mirrors this panel's right-to-left setting. The
        /// form is placed 5 pixels below the link in screen coordinates, given the current snapshot
        /// and shown.
        /// </summary>
        void OnLinkShiftPeriodStats(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Create shift stats window
            if (_formShiftPeriodStats == null || _formShiftPeriodStats.IsDisposed)
            {
                _formShiftPeriodStats = new ShiftPeriodStats();
                _formShiftPeriodStats.RightToLeft = RightToLeft;
                _formShiftPeriodStats.RightToLeftLayout = RightToLeft == RightToLeft.Yes;
                _formShiftPeriodStats.Text = _workgroupName;
                _formShiftPeriodStats.WorkgroupName = _workgroupName;
                _formShiftPeriodStats.Closed += ShiftPeriodStats_Closed;
            }

            // Set position over link
            System.Drawing.Point pt = _linkShiftPeriodStats.Location;
            pt = _linkShiftPeriodStats.Parent.PointToScreen(pt);
            pt.Offset(0, _linkShiftPeriodStats.Height + 5);
            _formShiftPeriodStats.Location = pt;

            // Update data
            UpdateShiftPeriodStats();

            // Show window
            _formShiftPeriodStats.Show();
        }

        /// <summary>
        /// Passes the current snapshot, which may be null, to the open form. It is called from the
        /// link click, so the form gets the snapshot held at that moment.
        /// </summary>
        private void UpdateShiftPeriodStats()
        {
            TraceTopics.QueueStats.verbose("QueueStatPanel.UpdateShiftPeriodStats Updating shift period stats for workgroup {}", _workgroupName);

            if (_formShiftPeriodStats != null && !_formShiftPeriodStats.IsDisposed)
            {
                _formShiftPeriodStats.UpdateWorkgroupStats(_workgroupsstats);
            }
        }

        /// <summary>
        /// The sender check keeps a closing older form from clearing the reference to a newer one.
        /// </summary>
        void ShiftPeriodStats_Closed(object sender, EventArgs e)
        {
            if (sender == _formShiftPeriodStats)
            {
                _formShiftPeriodStats = null;
            }
        }

        #endregion ShiftPeriodStats

        #region IUserSettingsCallback

        /// <summary>
        /// Membership changes re-run UpdateActiveVisibility, and activate-self changes re-run
        /// UpdateActiveState. Both are posted with BeginInvoke so they run on the UI thread, and
        /// other setting names are ignored.
        /// </summary>
        public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
        {
            if (IsDisposed)
            {
                return;
            }

            for (int x = 0; x < p_Names.Length; ++x)
            {
                if (p_Names[x] == Permissions.WORKGROUP_MEMBERSHIP)
                {
                    TraceTopics.QueueStats.note("QueueStatsPanel.UserSettingsValuesChanged new value WORKGROUP_MEMBERSHIP");
                    BeginInvoke(new MethodInvoker(UpdateActiveVisibility));
                }
                else if (p_Names[x] == Permissions.WORKGROUP_ACTIVATE_SELF)
                {
                    TraceTopics.QueueStats.note("QueueStatsPanel.UserSettingsValuesChanged new value WORKGROUP_ACTIVATE_SELF");
                    BeginInvoke(new MethodInvoker(UpdateActiveState));
                }
            }
        }

        /// <summary>
        /// Settings file changes need no response from this panel.
        /// </summary>
        public void UserSettingsFileChanged(string p_FileName)
        {
        }

        #endregion
    }
}
