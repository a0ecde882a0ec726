/*
 * Builds and shows the log window's right-click menu. The handler turns the click's Y position
 * into a visible row, walks the loaded entries from the first visible message to find the message
 * on that row, and brings the selection and focus in line with it. It then collects the distinct
 * thread IDs, topics, functions, file/line pairs, scope entries and context attribute values of
 * the selected user messages, and turns each group into an include item and an exclude item
 * handled by AddCurrentMessageToFilter. Search items come from the focused message, and general
 * items for refresh, filters, histograms, snapshots, copying and fonts come last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Resources;
using System.Collections;
using PELMEDEX.LogViewer;

namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form
    {
        #region Implementation of ListView.MouseClickRightButton.

        /// <summary>
        /// Runs on a right-button click in the list view. It changes m_SelectedItems,
        /// m_focusedMessage and m_anchoredItem before any menu item is built, because every later
        /// section reads them. A new ContextMenuStrip is created on each call and shown at the
        /// click point. Each item's Click handler runs later and works from the window state at
        /// that time, apart from the criteria or Tag values stored on the item here.
        /// </summary>
        private void ListView_MouseClickRightButton(object sender, MouseEventArgs e)
        {
            // Rows are m_iFontHeight + 1 pixels tall and start below the header control. Example:
            // e.Y = 100, header height 20, font height 15 gives (100 - 20) / 16 = 5, the sixth
            // visible row. Integer division truncates toward zero, so a click up to one row height
            // above the header's lower edge still yields 0.
            int hitRowIndex = (e.Y - listView1.m_headerCtrl.Height) / (m_iFontHeight + 1);

            // When a leading "loading" placeholder row is shown it takes the first visual row, so
            // the index is moved down by one to count only message rows.
            if (IsShowingLeadingLoadingItem())
                hitRowIndex--;

            // Clamps negative results, from a click in the header or on the placeholder row, to
            // the first message row.
            if (hitRowIndex < 0)
                hitRowIndex = 0;

            // Clicks below the last visible row map to that row. If m_iNumberOfVisibleRows is 0
            // this yields -1, and the walk below then ends with hitMsg set to null.
            hitRowIndex = Math.Min(hitRowIndex, m_iNumberOfVisibleRows - 1);

            // Figure out the item that is under the cursor when it was right-clicked.
            LogMessage hitMsg = null;

            if (m_firstVisibleMsg != null)
            {
                // Default result for the case where the enumerator below returns nothing, in which
                // case the first visible message counts as the one hit.
                hitMsg = m_firstVisibleMsg;

                // Enumerates forward from the first visible message; the element from the first
                // MoveNext is treated as visual row 0.
                IEnumerator<LogMessage> it = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);
                if (it.MoveNext())
                {
                    // currRowIndex is declared outside the loop so its final value is still
                    // available for the check after the loop.
                    int currRowIndex = 0;
                    LogMessage currMsg = it.Current;
                    // Advances once per row. Example: hitRowIndex 3 takes three more MoveNext
                    // calls and ends on the fourth message. If the entries run out first, the
                    // break leaves currRowIndex below hitRowIndex.
                    for (currRowIndex = 0; currRowIndex < hitRowIndex; currRowIndex++)
                    {
                        if (!it.MoveNext())
                            break;
                        currMsg = it.Current;
                    }
                    // Only an exact match counts as a hit. A click below the end of the loaded
                    // entries gives null, which the code below handles by clearing the selection.
                    if (currRowIndex == hitRowIndex)
                        hitMsg = currMsg;
                    else
                        hitMsg = null;
                }
            }

            // If the item clicked is not in the current selection, make it the selected item.
            if (hitMsg != null)
            {
                // Set by either change below so that the repaint happens once, after both
                // selection and focus are updated.
                bool refreshSelection = false;

                // Right-clicking inside an existing selection keeps a multi-selection intact, so
                // the filter items below can cover all selected messages. A click outside it
                // replaces the selection with the single hit message.
                if (!m_SelectedItems.Contains(hitMsg))
                {
                    m_SelectedItems.Clear();
                    // FLAG_NO_INVALIDATE defers repainting to the single InvalidateAllItems call
                    // further down.
                    InternalSelectItem(hitMsg, InvalidateFlags.FLAG_NO_INVALIDATE);
                    InternalSelectedItemsChanged();
                    refreshSelection = true;
                }

                // Focus moves to the clicked message even when the selection is kept, and the
                // anchor is reset to it as well. The search section of the menu uses
                // m_focusedMessage, so this decides which message those items describe.
                if (m_focusedMessage == null || !m_focusedMessage.equals(hitMsg))
                {
                    m_focusedMessage = hitMsg;
                    m_anchoredItem = m_focusedMessage;
                    InternalFocusedItemChanged();
                    refreshSelection = true;
                }

                if (refreshSelection)
                {
                    // Update forces the repaint now, so the new selection is visible before the
                    // menu appears.
                    InvalidateAllItems();
                    Update();
                }
            }
            else
            {
                // A click on no message clears the selection, but m_focusedMessage is left
                // unchanged, so search items can still be built for a focused message that is not
                // selected.
                m_SelectedItems.Clear();
                InternalSelectedItemsChanged();
                InvalidateAllItems();
                Update();
            }

            // The "as" cast yields null when the window has no MDIMainForm parent; each use of
            // pMDIMainForm below checks for that before reading its configuration.
            MDIMainForm pMDIMainForm = (MdiParent as MDIMainForm);
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem searchContextMenu;
            LogMessage pMsg;

            // Every filter item is built from the selection, so with nothing selected the menu
            // starts at the search section.
            if (m_SelectedItems.is_empty() == false)
            {
                // Find the set of unique topics and previous and next search scope file/line

                UInt64Vector_t threadIdList = new UInt64Vector_t();
                // Each category keeps two parallel values: a vector used for de-duplication and as
                // the filter's criteria, and a comma-joined string used only for the menu label.
                System.Text.StringBuilder threadIdListString = new StringBuilder();

                StringVector_t topicNameList = new StringVector_t();
                System.Text.StringBuilder topicListString = new StringBuilder();

                StringVector_t funcNameList = new StringVector_t();
                System.Text.StringBuilder funcListString = new StringBuilder();

                FileNameAndLineVector_t fileAndLineList = new FileNameAndLineVector_t();
                System.Text.StringBuilder fileAndLineString = new StringBuilder();

                FileNameAndLineVector_t scopeFileAndLineList = new FileNameAndLineVector_t();
                System.Text.StringBuilder scopeFileAndLineString = new StringBuilder();

                // The four maps are keyed by context attribute id and always get entries for a new
                // id together (see below), so they share one key set and the menu loop can index
                // any of them by a key taken from another.
                Dictionary<UInt16, String> attribIdToNameMap = new Dictionary<UInt16, String>();
                Dictionary<UInt16, StringVector_t> attribIdToStringValueListMap = new Dictionary<UInt16, StringVector_t>();
                Dictionary<UInt16, UInt64Vector_t> attribIdToNumericValueListMap = new Dictionary<UInt16, UInt64Vector_t>();
                Dictionary<UInt16, System.Text.StringBuilder> attribIdToValueListStringMap = new Dictionary<UInt16, System.Text.StringBuilder>();

                foreach (var pSelMsg in m_SelectedItems)
                {
                    String sFilterText;

                    // Null entries and messages that are not user messages add nothing to any
                    // category.
                    if ((pSelMsg != null) && (pSelMsg.msg_type() == EMsgType.msg_type_user))
                    {
                        // Add any unique topics/features in the message to the filter topic list
                        if ((pSelMsg.thread_id() != UInt64.MinValue) && (threadIdList.Contains(pSelMsg.thread_id()) == false))
                        {
                            threadIdList.Add(pSelMsg.thread_id());
                            if (threadIdListString.Length > 0)
                                threadIdListString.Append(",");
                            // The comma is added before every entry except the first. Example: ids
                            // rendered as A, B, A produce "A,B".
                            threadIdListString.Append(RenderLogColumnTextThreadId(pSelMsg));
                        }

                        // Takes the topic as rendered for the topic column. Null and empty results
                        // are skipped so that no blank topic becomes filter criteria.
                        sFilterText = RenderLogColumnTextTopic(pSelMsg, true);
                        if (sFilterText != null && sFilterText != String.Empty)
                        {
                            if (topicNameList.Contains(sFilterText) == false)
                            {
                                topicNameList.Add(sFilterText);
                                if (topicListString.Length > 0)
                                    topicListString.Append(",");
                                topicListString.Append(sFilterText);
                            }
                        }

                        // Function names are compared exactly as stored; the list keeps the first
                        // occurrence of each name, in selection order.
                        sFilterText = pSelMsg.function_name();
                        if (sFilterText != null && sFilterText != String.Empty)
                        {
                            if (funcNameList.Contains(sFilterText) == false)
                            {
                                funcNameList.Add(sFilterText);
                                if (funcListString.Length > 0)
                                    funcListString.Append(",");
                                funcListString.Append(sFilterText);
                            }
                        }

                        sFilterText = pSelMsg.file_name();
                        if (sFilterText != null && sFilterText != String.Empty)
                        {
                            // File and line are de-duplicated as a pair, so the same file at two
                            // different lines gives two entries. The label shows each path
                            // undecorated and shortened by Helpers, with 25 passed as the length
                            // argument.
                            FileNameAndLine filenameAndLine = new FileNameAndLine(pSelMsg.file_name(), pSelMsg.line_number());

                            bool alreadyAdded = false;

                            // Linear scan comparing file name and line number; FileNameAndLine
                            // values are compared by these two fields here, not by object
                            // identity.
                            foreach (FileNameAndLine item in fileAndLineList)
                            {
                                if (item.fileName == filenameAndLine.fileName &&
                                    item.lineNumber == filenameAndLine.lineNumber)
                                {
                                    alreadyAdded = true;
                                    break;
                                }
                            }

                            if (alreadyAdded == false)
                            {
                                fileAndLineList.Add(filenameAndLine);
                                if (fileAndLineString.Length > 0)
                                    fileAndLineString.Append(",");
                                fileAndLineString.Append(String.Format("{0}:{1}", Helpers.EllipsesifyPath(Helpers.UndecoratePath(pSelMsg.file_name()), 25), pSelMsg.line_number()));
                            }
                        }

                        // Scope-entry user messages are also collected into a separate list, which
                        // becomes a "within scope" filter keyed on the entry's file and line.
                        if (pSelMsg.msg_type() == EMsgType.msg_type_user &&
                            (pSelMsg.user_msg_type() == EUserMsgSubtype.user_msg_type_scope_enter ||
                             pSelMsg.user_msg_type() == EUserMsgSubtype.user_msg_type_scope_enter))
                        {
                            FileNameAndLine filenameAndLine = new FileNameAndLine(pSelMsg.file_name(), pSelMsg.line_number());

                            bool alreadyAdded = false;

                            // Same pair-wise duplicate check as for the plain file/line list,
                            // applied to the scope list.
                            foreach (FileNameAndLine item in scopeFileAndLineList)
                            {
                                if (item.fileName == filenameAndLine.fileName &&
                                    item.lineNumber == filenameAndLine.lineNumber)
                                {
                                    alreadyAdded = true;
                                    break;
                                }
                            }

                            if (alreadyAdded == false)
                            {
                                scopeFileAndLineList.Add(filenameAndLine);
                                if (scopeFileAndLineString.Length > 0)
                                    scopeFileAndLineString.Append(",");
                                scopeFileAndLineString.Append(String.Format("{0}:{1}", Helpers.EllipsesifyPath(Helpers.UndecoratePath(pSelMsg.file_name()), 25), pSelMsg.line_number()));
                            }
                        }

                        // Add any context attribute/values for the message to the filter set
                        ActiveAttributesVect_t activeAttribsVect = pSelMsg.active_context_attributes;
                        // Attribute references and their values are parallel vectors matched by
                        // index.
                        ActiveAttributeValuesVect_t activeValuesVect = pSelMsg.active_context_attribute_values;
                        // Only indexes present in both vectors are used; if either vector is null
                        // nothing is read.
                        int count = ((activeAttribsVect != null) && (activeValuesVect != null)) ? Math.Min(activeValuesVect.Count, activeAttribsVect.Count) : 0;
                        for (int i = 0; i < count; i++)
                        {
                            ContextAttribValRef pAttribValRef = activeAttribsVect[i];
                            // Null references and attribute ids that LookupContextAttributeForId
                            // cannot resolve are skipped.
                            if (pAttribValRef != null)
                            {
                                BinLogContextAttribute pAttrib = LookupContextAttributeForId(pAttribValRef.attrib_id());
                                if (pAttrib != null)
                                {
                                    // Renders the attribute's value as text through
                                    // RenderLogColumnTextDefault, using a ColumnDef built from the
                                    // attribute's id, name, description and display format. An
                                    // empty result skips the attribute for this message entirely,
                                    // including its numeric value.
                                    String value = RenderLogColumnTextDefault(new ColumnDef(50u + pAttrib.id(), pAttrib.name(), pAttrib.description(), pAttrib.display_format(), 100, HorizontalAlignment.Left, true), pSelMsg);
                                    if (value != null && value != String.Empty)
                                    {
                                        // Grab the numeric value if the attribute is one of the supported numeric value types, otherwise say value is zero.
                                        UInt64 numericValue = 0;
                                        // String and UUID attributes keep the numeric value 0, and
                                        // only their string list is used when the menu items are
                                        // built. Other types store the raw value from the parallel
                                        // value vector at the same index.
                                        if ((pAttrib.type() != EContextAttributeType.eCAT_String) && (pAttrib.type() != EContextAttributeType.eCAT_UUID))
                                            numericValue = (UInt64)activeValuesVect[i].uint64_value();

                                        // On the first value seen for an attribute id, all four
                                        // maps get their entry at once, which keeps their key sets
                                        // in step.
                                        if (attribIdToValueListStringMap.ContainsKey((UInt16)pAttrib.id()) == false)
                                        {
                                            attribIdToNameMap.Add((UInt16)pAttrib.id(), pAttrib.name());
                                            attribIdToValueListStringMap.Add((UInt16)pAttrib.id(), new System.Text.StringBuilder());
                                            attribIdToStringValueListMap.Add((UInt16)pAttrib.id(), new StringVector_t());
                                            attribIdToNumericValueListMap.Add((UInt16)pAttrib.id(), new UInt64Vector_t());
                                        }

                                        // String and numeric values are de-duplicated separately.
                                        // Example: two messages whose values render differently
                                        // but hold the same number give two strings and one
                                        // number, so the plural in a numeric item's label follows
                                        // the numeric count.
                                        if (attribIdToStringValueListMap[(UInt16)pAttrib.id()].Contains(value) == false)
                                        {
                                            attribIdToStringValueListMap[(UInt16)pAttrib.id()].Add(value);
                                            if (attribIdToValueListStringMap[(UInt16)pAttrib.id()].Length > 0)
                                                attribIdToValueListStringMap[(UInt16)pAttrib.id()].Append(",");
                                            attribIdToValueListStringMap[(UInt16)pAttrib.id()].Append(value);
                                        }

                                        if (attribIdToNumericValueListMap[(UInt16)pAttrib.id()].Contains(numericValue) == false)
                                            attribIdToNumericValueListMap[(UInt16)pAttrib.id()].Add(numericValue);
                                    }
                                }
                            }
                        }
                    }
                }

                // Collects every exclude item; it is added to the menu only if something ends up
                // in it, so the menu never shows an empty submenu.
                System.Windows.Forms.ToolStripMenuItem excludeFromCurrentFilterSubMenu = new System.Windows.Forms.ToolStripMenuItem("Exclude from Current Filter");

                // NOTE: All filter entries related to the current message/selection are at the top of the context menu.
                {
                    // Thread filters
                    if (threadIdList.Count > 0)
                    {
                        // Each category produces a pair of items. The include item goes at the top
                        // level and the exclude item wraps the same criteria in
                        // LogFilterOperatorNot and goes into the exclude submenu. Both use
                        // AddCurrentMessageToFilter, which reads filterCriteria from the clicked
                        // item.
                        AddFilterMenuItem addThreadFilterMenuItem = new AddFilterMenuItem();
                        addThreadFilterMenuItem.filterCriteria = new LogFilterOnThreadId(threadIdList);
                        // "s" is appended only when more than one value was collected. The joined
                        // list is passed to Helpers.Ellipsesify with 80 as its length argument, so
                        // long selections do not produce very wide labels.
                        addThreadFilterMenuItem.Text = String.Format("Add &Thread ID{0} '{1}' to Current Filter", (threadIdList.Count > 1) ? "s" : "", Helpers.Ellipsesify(threadIdListString.ToString(), true, 80));
                        addThreadFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        addThreadFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("threads.Image")));
                        addThreadFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        contextMenuStrip.Items.Add(addThreadFilterMenuItem);

                        addThreadFilterMenuItem = new AddFilterMenuItem();
                        addThreadFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnThreadId(threadIdList));
                        addThreadFilterMenuItem.Text = String.Format("Exclude &Thread ID{0} '{1}' from Current Filter", (threadIdList.Count > 1) ? "s" : "", Helpers.Ellipsesify(threadIdListString.ToString(), true, 80));
                        addThreadFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        addThreadFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("threads.Image")));
                        addThreadFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        excludeFromCurrentFilterSubMenu.DropDownItems.Add(addThreadFilterMenuItem);
                    }

                    // Topic filters
                    if (topicNameList.Count > 0)
                    {
                        AddFilterMenuItem addTopicFilterMenuItem = new AddFilterMenuItem();
                        // Topic criteria get the de-duplicated topic list; the include and exclude
                        // items are built from the same list instance.
                        addTopicFilterMenuItem.filterCriteria = new LogFilterOnTopicName(topicNameList);
                        addTopicFilterMenuItem.Text = String.Format("Add T&opic{0} '{1}' to Current Filter", (topicNameList.Count > 1) ? "s" : "", Helpers.Ellipsesify(topicListString.ToString(), true, 80));
                        addTopicFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        addTopicFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("topic.Image")));
                        addTopicFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        contextMenuStrip.Items.Add(addTopicFilterMenuItem);

                        addTopicFilterMenuItem = new AddFilterMenuItem();
                        addTopicFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnTopicName(topicNameList));
                        addTopicFilterMenuItem.Text = String.Format("Exclude T&opic{0} '{1}' from Current Filter", (topicNameList.Count > 1) ? "s" : "", Helpers.Ellipsesify(topicListString.ToString(), true, 80));
                        addTopicFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        addTopicFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("topic.Image")));
                        addTopicFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        excludeFromCurrentFilterSubMenu.DropDownItems.Add(addTopicFilterMenuItem);
                    }

                    // Func filters
                    if (funcNameList.Count > 0)
                    {
                        AddFilterMenuItem addFuncFilterMenuItem = new AddFilterMenuItem();
                        // Function items use White as their transparent colour, unlike the Cyan
                        // used by the other groups, which matches how this icon is drawn.
                        addFuncFilterMenuItem.filterCriteria = new LogFilterOnFunctionName(funcNameList);
                        addFuncFilterMenuItem.Text = String.Format("Add F&unction{0} '{1}' to Current Filter", (funcNameList.Count > 1) ? "s" : "", Helpers.Ellipsesify(funcListString.ToString(), true, 80));

                        addFuncFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("function.Image")));
                        addFuncFilterMenuItem.ImageTransparentColor = System.Drawing.Color.White;

                        addFuncFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);
                        contextMenuStrip.Items.Add(addFuncFilterMenuItem);

                        addFuncFilterMenuItem = new AddFilterMenuItem();
                        addFuncFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnFunctionName(funcNameList));
                        addFuncFilterMenuItem.Text = String.Format("Exclude F&unction{0} '{1}' from Current Filter", (funcNameList.Count > 1) ? "s" : "", Helpers.Ellipsesify(funcListString.ToString(), true, 80));

                        addFuncFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("function.Image")));
                        addFuncFilterMenuItem.ImageTransparentColor = System.Drawing.Color.White;

                        addFuncFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        excludeFromCurrentFilterSubMenu.DropDownItems.Add(addFuncFilterMenuItem);
                    }

                    // Add file/line filters
                    if (fileAndLineList.Count > 0)
                    {
                        AddFilterMenuItem addFileLineFilterMenuItem = new AddFilterMenuItem();
                        // File/line criteria get the pair list; the label uses the shortened
                        // paths, while the criteria hold the full file names.
                        addFileLineFilterMenuItem.filterCriteria = new LogFilterOnFileAndLine(fileAndLineList);
                        addFileLineFilterMenuItem.Text = String.Format("Add Filename and Line{0} '{1}' to Current Filter", (fileAndLineList.Count > 1) ? "s" : "", Helpers.Ellipsesify(fileAndLineString.ToString(), true, 80));

                        addFileLineFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("file_and_line.Image")));
                        addFileLineFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        addFileLineFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);
                        contextMenuStrip.Items.Add(addFileLineFilterMenuItem);

                        addFileLineFilterMenuItem = new AddFilterMenuItem();
                        addFileLineFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnFileAndLine(fileAndLineList));
                        addFileLineFilterMenuItem.Text = String.Format("Exclude Filename and Line{0} '{1}' from Current Filter", (fileAndLineList.Count > 1) ? "s" : "", Helpers.Ellipsesify(fileAndLineString.ToString(), true, 80));

                        addFileLineFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("file_and_line.Image")));
                        addFileLineFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        addFileLineFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        excludeFromCurrentFilterSubMenu.DropDownItems.Add(addFileLineFilterMenuItem);
                    }

                    // Add scope filters
                    if (scopeFileAndLineList.Count > 0)
                    {
                        AddFilterMenuItem addScopeFilterMenuItem = new AddFilterMenuItem();
                        // Scope items are built only when a scope-entry message was selected and
                        // carry LogFilterOnWithinScope with those entries' file and line.
                        addScopeFilterMenuItem.filterCriteria = new LogFilterOnWithinScope(scopeFileAndLineList);
                        addScopeFilterMenuItem.Text = String.Format("Add Within Scope{0} '{1}' to Current Filter", (scopeFileAndLineList.Count > 1) ? "s" : "", Helpers.Ellipsesify(scopeFileAndLineString.ToString(), true, 80));

                        addScopeFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("within_scope.Image")));
                        addScopeFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        addScopeFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);
                        contextMenuStrip.Items.Add(addScopeFilterMenuItem);

                        addScopeFilterMenuItem = new AddFilterMenuItem();
                        addScopeFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnWithinScope(scopeFileAndLineList));
                        addScopeFilterMenuItem.Text = String.Format("Exclude Within Scope{0} '{1}' from Current Filter", (scopeFileAndLineList.Count > 1) ? "s" : "", Helpers.Ellipsesify(scopeFileAndLineString.ToString(), true, 80));

                        addScopeFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("within_scope.Image")));
                        addScopeFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        addScopeFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                        excludeFromCurrentFilterSubMenu.DropDownItems.Add(addScopeFilterMenuItem);
                    }

                    // Add time range filters
                    MessageTimestamp selMessageStartTime = m_SelectedItems[0].timestamp();
                    MessageTimestamp selMessageCloseTime = m_SelectedItems[m_SelectedItems.Count - 1].timestamp();

                    if ((selMessageStartTime != null))
                    {
                        // The window configuration chooses where time items go: into the main
                        // form's global range filter through SetGlobalTimeRangeLimits, or into
                        // this window's filter as LogFilterOnTimeRange criteria. Without an
                        // MDIMainForm parent the local form is always used.
                        if ((pMDIMainForm != null) && (pMDIMainForm.Config.logWindowConfig.SendTimeLimitsToGlobalFilter == true))
                        {
                            AbsoluteTime timeStamp = selMessageStartTime.m_time;

                            ToolStripMenuItem globalTimeMenuItem = new ToolStripMenuItem();
                            // The Tag encodes the limits as "start|end" with an empty side for an
                            // open bound; this item fills only the start side, for example
                            // "12345|".
                            globalTimeMenuItem.Tag = String.Format("{0}|", timeStamp.m_TimeValue);
                            globalTimeMenuItem.Text = String.Format("Add Start Time '{0}' to Global Range Filter", Helpers.timestamp_as_string(timeStamp, m_EffectiveZoneOffset, false));
                            globalTimeMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("time_range_open.Image")));
                            globalTimeMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                            globalTimeMenuItem.Click += new EventHandler(SetGlobalTimeRangeLimits);
                            contextMenuStrip.Items.Add(globalTimeMenuItem);
                        }
                        else
                        {
                            MessageTimestamp startTime = selMessageStartTime;
                            // The open range pairs the selection's start with a constant close
                            // timestamp, so only the start takes effect in practice.
                            MessageTimestamp closeTime = new MessageTimestamp(2539555200000000000ul, 0);

                            AddFilterMenuItem addTimeOpenRangeFilterMenuItem = new AddFilterMenuItem();
                            addTimeOpenRangeFilterMenuItem.filterCriteria = new LogFilterOnTimeRange(startTime, closeTime);
                            // Labels format timestamps with m_EffectiveZoneOffset, so they follow
                            // the window's current time zone setting.
                            addTimeOpenRangeFilterMenuItem.Text = String.Format("Add Start Time '{0}' to Current Filter", Helpers.timestamp_as_string(startTime, m_EffectiveZoneOffset, false));

                            addTimeOpenRangeFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("time_range_open.Image")));
                            addTimeOpenRangeFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                            addTimeOpenRangeFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                            contextMenuStrip.Items.Add(addTimeOpenRangeFilterMenuItem);
                        }
                    }

                    if (selMessageCloseTime != null)
                    {
                        if ((pMDIMainForm != null) && (pMDIMainForm.Config.logWindowConfig.SendTimeLimitsToGlobalFilter == true))
                        {
                            AbsoluteTime timeStamp = selMessageCloseTime.m_time;

                            ToolStripMenuItem globalTimeMenuItem = new ToolStripMenuItem();
                            // End-only Tag: the start side is left empty, for example "|67890".
                            globalTimeMenuItem.Tag = String.Format("|{0}", timeStamp.m_TimeValue);
                            globalTimeMenuItem.Text = String.Format("Add End Time '{0}' to Global Range Filter", Helpers.timestamp_as_string(timeStamp, m_EffectiveZoneOffset, false));
                            globalTimeMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("time_range_close.Image")));
                            globalTimeMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                            globalTimeMenuItem.Click += new EventHandler(SetGlobalTimeRangeLimits);
                            contextMenuStrip.Items.Add(globalTimeMenuItem);
                        }
                        else
                        {
                            // UInt64.MinValue is the lowest timestamp possible, so this range is
                            // limited only by the selection's end time.
                            MessageTimestamp startTime = new MessageTimestamp(UInt64.MinValue, 0);
                            MessageTimestamp closeTime = selMessageCloseTime;

                            AddFilterMenuItem addTimeCloseRangeFilterMenuItem = new AddFilterMenuItem();
                            addTimeCloseRangeFilterMenuItem.filterCriteria = new LogFilterOnTimeRange(startTime, closeTime);
                            addTimeCloseRangeFilterMenuItem.Text = String.Format("Add End Time '{0}' to Current Filter", Helpers.timestamp_as_string(closeTime, m_EffectiveZoneOffset, false));

                            addTimeCloseRangeFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("time_range_close.Image")));
                            addTimeCloseRangeFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                            addTimeCloseRangeFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                            contextMenuStrip.Items.Add(addTimeCloseRangeFilterMenuItem);
                        }
                    }

                    // A two-sided range is offered only for multiple selections, since with one
                    // message start and end would be the same instant.
                    if ((selMessageStartTime != null) && (selMessageCloseTime != null) && (m_SelectedItems.Count > 1))
                    {
                        if ((pMDIMainForm != null) && (pMDIMainForm.Config.logWindowConfig.SendTimeLimitsToGlobalFilter == true))
                        {
                            AbsoluteTime startTimestamp = selMessageStartTime.m_time;
                            AbsoluteTime closeTimestamp = selMessageCloseTime.m_time;

                            ToolStripMenuItem globalTimeMenuItem = new ToolStripMenuItem();
                            // Both sides of the Tag are filled, for example "12345|67890", which
                            // lets the global handler set both limits from one item.
                            globalTimeMenuItem.Tag = String.Format("{0}|{1}", startTimestamp.m_TimeValue, closeTimestamp.m_TimeValue);
                            globalTimeMenuItem.Text = String.Format("Add Time Range '{0}' to '{1}' to Global Range Filter", Helpers.timestamp_as_string(startTimestamp, m_EffectiveZoneOffset, false), Helpers.timestamp_as_string(closeTimestamp, m_EffectiveZoneOffset, false));
                            globalTimeMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("time_range.Image")));
                            globalTimeMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                            globalTimeMenuItem.Click += new EventHandler(SetGlobalTimeRangeLimits);
                            contextMenuStrip.Items.Add(globalTimeMenuItem);
                        }
                        else
                        {
                            MessageTimestamp startTime = selMessageStartTime;
                            MessageTimestamp closeTime = selMessageCloseTime;

                            AddFilterMenuItem addTimeCloseRangeFilterMenuItem = new AddFilterMenuItem();
                            addTimeCloseRangeFilterMenuItem.filterCriteria = new LogFilterOnTimeRange(startTime, closeTime);
                            addTimeCloseRangeFilterMenuItem.Text = String.Format("Add Time Range '{0}' to '{1}' to Current Filter", Helpers.timestamp_as_string(startTime, m_EffectiveZoneOffset, false), Helpers.timestamp_as_string(closeTime, m_EffectiveZoneOffset, false));

                            addTimeCloseRangeFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("time_range.Image")));
                            addTimeCloseRangeFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                            addTimeCloseRangeFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);

                            contextMenuStrip.Items.Add(addTimeCloseRangeFilterMenuItem);
                        }
                    }

                    // One include/exclude pair per attribute that had at least one non-empty
                    // rendered value among the selected messages.
                    foreach (UInt16 attribId in attribIdToStringValueListMap.Keys)
                    {
                        // The attribute is looked up again by id; it resolved to non-null when its
                        // map entries were created above.
                        BinLogContextAttribute pAttrib = LookupContextAttributeForId((UInt16)attribId);
                        AddFilterMenuItem addCtxAttribFilterMenuItem = new AddFilterMenuItem();
                        // String and UUID attributes filter on the collected strings; every other
                        // type filters on the collected numeric values. Both kinds show the
                        // comma-joined rendered strings in their labels.
                        if ((pAttrib.type() == EContextAttributeType.eCAT_String) || (pAttrib.type() == EContextAttributeType.eCAT_UUID))
                        {
                            addCtxAttribFilterMenuItem.filterCriteria = new LogFilterOnStringContextAttribute(attribIdToNameMap[attribId], attribIdToStringValueListMap[attribId]);
                            addCtxAttribFilterMenuItem.Text = String.Format("Add Context Attribute \"{0}\" Value{1} '{2}' to Current Filter", attribIdToNameMap[attribId], (attribIdToStringValueListMap[attribId].Count > 1) ? "s" : "", Helpers.Ellipsesify(attribIdToValueListStringMap[attribId].ToString(), true, 80));
                        }
                        else
                        {
                            addCtxAttribFilterMenuItem.filterCriteria = new LogFilterOnValueContextAttribute(attribIdToNameMap[attribId], attribIdToNumericValueListMap[attribId]);
                            addCtxAttribFilterMenuItem.Text = String.Format("Add Context Attribute \"{0}\" Value{1} '{2}' to Current Filter", attribIdToNameMap[attribId], (attribIdToNumericValueListMap[attribId].Count > 1) ? "s" : "", Helpers.Ellipsesify(attribIdToValueListStringMap[attribId].ToString(), true, 80));
                        }

                        addCtxAttribFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("context_attribute.Image")));
                        addCtxAttribFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        addCtxAttribFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);
                        contextMenuStrip.Items.Add(addCtxAttribFilterMenuItem);

                        // The exclude variant gets a fresh item with the same criteria inside
                        // LogFilterOperatorNot and, like the other exclude items, goes into the
                        // submenu.
                        addCtxAttribFilterMenuItem = new AddFilterMenuItem();
                        if ((pAttrib.type() == EContextAttributeType.eCAT_String) || (pAttrib.type() == EContextAttributeType.eCAT_UUID))
                        {
                            addCtxAttribFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnStringContextAttribute(attribIdToNameMap[attribId], attribIdToStringValueListMap[attribId]));
                            addCtxAttribFilterMenuItem.Text = String.Format("Exclude Context Attribute \"{0}\" Value{1} '{2}' to Current Filter", attribIdToNameMap[attribId], (attribIdToStringValueListMap[attribId].Count > 1) ? "s" : "", Helpers.Ellipsesify(attribIdToValueListStringMap[attribId].ToString(), true, 80));
                        }
                        else
                        {
                            addCtxAttribFilterMenuItem.filterCriteria = new LogFilterOperatorNot(new LogFilterOnValueContextAttribute(attribIdToNameMap[attribId], attribIdToNumericValueListMap[attribId]));
                            addCtxAttribFilterMenuItem.Text = String.Format("Exclude Context Attribute \"{0}\" Value{1} '{2}' to Current Filter", attribIdToNameMap[attribId], (attribIdToNumericValueListMap[attribId].Count > 1) ? "s" : "", Helpers.Ellipsesify(attribIdToValueListStringMap[attribId].ToString(), true, 80));
                        }

                        addCtxAttribFilterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("context_attribute.Image")));
                        addCtxAttribFilterMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;

                        addCtxAttribFilterMenuItem.Click += new EventHandler(AddCurrentMessageToFilter);
                        excludeFromCurrentFilterSubMenu.DropDownItems.Add(addCtxAttribFilterMenuItem);
                    }

                    // Added after all include items, so the submenu always sits at the end of the
                    // filter section.
                    if (excludeFromCurrentFilterSubMenu.DropDownItems.Count > 0)
                    {
                        contextMenuStrip.Items.Add(excludeFromCurrentFilterSubMenu);
                    }
                }
            }

            // A separator appears only when filter items were added above, so the menu never
            // starts with a separator.
            if (contextMenuStrip.Items.Count > 0)
                contextMenuStrip.Items.Add(new ToolStripSeparator());

            // Depending if the focused frame (that is, the frame under the mouse cursor was clicked)
            // has something that can be searched, add appropriate context menus...
            if (m_focusedMessage != null)
            {
                // Message/frame is under the mouse cursor when right button was pressed...
                pMsg = m_focusedMessage;

                // If message is a scope entry, support jumping backward/forward for the outer scope level...
                if (pMsg.call_level() > 0)
                {
                    // Shown only when the focused message is nested (call level above 0); the
                    // label includes the level number.
                    searchContextMenu = new ToolStripMenuItem(String.Format("Jump Out of Call &Level {0}", pMsg.call_level()), ((System.Drawing.Image)(resources.GetObject("callstack.Image"))), new System.EventHandler(searchStepOutForwardCallLevelToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    contextMenuStrip.Items.Add(searchContextMenu);
                }

                // Only support jumping to a matching scope if the search tool is enabled for it...
                if (searchMatchingScopeToolStripButton.Enabled)
                {
                    // Mirrors the toolbar's "matching scope" button, so the menu offers this jump
                    // only when the toolbar does.
                    searchContextMenu = new ToolStripMenuItem("Jump to Matching Scope", ((System.Drawing.Image)(resources.GetObject("searchMatchingScopeToolStripButton.Image"))), new System.EventHandler(searchMatchingScopeToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    contextMenuStrip.Items.Add(searchContextMenu);
                }



                // Always present for a focused message, with no icon.
                searchContextMenu = new ToolStripMenuItem("View &Header for Message", null, new System.EventHandler(viewMatchingHeader_Click));
                contextMenuStrip.Items.Add(searchContextMenu);




                // Offered only for encrypted messages that have not been decrypted yet.
                if (pMsg.is_encrypted() && (pMsg.is_decrypted() == false))
                {
                    searchContextMenu = new ToolStripMenuItem("Decrypt Message", ((System.Drawing.Image)(resources.GetObject("unlocked.Image"))), new System.EventHandler(enterDecryptionPassphraseForFocusedMessage_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    contextMenuStrip.Items.Add(searchContextMenu);
                }

                searchContextMenu = new ToolStripMenuItem("Toggle Bookmarks", ((System.Drawing.Image)(resources.GetObject("bookmarkToggleToolStripButton.Image"))), new System.EventHandler(searchToggleBookmarkToolStripMenuItem_Click));
                // FromArgb(255, 0, 255, 0) is opaque pure green, which this bookmark icon uses as
                // its transparent colour in place of Cyan.
                searchContextMenu.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
                contextMenuStrip.Items.Add(searchContextMenu);


                // These two submenus are filled below and added only if they received any items.
                ToolStripMenuItem backwardFindMenu = new ToolStripMenuItem("Search Backward");
                ToolStripMenuItem forwardFindMenu = new ToolStripMenuItem("Search Forward");


                // Prepackage any 'This' pointer for an object whose construction or destruction can be search for...
                UInt64 thisPointer = Helpers.get_this_pointer(m_logContextAttributeDefs, pMsg);

                // Support 'This' pointer object construction/destruction lookup...
                if (thisPointer > 0)
                {
                    // {0:x} prints the pointer in lowercase hexadecimal after a literal "0x"
                    // prefix.
                    searchContextMenu = new ToolStripMenuItem(String.Format("For Object '0x{0:x}' Construction", thisPointer), null, new System.EventHandler(searchBackwardObjectConstructionToolStripMenuItem_Click));
                    backwardFindMenu.DropDownItems.Add(searchContextMenu);

                    searchContextMenu = new ToolStripMenuItem(String.Format("For Object '0x{0:x}' Destruction", thisPointer), null, new System.EventHandler(searchForwardObjectDestructionToolStripMenuItem_Click));
                    forwardFindMenu.DropDownItems.Add(searchContextMenu);
                }

                // If there is a thread id, support going to previous and next occurrence...
                if (pMsg.thread_id() > 0)
                {
                    searchContextMenu = new ToolStripMenuItem(String.Format("Previous Thread ID '0x{0:x}'", pMsg.thread_id()), ((System.Drawing.Image)(resources.GetObject("threads.Image"))), new System.EventHandler(searchPrevSameThreadToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    backwardFindMenu.DropDownItems.Add(searchContextMenu);

                    searchContextMenu = new ToolStripMenuItem(String.Format("Next Thread ID '0x{0:x}'", pMsg.thread_id()), ((System.Drawing.Image)(resources.GetObject("threads.Image"))), new System.EventHandler(searchNextSameThreadToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    forwardFindMenu.DropDownItems.Add(searchContextMenu);
                }

                // If there is a topic, support going to previous and next occurrence...
                String topicName;
                // The one-argument render is used here, unlike the two-argument call in the filter
                // section.
                topicName = RenderLogColumnTextTopic(pMsg);
                if (!String.IsNullOrEmpty(topicName))
                {
                    searchContextMenu = new ToolStripMenuItem(String.Format("Previous Topic '{0}'", topicName), ((System.Drawing.Image)(resources.GetObject("topic.Image"))), new System.EventHandler(searchPrevSameTopicToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    backwardFindMenu.DropDownItems.Add(searchContextMenu);

                    searchContextMenu = new ToolStripMenuItem(String.Format("Next Topic '{0}'", topicName), ((System.Drawing.Image)(resources.GetObject("topic.Image"))), new System.EventHandler(searchNextSameTopicToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    forwardFindMenu.DropDownItems.Add(searchContextMenu);
                }

                // If there is a function name, support going to previous and next occurrence...
                String funcName = pMsg.function_name();
                if (!String.IsNullOrEmpty(funcName))
                {
                    searchContextMenu = new ToolStripMenuItem(String.Format("Previous Function '{0}'", funcName), ((System.Drawing.Image)(resources.GetObject("function.Image"))), new System.EventHandler(searchPrevSameFunctionToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    backwardFindMenu.DropDownItems.Add(searchContextMenu);

                    searchContextMenu = new ToolStripMenuItem(String.Format("Next Function '{0}'", funcName), ((System.Drawing.Image)(resources.GetObject("function.Image"))), new System.EventHandler(searchNextSameFunctionToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    forwardFindMenu.DropDownItems.Add(searchContextMenu);
                }

                // If there is a file/line name, support going to previous and next occurrence...
                if (!String.IsNullOrEmpty(pMsg.file_name()))
                {
                    // The label shows the full file name, unlike the shortened form used in filter
                    // labels.
                    searchContextMenu = new ToolStripMenuItem(String.Format("Previous File and Line '{0}:{1}'", pMsg.file_name(), pMsg.line_number()), ((System.Drawing.Image)(resources.GetObject("file_and_line.Image"))), new System.EventHandler(searchPrevSameFileLineToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    backwardFindMenu.DropDownItems.Add(searchContextMenu);

                    searchContextMenu = new ToolStripMenuItem(String.Format("Next File and Line '{0}:{1}'", pMsg.file_name(), pMsg.line_number()), ((System.Drawing.Image)(resources.GetObject("file_and_line.Image"))), new System.EventHandler(searchNextSameFileLineToolStripMenuItem_Click));
                    searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                    forwardFindMenu.DropDownItems.Add(searchContextMenu);
                }

                // If there is a context attribute of interest, support going to previous and next occurrence for each attribute...
                ActiveAttributesVect_t activeAttribsVect = pMsg.active_context_attributes;
                ActiveAttributeValuesVect_t activeValuesVect = pMsg.active_context_attribute_values;
                // Same index pairing of attribute references and values as in the filter section,
                // with the same guard against null vectors.
                int count = ((activeAttribsVect != null) && (activeValuesVect != null)) ? Math.Min(activeValuesVect.Count, activeAttribsVect.Count) : 0;
                for (int i = 0; i < count; i++)
                {
                    ContextAttribValRef pAttribValRef = activeAttribsVect[i];
                    if (pAttribValRef != null)
                    {
                        BinLogContextAttribute pAttrib = LookupContextAttributeForId(pAttribValRef.attrib_id());
                        if (pAttrib != null)
                        {
                            // Items are added only when both the attribute definition and its
                            // value at this index are present.
                            BinLogContextValue pAttribValue = activeValuesVect[i];
                            if (pAttribValue != null)
                            {
                                searchContextMenu = new ToolStripMenuItem(String.Format("Previous Context Attribute '{0}' Value '{1}'", pAttrib.description(), pAttribValue.ToString()), ((System.Drawing.Image)(resources.GetObject("context_attribute.Image"))), new System.EventHandler(searchPrevSameContextAttributeToolStripMenuItem_Click));
                                searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                                // The Tag carries the attribute id so the shared search handler
                                // knows which attribute of the focused message to match.
                                searchContextMenu.Tag = pAttribValRef.attrib_id();
                                backwardFindMenu.DropDownItems.Add(searchContextMenu);

                                searchContextMenu = new ToolStripMenuItem(String.Format("Next Context Attribute '{0}' Value '{1}'", pAttrib.description(), pAttribValue.ToString()), ((System.Drawing.Image)(resources.GetObject("context_attribute.Image"))), new System.EventHandler(searchNextSameContextAttributeToolStripMenuItem_Click));
                                searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
                                searchContextMenu.Tag = pAttribValRef.attrib_id();
                                forwardFindMenu.DropDownItems.Add(searchContextMenu);
                            }
                        }
                    }
                }

                // Only show the find options if there are any options for it to show...
                if (backwardFindMenu.DropDownItems.Count > 0)
                {
                    contextMenuStrip.Items.Add(backwardFindMenu);
                }

                if (forwardFindMenu.DropDownItems.Count > 0)
                {
                    contextMenuStrip.Items.Add(forwardFindMenu);
                }

                // Closes the focused-message section; it is added only when that section exists.
                contextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            // Menu items available for common log window handling...
            searchContextMenu = new ToolStripMenuItem("&Refresh Log", ((System.Drawing.Image)(resources.GetObject("refreshLogToolStripButton.Image"))), new System.EventHandler(refreshLogToolStripButton_Click));
            searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
            contextMenuStrip.Items.Add(searchContextMenu);

            searchContextMenu = new ToolStripMenuItem("&Filter Configuration...", ((System.Drawing.Image)(resources.GetObject("filter.Image"))), new System.EventHandler(filterConfigToolStripMenuItem_Click));
            searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
            contextMenuStrip.Items.Add(searchContextMenu);

            searchContextMenu = new ToolStripMenuItem("Clear &All Filters", ((System.Drawing.Image)(resources.GetObject("filterClearAllToolStripMenuItem.Image"))), new System.EventHandler(filterClearAllToolStripMenuItem_Click));
            searchContextMenu.ImageTransparentColor = System.Drawing.Color.Cyan;
            contextMenuStrip.Items.Add(searchContextMenu);

            searchContextMenu = new ToolStripMenuItem("Activate Filters");
            // append_toggled_saved_filters fills the submenu; an empty result leaves the "Activate
            // Filters" entry out.
            append_toggled_saved_filters(searchContextMenu);
            if (searchContextMenu.DropDownItems.Count > 0)
            {
                contextMenuStrip.Items.Add(searchContextMenu);
            }

            contextMenuStrip.Items.Add(new ToolStripSeparator());

            // The Add overload returns a ToolStripItem, which is cast so its DropDownItems can
            // take the histogram entries.
            ToolStripMenuItem histogramMenu = contextMenuStrip.Items.Add("Histogram Options", ((System.Drawing.Image)(resources.GetObject("histogram.Image")))) as ToolStripMenuItem;
            histogramMenu.ImageTransparentColor = System.Drawing.Color.Black;

            searchContextMenu = histogramMenu.DropDownItems.Add("New &Histogram Window...", null, new System.EventHandler(histogramNewWindow)) as ToolStripMenuItem;

            // With no linked histograms only "New" is offered. With one, "Update" refers to that
            // window; with several, the label says the latest one is updated.
            if (m_LinkedHistograms.Count == 1)
                searchContextMenu = histogramMenu.DropDownItems.Add("&Update Histogram Window", null, new System.EventHandler(histogramUpdateLatestWindow)) as ToolStripMenuItem;
            else if (m_LinkedHistograms.Count > 1)
                searchContextMenu = histogramMenu.DropDownItems.Add("&Update Latest Histogram Window", null, new System.EventHandler(histogramUpdateLatestWindow)) as ToolStripMenuItem;

            contextMenuStrip.Items.Add(new ToolStripSeparator());

            // Always offered, regardless of selection.
            contextMenuStrip.Items.Add("Take &Log Snapshot...", null, new System.EventHandler(toolsTakeSnapshot_Click));

            // Only support copy as if there are selected items...
            if (m_SelectedItems.is_empty() == false)
            {
                // Add the window copy as handling...
                System.Windows.Forms.ToolStripMenuItem copyAsToolStripMenuItem = new ToolStripMenuItem("Copy As");
                // Copy formats need a selection, so this submenu is omitted when nothing is
                // selected, for example after a click below the last message.
                contextMenuStrip.Items.Add(copyAsToolStripMenuItem);

                copyAsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("&Simple Text", null, new System.EventHandler(copyAsSimpleTextToolStripMenuItem_Click)));

                copyAsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("&Rich Text", null, new System.EventHandler(copyAsRichTextToolStripMenuItem_Click)));

                copyAsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("&HTML Table", null, new System.EventHandler(copyAsHtmlToolStripMenuItem_Click)));

                copyAsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("&CSV Text", null, new System.EventHandler(copyAsCsvToolStripMenuItem_Click)));
            }

            // Menu item to update the fonts...
            contextMenuStrip.Items.Add("Choose Fo&nt...", null, new System.EventHandler(chooseLogWindowFont_Click));

            // Show the menu...
            contextMenuStrip.Show(listView1, new System.Drawing.Point(e.X, e.Y));
            return;
        }
        #endregion
    }
}
