/*
 * Builds the leaf nodes of the filter-configuration tree for thread IDs, user message types,
 * exception unwind, bookmarks and trace level. Each node is paired with a nested EditForm whose
 * controls hold its settings. A node's BuildFilterCriteria reads its edit form and returns a
 * matching LogFilterOn* object, wrapped by invert_filter when the invert checkbox is ticked.
 * LoadFilterCriteria goes the other way: it copies a saved filter's enabled flag and values into
 * the form, then refreshes the node's font, icons and caption. Edit-form event handlers keep the
 * node caption in step with the controls while the user edits them. The thread ID node instead
 * converts a list of item strings to and from a filter through its list base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using PELMEDEX.LogViewer.Properties;

namespace PELMEDEX.LogViewer {
    public partial class FilterConfigDlg : System.Windows.Forms.Form {

        #region node stuff

        abstract partial class TreeNodeSemicolonSeparatedListBase : IDisplayTreeNode {

            public partial class EditForm : IDisplayEditBase {

                /// <summary>
                /// Rebuilds the caption as the part of the node text before the first colon, plus
                /// ': ' and the typed list, so repeated edits replace the suffix instead of piling
                /// it up. For example, 'Thread ID: 1a;2b' with the box changed to '3c' becomes
                /// 'Thread ID: 3c'.
                /// </summary>
                private void textItems_TextChanged(object sender, System.EventArgs e) {
                    StringBuilder strNodeText = new StringBuilder();
                    int iFirstColon = m_treeNode.Text.IndexOf(':');
                    if ( iFirstColon > -1 ) {
                        strNodeText.Append(m_treeNode.Text.Substring(0, iFirstColon));
                    }
                    else {
                        strNodeText.Append(m_treeNode.Text);
                    }
                    // An empty box adds no colon, so clearing the list leaves just the bare
                    // prefix, e.g. 'Thread ID'.
                    if (( textItems.Text != null ) && ( textItems.Text != string.Empty )) {
                        strNodeText.Append(": ");
                        strNodeText.Append(textItems.Text);
                    }
                    m_treeNode.Text = strNodeText.ToString();
                }
            } // EditForm

        } // TreeNodeSemicolonSeparatedListBase

        /// <summary>
        /// Thread ID filter node: the semicolon-separated item list handled by the base class is
        /// turned into a LogFilterOnThreadId and back.
        /// </summary>
        class TreeNodeThreadID : TreeNodeSemicolonSeparatedListBase {

            public TreeNodeThreadID() {
                Text = "Thread ID";
                // The labels are only customised when m_editForm holds the list base's EditForm;
                // any other form is left untouched.
                EditForm editForm = m_editForm as EditForm;
                if ( editForm != null ) {
                    editForm.labelItems.Text = "Semi-colon separated list of Thread IDs to match:";
                    editForm.m_EditFormLabel.Text = "Thread ID Settings";
                }
            }

            /// <summary>
            /// Parses each item as base 16, so '1a2b' and '0x1a2b' give the same ID, because
            /// Convert.ToUInt64 with base 16 accepts an optional 0x prefix. A non-hex item throws
            /// FormatException and one wider than 64 bits throws OverflowException; either way this
            /// method returns no filter. An empty list yields a filter with no IDs.
            /// </summary>
            public override ILogFilter GetFilterObjectOnTheseItems(System.Collections.Generic.List<string> Items) {
                UInt64Vector_t threadIds = new UInt64Vector_t();
                UInt64 iTID;
                foreach (string strItem in Items) {
                    // thread ids are normally in hex
                    iTID = Convert.ToUInt64(strItem, 16);
                    threadIds.Add(iTID);
                }
                LogFilterOnThreadId logfilter = new LogFilterOnThreadId(threadIds);
                // don't invert this or enable it

                return (logfilter);
            }

            /// <summary>
            /// Returns null when there is no filter or it isn't a thread ID filter. Otherwise each
            /// ID is written as lowercase hex with a 0x prefix, e.g. 6700 becomes '0x1a2c', which
            /// GetFilterObjectOnTheseItems parses back to the same value.
            /// </summary>
            public override string[] LoadItemsFromThisFilterObject(ILogFilter filterCriteria) {
                if (filterCriteria == null) {
                    return null;
                }

                LogFilterOnThreadId filter = filterCriteria as LogFilterOnThreadId;
                if ( filter == null ) {
                    return null;
                }

                UInt64Vector_t vector = new UInt64Vector_t();
                // The filter fills the vector passed in, and the item array is then sized from
                // that vector's count.
                filter.get_thread_ids(vector);
                string[] items = new string[vector.Count];
                for ( int i=0; i<vector.Count; ++i ) {
                    items[i] = string.Format("0x{0}", vector[i].ToString("x"));
                }

                return (items);
            }

            /// <summary>
            /// Silently ignores a null or non-thread-ID filter, so callers need not check the type
            /// first.
            /// </summary>
            public override void set_enabled(ILogFilter filterCriteria, bool enabled) {
                if (filterCriteria == null) {
                    return;
                }
                LogFilterOnThreadId filter = filterCriteria as LogFilterOnThreadId;
                if ( filter == null ) {
                    return;
                }
                filter.set_enabled(enabled);
            }

            /// <summary>
            /// Reports true for a null or foreign filter, so a missing filter counts as enabled
            /// rather than disabled.
            /// </summary>
            public override bool is_enabled(ILogFilter filterCriteria) {
                if (filterCriteria == null) {
                    return true;
                }
                LogFilterOnThreadId filter = filterCriteria as LogFilterOnThreadId;
                if (filter == null) {
                    return true;
                }
                return (filter.is_enabled());
            }
        } // TreeNodeThreadID

        /// <summary>
        /// Message type filter node: the edit form lists a fixed set of user message subtypes for
        /// multi-selection, and the selected subtypes become a LogFilterOnUserMsgType.
        /// </summary>
        class TreeNodeUserMessageType : IDisplayTreeNode {

            #region message type list list-view item

            /// <summary>
            /// List row that carries its EUserMsgSubtype, so a selected row maps back to a filter
            /// value without parsing its display text.
            /// </summary>
            class UserMessageTypeListItem : ListViewItem {
                EUserMsgSubtype m_type;
                public UserMessageTypeListItem(EUserMsgSubtype type, string text, int iImageIndex)
                    : base() {
                    m_type = type;
                    Text = text;
                    ImageIndex = iImageIndex;
                }

                public EUserMsgSubtype Type {
                    get { return (m_type); }
                }

                /// <summary>
                /// Returns the enum name, not the display text shown in the row.
                /// </summary>
                public override string ToString() {
                    return (m_type.ToString());
                }
            }

            #endregion


            /// <summary>
            /// Adds a multi-select list of message types beneath the base form's enable and invert
            /// checkboxes.
            /// </summary>
            public class EditForm : IDisplayEditBase {
                internal System.Windows.Forms.ListView listMessageTypes;
                internal System.Windows.Forms.ImageList imagesMessageTypes;

                public EditForm(IDisplayTreeNode treeNode) :
                    base(treeNode) {
                    m_EditFormLabel.Text = "Message Type Settings";

                    listMessageTypes = new System.Windows.Forms.ListView();
                    listMessageTypes.Name = "listMessageTypes";
                    listMessageTypes.View = System.Windows.Forms.View.Details;
                    // Placed under the invert checkbox and sized to fill the rest of the client
                    // area with a 6-pixel margin; anchoring on all four sides then lets it grow
                    // and shrink with the form.
                    listMessageTypes.Left = m_EnableThisFilter.Left;
                    listMessageTypes.Top = m_InvertThisFilter.Bottom + 6;
                    listMessageTypes.Height = this.ClientSize.Height - 6 - listMessageTypes.Top;
                    listMessageTypes.Width = this.ClientSize.Width - 6 - listMessageTypes.Left;
                    listMessageTypes.Visible = true;
                    listMessageTypes.Sorting = System.Windows.Forms.SortOrder.None;
                    listMessageTypes.TabStop = true;
                    listMessageTypes.TabIndex = 10;
                    // MultiSelect lets one filter cover several types, and HideSelection false
                    // keeps the chosen rows highlighted when focus moves to another control.
                    listMessageTypes.MultiSelect = true;
                    listMessageTypes.HideSelection = false;
                    listMessageTypes.FullRowSelect = true;
                    listMessageTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
                    listMessageTypes.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
                    // Keeps the single column as wide as the list whenever the list is resized.
                    listMessageTypes.SizeChanged += new System.EventHandler(listMessageTypes_SizeChanged);

                    //
                    // imagesMessageTypes
                    //
                    this.imagesMessageTypes = new System.Windows.Forms.ImageList();
                    this.imagesMessageTypes.ImageSize = new System.Drawing.Size(16, 16);

                    // The 16x16 icons are cut from an image strip held in the LogListView
                    // resources, so the image indices given to the rows below are positions in
                    // that strip; cyan pixels are drawn transparent.
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PELMEDEX.LogViewer.LogListView));
                    this.imagesMessageTypes.Images.AddStrip(((System.Drawing.Image)(resources.GetObject("imagesMessageTypes.ImageStream"))));
                    this.imagesMessageTypes.TransparentColor = System.Drawing.Color.Cyan;
                    listMessageTypes.SmallImageList = imagesMessageTypes;

                    Controls.Add(listMessageTypes);

                    // Details view shows items only through its columns, so one column is added
                    // first, starting at the full list width.
                    listMessageTypes.Columns.Add("MessageType", listMessageTypes.Width);
                    // Rows are added in this fixed order, which is also the order their names
                    // appear in the caption and in the filter's type list; the third argument
                    // picks the row's icon.
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_start_logging, "Start Tracing", 0));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_stop_logging, "Stop Tracing", 1));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_note, "Note", 2));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_warning, "Warning", 3));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_error, "Error", 4));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_assert, "Assert", 4));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_scope_enter, "Enter Scope", 5));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_scope_exit, "Exit Scope", 6));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_generic_ctor, "Object Creation", 7));
                    listMessageTypes.Items.Add(new UserMessageTypeListItem(EUserMsgSubtype.user_msg_type_generic_dtor, "Object Destruction", 8));

                    // Every selection change rewrites the tree node caption through SetNodeText.
                    listMessageTypes.SelectedIndexChanged += new System.EventHandler(listMessageTypes_SelectedIndexChanged);

                    HandleCreated += new System.EventHandler(EditForm_HandleCreated);
                }

                public override void setFocusToDefaultControl() {
                    listMessageTypes.Focus();
                }

                private void EditForm_HandleCreated(object sender, System.EventArgs e) {
                    SetNodeText();
                }

                /// <summary>
                /// Sets the column 10 pixels narrower than the list so the row text follows the
                /// form's width; the count check covers any resize that happens before the column
                /// exists.
                /// </summary>
                private void listMessageTypes_SizeChanged(object sender, System.EventArgs e) {
                    if (listMessageTypes.Columns.Count > 0) {
                        listMessageTypes.Columns[0].Width = listMessageTypes.Width - 10;
                    }
                }

                private void listMessageTypes_SelectedIndexChanged(object sender, System.EventArgs e) {
                    SetNodeText();
                }

                /// <summary>
                /// Builds 'Message Type' followed, when anything is selected, by a colon and each
                /// selected row's text in quotes. Selecting Note and Error gives 'Message Type:
                /// "Note", "Error", ', while selecting nothing leaves plain 'Message Type'.
                /// </summary>
                internal void SetNodeText() {
                    StringBuilder strNodeText = new StringBuilder();
                    strNodeText.Append("Message Type");

                    // if any of the items in list box are selected, 
                    // add list of selected levels to node's text
                    bool bFirstItem = true;
                    // Rows are visited in list order, so the caption follows the list's order, not
                    // the order in which the user clicked.
                    foreach (UserMessageTypeListItem item in listMessageTypes.Items) {
                        if ( item.Selected ) {
                            if ( bFirstItem ) {
                                strNodeText.Append(": ");
                                bFirstItem = false;
                            }

                            strNodeText.Append("\"");
                            strNodeText.Append(item.Text);
                            strNodeText.Append("\", ");
                        }
                    }

                    m_treeNode.Text = strNodeText.ToString();
                }
            } // EditForm

            /// <summary>
            /// Each node creates and keeps its own edit form in m_editForm; BuildFilterCriteria and
            /// LoadFilterCriteria read it back by casting to this node's EditForm type.
            /// </summary>
            public TreeNodeUserMessageType() {
                Text = "Message Type";

                m_editForm = new EditForm(this);
            }

            /// <summary>
            /// Returns null if m_editForm is not this node's EditForm. Otherwise it builds a filter
            /// whose enabled flag comes from the enable checkbox and whose subtype list holds the
            /// selected rows' types. When the invert checkbox is ticked, the result is whatever
            /// invert_filter wraps it in, so callers cannot assume a LogFilterOnUserMsgType comes
            /// back.
            /// </summary>
            public override ILogFilter BuildFilterCriteria() {
                ILogFilter lfRetVal = null;

                EditForm editForm = m_editForm as EditForm;
                if (editForm != null) {
                    LogFilterOnUserMsgType logFilter = new LogFilterOnUserMsgType();
                    logFilter.set_enabled(editForm.m_EnableThisFilter.Checked);

                    EUserMsgSubtypeVector_t types = new EUserMsgSubtypeVector_t();
                    // Selected rows are collected in list order; with nothing selected the filter
                    // gets an empty list, which validate accepts.
                    foreach (UserMessageTypeListItem item in editForm.listMessageTypes.Items) {
                        if (item.Selected) {
                            types.Add(item.Type);
                        }
                    }
                    logFilter.set_user_msgtypes(types);

                    lfRetVal = logFilter;

                    if (lfRetVal != null) {
                        if (editForm.m_InvertThisFilter.Checked) {
                            lfRetVal = invert_filter(lfRetVal);
                        }
                    }
                }
                return (lfRetVal);
            }

            /// <summary>
            /// Copies a saved message-type filter into the form and node; a null filter, a
            /// different filter type or a foreign edit form all leave everything unchanged.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria) {
                if (filterCriteria == null) {
                    return;
                }

                LogFilterOnUserMsgType userMsgFilterCriteria =
                    filterCriteria as LogFilterOnUserMsgType;
                if (userMsgFilterCriteria == null) {
                    return;
                }

                EditForm editForm =
                    m_editForm as EditForm;
                if (editForm == null) {
                    return;
                }

                // The enabled state is set first because the font and state icon below are derived
                // from this checkbox.
                editForm.m_EnableThisFilter.Checked = userMsgFilterCriteria.is_enabled();

                // A disabled filter is drawn in a strikeout font; an enabled one keeps whatever
                // font the node already has.
                if (editForm.m_EnableThisFilter.Checked == false) {
                    NodeFont = GetStrikeoutFont();
                }

                StateImageIndex = editForm.m_EnableThisFilter.Checked ?
                    STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                // The include/exclude icon follows the invert checkbox as it currently stands,
                // since this method does not set that checkbox.
                ImageIndex = editForm.m_InvertThisFilter.Checked ?
                    IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;

                SelectedImageIndex = ImageIndex;

                EUserMsgSubtypeVector_t types = new EUserMsgSubtypeVector_t();
                userMsgFilterCriteria.get_user_msgtypes(types);

                // For each stored type, selects the first row with the same subtype and stops
                // looking. Stored types with no matching row are skipped, and rows already
                // selected stay selected.
                foreach ( EUserMsgSubtype type in types ) {
                    foreach ( UserMessageTypeListItem item in editForm.listMessageTypes.Items ) {
                        if ( item != null && item.Type == type ) {
                            item.Selected = true;
                            break;
                        }
                    }    
                }

                // Refreshes the caption only after the whole selection has been restored.
                editForm.SetNodeText();
            } // LoadFilterCriteria()

            public override bool validate(ref string strCustomMessage) {
                // it is valid to check no types
                return (true);
            }
        } // TreeNodeUserMessageType

        /// <summary>
        /// Exception-unwind filter node: it has no values beyond enable and invert, so its filter
        /// is built from those two checkboxes alone.
        /// </summary>
        class TreeNodeInException : IDisplayTreeNode {

            public class EditForm : IDisplayEditBase {

                public EditForm(IDisplayTreeNode treeNode) :
                    base(treeNode) {

                    m_EditFormLabel.Text = "In Exception Unwind";
                }

                public override void setFocusToDefaultControl() {
                    m_EnableThisFilter.Focus();
                }

                /// <summary>
                /// Fixed caption; called after loading, it replaces the initial 'In Exception' node
                /// text with 'In Exception Unwind'.
                /// </summary>
                internal void SetNodeText() {
                    m_treeNode.Text = "In Exception Unwind";
                }
            } // EditForm

            public TreeNodeInException() {
                Text = "In Exception";

                m_editForm = new EditForm(this);
            }

            /// <summary>
            /// Returns null for a foreign edit form; otherwise a LogFilterOnInException carrying
            /// the enable flag, wrapped by invert_filter when the invert checkbox is ticked.
            /// </summary>
            public override ILogFilter BuildFilterCriteria() {
                ILogFilter lfRetVal = null;

                EditForm editForm = m_editForm as EditForm;
                if (editForm != null) {
                    LogFilterOnInException logFilter = new LogFilterOnInException();
                    logFilter.set_enabled(editForm.m_EnableThisFilter.Checked);

                    lfRetVal = logFilter;

                    if (lfRetVal != null) {
                        if (editForm.m_InvertThisFilter.Checked) {
                            lfRetVal = invert_filter(lfRetVal);
                        }
                    }
                }
                return (lfRetVal);
            }

            /// <summary>
            /// Loads only the enabled flag, then updates font, icons and caption in the same way as
            /// the other nodes; a null or non-matching filter is ignored.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria) {
                if (filterCriteria == null) {
                    return;
                }

                LogFilterOnInException inExceptionFilterCriteria =
                    filterCriteria as LogFilterOnInException;
                if (inExceptionFilterCriteria == null) {
                    return;
                }

                EditForm editForm =
                    m_editForm as EditForm;
                if (editForm == null) {
                    return;
                }

                editForm.m_EnableThisFilter.Checked = inExceptionFilterCriteria.is_enabled();

                if (editForm.m_EnableThisFilter.Checked == false) {
                    NodeFont = GetStrikeoutFont();
                }

                StateImageIndex = editForm.m_EnableThisFilter.Checked ?
                    STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                ImageIndex = editForm.m_InvertThisFilter.Checked ?
                    IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;

                SelectedImageIndex = ImageIndex;

                editForm.SetNodeText();
            } // LoadFilterCriteria()

            public override bool validate(ref string strCustomMessage) {
                // nothing to check
                return (true);
            }
        } // TreeNodeInException

        /// <summary>
        /// Bookmark filter node: it has no settings of its own, and its edit form only adds an
        /// explanatory label under the checkboxes.
        /// </summary>
        class TreeNodeBookmarks : IDisplayTreeNode {

            public class EditForm : IDisplayEditBase {
                internal Label labelNodeLabel;

                public EditForm(IDisplayTreeNode treeNode) :
                    base(treeNode) {
                    m_EditFormLabel.Text = "Match Bookmarks";

                    //
                    // label
                    //
                    labelNodeLabel = new System.Windows.Forms.Label();
                    labelNodeLabel.Name = "labelNodeLabel";
                    labelNodeLabel.Left = m_EnableThisFilter.Left;
                    // The label fills the remaining client area below the invert checkbox with a
                    // 6-pixel margin and stretches with the form through its anchors.
                    labelNodeLabel.Top = m_InvertThisFilter.Bottom + 10;
                    labelNodeLabel.Height = this.ClientSize.Height - 6 - labelNodeLabel.Top;
                    labelNodeLabel.Width = this.ClientSize.Width - 6 - labelNodeLabel.Left;
                    labelNodeLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
                    labelNodeLabel.Visible = true;
                    labelNodeLabel.Text = "This filter will match current bookmarks. Use it to include bookmarks in filter results (with an 'OR' parent)" +
                                        "or to filter within the bookmark list (with an 'AND' parent).";

                    Controls.Add(labelNodeLabel);

                }

                public override void setFocusToDefaultControl() {
                    m_EnableThisFilter.Focus();
                }
            } // EditForm

            public TreeNodeBookmarks() {
                Text = "Bookmarks";

                m_editForm = new EditForm(this);
            }

            /// <summary>
            /// Returns a LogFilterOnBookmarks holding only the enable flag, inverted when
            /// requested, or null if m_editForm is not this node's EditForm.
            /// </summary>
            public override ILogFilter BuildFilterCriteria() {
                ILogFilter lfRetVal = null;

                EditForm editForm = m_editForm as EditForm;
                if (editForm != null) {
                    LogFilterOnBookmarks logFilter = new LogFilterOnBookmarks();
                    logFilter.set_enabled(editForm.m_EnableThisFilter.Checked);

                    lfRetVal = logFilter;

                    if (lfRetVal != null) {
                        if (editForm.m_InvertThisFilter.Checked) {
                            lfRetVal = invert_filter(lfRetVal);
                        }
                    }
                }
                return (lfRetVal);
            }

            /// <summary>
            /// Follows the same loading steps as the other nodes but refreshes no caption, so the
            /// node text stays 'Bookmarks'.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria) {
                if (filterCriteria == null) {
                    return;
                }

                LogFilterOnBookmarks bookmarksFilterCriteria =
                    filterCriteria as LogFilterOnBookmarks;
                if (bookmarksFilterCriteria == null) {
                    return;
                }

                EditForm editForm =
                    m_editForm as EditForm;
                if (editForm == null) {
                    return;
                }

                editForm.m_EnableThisFilter.Checked = bookmarksFilterCriteria.is_enabled();

                if (editForm.m_EnableThisFilter.Checked == false) {
                    NodeFont = GetStrikeoutFont();
                }

                StateImageIndex = editForm.m_EnableThisFilter.Checked ?
                    STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                ImageIndex = editForm.m_InvertThisFilter.Checked ?
                    IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;

                SelectedImageIndex = ImageIndex;
            } // LoadFilterCriteria()

            public override bool validate(ref string strCustomMessage) {
                // nothing to check
                return (true);
            }
        } // TreeNodeBookmarks

        partial class TreeNodeTraceLevel : IDisplayTreeNode {

            public partial class EditForm : IDisplayEditBase {
                /// <summary>
                /// The constructor, the event handlers and the node's build, load and validate
                /// methods all share these controls. textLevel holds the level as text, trackBar
                /// holds the same value as a 0 to 100 slider, and the radio buttons show the band
                /// that value falls in.
                /// </summary>
                internal Label labelLevel;
                internal TextBox textLevel;
                internal RadioButton radioAll;
                internal RadioButton radioVerboseNotes;
                internal RadioButton radioNotes;
                internal RadioButton radioStatus;
                internal RadioButton radioWarning;
                internal RadioButton radioError;
                internal RadioButton radioCriticalError;
                internal Label labelLevel2;
                internal TrackBar trackBar;

                /// <summary>
                /// Lays the controls out relative to the base form's checkboxes. From top to
                /// bottom: a heading, seven radio buttons stacked 3 pixels apart from All down to
                /// Critical Error, then the level label and text box. A vertical slider sits beside
                /// the stack.
                /// </summary>
                public EditForm(IDisplayTreeNode treeNode) :
                    base(treeNode) {
                    m_EditFormLabel.Text = "Trace Level Settings";

                    labelLevel = new System.Windows.Forms.Label();
                    labelLevel.Name = "labelLevel";
                    labelLevel.Left = m_EnableThisFilter.Left;
                    labelLevel.Top = m_InvertThisFilter.Bottom + 10;
                    labelLevel.Width = 180;
                    labelLevel.Height = 17;
                    labelLevel.Visible = true;
                    labelLevel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    labelLevel.Text = "Global Trace Level:";

                    radioAll = new RadioButton();
                    radioAll.Name = "radioAll";
                    radioAll.Left = m_InvertThisFilter.Left + 15;
                    radioAll.Top = labelLevel.Bottom + 10;
                    radioAll.Width = 140;
                    radioAll.Height = 17;
                    radioAll.Visible = true;
                    radioAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    // All starts checked to match the default level of 100 in both the text box
                    // and the slider.
                    radioAll.Checked = true;
                    // The & makes the digit an access key, so Alt+7 down to Alt+1 pick the buttons
                    // from All down to Critical Error.
                    radioAll.Text = "&7) All";
                    radioAll.Click += new EventHandler(radioAll_Click);
                    radioAll.TabStop = true;
                    radioAll.TabIndex = 10;

                    radioVerboseNotes = new RadioButton();
                    radioVerboseNotes.Name = "radioVerboseNotes";
                    radioVerboseNotes.Left = radioAll.Left;
                    radioVerboseNotes.Top = radioAll.Bottom + 3;
                    radioVerboseNotes.Width = radioAll.Width;
                    radioVerboseNotes.Height = 17;
                    radioVerboseNotes.Visible = true;
                    radioVerboseNotes.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    radioVerboseNotes.Text = "&6) Verbose Notes";
                    radioVerboseNotes.Click += new EventHandler(radioVerboseNotes_Click);
                    radioVerboseNotes.TabStop = true;
                    radioVerboseNotes.TabIndex = 11;

                    radioNotes = new RadioButton();
                    radioNotes.Name = "radioVerbose";
                    radioNotes.Left = radioAll.Left;
                    radioNotes.Top = radioVerboseNotes.Bottom + 3;
                    radioNotes.Width = radioAll.Width;
                    radioNotes.Height = 17;
                    radioNotes.Visible = true;
                    radioNotes.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    radioNotes.Text = "&5) Notes";
                    radioNotes.Click += new EventHandler(radioNotes_Click);
                    radioNotes.TabStop = true;
                    radioNotes.TabIndex = 12;

                    radioStatus = new RadioButton();
                    radioStatus.Name = "radioStatus";
                    radioStatus.Left = radioAll.Left;
                    radioStatus.Top = radioNotes.Bottom + 3;
                    radioStatus.Width = radioAll.Width;
                    radioStatus.Height = 17;
                    radioStatus.Visible = true;
                    radioStatus.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    radioStatus.Text = "&4) Status";
                    radioStatus.Click += new EventHandler(radioStatus_Click);
                    radioStatus.TabStop = true;
                    radioStatus.TabIndex = 13;

                    radioWarning = new RadioButton();
                    radioWarning.Name = "radioWarning";
                    radioWarning.Left = radioAll.Left;
                    radioWarning.Top = radioStatus.Bottom + 3;
                    radioWarning.Width = radioAll.Width;
                    radioWarning.Height = 17;
                    radioWarning.Visible = true;
                    radioWarning.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    radioWarning.Text = "&3) Warning";
                    radioWarning.Click += new EventHandler(radioWarning_Click);
                    radioWarning.TabStop = true;
                    radioWarning.TabIndex = 14;

                    radioError = new RadioButton();
                    radioError.Name = "radioError";
                    radioError.Left = radioAll.Left;
                    radioError.Top = radioWarning.Bottom + 3;
                    radioError.Width = radioAll.Width;
                    radioError.Height = 17;
                    radioError.Visible = true;
                    radioError.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    radioError.Text = "&2) Error";
                    radioError.Click += new EventHandler(radioError_Click);
                    radioError.TabStop = true;
                    radioError.TabIndex = 15;

                    radioCriticalError = new RadioButton();
                    radioCriticalError.Name = "radioCriticalError";
                    radioCriticalError.Left = radioAll.Left;
                    radioCriticalError.Top = radioError.Bottom + 3;
                    radioCriticalError.Width = radioAll.Width;
                    radioCriticalError.Height = 17;
                    radioCriticalError.Visible = true;
                    radioCriticalError.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    radioCriticalError.Text = "&1) Critical Error";
                    radioCriticalError.Click += new EventHandler(radioCriticalError_Click);
                    radioCriticalError.TabStop = true;
                    radioCriticalError.TabIndex = 16;

                    labelLevel2 = new System.Windows.Forms.Label();
                    labelLevel2.Name = "labelLevel2";
                    labelLevel2.Left = radioCriticalError.Left;
                    labelLevel2.Top = radioCriticalError.Bottom + 10;
                    labelLevel2.Width = 80;
                    labelLevel2.Height = 17;
                    labelLevel2.Visible = true;
                    labelLevel2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    labelLevel2.Text = "Trace &Level:";

                    textLevel = new System.Windows.Forms.TextBox();
                    textLevel.Name = "textLevel";
                    textLevel.Left = labelLevel2.Right + 3;
                    textLevel.Top = labelLevel2.Top;
                    textLevel.Width = 50;
                    textLevel.Height = 17;
                    textLevel.Visible = true;
                    textLevel.Text = "100";
                    textLevel.Multiline = false;
                    textLevel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    textLevel.TabStop = true;
                    textLevel.TabIndex = 18;
                    textLevel.TextChanged += new EventHandler(textLevel_TextChanged);

                    trackBar = new TrackBar();
                    trackBar.Name = "trackBar";
                    trackBar.Orientation = Orientation.Vertical;
                    trackBar.Top = radioAll.Top - 10;
                    trackBar.Left = radioAll.Right + 1;
                    // The slider starts 10 pixels above All, and its height adds 20 pixels to the
                    // radio stack's span, so it extends 10 pixels past each end of the stack.
                    trackBar.Height = radioCriticalError.Bottom - radioAll.Top + 20;
                    trackBar.Width = 34;
                    trackBar.TabIndex = 19;
                    trackBar.TickStyle = TickStyle.BottomRight;
                    // Tick marks every 10 units; arrow keys move the slider by 1 and Page Up/Page
                    // Down by 10.
                    trackBar.TickFrequency = 10;
                    trackBar.SmallChange = 1;
                    trackBar.LargeChange = 10;
                    trackBar.Minimum = 0;
                    trackBar.Maximum = 100;
                    trackBar.Value = trackBar.Maximum; // default to 100%
                    trackBar.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
                    // Scroll is raised only when the user moves the slider, which is why
                    // textLevel_TextChanged calls this handler itself after setting Value.
                    trackBar.Scroll += new EventHandler(trackBar_Scroll);

                    Controls.Add(labelLevel);
                    Controls.Add(radioAll);
                    Controls.Add(radioVerboseNotes);
                    Controls.Add(radioNotes);
                    Controls.Add(radioStatus);
                    Controls.Add(radioWarning);
                    Controls.Add(radioError);
                    Controls.Add(radioCriticalError);
                    Controls.Add(labelLevel2);
                    Controls.Add(textLevel);
                    Controls.Add(trackBar);
                }

                public override void setFocusToDefaultControl() {
                    radioAll.Focus();
                }

                /// <summary>
                /// Parses the text, clamps it to 0..100 and moves the slider only if it differs,
                /// e.g. '150' becomes 100 and '-5' becomes 0. Text that is not a number, or lies
                /// outside the Int16 range, throws; the catch only beeps, leaving the slider and
                /// caption as they were.
                /// </summary>
                private void textLevel_TextChanged(object sender, System.EventArgs e) {
                    // update trackbar with text changes
                    try {
                        int iVal = Convert.ToInt16(textLevel.Text);
                        iVal = System.Math.Min(iVal, 100);
                        iVal = System.Math.Max(iVal, 0);
                        if (trackBar.Value != iVal) {
                            trackBar.Value = iVal;
                            // Setting Value from code raises no Scroll event, so the handler is
                            // called directly to update the radio buttons. Its write back to
                            // textLevel re-enters this method, which finds the slider already at
                            // that value and stops, so typing '150' ends with '100' in the box.
                            trackBar_Scroll(null, new System.EventArgs());
                        }
                        SetNodeText();
                    } catch (Exception) {
                        System.Media.SystemSounds.Beep.Play();
                    }
                }

                /// <summary>
                /// Copies the slider value into the text box and checks the radio button for its
                /// band: 0-10 Critical Error, 11-20 Error, 21-40 Warning, 41-60 Status, 61-80
                /// Notes, 81-99 Verbose Notes and 100 All. For example, 35 checks Warning.
                /// </summary>
                private void trackBar_Scroll(object sender, System.EventArgs e) {
                    // Writing the text raises textLevel_TextChanged, which finds the slider
                    // already matching and just refreshes the caption.
                    textLevel.Text = trackBar.Value.ToString();
                    if (trackBar.Value <= 10) {
                        radioCriticalError.Checked = true;
                    } else if (trackBar.Value <= 20) {
                        radioError.Checked = true;
                    } else if (trackBar.Value <= 40) {
                        radioWarning.Checked = true;
                    } else if (trackBar.Value <= 60) {
                        radioStatus.Checked = true;
                    } else if (trackBar.Value <= 80) {
                        radioNotes.Checked = true;
                    } else if (trackBar.Value <= 99) {
                        radioVerboseNotes.Checked = true;
                    } else if (trackBar.Value > 99) {
                        radioAll.Checked = true;
                    }
                } // trackBar_Scroll()
            } // EditForm

            /// <summary>
            /// Creates the trace-level edit form, whose defaults put the level at 100 with All
            /// checked.
            /// </summary>
            public TreeNodeTraceLevel() {
                Text = "Trace Level";

                m_editForm = new EditForm(this);
            }

            public override ILogFilter BuildFilterCriteria() {
                ILogFilter lfRetVal = null;

                EditForm editForm = m_editForm as EditForm;
                if (editForm != null) {
                    LogFilterOnTraceLevel logFilter = new LogFilterOnTraceLevel();
                    logFilter.set_enabled(editForm.m_EnableThisFilter.Checked);
                    try {
                        // Parses the level with Convert.ToByte and caps it at 100, so '180'
                        // becomes 100. Text that is empty, not a number, negative or above 255
                        // throws, and the method returns null without building or inverting any
                        // filter.
                        logFilter.trace_level =
                            System.Math.Min(Convert.ToByte(editForm.textLevel.Text), (byte)100);
                    } catch (Exception) {
                        return (null);
                    }

                    lfRetVal = logFilter;

                    if (lfRetVal != null) {
                        if (editForm.m_InvertThisFilter.Checked) {
                            lfRetVal = invert_filter(lfRetVal);
                        }
                    }
                }
                return (lfRetVal);
            }

            /// <summary>
            /// Copies a saved trace-level filter into the form; a null filter or another filter
            /// type is ignored.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria) {
                if (filterCriteria == null) {
                    return;
                }

                LogFilterOnTraceLevel traceLevelFilterCriteria =
                    filterCriteria as LogFilterOnTraceLevel;
                if (traceLevelFilterCriteria == null) {
                    return;
                }

                EditForm editForm =
                    m_editForm as EditForm;
                if (editForm == null) {
                    return;
                }

                editForm.m_EnableThisFilter.Checked = traceLevelFilterCriteria.is_enabled();

                if (editForm.m_EnableThisFilter.Checked == false) {
                    NodeFont = GetStrikeoutFont();
                }

                StateImageIndex = editForm.m_EnableThisFilter.Checked ?
                    STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                ImageIndex = editForm.m_InvertThisFilter.Checked ?
                    IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;

                SelectedImageIndex = ImageIndex;

                // Setting the text last raises textLevel_TextChanged, which moves the slider,
                // checks the matching radio button and refreshes the caption from the loaded
                // level.
                editForm.textLevel.Text = traceLevelFilterCriteria.trace_level.ToString();
            } // LoadFilterCriteria()

            /// <summary>
            /// Accepts any text Convert.ToByte can parse, that is 0 to 255. '200' passes here and
            /// BuildFilterCriteria later caps it to 100, while '', 'abc' or '300' fail and set the
            /// message.
            /// </summary>
            public override bool validate(ref string strCustomMessage) {
                bool bRetVal = true;

                try {
                    EditForm editForm = m_editForm as EditForm;

                    int iVal = Convert.ToByte(editForm.textLevel.Text);

                } catch (System.FormatException) {
                    bRetVal = false;
                    strCustomMessage = "The filter level must be an integer between 0 and 100";

                } catch (Exception) {
                    bRetVal = false;
                    strCustomMessage = "The filter level must be an integer between 0 and 100";
                }

                return (bRetVal);
            }
        } // TreeNodeTraceLevel
        #endregion
    }
}
