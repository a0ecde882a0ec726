/*
 * Defines nodes of the filter configuration tree that turn edit-form settings into log filter
 * objects and back again, for topic names, function names and file/line scopes. Each node keeps an
 * edit form in m_editForm, and that form's enable and invert check boxes and lists hold the user's
 * choices. For the topic and within-scope nodes, BuildFilterCriteria reads those controls into a
 * LogFilterOn... object, wrapped by invert_filter when invert is checked. LoadFilterCriteria
 * copies a stored filter back into the controls and sets the node's icons and font. The edit forms
 * call SetNodeText after each change so the node caption sums up the current list. The
 * function-name node only overrides conversion and enable methods of its semicolon-list base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class FilterConfigDlg : Form
    {
        private partial class TreeNodeTopicName : IDisplayTreeNode
        {
            /// <summary>
            /// Full list of known topic names. The EditForm constructor reads it to fill All
            /// Topics, and LoadFilterCriteria reads it to rebuild that list minus the selected
            /// names, so it must be set before the edit form is built.
            /// </summary>
            internal string[] m_TraceTopics;

            /// <summary>
            /// Both steps must run in this order: m_TraceTopics first, then the EditForm, because
            /// the form's constructor reaches back through this node for the topic list.
            /// </summary>
            public TreeNodeTopicName(string[] TraceTopics)
            {
                m_TraceTopics = TraceTopics;

                Text = "Topic Name";

                // If this line came before the assignment above, the EditForm constructor would
                // run a foreach over a null m_TraceTopics and throw NullReferenceException.
                m_editForm = new EditForm(this);
            }

            #region IDisplayTreeNode_t
            /// <summary>
            /// Returns null only when m_editForm is not this node's EditForm. Otherwise it always
            /// returns a filter, even when no topics are selected, in which case the filter carries
            /// an empty name vector; the within-scope node below returns null in that case instead.
            /// </summary>
            public override ILogFilter BuildFilterCriteria()
            {
                ILogFilter pFilterCriteria = null;
                EditForm pEditForm = m_editForm as EditForm;
                if (pEditForm != null)
                {
                    LogFilterOnTopicName pLogFilter = new LogFilterOnTopicName();

                    // The enabled flag comes straight from the form's check box, so a disabled
                    // node still produces a filter object, just one marked disabled.
                    pLogFilter.set_enabled(pEditForm.m_EnableThisFilter.Checked);

                    StringVector_t topicNames = new StringVector_t();
                    // Takes the text of every row in the selected list, including names typed in
                    // by label editing, not only names that came from m_TraceTopics.
                    foreach (ListViewItem item in pEditForm.listSelectedTopics.Items)
                    {
                        topicNames.Add(item.Text);
                    }
                    pLogFilter.set_topic_names(topicNames);

                    pFilterCriteria = pLogFilter;

                    // When invert is checked, the caller receives the wrapper returned by
                    // invert_filter rather than the LogFilterOnTopicName itself.
                    if (pFilterCriteria != null && pEditForm.m_InvertThisFilter.Checked)
                        pFilterCriteria = invert_filter(pFilterCriteria);
                }

                return pFilterCriteria;
            }

            /// <summary>
            /// Silently does nothing for a null filter, for a filter of any other type, or when the
            /// edit form is missing, so callers can pass any ILogFilter without checking its type
            /// first.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria)
            {
                if (filterCriteria == null)
                    return;
                LogFilterOnTopicName filter = filterCriteria as LogFilterOnTopicName;
                if (filter == null)
                    return;

                EditForm pEditForm = m_editForm as EditForm;
                if (pEditForm == null)
                    return;

                // The strikeout font is set only for a disabled filter; when the filter is
                // enabled, NodeFont is left as it was.
                pEditForm.m_EnableThisFilter.Checked = filter.is_enabled();
                if (!pEditForm.m_EnableThisFilter.Checked)
                    NodeFont = FilterConfigDlg.GetStrikeoutFont();
                StateImageIndex = pEditForm.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;

                // The include/exclude icon follows the invert check box as it stands on the form
                // at this moment; this method does not change that check box from the filter.
                ImageIndex = pEditForm.m_InvertThisFilter.Checked ? FilterConfigDlg.IMAGE_EXCLUDE_FILTER : FilterConfigDlg.IMAGE_INCLUDE_FILTER;
                SelectedImageIndex = ImageIndex;

                // Both lists are cleared because the constructor already filled All Topics with
                // every trace topic; without clearing, a reload would add rows again and duplicate
                // them.
                pEditForm.listSelectedTopics.Items.Clear();
                pEditForm.listAllTopics.Items.Clear();

                StringVector_t selectedTopics = new StringVector_t();
                // get_topic_names fills the vector passed in, so a new empty vector is created for
                // it first.
                filter.get_topic_names(selectedTopics);

                foreach (string topicName in selectedTopics)
                {
                    pEditForm.listSelectedTopics.Items.Add(topicName);
                }

                // Example: trace topics {A, B, C} and a filter holding {B, X*} give Selected = {B,
                // X*} and All = {A, C}. The match is an exact, case-sensitive string comparison,
                // so X* hides no topic, and selected names unknown to m_TraceTopics still appear.
                foreach (string theTopicName in m_TraceTopics)
                {
                    bool bIncludeThisTopicInAllTopicsList = true;

                    foreach (ListViewItem anItem in pEditForm.listSelectedTopics.Items)
                    {
                        if (anItem.Text == theTopicName)
                        {
                            bIncludeThisTopicInAllTopicsList = false;
                            break;
                        }
                    }

                    if (bIncludeThisTopicInAllTopicsList)
                    {
                        pEditForm.listAllTopics.Items.Add(theTopicName);
                    }
                }

                // Refreshes the tree node caption from the lists just rebuilt.
                pEditForm.SetNodeText();
            }

            /// <summary>
            /// Topic selections are never rejected, so this node never blocks the dialog from
            /// closing.
            /// </summary>
            public override bool validate(ref string strCustomMessage)
            {
                // default implementation is that there is no validation done...
                return true;
            }
            #endregion

            #region "EditForm class"
            public partial class EditForm : IDisplayEditBase
            {
                /// <summary>
                /// A name sits in only one of the two lists at a time: Add and Del move rows
                /// between listAllTopics and listSelectedTopics instead of copying them.
                /// </summary>
                internal System.Windows.Forms.ListView listAllTopics;
                internal System.Windows.Forms.ListView listSelectedTopics;
                internal System.Windows.Forms.Label labelSelectedTopics;
                internal System.Windows.Forms.Label labelAllTopics;
                internal System.Windows.Forms.Button buttonAdd;
                internal System.Windows.Forms.Button buttonDel;

                /// <summary>
                /// Builds the controls by hand and places them relative to the base form's enable
                /// and invert check boxes. For that reason the base constructor, which runs first,
                /// must already have created m_EnableThisFilter and m_InvertThisFilter.
                /// </summary>
                public EditForm(IDisplayTreeNode treeNode)
                    : base(treeNode)
                {
                    // Layout is suspended while controls are sized and added, then resumed once at
                    // the end.
                    this.SuspendLayout();

                    //the form
                    m_EditFormLabel.Text = "Topic Settings";

                    //
                    // labelSelectedTopics
                    //
                    this.labelSelectedTopics = new System.Windows.Forms.Label();
                    this.labelSelectedTopics.AutoSize = true;
                    this.labelSelectedTopics.Name = "labelSelectedTopics";
                    this.labelSelectedTopics.Left = m_EnableThisFilter.Left;
                    // Places the new controls under the invert check box inherited from
                    // IDisplayEditBase, leaving a 6-pixel gap.
                    this.labelSelectedTopics.Top = m_InvertThisFilter.Bottom + 6;
                    this.labelSelectedTopics.Width = 170;
                    this.labelSelectedTopics.Height = 17;
                    this.labelSelectedTopics.Visible = true;
                    this.labelSelectedTopics.Text = "&Selected Topics: (use '*' to wildcard the subsystem name)";
                    this.labelSelectedTopics.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.labelSelectedTopics.TabIndex = 10;

                    //
                    // listSelectedTopics
                    //
                    this.listSelectedTopics = new System.Windows.Forms.ListView();
                    this.listSelectedTopics.Name = "listSelectedTopics";
                    this.listSelectedTopics.View = System.Windows.Forms.View.Details;
                    this.listSelectedTopics.Left = labelSelectedTopics.Left;
                    this.listSelectedTopics.Top = labelSelectedTopics.Bottom + 3;
                    this.listSelectedTopics.Height = 85;
                    // Stretches to the client width with a 6-pixel right margin. For example, a
                    // 500-pixel client width and a left of 12 give a width of 482; the right
                    // anchor then keeps that margin when the form is resized.
                    this.listSelectedTopics.Width = this.ClientSize.Width - listSelectedTopics.Left - 6;
                    this.listSelectedTopics.Visible = true;
                    // With ascending sorting, moved or typed names take their place in
                    // alphabetical order rather than being appended at the end.
                    this.listSelectedTopics.Sorting = System.Windows.Forms.SortOrder.Ascending;
                    this.listSelectedTopics.TabStop = true;
                    this.listSelectedTopics.TabIndex = 11;
                    this.listSelectedTopics.MultiSelect = true;
                    this.listSelectedTopics.HideSelection = false;
                    this.listSelectedTopics.FullRowSelect = true;
                    this.listSelectedTopics.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
                    this.listSelectedTopics.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
                    this.listSelectedTopics.SizeChanged += new System.EventHandler(this.list_SizeChanged);
                    this.listSelectedTopics.DoubleClick += new System.EventHandler(this.listSelectedTopics_DoubleClick);
                    // Label editing lets the user type a topic name directly into the selected
                    // list, for example a wildcard entry that is not in the known topics.
                    this.listSelectedTopics.LabelEdit = true;
                    this.listSelectedTopics.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listSelectedTopics_AfterLabelEdit);
                    // A single headerless column is created as wide as the list; list_SizeChanged
                    // keeps it fitted afterwards.
                    this.listSelectedTopics.Columns.Add("Topics", listSelectedTopics.Width);

                    //
                    // buttonAdd
                    //
                    this.buttonAdd = new System.Windows.Forms.Button();
                    this.buttonAdd.Name = "buttonAdd";
                    this.buttonAdd.Width = 60;
                    this.buttonAdd.Top = listSelectedTopics.Bottom + 3;
                    this.buttonAdd.Left = 150; //button should be right aligned, but that doesn't work until we know the default width of the sections of the form
                    this.buttonAdd.Height = 25;
                    this.buttonAdd.Visible = true;
                    this.buttonAdd.Text = "&Add";
                    this.buttonAdd.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.buttonAdd.TabStop = true;
                    this.buttonAdd.TabIndex = 12;
                    this.buttonAdd.Click += new System.EventHandler(this.buttonAddTopic_Click);

                    //
                    // buttonDel
                    //
                    this.buttonDel = new System.Windows.Forms.Button();
                    this.buttonDel.Name = "buttonDel";
                    this.buttonDel.Width = 60;
                    this.buttonDel.Top = buttonAdd.Top;
                    this.buttonDel.Left = buttonAdd.Right + 6; //button should be right aligned, but that doesn't work until we know the default width of the sections of the form
                    this.buttonDel.Height = 25;
                    this.buttonDel.Visible = true;
                    this.buttonDel.Text = "&Del";
                    this.buttonDel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.buttonDel.TabStop = true;
                    this.buttonDel.TabIndex = 13;
                    this.buttonDel.Click += new System.EventHandler(this.buttonDelTopic_Click);

                    //
                    // labelAllTopics
                    //
                    this.labelAllTopics = new System.Windows.Forms.Label();
                    this.labelAllTopics.Name = "labelAllTopics";
                    this.labelAllTopics.Width = 100;
                    this.labelAllTopics.Height = 17;
                    this.labelAllTopics.Left = labelSelectedTopics.Left;
                    // Works out so the label's bottom edge equals buttonDel.Bottom, which puts it
                    // 3 pixels above listAllTopics on the same row as the buttons. For example,
                    // buttonDel.Bottom = 200 gives Top = 200 + 3 - 17 - 3 = 183 and a bottom of
                    // 200, while the list starts at 203.
                    this.labelAllTopics.Top = buttonDel.Bottom + 3 - labelAllTopics.Height - 3;
                    this.labelAllTopics.Visible = true;
                    this.labelAllTopics.Text = "A&ll Topics:";
                    this.labelAllTopics.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.labelAllTopics.TabIndex = 14;

                    //
                    // listAllTopics
                    //
                    this.listAllTopics = new System.Windows.Forms.ListView();
                    this.listAllTopics.Name = "listAllTopics";
                    this.listAllTopics.View = System.Windows.Forms.View.Details;
                    this.listAllTopics.Left = listSelectedTopics.Left;
                    this.listAllTopics.Top = buttonDel.Bottom + 3;
                    // Fills the remaining client height with a 6-pixel bottom margin, and the
                    // four-way anchor makes this list the one that grows when the form is resized.
                    this.listAllTopics.Height = this.ClientSize.Height - 6 - listAllTopics.Top;
                    this.listAllTopics.Width = this.ClientSize.Width - 6 - listAllTopics.Left;
                    this.listAllTopics.Visible = true;
                    this.listAllTopics.Sorting = System.Windows.Forms.SortOrder.Ascending;
                    this.listAllTopics.TabStop = true;
                    this.listAllTopics.TabIndex = 15;
                    this.listAllTopics.MultiSelect = true;
                    this.listAllTopics.HideSelection = false;
                    this.listAllTopics.FullRowSelect = true;
                    this.listAllTopics.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
                    this.listAllTopics.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
                    this.listAllTopics.SizeChanged += new System.EventHandler(this.list_SizeChanged);
                    this.listAllTopics.DoubleClick += new System.EventHandler(this.listAllTopics_DoubleClick);
                    this.listAllTopics.Columns.Add("Topics", listAllTopics.Width);

                    //
                    // controls added to the form
                    //
                    this.Controls.Add(this.labelSelectedTopics);
                    this.Controls.Add(this.listSelectedTopics);
                    this.Controls.Add(this.buttonAdd);
                    this.Controls.Add(this.buttonDel);
                    this.Controls.Add(this.labelAllTopics);
                    this.Controls.Add(this.listAllTopics);

                    this.ResumeLayout(false);
                    // PerformLayout applies the anchors now that every control has its final
                    // bounds.
                    this.PerformLayout();

                    //populate the list of topics
                    TreeNodeTopicName treeNodeTopicName = m_treeNode as TreeNodeTopicName;
                    foreach (string aTopicName in treeNodeTopicName.m_TraceTopics)
                    {
                        listAllTopics.Items.Add(aTopicName);
                    }

                    //the list of selected topics need a context menu
                    if (listSelectedTopics.ContextMenuStrip == null)
                    {
                        listSelectedTopics.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
                    }
                    listSelectedTopics.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.selectedTopics_ContextMenuStrip_Opening);
                    {
                        ToolStripMenuItem item;
                        // ShortcutKeyDisplayString only shows the key text beside each item and
                        // does not register the key; keyboard use goes through the KeyUp handler
                        // attached below.
                        item = listSelectedTopics.ContextMenuStrip.Items.Add("&Insert", null, new System.EventHandler(this.selectedTopics_Insert)) as ToolStripMenuItem;
                        item.ShowShortcutKeys = true;
                        item.ShortcutKeyDisplayString = "Ins";

                        item = listSelectedTopics.ContextMenuStrip.Items.Add("&Delete", null, new System.EventHandler(this.selectedTopics_Delete)) as ToolStripMenuItem;
                        item.ShowShortcutKeys = true;
                        item.ShortcutKeyDisplayString = "Del";

                        item = listSelectedTopics.ContextMenuStrip.Items.Add("&Edit", null, new System.EventHandler(this.selectedTopics_Edit)) as ToolStripMenuItem;
                        item.ShowShortcutKeys = true;
                        item.ShortcutKeyDisplayString = "Space";

                        listSelectedTopics.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listSelectedTopics_KeyUp);

                        // The node caption is refreshed once the window handle exists, which
                        // covers the topics loaded before the form was shown.
                        this.HandleCreated += new System.EventHandler(this.EditForm_HandleCreated);
                    }
                }

                /// <summary>
                /// Focus starts on the list of available topics, since choosing from it is the
                /// usual first step.
                /// </summary>
                public override void setFocusToDefaultControl()
                {
                    listAllTopics.Focus();
                }


                void EditForm_HandleCreated(object sender, EventArgs e)
                {
                    SetNodeText();
                }

                /// <summary>
                /// Shared by both lists. It resizes the only column to the list width minus 10
                /// pixels; for example, a list 300 pixels wide gets a 290-pixel column. Lists with
                /// no columns are left alone.
                /// </summary>
                private void list_SizeChanged(object sender, EventArgs e)
                {
                    var list = sender as ListView;
                    if (list != null)
                    {
                        if (list.Columns.Count > 0)
                        {
                            list.Columns[0].Width = list.Width - 10;
                        }
                    }
                }

                /// <summary>
                /// Moves every selected row from All Topics to Selected Topics, then selects a
                /// nearby row in All Topics so repeated Add clicks can continue without the mouse.
                /// </summary>
                private void buttonAddTopic_Click(object sender, EventArgs e)
                {
                    int currentIndex = -1;
                    // Always takes SelectedIndices[0] because each RemoveAt shifts the later rows
                    // up and drops the moved row from the selection. For example, with rows 1 and
                    // 3 selected, row 1 moves first, the old row 3 becomes row 2, and it moves on
                    // the next pass.
                    while (listAllTopics.SelectedIndices.Count > 0)
                    {
                        currentIndex = listAllTopics.SelectedIndices[0];

                        listSelectedTopics.Items.Add(listAllTopics.Items[currentIndex].Text);

                        listAllTopics.Items.RemoveAt(currentIndex);
                    }

                    // Reselects the row that now sits where the last moved row was, clamped to the
                    // new end of the list. With 5 rows and rows 1 and 3 moved, currentIndex is 2
                    // and 3 rows remain, so row 2 is selected. If nothing was selected, or the
                    // list is now empty, the value stays -1 or drops to -1 and nothing is
                    // selected.
                    currentIndex = Math.Min(currentIndex, listAllTopics.Items.Count - 1);
                    if (currentIndex > -1)
                    {
                        listAllTopics.Items[currentIndex].Selected = true;
                    }

                    SetNodeText();
                }

                /// <summary>
                /// Mirror of buttonAddTopic_Click: moves selected rows from Selected Topics back to
                /// All Topics, using the same first-index loop and clamped reselection.
                /// </summary>
                private void buttonDelTopic_Click(object sender, EventArgs e)
                {
                    int currentIndex = -1;
                    while (listSelectedTopics.SelectedIndices.Count > 0)
                    {
                        currentIndex = listSelectedTopics.SelectedIndices[0];

                        listAllTopics.Items.Add(listSelectedTopics.Items[currentIndex].Text);

                        listSelectedTopics.Items.RemoveAt(currentIndex);
                    }

                    currentIndex = Math.Min(currentIndex, listSelectedTopics.Items.Count - 1);
                    if (currentIndex > -1)
                    {
                        listSelectedTopics.Items[currentIndex].Selected = true;
                    }

                    SetNodeText();
                }

                /// <summary>
                /// AfterLabelEdit fires before the ListView commits the new text to the item, so
                /// SetNodeText is queued with BeginInvoke to run after the edit is applied and to
                /// read the edited name.
                /// </summary>
                private void listSelectedTopics_AfterLabelEdit(object sender, LabelEditEventArgs e)
                {
                    this.BeginInvoke(new MethodInvoker(this.SetNodeText));
                }

                /// <summary>
                /// A double-click on a selected topic moves it back to All Topics, reusing the Del
                /// button logic on the row the click selected.
                /// </summary>
                private void listSelectedTopics_DoubleClick(object sender, EventArgs e)
                {
                    buttonDelTopic_Click(sender, new EventArgs());
                }

                /// <summary>
                /// A double-click on an available topic moves it into Selected Topics through the
                /// Add button logic.
                /// </summary>
                private void listAllTopics_DoubleClick(object sender, EventArgs e)
                {
                    buttonAddTopic_Click(sender, new EventArgs());
                }
            }
            #endregion
        }

        /// <summary>
        /// Function-name node built on the semicolon-separated list node. It supplies only the
        /// conversions between the list of items and LogFilterOnFunctionName and the enabled flag
        /// accessors.
        /// </summary>
        private class TreeNodeFunctionName : TreeNodeSemicolonSeparatedListBase
        {
            public TreeNodeFunctionName()
            {
                Text = "Function Name";
                // m_editForm is read here after the base constructor has run; if it is not an
                // EditForm, only the node text is set and the labels keep their defaults.
                EditForm pEditForm = m_editForm as EditForm;
                if (pEditForm != null)
                {
                    pEditForm.labelItems.Text = "Semi-colon separated list of function names to match:";
                    pEditForm.m_EditFormLabel.Text = "Function Name Settings";
                }
            }

            #region "virtual method implementations"
            /// <summary>
            /// Copies each item, in order, into a StringVector_t for the filter constructor. The
            /// enabled state is not set here; set_enabled below takes care of that.
            /// </summary>
            public override ILogFilter GetFilterObjectOnTheseItems(System.Collections.Generic.List<string> Items)
            {
                StringVector_t functionNames = new StringVector_t();
                foreach (string item in Items)
                {
                    functionNames.Add(item);
                }

                LogFilterOnFunctionName pLogFilter = new LogFilterOnFunctionName(functionNames);

                return pLogFilter;
            }

            /// <summary>
            /// Returns null for a null filter or a non-function-name filter, but an empty array,
            /// not null, for a function-name filter that holds no names.
            /// </summary>
            public override string[] LoadItemsFromThisFilterObject(ILogFilter filterCriteria)
            {
                if (filterCriteria == null)
                    return null;
                LogFilterOnFunctionName filter = filterCriteria as LogFilterOnFunctionName;
                if (filter == null)
                    return null;

                StringVector_t functionNames = new StringVector_t();
                filter.get_function_names(functionNames);

                // Copies by index into an array of exactly Count elements, so the result keeps the
                // filter's order; for example, a vector of {Foo, Bar} yields ["Foo", "Bar"].
                string[] names = new string[functionNames.Count];
                for (int i = 0; i < functionNames.Count; i++)
                {
                    names[i] = functionNames[i];
                }

                return names;
            }

            /// <summary>
            /// Does nothing unless filterCriteria is a LogFilterOnFunctionName.
            /// </summary>
            public override void set_enabled(ILogFilter filterCriteria, bool enabled)
            {
                if (filterCriteria == null)
                    return;
                LogFilterOnFunctionName filter = filterCriteria as LogFilterOnFunctionName;
                if (filter == null)
                    return;

                filter.set_enabled(enabled);
            }

            /// <summary>
            /// Reports true for null or a filter of another type, so such input never shows as
            /// disabled.
            /// </summary>
            public override bool is_enabled(ILogFilter filterCriteria)
            {
                if (filterCriteria == null)
                    return true; //w/e
                LogFilterOnFunctionName filter = filterCriteria as LogFilterOnFunctionName;
                if (filter == null)
                    return true; //w/e

                return filter.is_enabled();
            }
            #endregion
        }

        private partial class TreeNodeFilenameAndLine : IDisplayTreeNode
        {
            #region "EditForm class"
            public partial class EditForm : IDisplayEditBase
            {
                #region "event handlers"
                /// <summary>
                /// Ignores the click when the file name box is empty; otherwise appends a file/line
                /// entry and clears both boxes for the next one.
                /// </summary>
                private void buttonAdd_Click(object sender, EventArgs e)
                {
                    if (textFileName.Text != string.Empty)
                    {
                        uint lineNumber = 0;
                        try
                        {
                            // Any line text that Convert.ToUInt32 rejects becomes 0. For example,
                            // "42" gives 42, while "abc" or "" (FormatException) and "-1"
                            // (OverflowException) all give 0.
                            lineNumber = Convert.ToUInt32(textLineNumber.Text);
                        }
                        catch (Exception)
                        {
                            lineNumber = 0;
                        }

                        listFileNames.Items.Add(new FilenameAndLineDisplay(textFileName.Text, lineNumber));
                        SetNodeText();

                        // Selects the first row when this is the first entry or nothing was
                        // selected, so the list always has a selection after an add.
                        if (listFileNames.Items.Count == 1 || listFileNames.SelectedIndex == -1)
                        {
                            listFileNames.SelectedIndex = 0;
                        }

                        //reset the controls to facilitate editing of the next item...
                        textFileName.Text = string.Empty;
                        // The boxes are cleared only after the entry is added, because the new
                        // item was built from their text.
                        textLineNumber.Text = string.Empty;
                    }
                }

                /// <summary>
                /// A left click on a row copies that row's file name and line number into the text
                /// boxes, where they can be adjusted and added as a new entry.
                /// </summary>
                private void listFileNames_MouseClick(object sender, MouseEventArgs e)
                {
                    try
                    {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            //then this is the first time the mouse is clicking on the control
                            int currentMouseOverRow = listFileNames.IndexFromPoint(e.Location);
                            // IndexFromPoint returns -1 when the click lands on empty space below
                            // the last row, so such clicks leave the text boxes unchanged.
                            if (currentMouseOverRow > -1)
                            {
                                FilenameAndLineDisplay tempFileNameAndLineDisplay = listFileNames.Items[currentMouseOverRow] as FilenameAndLineDisplay;
                                if (tempFileNameAndLineDisplay != null)
                                {
                                    textFileName.Text = tempFileNameAndLineDisplay.fileName;
                                    textLineNumber.Text = tempFileNameAndLineDisplay.lineNumber.ToString();
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any exception raised while reading the row is swallowed, and it is
                        // reported only through this assertion in debug builds.
                        Debug.Assert(false); //shouldn't happen
                    }
                }
                #endregion

                #region "supporting functions"
                internal void SetNodeText()
                {
                    System.Text.StringBuilder theString = new System.Text.StringBuilder();
                    theString.Append("Filename/Line");

                    if (listFileNames.Items.Count > 0)
                    {
                        theString.Append(": ");

                        // The foreach casts each row to FilenameAndLineDisplay, so any other
                        // object type in listFileNames would throw InvalidCastException.
                        foreach (FilenameAndLineDisplay anItem in listFileNames.Items)
                        {
                            theString.Append(@"""");
                            theString.Append(anItem.ToString());
                            theString.Append(@""", "); //intentional trailing space...
                        }
                    }

                    m_treeNode.Text = theString.ToString();
                }

                /// <summary>
                /// A FileNameAndLine whose ToString gives the file:line text that the ListBox shows
                /// for each row and that SetNodeText quotes.
                /// </summary>
                public class FilenameAndLineDisplay : FileNameAndLine
                {
                    public FilenameAndLineDisplay()
                    {
                    }

                    public FilenameAndLineDisplay(string p_fileName, uint p_lineNumber)
                        : base(p_fileName, p_lineNumber)
                    {
                    }

                    public override string ToString()
                    {
                        return string.Format("{0}:{1}", this.fileName, this.lineNumber);
                    }
                }

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Within-scope node: holds a list of file/line pairs, which the edit form's note says
        /// apply only to Enter Scope/Exit Scope messages, and converts it to and from
        /// LogFilterOnWithinScope.
        /// </summary>
        private class TreeNodeWithinScope : IDisplayTreeNode
        {
            public TreeNodeWithinScope()
            {
                Text = "Within Scope";

                m_editForm = new EditForm(this);
            }

            #region IDisplayTreeNode_t
            /// <summary>
            /// Returns null when m_editForm is not an EditForm or when its list is empty, so an
            /// empty within-scope node yields no filter at all, even if it is enabled.
            /// </summary>
            public override ILogFilter BuildFilterCriteria()
            {
                ILogFilter pFilterCriteria = null;
                EditForm pEditForm = m_editForm as EditForm;
                if (pEditForm != null)
                {
                    if (pEditForm.listFileNames.Items.Count > 0)
                    {
                        FileNameAndLineVector_t pFileAndLines = new FileNameAndLineVector_t();

                        // Each display item is copied into a plain FileNameAndLine, so the filter
                        // receives base objects rather than the form's display subclass.
                        foreach (EditForm.FilenameAndLineDisplay anItem in pEditForm.listFileNames.Items)
                            pFileAndLines.Add(new FileNameAndLine(anItem.fileName, anItem.lineNumber));

                        LogFilterOnWithinScope pLogFilter = new LogFilterOnWithinScope(pFileAndLines);
                        if (pLogFilter == null)
                            return null;

                        pLogFilter.set_enabled(pEditForm.m_EnableThisFilter.Checked);

                        pFilterCriteria = pLogFilter;

                        // Inversion is applied last, after the enabled flag has been set on the
                        // inner filter.
                        if (pEditForm.m_InvertThisFilter.Checked)
                            pFilterCriteria = invert_filter(pFilterCriteria);
                    }

                }

                return pFilterCriteria;
            }

            /// <summary>
            /// Like the topic node's loader, it returns silently on a null filter, the wrong filter
            /// type or a missing edit form, then sets the check box, strikeout font and icons
            /// before filling the list.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria)
            {
                if (filterCriteria == null)
                    return;
                LogFilterOnWithinScope filter = filterCriteria as LogFilterOnWithinScope;
                if (filter == null)
                    return;

                EditForm pEditForm = m_editForm as EditForm;
                if (pEditForm == null)
                    return;

                pEditForm.m_EnableThisFilter.Checked = filter.is_enabled();
                if (!pEditForm.m_EnableThisFilter.Checked)
                    NodeFont = FilterConfigDlg.GetStrikeoutFont();
                StateImageIndex = pEditForm.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;

                // As with topics, the icon follows the invert check box as it currently stands on
                // the form.
                ImageIndex = pEditForm.m_InvertThisFilter.Checked ? FilterConfigDlg.IMAGE_EXCLUDE_FILTER : FilterConfigDlg.IMAGE_INCLUDE_FILTER;
                SelectedImageIndex = ImageIndex;

                // get_file_and_lines fills the vector passed in; each entry is wrapped as a
                // display item and appended to whatever listFileNames already holds.
                FileNameAndLineVector_t pFileAndLines = new FileNameAndLineVector_t();
                filter.get_file_and_lines(pFileAndLines);
                foreach (FileNameAndLine anItem in pFileAndLines)
                {
                    pEditForm.listFileNames.Items.Add(new EditForm.FilenameAndLineDisplay(anItem.fileName, anItem.lineNumber));
                }

                // Selects the first entry when any were loaded, so the Delete button has a target
                // straight away.
                if (pEditForm.listFileNames.Items.Count > 0)
                {
                    pEditForm.listFileNames.SelectedIndex = 0;
                }

                pEditForm.SetNodeText();
            }

            /// <summary>
            /// File/line entries are never rejected here.
            /// </summary>
            public override bool validate(ref string strCustomMessage)
            {
                // default implementation is that there is no validation done...
                return true;
            }
            #endregion

            #region "EditForm class"
            /// <summary>
            /// Edit form for the within-scope node: file name and line number boxes with an Add
            /// button on the left, and the entry list with a Delete button on the right.
            /// </summary>
            public class EditForm : IDisplayEditBase
            {
                internal System.Windows.Forms.Label labelFileName;
                internal System.Windows.Forms.TextBox textFileName;
                internal System.Windows.Forms.Label labelLineNumber;
                internal System.Windows.Forms.TextBox textLineNumber;
                internal System.Windows.Forms.Label labelImportantMessage;

                internal System.Windows.Forms.Button buttonAdd;
                internal System.Windows.Forms.Button buttonDel;

                internal System.Windows.Forms.ListBox listFileNames;

                public EditForm(IDisplayTreeNode treeNode)
                    : base(treeNode)
                {
                    // The ClientSize of 709x340 set next must come before the controls, because
                    // buttonDel.Left and the list's height and width are computed from it.
                    this.SuspendLayout();

                    //the form
                    this.ClientSize = new System.Drawing.Size(709, 340);
                    m_EditFormLabel.Text = "Within Scope Settings";

                    //
                    // labelFileName
                    //
                    this.labelFileName = new System.Windows.Forms.Label();
                    this.labelFileName.Name = "labelFileName";
                    this.labelFileName.Left = m_EnableThisFilter.Left;
                    // A 10-pixel gap under the inherited invert check box, larger than the 6
                    // pixels used on the topic form.
                    this.labelFileName.Top = m_InvertThisFilter.Bottom + 10;
                    this.labelFileName.Width = 175;
                    this.labelFileName.Height = 17;
                    this.labelFileName.Visible = true;
                    this.labelFileName.Text = "&File Name:";
                    this.labelFileName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.labelFileName.TabIndex = 10;

                    //
                    // textFileName
                    //
                    this.textFileName = new System.Windows.Forms.TextBox();
                    this.textFileName.Name = "textFileName";
                    this.textFileName.Left = m_EnableThisFilter.Left;
                    this.textFileName.Top = labelFileName.Bottom + 3;
                    this.textFileName.Width = labelFileName.Width;
                    this.textFileName.Height = 17;
                    this.textFileName.Visible = true;
                    this.textFileName.Text = string.Empty;
                    this.textFileName.Multiline = false;
                    this.textFileName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.textFileName.TabStop = true;
                    this.textFileName.TabIndex = 11;

                    //
                    // labelLineNumber
                    //
                    this.labelLineNumber = new System.Windows.Forms.Label();
                    this.labelLineNumber.Name = "labelLineNumber";
                    this.labelLineNumber.Left = labelFileName.Left;
                    this.labelLineNumber.Top = textFileName.Bottom + 10;
                    this.labelLineNumber.Width = 175;
                    this.labelLineNumber.Height = 17;
                    this.labelLineNumber.Visible = true;
                    this.labelLineNumber.Text = "&Line Number:";
                    this.labelLineNumber.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.labelLineNumber.TabIndex = 12;

                    //
                    // textLineNumber
                    //
                    this.textLineNumber = new System.Windows.Forms.TextBox();
                    this.textLineNumber.Name = "textLineNumber";
                    this.textLineNumber.Left = labelLineNumber.Left;
                    this.textLineNumber.Top = labelLineNumber.Bottom + 3;
                    this.textLineNumber.Width = labelFileName.Width;
                    this.textLineNumber.Height = 17;
                    this.textLineNumber.Visible = true;
                    this.textLineNumber.Text = string.Empty;
                    this.textLineNumber.Multiline = false;
                    this.textLineNumber.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.textLineNumber.TabStop = true;
                    this.textLineNumber.TabIndex = 13;

                    //
                    // buttonAdd
                    //
                    this.buttonAdd = new System.Windows.Forms.Button();
                    this.buttonAdd.Name = "buttonAdd";
                    this.buttonAdd.Width = 60;
                    this.buttonAdd.Top = textLineNumber.Bottom + 6;
                    // Right-aligns Add with the line number box: its left edge is the box's right
                    // edge minus its 60-pixel width.
                    this.buttonAdd.Left = textLineNumber.Right - buttonAdd.Width;
                    this.buttonAdd.Height = 25;
                    this.buttonAdd.Visible = true;
                    this.buttonAdd.Text = "&Add";
                    this.buttonAdd.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.buttonAdd.TabStop = true;
                    this.buttonAdd.TabIndex = 14;
                    this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);

                    //
                    // buttonDel
                    //
                    this.buttonDel = new System.Windows.Forms.Button();
                    this.buttonDel.Name = "buttonDel";
                    this.buttonDel.Width = 60;
                    this.buttonDel.Top = m_EnableThisFilter.Top;
                    // With the 709-pixel client width this gives 709 - 6 - 60 = 643, so the
                    // button's right edge lands at 703, 6 pixels in from the edge; the right
                    // anchor keeps it there when the form is resized.
                    this.buttonDel.Left = this.ClientSize.Width - 6 - buttonDel.Width; //button should be right aligned, but that doesn't work until we know the default width of the sections of the form
                    this.buttonDel.Height = 25;
                    this.buttonDel.Visible = true;
                    this.buttonDel.Text = "&Delete";
                    this.buttonDel.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
                    this.buttonDel.TabStop = true;
                    this.buttonDel.TabIndex = 15;
                    this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);

                    //
                    // labelImportantMessage
                    //
                    this.labelImportantMessage = new System.Windows.Forms.Label();
                    this.labelImportantMessage.Name = "labelImportantMessage";
                    this.labelImportantMessage.Left = labelFileName.Left;
                    this.labelImportantMessage.Top = buttonAdd.Bottom + 30;
                    this.labelImportantMessage.Width = 175;
                    this.labelImportantMessage.Height = 40;
                    this.labelImportantMessage.Visible = true;
                    // Shown under the Add button so the user sees which messages these entries
                    // affect.
                    this.labelImportantMessage.Text = "NOTE: filenames that are not Enter Scope/Exit Scope messages will be ignored!";
                    this.labelImportantMessage.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
                    this.labelImportantMessage.TabIndex = 99;

                    //
                    // listFileNames
                    //
                    this.listFileNames = new System.Windows.Forms.ListBox();
                    this.listFileNames.Name = "listFileNames";
                    this.listFileNames.Top = buttonDel.Bottom + 6;
                    // The list starts 15 pixels right of the text boxes and stretches to
                    // buttonDel's right edge, so its right side lines up with the Delete button.
                    // For example, a left edge of 202 gives a width of 703 - 202 = 501.
                    this.listFileNames.Left = textFileName.Right + 15;
                    // The height leaves a 9-pixel bottom margin, 6 plus 3, under the 340-pixel
                    // client height.
                    this.listFileNames.Height = this.ClientSize.Height - 6 - listFileNames.Top - 3;
                    this.listFileNames.Width = buttonDel.Right - listFileNames.Left;
                    this.listFileNames.Visible = true;
                    // The list stays unsorted, so entries appear in the order they were added or
                    // loaded, and that order is passed to the filter.
                    this.listFileNames.Sorted = false;
                    this.listFileNames.TabStop = true;
                    this.listFileNames.TabIndex = 16;
                    this.listFileNames.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
                    this.listFileNames.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listFileNames_MouseClick);

                    //
                    // added to the form
                    //
                    this.Controls.Add(this.labelFileName);
                    this.Controls.Add(this.textFileName);
                    this.Controls.Add(this.labelLineNumber);
                    this.Controls.Add(this.textLineNumber);
                    this.Controls.Add(this.buttonAdd);
                    this.Controls.Add(this.buttonDel);
                    this.Controls.Add(this.labelImportantMessage);
                    this.Controls.Add(this.listFileNames);

                    this.ResumeLayout(false);
                    this.PerformLayout();
                }

                /// <summary>
                /// Focus starts in the file name box, ready for typing the first entry.
                /// </summary>
                public override void setFocusToDefaultControl()
                {
                    textFileName.Focus();
                }

                #region "event handlers"
                /// <summary>
                /// Removes the selected entry and keeps a selection on a neighbour. With 3 rows,
                /// deleting row 2 leaves 2 rows, so row 1 (the new last row) is selected; deleting
                /// row 0 selects the new row 0. Nothing happens when no row is selected.
                /// </summary>
                private void buttonDel_Click(object sender, EventArgs e)
                {
                    int currentIndex = listFileNames.SelectedIndex;
                    if (currentIndex != -1)
                    {
                        listFileNames.Items.RemoveAt(currentIndex);

                        if (listFileNames.Items.Count > currentIndex)
                        {
                            listFileNames.SelectedIndex = currentIndex;
                        }
                        else if (listFileNames.Items.Count > 0)
                        {
                            listFileNames.SelectedIndex = listFileNames.Items.Count - 1;
                        }
                        SetNodeText();
                    }
                }

                /// <summary>
                /// Same add steps as the file/line form: an empty file name is ignored, unreadable
                /// line text becomes 0, the caption is refreshed, the first row is selected if
                /// needed and both boxes are cleared.
                /// </summary>
                private void buttonAdd_Click(object sender, EventArgs e)
                {
                    if (textFileName.Text != string.Empty)
                    {
                        uint lineNumber = 0;
                        try
                        {
                            lineNumber = Convert.ToUInt32(textLineNumber.Text);
                        }
                        catch (Exception)
                        {
                            lineNumber = 0;
                        }

                        listFileNames.Items.Add(new FilenameAndLineDisplay(textFileName.Text, lineNumber));
                        SetNodeText();

                        if (listFileNames.Items.Count == 1 || listFileNames.SelectedIndex == -1)
                        {
                            listFileNames.SelectedIndex = 0;
                        }

                        //reset the controls to facilitate editing of the next item...
                        textFileName.Text = string.Empty;
                        textLineNumber.Text = string.Empty;
                    }
                }

                /// <summary>
                /// A left click on a row loads that entry into the text boxes, and a click below
                /// the last row (index -1) is ignored; exceptions are swallowed and only asserted
                /// in debug builds.
                /// </summary>
                private void listFileNames_MouseClick(object sender, MouseEventArgs e)
                {
                    try
                    {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            //then this is the first time the mouse is clicking on the control
                            int currentMouseOverRow = listFileNames.IndexFromPoint(e.Location);
                            if (currentMouseOverRow > -1)
                            {
                                FilenameAndLineDisplay tempFileNameAndLineDisplay = listFileNames.Items[currentMouseOverRow] as FilenameAndLineDisplay;
                                if (tempFileNameAndLineDisplay != null)
                                {
                                    textFileName.Text = tempFileNameAndLineDisplay.fileName;
                                    textLineNumber.Text = tempFileNameAndLineDisplay.lineNumber.ToString();
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        Debug.Assert(false); //shouldn't happen
                    }
                }
                #endregion

                #region "supporting functions"
                internal void SetNodeText()
                {
                    System.Text.StringBuilder theString = new System.Text.StringBuilder();
                    theString.Append("Within Scope");

                    if (listFileNames.Items.Count > 0)
                    {
                        theString.Append(": ");

                        // Every row must be a FilenameAndLineDisplay, or the cast in this foreach
                        // throws.
                        foreach (FilenameAndLineDisplay anItem in listFileNames.Items)
                        {
                            theString.Append(@"""");
                            theString.Append(anItem.ToString());
                            theString.Append(@""", "); //intentional trailing space...
                        }
                    }

                    m_treeNode.Text = theString.ToString();
                }

                /// <summary>
                /// The display subclass used by this form's list. Its ToString gives file:line,
                /// which the ListBox shows and SetNodeText quotes; BuildFilterCriteria converts
                /// these items back to plain FileNameAndLine objects.
                /// </summary>
                public class FilenameAndLineDisplay : FileNameAndLine
                {
                    public FilenameAndLineDisplay()
                    {
                    }

                    public FilenameAndLineDisplay(string p_fileName, uint p_lineNumber)
                        : base(p_fileName, p_lineNumber)
                    {
                    }

                    public override string ToString()
                    {
                        return string.Format("{0}:{1}", this.fileName, this.lineNumber);
                    }
                }
                #endregion
            }
            #endregion
        }
    }

}
