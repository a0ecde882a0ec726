/*
 * Lets the user assign keyboard quick keys to the pages of the first client dock area, in a
 * two-column list of page name and key. LoadInitialValue fills the list and the pending table
 * m_PageDescKeys from QuickKeyManager. Edits change only that table: the user either opens the
 * keyChooser drop-down over a row's key cell, or types a combination while the row is selected.
 * ValueIsValid rejects duplicate combinations and IsModified compares the table with
 * QuickKeyManager. SaveCurrentValue writes the table back, refreshes the dock tab tooltips and
 * raises ControlValueChanged. The settings engine calls these members through
 * IUserSettingControlCallback.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// Settings-page control holding one key per page in m_PageDescKeys until SaveCurrentValue
    /// commits them; m_editRow, m_editCol and m_ctrlChooser describe the in-place editor while it
    /// is open.
    /// </summary>
    internal class I3SettingQuickKeyMap : UserControl, IUserSettingControlCallback
    {
        /// <summary>
        /// Item shown in the keyChooser drop-down: it carries a Keys value and shows its text
        /// through ToString.
        /// </summary>
        private class KeyListItem
        {
            /// <summary>
            /// Stays empty for the parameterless constructor, so that item, whose key is Keys.None,
            /// shows as a blank entry.
            /// </summary>
            private string displayText = string.Empty;
            private Keys m_keyData;

            /// <summary>
            /// Builds the blank entry that InitializeKeyChooser puts first, at index 0, which Edit
            /// selects as the starting value.
            /// </summary>
            public KeyListItem()
            {
            }

            public KeyListItem(Keys keyData)
            {
                m_keyData = keyData;
                SetKeyText();
            }

            public Keys KeyData
            {
                get { return m_keyData; }
                set
                {
                    m_keyData = value;
                    // Recomputes the text on every assignment, so ToString always matches KeyData.
                    SetKeyText();
                }
            }

            private void SetKeyText()
            {
                displayText = QuickKeyManager.KeysToString(m_keyData);
            }

            public override int GetHashCode()
            {
                // Hashes by the raw Keys value, which agrees with Equals comparing only that
                // value.
                return (int) m_keyData;
            }

            /// <summary>
            /// Equal to another KeyListItem with the same key, or to a boxed Keys value. Any other
            /// object fails the unboxing cast; the exception is swallowed and false is returned.
            /// </summary>
            public override bool Equals(object obj)
            {
                try
                {
                    if (obj is KeyListItem)
                    {
                        var kli = obj as KeyListItem;
                        return m_keyData.Equals(kli.KeyData);
                    }
                    else
                    {
                        var key = (Keys) obj;
                        return m_keyData.Equals(key);
                    }
                }
                catch
                {
                }
                return false;
            }

            public override string ToString()
            {
                return displayText;
            }
        }

        /// <summary>
        /// Orders PageDescription objects alphabetically by Label, for the list built in
        /// LoadInitialValue.
        /// </summary>
        private class PageDescriptionComparer : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                // A null x sorts first and a null y sorts last; these checks run before any type
                // test.
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }
                if (x is PageDescription && y is PageDescription)
                {
                    var pdx = x as PageDescription;
                    var pdy = y as PageDescription;
                    return pdx.Label.CompareTo(pdy.Label);
                }
                else
                {
                    // Mixing in anything other than PageDescription throws, which stops the sort
                    // instead of giving an arbitrary order.
                    throw new ArgumentException(string.Format("PageDescriptionComparer cannot compare objects of type [{0}] and [{1}]", x.GetType().FullName, y.GetType().FullName));
                }
            }

            #endregion
        }

        /// <summary>
        /// Values match the ListView column positions: 0 is the page name and 1 is the quick key.
        /// NO_INDEX marks a click to the right of both columns.
        /// </summary>
        private enum colIndex
        {
            NO_INDEX = -1,
            PAGE_INDEX = 0,
            KEYMAP_INDEX = 1
        }

        /// <summary>
        /// Pending key per page, keyed by PageDescription with a boxed Keys value. It is filled by
        /// CreateListViewItem, changed by the editors and committed by SaveCurrentValue.
        /// </summary>
        private Hashtable m_PageDescKeys;
        private ColumnHeader m_columnValue;
        private IDataManager m_dataManager;
        private ControlSettingType m_settingType;
        private ListView quickKeyList;
        private EventHandler m_controlValueChanged;
        private TabEscEnter_ComboBox keyChooser;
        private ComboBox m_ctrlChooser;
        /// <summary>
        /// Row of the most recent click. A second click on the same row opens the editor, and -1
        /// means nothing is selected.
        /// </summary>
        private int m_lastIndex = -1;

        #region Event Stuff

        /// <summary>
        /// Explicit accessors combine and remove handlers under a lock on the control itself.
        /// </summary>
        public event EventHandler ControlValueChanged
        {
            add
            {
                lock (this) { m_controlValueChanged = (EventHandler) Delegate.Combine(m_controlValueChanged, value); }
            }
            remove
            {
                lock (this) { m_controlValueChanged = (EventHandler) Delegate.Remove(m_controlValueChanged, value); }
            }
        }

        #endregion

        /// <summary>
        /// Accepts the manager only when it implements IDataManager and reports through the return
        /// value whether it was taken.
        /// </summary>
        public bool SetDataManager(object DataManager)
        {
            if (DataManager is IDataManager)
            {
                m_dataManager = (IDataManager) DataManager;
                return true;
            }
            return false;
        }

        protected void FireEvents()
        {
            // Handlers are not called in the designer.
            if (!DesignMode && m_controlValueChanged != null)
            {
                m_controlValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rejects the pending table when two pages share the same non-None key. Example: if pages
        /// A and B are both Alt+1, the second one found sets foundDups and the result is false.
        /// Keys.None is ignored, so any number of pages can be unassigned. An empty table is valid.
        /// </summary>
        public bool ValueIsValid(ref string ErrorReason)
        {
            if (m_PageDescKeys.Count == 0)
            {
                return true;
            }

            var foundDups = false;
            var usedKeys = new ArrayList(m_PageDescKeys.Count);
            Keys currentKeySetting;

            foreach (PageDescription pd in m_PageDescKeys.Keys)
            {
                currentKeySetting = (Keys) m_PageDescKeys[pd];

                if (currentKeySetting != Keys.None)
                {
                    //Check to see if we've already seen an identical key combination.
                    if (usedKeys.Contains(currentKeySetting))
                    {
                        foundDups = true;
                        // Skips re-adding the duplicate but keeps scanning; the result is already
                        // decided.
                        continue;
                    }
                    //Add the new key to the list
                    usedKeys.Add(currentKeySetting);
                }
            }

            // ErrorReason is filled only when the caller passed a non-null string.
            if (foundDups && ErrorReason != null)
            {
                ErrorReason = Localization.LoadString("QUICKKEY_DUPLICATES");
            }

            return !foundDups;
        }

        /// <summary>
        /// Reports a change as soon as one page's pending key differs from QuickKeyManager.Get for
        /// that page. If the comparison throws, the error is logged and the control counts as
        /// unmodified.
        /// </summary>
        public bool IsModified(ref string ModifiedString)
        {
            var Modified = false;
            try
            {
                Keys currentKeySetting;
                Keys PDKeySetting;
                foreach (PageDescription pd in m_PageDescKeys.Keys)
                {
                    currentKeySetting = (Keys) m_PageDescKeys[pd];
                    PDKeySetting = QuickKeyManager.Get(pd);
                    if (!currentKeySetting.Equals(PDKeySetting))
                    {
                        Modified = true;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                TraceTopics.UserSettings.exception(exc, "I3SettingQuickKeyMap.IsModified: Error determining if values have been modified");
                Modified = false;
            }

            if (Modified && ModifiedString != null)
            {
                ModifiedString = Localization.LoadString("QUICKKEYS_SETTINGS_CHANGED");
            }
            return Modified;
        }

        /// <summary>
        /// Gives the page column whatever width the key column leaves, with at least 50 pixels.
        /// Example: a list 300 wide with a 100-wide key column gives 300 - (100 + 4) = 196; a list
        /// 120 wide gives 16, which is raised to 50.
        /// </summary>
        private void FixColumns()
        {
            if (quickKeyList.Columns.Count >= 2)
            {
                //Work out what to make the width of the description column

                var pageColumnWidth = quickKeyList.Width - (quickKeyList.Columns[1].Width + 4);

                if (pageColumnWidth < 50)
                {
                    pageColumnWidth = 50;
                }

                quickKeyList.Columns[0].Width = pageColumnWidth;
            }
        }

        /// <summary>
        /// Rebuilds both the rows and m_PageDescKeys from scratch, which is also what
        /// RevertToOriginal relies on. Only dock area 0 is read; with no dock areas the list stays
        /// empty and the call still succeeds.
        /// </summary>
        public bool LoadInitialValue()
        {
            quickKeyList.Items.Clear();

            // Must be cleared before CreateListViewItem runs, because that method adds each page
            // with Hashtable.Add, and Add throws on a key that is already present.
            m_PageDescKeys.Clear();

            if (ClientDockArea.DockAreas.Count == 0)
            {
                return true;
            }

            var pdal = new PageDescriptionArrayList();

            var cda = ClientDockArea.DockAreas.Item(0);

            if (cda != null)
            {
                cda.GetPageDescriptions(ref pdal);

                // Rows appear in Label order; each row's Tag keeps its PageDescription for the
                // edit handlers.
                pdal.Sort(new PageDescriptionComparer());
                for (var i = 0; i < pdal.Count; i++)
                {
                    quickKeyList.Items.Add(CreateListViewItem(pdal.Item(i)));
                }
            }
            return true;
        }

        /// <summary>
        /// Reloads the table from QuickKeyManager for every row whose Tag is a PageDescription.
        /// After a save, this makes the pending values equal the stored ones, so IsModified then
        /// reports false.
        /// </summary>
        private void UpdatePageDescKeysFromListView()
        {
            m_PageDescKeys.Clear();
            PageDescription pd = null;
            foreach (ListViewItem lvi in quickKeyList.Items)
            {
                pd = lvi.Tag as PageDescription;
                if (pd != null)
                {
                    m_PageDescKeys.Add(pd, QuickKeyManager.Get(pd));
                }
            }
        }

        /// <summary>
        /// Builds a row of page label and key text, and records the page's current key in
        /// m_PageDescKeys as a side effect. A page with Keys.None shows an empty key cell.
        /// </summary>
        private ListViewItem CreateListViewItem(PageDescription pd)
        {
            var keys = QuickKeyManager.Get(pd);
            var keyText = (keys != Keys.None ? QuickKeyManager.KeysToString(keys) : string.Empty);
            var lvi = new ListViewItem(new[] {pd.Label, keyText})
                          {
                              Tag = pd
                          };
            m_PageDescKeys.Add(pd, keys);

            return lvi;
        }

        public bool RevertToOriginal()
        {
            return LoadInitialValue();
        }

        /// <summary>
        /// Commits every pending entry: a non-None key is added or overwritten in QuickKeyManager,
        /// and Keys.None removes the page's key. Any exception is logged and reported as false.
        /// Entries processed before the failure stay saved.
        /// </summary>
        public bool SaveCurrentValue()
        {
            try
            {
                Keys k;
                foreach (PageDescription pd in m_PageDescKeys.Keys)
                {
                    k = (Keys) m_PageDescKeys[pd];

                    if (k != Keys.None)
                    {
                        //Save or overwrite with new value
                        QuickKeyManager.Add(k, pd);
                    }
                    else
                    {
                        //Remove key
                        QuickKeyManager.Remove(pd);
                    }
                }

                // Runs only after every key has been written, so the tab tooltips see the new
                // assignments; the table is then re-synced and listeners are notified.
                RefreshToolTips();
                UpdatePageDescKeysFromListView();
                FireEvents();
            }
            catch (Exception exc)
            {
                TraceTopics.UserSettings.exception(exc, "I3SettingQuickKeyMap.SaveCurrentValue: Error saving current value");
                return false;
            }

            return true;
        }

        #region Windows Code

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Creates quickKeyList from resources. The columns and event handlers are added afterwards
        /// by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources =
                new System.ComponentModel.ComponentResourceManager(typeof (I3SettingQuickKeyMap));
            quickKeyList = new ListView();
            SuspendLayout();
            // 
            // quickKeyList
            // 
            resources.ApplyResources(quickKeyList, "quickKeyList");
            quickKeyList.FullRowSelect = true;
            quickKeyList.GridLines = true;
            quickKeyList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            quickKeyList.HideSelection = false;
            quickKeyList.MultiSelect = false;
            quickKeyList.Name = "quickKeyList";
            quickKeyList.UseCompatibleStateImageBehavior = false;
            quickKeyList.View = View.Details;
            // 
            // I3SETTINGQUICKKEYMAP
            // 
            Controls.Add(quickKeyList);
            Name = "I3SettingQuickKeyMap";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }

        #endregion

        #region V1 specific code

        /// <summary>
        /// The order matters: InitializeComponent must create quickKeyList before the columns and
        /// handlers are attached. keyChooser is only created here; Edit adds it to the list's
        /// controls when it first opens.
        /// </summary>
        public I3SettingQuickKeyMap()
        {
            InitializeComponent();

            m_PageDescKeys = new Hashtable();

            keyChooser = new TabEscEnter_ComboBox {Name = "keyChooser", DropDownStyle = ComboBoxStyle.DropDownList};
            keyChooser.KeyDown += TBKeyDownHandler;
            keyChooser.SelectedIndexChanged += OnValueSelected;
            keyChooser.Leave += OnLeave_Value;
            keyChooser.RightToLeft = RightToLeft.No;

            InitializeKeyChooser();

            quickKeyList.Columns.Clear();
            // A width of -2 makes the ListView size the page column to its header. FixColumns then
            // sets its real width from the control width.
            quickKeyList.Columns.Add(Localization.LoadString("COL_PAGE_NAME"), -2, HorizontalAlignment.Left);
            quickKeyList.Columns.Add(Localization.LoadString("COL_QUICKKEY"), 100, HorizontalAlignment.Left);
            quickKeyList.Click += OnClick_QuickKeyList;
            quickKeyList.KeyUp += quickKeyList_KeyUp;

            FixColumns();
        }

        /// <summary>
        /// Notifies a control that it should start watching out for a change in the underlying data or settings.
        /// Call this method when a Control should be listening for changes in values that might change its content, values, or items.
        /// </summary>
        public void UpdateForState()
        {
        }

        /// <summary>
        /// the value which was loaded when the control was created.  This should be set by the
        /// control when the InitialValueLoadedByControl is called.  It is used in conjuction with
        /// IControlParentInterface.ControlIsMarkedDefault to determine whether the control should
        /// be disabled.
        /// </summary>
        public object InitialValueLoadedByControl
        {
            // Always null: this control does not keep a single initial value.
            get { return null; }
        }

        /// <summary>
        /// Each control may only have one ControlSettingType.
        /// This property provides the type of data that the "thing"
        /// the setting controls has.
        /// </summary>
        public ControlSettingType SettingType
        {
            get { return m_settingType; }
            // Any value other than ControlSettingType.None throws NotSupportedException. None is
            // accepted and leaves the field as it is.
            set
            {
                if (value != ControlSettingType.None)
                {
                    throw new NotSupportedException("Due to the specialized nature of the QuickKey configuration, no SettingType is supported (None)");
                }
            }
        }

        /// <summary>
        /// Initialize the control.  This will be called by the settings engine immediately
        /// after the control is created and should be used to do things like initialize
        /// internal arrays, assign labels, and initialize local structures.  You can call
        /// other methods from within this method, but they must not be dependant on any
        /// additional setup.
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            return true;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the page column filling the space left by the 100-wide key column.
            FixColumns();
        }

        /// <summary>
        /// Row and column of the open editor; -1 and NO_INDEX mean no editor is open.
        /// </summary>
        private int m_editRow = -1;
        private colIndex m_editCol = colIndex.NO_INDEX;

        /// <summary>
        /// Keyboard handling for the open drop-down. Return commits and closes it. Tab closes it
        /// and reopens it on the next row, or on the previous row with Shift. Escape just closes
        /// it.
        /// </summary>
        private void TBKeyDownHandler(object sender, KeyEventArgs e)
        {
            var key = e.KeyCode;

            switch (key)
            {
                // UpdateValue must run before KillChooser, because KillChooser clears
                // m_ctrlChooser, and UpdateValue needs it to find the row.
                case Keys.Return:
                    e.Handled = true;
                    UpdateValue();
                    KillChooser();
                    break;
                case Keys.Tab:
                    e.Handled = true;
                    // The row and column are copied first because KillChooser resets m_editRow and
                    // m_editCol.
                    if (m_editRow != -1)
                    {
                        var itemWithFocus = m_editRow;
                        var colWithFocus = m_editCol;

                        KillChooser();
                        quickKeyList.Items[itemWithFocus].Selected = false;

                        if (e.Shift)
                        {
                            itemWithFocus--;
                        }
                        else
                        {
                            itemWithFocus++;
                        }

                        colWithFocus = colIndex.KEYMAP_INDEX;

                        // Wraps around at the ends. Example: with 5 rows, Tab on row 4 moves to
                        // row 0, and Shift+Tab on row 0 moves to row 4.
                        if (itemWithFocus < 0)
                        {
                            if (quickKeyList.Items.Count == 0)
                            {
                                return;
                            }
                            itemWithFocus = quickKeyList.Items.Count - 1;
                        }
                        else if (itemWithFocus >= quickKeyList.Items.Count)
                        {
                            if (quickKeyList.Items.Count == 0)
                            {
                                return;
                            }
                            itemWithFocus = 0;
                        }

                        // Recording the row here means the next click on it opens the editor at
                        // once instead of only selecting it.
                        m_lastIndex = itemWithFocus;
                        quickKeyList.Items[itemWithFocus].Selected = true;
                        Edit(quickKeyList.Items[itemWithFocus], colWithFocus, false);
                    }
                    else
                    {
                        KillChooser();
                    }
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    KillChooser();
                    break;
            }

            // Listeners are notified only once no editor remains open. After a Tab that opened the
            // next row's editor, they are not notified here.
            if (m_ctrlChooser == null)
            {
                FireEvents();
            }
        }

        /// <summary>
        /// Hides the drop-down and clears every piece of editing state, including the main window's
        /// ControlWantsEscapeAndReturnInput flag that Edit raised. It is safe to call when no
        /// editor is open.
        /// </summary>
        private void KillChooser()
        {
            if (m_ctrlChooser != null)
            {
                m_ctrlChooser.Visible = false;
                m_ctrlChooser = null;
            }
            m_editRow = -1;
            m_editCol = colIndex.NO_INDEX;
            SettingsMain.MainWindow.ControlWantsEscapeAndReturnInput = false;
        }

        /// <summary>
        /// Every selection change is written straight to m_PageDescKeys. As a result, closing with
        /// Escape keeps whatever was last selected.
        /// </summary>
        private void OnValueSelected(object sender, EventArgs args)
        {
            UpdateValue();
        }

        private void OnLeave_Value(object sender, EventArgs args)
        {
            UpdateValue();
            KillChooser();
            FireEvents();
        }

        /// <summary>
        /// Copies the drop-down's selected key into m_PageDescKeys for the page of the row that the
        /// editor's Tag points to, and updates that row's key cell. It does nothing when no editor
        /// is open.
        /// </summary>
        private void UpdateValue()
        {
            if (m_ctrlChooser != null)
            {
                // Raises the main window's ControlWantsEscapeAndReturnInput flag again, since this
                // can run after KillChooser has cleared it.
                SettingsMain.MainWindow.ControlWantsEscapeAndReturnInput = true;

                var lvi = m_ctrlChooser.Tag as ListViewItem;

                if (lvi != null)
                {
                    var pd = lvi.Tag as PageDescription;

                    if (pd != null)
                    {
                        var kli = m_ctrlChooser.SelectedItem as KeyListItem;
                        if (m_PageDescKeys.ContainsKey(pd))
                        {
                            m_PageDescKeys[pd] = kli.KeyData;
                        }
                        else
                        {
                            m_PageDescKeys.Add(pd, kli.KeyData);
                        }

                        lvi.SubItems[1].Text = (kli != null ? kli.ToString() : string.Empty);

                        FireEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Starts an in place editor for the item and column (only current column is text cells)
        /// Returns if the editor was started or not
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ColumnIndex"></param>
        private bool Edit(ListViewItem item, colIndex ColumnIndex, bool AutoDeleteIfCancel)
        {
            if (item == null)
            {
                return false;
            }

            var left = 0;

            switch (ColumnIndex)
            {
                case colIndex.KEYMAP_INDEX:
                    left = quickKeyList.Columns[0].Width;
                    // This runs before m_ctrlChooser is assigned. When no editor is open, the
                    // SelectedIndexChanged it may raise reaches UpdateValue, which then writes
                    // nothing.
                    keyChooser.SelectedIndex = 0;
                    m_ctrlChooser = keyChooser;
                    break;
                default:
                    keyChooser.Visible = false;
                    return false;
            }

            // The drop-down is placed exactly over the key cell: x is the page column's width, y
            // is the row's top, and its size is the column width by the row height.
            m_columnValue = quickKeyList.Columns[(int) ColumnIndex];

            m_ctrlChooser.Tag = item;

            m_ctrlChooser.Size = new Size(quickKeyList.Columns[(int) ColumnIndex].Width,
                                          quickKeyList.GetItemRect(item.Index).Height);
            m_ctrlChooser.Location = new Point(left, quickKeyList.GetItemRect(item.Index).Y);
            if (m_ctrlChooser != null)
            {
                item.EnsureVisible();
                SettingsMain.MainWindow.ControlWantsEscapeAndReturnInput = true;
                m_ctrlChooser.Enabled = true;
                m_ctrlChooser.Visible = true;

                var pd = item.Tag as PageDescription;

                // Preselects the entry matching the row's pending key. That selection change
                // writes the same key back through UpdateValue. If no entry matches, the blank
                // entry stays selected.
                var key = (Keys) m_PageDescKeys[pd];

                for (var i = 0; i < m_ctrlChooser.Items.Count; i++)
                {
                    var kli = m_ctrlChooser.Items[i] as KeyListItem;
                    if (kli != null && kli.KeyData.Equals(key))
                    {
                        m_ctrlChooser.SelectedIndex = i;
                        break;
                    }
                }

                quickKeyList.Controls.Add(m_ctrlChooser);

                m_ctrlChooser.Focus();
                m_ctrlChooser.DroppedDown = true;
                // Set last, so m_editRow and m_editCol describe only an editor that is actually
                // open.
                m_editRow = item.Index;
                m_editCol = ColumnIndex;
            }

            return true;
        }

        /// <summary>
        /// Because we only allow one selection at a time, this event handler
        /// only uses the selection index zero.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClick_QuickKeyList(object sender, EventArgs e)
        {
            // The first click on a row only records it in m_lastIndex. A second click on the same
            // row chooses a column from the mouse x. Example: with column widths 200 and 100,
            // x=150 is the page column (no editor), x=250 is the key column, and x=320 is
            // NO_INDEX.
            if (quickKeyList.SelectedItems.Count > 0)
            {
                var item = quickKeyList.SelectedItems[0];
                var pt = quickKeyList.PointToClient(Control.MousePosition);

                if (item != null)
                {
                    if (item.Index != m_lastIndex)
                    {
                        m_lastIndex = item.Index;
                    }
                    else
                    {
                        colIndex cIndex;
                        if (pt.X < quickKeyList.Columns[0].Width)
                        {
                            cIndex = colIndex.PAGE_INDEX;
                        }
                        else if (pt.X < quickKeyList.Columns[1].Width + quickKeyList.Columns[0].Width)
                        {
                            cIndex = colIndex.KEYMAP_INDEX;
                        }
                        else
                        {
                            cIndex = colIndex.NO_INDEX;
                        }

                        Edit(item, cIndex, false);
                    }
                }
                else
                {
                    m_lastIndex = -1;
                }
            }
            else
            {
                m_lastIndex = -1;
            }
        }

        /// <summary>
        /// Typing on a selected row assigns keys without the drop-down. This works only when no
        /// editor is open and exactly one row is selected.
        /// </summary>
        private void quickKeyList_KeyUp(object sender, KeyEventArgs e)
        {
            //Watch for a valid quick key combination, del or bksp

            var setKey = false;
            var keyToSet = Keys.None;

            if (m_ctrlChooser == null && quickKeyList.SelectedItems.Count == 1)
            {
                // Backspace or Delete clears the row's key to Keys.None.
                if ((e.KeyData == Keys.Back) || (e.KeyData == Keys.Delete))
                {
                    keyToSet = Keys.None;
                    setKey = true;
                }
                else if (IsValidKeyCombo(e))
                {
                    // The typed key data passes through QuickKeyManager.TranslateKeys before being
                    // stored.
                    keyToSet = QuickKeyManager.TranslateKeys(e.KeyData);
                    setKey = true;
                }

                if (setKey)
                {
                    var lvi = quickKeyList.SelectedItems[0];

                    if (lvi != null)
                    {
                        var pd = lvi.Tag as PageDescription;

                        if (pd != null)
                        {
                            if (m_PageDescKeys.ContainsKey(pd))
                            {
                                m_PageDescKeys[pd] = keyToSet;
                            }
                            else
                            {
                                m_PageDescKeys.Add(pd, keyToSet);
                            }

                            lvi.SubItems[1].Text = QuickKeyManager.KeysToString(keyToSet);

                            e.Handled = true;

                            //Advance the selection
                            if (keyToSet != Keys.None)
                            {
                                var nextItemIndex = quickKeyList.SelectedIndices[0];
                                if ((nextItemIndex < (quickKeyList.Items.Count - 1)) && (nextItemIndex >= 0))
                                {
                                    quickKeyList.Items[nextItemIndex + 1].Selected = true;
                                    quickKeyList.Items[nextItemIndex + 1].EnsureVisible();
                                }
                                else if (nextItemIndex == (quickKeyList.Items.Count - 1))
                                {
                                    quickKeyList.Items[0].Selected = true;
                                    quickKeyList.Items[0].EnsureVisible();
                                }
                            }

                            FireEvents();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls UpdateToolTip on the tab pages of every dock area, not only the first one that
        /// LoadInitialValue reads. The same list variable is filled by reference for each area.
        /// </summary>
        private void RefreshToolTips()
        {
            ClientDockTabPageArrayList dtpa = null;
            for (var i = 0; i < ClientDockArea.DockAreas.Count; i++)
            {
                if (ClientDockArea.DockAreas.Item(i).GetClientDockTabPages(ref dtpa) > 0)
                {
                    foreach (ClientDockTabPage cdtp in dtpa)
                    {
                        cdtp.UpdateToolTip();
                    }
                }
            }
        }

        private bool IsValidKeyCombo(KeyEventArgs e)
        {
            if (e.Alt || e.Control)
            {
                if (!e.Shift)
                {
                    //ctrl or alt with 0 thru 9
                    if (((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) || ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9)))
                    {
                        return true;
                    }
                }
            }
            // This excluded-letter set must stay the same as the one in InitializeKeyChooser, or
            // typed keys and drop-down entries will disagree.
            if (e.Alt && e.Control && !e.Shift && ((e.KeyCode >= Keys.A) && (e.KeyCode <= Keys.Z)) && e.KeyCode != Keys.N && e.KeyCode != Keys.B && e.KeyCode != Keys.U && e.KeyCode != Keys.F && e.KeyCode != Keys.H && e.KeyCode != Keys.O && e.KeyCode != Keys.I && e.KeyCode != Keys.G)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Key Chooser stuff

        private void InitializeKeyChooser()
        {
            // The blank entry comes first because Edit resets the selection to index 0 and treats
            // it as "no key".
            keyChooser.Items.Add(new KeyListItem());
            // Digits are listed 1 to 9 and then 0 for each modifier set: Alt, Ctrl, then Ctrl+Alt,
            // which is 30 entries in all. Numpad digits are accepted only by typing.
            keyChooser.Items.Add(new KeyListItem(Keys.D1 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D2 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D3 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D4 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D5 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D6 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D7 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D8 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D9 | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D0 | Keys.Alt));

            keyChooser.Items.Add(new KeyListItem(Keys.D1 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D2 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D3 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D4 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D5 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D6 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D7 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D8 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D9 | Keys.Control));
            keyChooser.Items.Add(new KeyListItem(Keys.D0 | Keys.Control));

            keyChooser.Items.Add(new KeyListItem(Keys.D1 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D2 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D3 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D4 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D5 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D6 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D7 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D8 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D9 | Keys.Control | Keys.Alt));
            keyChooser.Items.Add(new KeyListItem(Keys.D0 | Keys.Control | Keys.Alt));

            //Letters - Alt+Ctrl+Char
            for (var i = Keys.A; i <= Keys.Z; i++)
            {
                // 26 letters minus these 8 exclusions gives 18 Ctrl+Alt letter entries, matching
                // the letters IsValidKeyCombo accepts.
                if (i != Keys.N && i != Keys.B && i != Keys.U && i != Keys.F && i != Keys.H && i != Keys.O && i != Keys.I && i != Keys.G)
                {
                    keyChooser.Items.Add(new KeyListItem(Keys.Control | Keys.Alt | i));
                }
            }
        }

        #endregion
    }
}
