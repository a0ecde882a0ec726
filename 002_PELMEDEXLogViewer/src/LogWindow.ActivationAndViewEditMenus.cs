/*
 * Handles activation, closing and several menus of a log window in the MDI viewer. Activation
 * moves this window's own toolbar items into the parent form's shared tool strip, and deactivation
 * removes the same set by name, so the strip shows only the active window's controls; both paths
 * require the MDI parent to be an MDIMainForm. Closing saves column settings and bookmarks and
 * detaches linked histogram and report windows. The other handlers set menu check and enable
 * states when drop-downs open, open or refresh linked histogram windows, change the list font,
 * copy selections, and turn pasted clipboard text into a snapshot restore or a timestamp jump.
 * Many handlers catch every exception and report it through ShowStandardException rather than
 * letting it escape the UI event.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#endregion

namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : Form
    {
        #region Methods

        /// <summary>
        /// Undoes LogWindow_Activated by removing each moved button and separator from the parent's
        /// tool strip by name, so the next activated window can insert its own, and clears the
        /// status bar label. Some items are looked up by a literal key and others by their Name
        /// property, so each literal must stay equal to that item's name. Nothing happens when the
        /// parent is not an MDIMainForm.
        /// </summary>
        private void LogWindow_Deactivate(object sender, EventArgs e)
        {
            var form = MdiParent as MDIMainForm;
            if (form != null)
            {
                form.toolStrip.Items.RemoveByKey("refreshLogToolStripButton");
                form.toolStrip.Items.RemoveByKey("autoRefreshLogToolStripButton");
                form.toolStrip.Items.RemoveByKey("searchMatchingScopeToolStripButton");
                form.toolStrip.Items.RemoveByKey("searchTimestampJumpToolStripButton");

                form.toolStrip.Items.RemoveByKey(bookmarkToolStripSeparator.Name);
                form.toolStrip.Items.RemoveByKey("bookmarkToggleToolStripButton");
                form.toolStrip.Items.RemoveByKey("bookmarkJumpNextToolStripButton");
                form.toolStrip.Items.RemoveByKey("bookmarkJumpPrevToolStripButton");

                form.toolStrip.Items.RemoveByKey(filteringToolStripSeparator.Name);
                form.toolStrip.Items.RemoveByKey(filterConfigDropDownToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(filterUndoToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(filterRedoToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(filterClearAllToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(afterFilteringToolStripSeparator.Name);

                form.toolStrip.Items.RemoveByKey(searchFirstMsgTypeToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(searchPrevMsgTypeToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(searchMsgTypeToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(searchNextMsgTypeToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(searchLastMsgTypeToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(afterSearchMsgTypeStripSeparator.Name);

                form.toolStrip.Items.RemoveByKey(buttonGlobalRimeRangeSet.Name);
                form.toolStrip.Items.RemoveByKey(buttonGlobalRimeRangeSetBegin.Name);
                form.toolStrip.Items.RemoveByKey(buttonGlobalRimeRangeSetEnd.Name);
                form.toolStrip.Items.RemoveByKey(buttonGlobalRimeRangeUnset.Name);
                form.toolStrip.Items.RemoveByKey(buttonGlobalRimeRangeSep.Name);

                form.toolStrip.Items.RemoveByKey("timeSynchroNowToolStripButton");

                form.toolStrip.Items.RemoveByKey("showFunctionNameToolStripButton");
                form.toolStrip.Items.RemoveByKey(showContextInDetailToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(filterSetTraceLevelToolStripButton.Name);

                form.toolStrip.Items.RemoveByKey(buttonBankAdHocPreSep.Name);
                form.toolStrip.Items.RemoveByKey(buttonBankAdHoc1ToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(buttonBankAdHoc2ToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(buttonBankAdHoc3ToolStripButton.Name);
                form.toolStrip.Items.RemoveByKey(buttonBankAdHocPostSep.Name);

                SetStatusBarLabel(null);
            }
        }

        /// <summary>
        /// Inserts this window's toolbar items into the parent's shared tool strip and shows the
        /// elapsed-time string in the status bar. InternalFocusedItemChanged runs even when the
        /// parent is not an MDIMainForm.
        /// </summary>
        private void LogWindow_Activated(object sender, EventArgs e)
        {
            var form = MdiParent as MDIMainForm;
            if (form != null)
            {
                // Get an appropriate place to insert our buttons
                int izAt = form.toolStrip.Items.Count - 1;
                // Scans backwards from the last item for the nearest separator and stops at index
                // 0. Example: with items [A, B, Sep, C, D] the scan starts at 4 and stops at 2.
                for (; (izAt > 0) && !(form.toolStrip.Items[izAt] is ToolStripSeparator); izAt--)
                {
                    ;
                }
                // A separator at index 0 counts as not found, and the group then goes before the
                // current last item. Otherwise the group goes just after the separator, which is
                // index 3 in the example above.
                if (izAt <= 0)
                {
                    // separator not found
                    izAt = form.toolStrip.Items.Count - 1;
                }
                else
                {
                    izAt++;
                }

                // Insert them all
                form.toolStrip.Items.Insert(izAt, refreshLogToolStripButton);
                // These four inserts share one index, so each one pushes the earlier ones to the
                // right. They end up reversed: searchTimestampJump, searchMatchingScope,
                // autoRefresh, then refresh, at izAt to izAt+3. That is why the next group starts
                // at izAt+4.
                form.toolStrip.Items.Insert(izAt, autoRefreshLogToolStripButton);
                form.toolStrip.Items.Insert(izAt, searchMatchingScopeToolStripButton);
                form.toolStrip.Items.Insert(izAt, searchTimestampJumpToolStripButton);

                // From here each item gets its own rising offset and keeps the written order.
                // Adding or removing an item in any group means renumbering every later offset. In
                // this group Prev is placed before Next.
                form.toolStrip.Items.Insert(izAt + 4, bookmarkToolStripSeparator);
                form.toolStrip.Items.Insert(izAt + 5, bookmarkToggleToolStripButton);
                form.toolStrip.Items.Insert(izAt + 6, bookmarkJumpPrevToolStripButton);
                form.toolStrip.Items.Insert(izAt + 7, bookmarkJumpNextToolStripButton);

                form.toolStrip.Items.Insert(izAt + 8, filteringToolStripSeparator);
                form.toolStrip.Items.Insert(izAt + 9, filterConfigDropDownToolStripButton);
                form.toolStrip.Items.Insert(izAt + 10, filterUndoToolStripButton);
                form.toolStrip.Items.Insert(izAt + 11, filterRedoToolStripButton);
                form.toolStrip.Items.Insert(izAt + 12, filterClearAllToolStripButton);
                form.toolStrip.Items.Insert(izAt + 13, filterSetTraceLevelToolStripButton);
                form.toolStrip.Items.Insert(izAt + 14, afterFilteringToolStripSeparator);

                form.toolStrip.Items.Insert(izAt + 15, searchFirstMsgTypeToolStripButton);
                form.toolStrip.Items.Insert(izAt + 16, searchPrevMsgTypeToolStripButton);
                form.toolStrip.Items.Insert(izAt + 17, searchMsgTypeToolStripButton);
                form.toolStrip.Items.Insert(izAt + 18, searchNextMsgTypeToolStripButton);
                form.toolStrip.Items.Insert(izAt + 19, searchLastMsgTypeToolStripButton);
                form.toolStrip.Items.Insert(izAt + 20, afterSearchMsgTypeStripSeparator);

                form.toolStrip.Items.Insert(izAt + 21, buttonGlobalRimeRangeSet);
                form.toolStrip.Items.Insert(izAt + 22, buttonGlobalRimeRangeSetBegin);
                form.toolStrip.Items.Insert(izAt + 23, buttonGlobalRimeRangeSetEnd);
                form.toolStrip.Items.Insert(izAt + 24, buttonGlobalRimeRangeUnset);
                form.toolStrip.Items.Insert(izAt + 25, buttonGlobalRimeRangeSep);

                form.toolStrip.Items.Insert(izAt + 26, timeSynchroNowToolStripButton);

                form.toolStrip.Items.Insert(izAt + 27, showFunctionNameToolStripButton);
                form.toolStrip.Items.Insert(izAt + 28, showContextInDetailToolStripButton);

                // The ad hoc bank is placed from the end of the strip, not from izAt. Each insert
                // at Count - 1 lands just before the strip's last item and pushes that item right.
                // So PreSep, the three buttons and PostSep appear in order, ahead of whatever item
                // was last.
                form.toolStrip.Items.Insert(form.toolStrip.Items.Count - 1, buttonBankAdHocPreSep);
                form.toolStrip.Items.Insert(form.toolStrip.Items.Count - 1, buttonBankAdHoc1ToolStripButton);
                form.toolStrip.Items.Insert(form.toolStrip.Items.Count - 1, buttonBankAdHoc2ToolStripButton);
                form.toolStrip.Items.Insert(form.toolStrip.Items.Count - 1, buttonBankAdHoc3ToolStripButton);
                form.toolStrip.Items.Insert(form.toolStrip.Items.Count - 1, buttonBankAdHocPostSep);

                SetStatusBarLabel(GetElapsedTimeString());
            }

            // Let our derived UI do some work.
            InternalFocusedItemChanged();
        }

        /// <summary>
        /// Saves state and detaches dependent windows as this window closes. Failures are reported,
        /// but the close goes ahead because e.Cancel is never set.
        /// </summary>
        private void LogWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Keep track of this now so that we don't do things like refresh ourselves while closing.
                m_windowClosing = true;

                // Unhook some handlers that call input routines to prevent an error in them from killing
                // the window shutdown process.
                m_autoRefreshLogTimer.Tick -= autoRefreshLogTimer_Tick;

                // Write out any configuration changes.
                writeConfigurationChanges();
                // writeConfigurationChanges catches its own exceptions, so a failure there does
                // not keep the bookmark file from being written.
                WriteBookmarkFile();

                // Unlink the histogram windows in preparation for our going away.
                foreach (var linkedHistogram in m_LinkedHistograms)
                {
                    // Each histogram's back reference is cleared before the list is emptied, so no
                    // linked window still points at the closing window.
                    linkedHistogram.OwnerLogWindow = null;
                }
                m_LinkedHistograms.Clear();

                // Unlink the context attrb report windows in preparation for our going away.
                foreach (var linkedReport in m_LinkedContextAttrbReports)
                {
                    linkedReport.OwnerLogWindow = null;
                }
                m_LinkedContextAttrbReports.Clear();
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "An error occurred while saving your settings.");
            }
        }

        /// <summary>
        /// Copies view state into the parent's shared configuration: function-name display,
        /// maximized state, default column layout as XML, the colored column name, and a column
        /// layout stored per extension. If the parent is not an MDIMainForm, form is null, and the
        /// first access throws inside the try and is reported instead of saved.
        /// </summary>
        public void writeConfigurationChanges()
        {
            try
            {
                var form = MdiParent as MDIMainForm;

                // handle the last known state
                form.Config.logWindowConfig.ShowFunctionNames = m_bShowFunctionName;
                form.Config.logWindowConfig.Maximized = WindowState == FormWindowState.Maximized;
                // The same XML layout is stored both as the default here and, further down, under
                // the extension key.
                form.Config.logWindowConfig.DefaultColumnConfig = m_colInfo.save_to_xml();
                var colToColor = string.Empty;
                if ((m_colToColor == COLUMN_COLOR_ON_REGEX_INDEX) || (m_colToColor == COLUMN_COLOR_ON_FILTER_INDX))
                {
                    colToColor = string.Empty;
                }
                // A non-negative index is resolved to its column definition's name. Any other
                // value leaves the stored name empty.
                if (m_colToColor > -1)
                {
                    var cdef = (ColumnDef)m_colInfo.col_definitions()[m_colToColor];
                    colToColor = cdef.m_name;
                }
                form.Config.logWindowConfig.ColumnToColor = colToColor;

                // Create a key based on the extention of the file we are viewing now
                var key = string.Empty;
                // The key is the viewed file's extension, or for several files their extensions
                // joined with '|', for example ".log|.txt". With no files the array is empty and
                // the key is the empty string. Path.GetExtension keeps the leading dot.
                if (m_strFileNamesWithData.Count == 1)
                {
                    key = Path.GetExtension(m_strFileNamesWithData[0].filename);
                }
                else
                {
                    var strlist = new string[m_strFileNamesWithData.Count];
                    for (var i = 0; i < m_strFileNamesWithData.Count; i++)
                    {
                        var strItem = m_strFileNamesWithData[i];
                        strlist[i] = Path.GetExtension(strItem.filename);
                    }

                    key = string.Join("|", strlist);
                }

                // Any existing entry for this key is removed first, so Add stores the current
                // layout in its place.
                if (form.Config.logWindowConfig.ColumnConfigByExt.ContainsKey(key))
                {
                    form.Config.logWindowConfig.ColumnConfigByExt.Remove(key);
                }

                form.Config.logWindowConfig.ColumnConfigByExt.Add(key, m_colInfo.save_to_xml());
            }
            catch (Exception e)
            {
                ShowStandardException(e, "An error occurred while saving your configuration settings.");
            }
        }

        /// <summary>
        /// Gives the list header a context menu with one entry that opens the column manager.
        /// Failures are swallowed, leaving the header without a menu.
        /// </summary>
        private void CreateHeaderContextMenu()
        {
            try
            {
                listView1.m_headerCtrl.ContextMenuStrip = new ContextMenuStrip();
                listView1.m_headerCtrl.ContextMenuStrip.Items.Add(new ToolStripMenuItem("Manage &Columns...", null, manageColumnsToolStripMenuItem_Click));
            }
            catch (Exception) // Ignore any failures to create this somewhat optional feature.
            {
            }
        }

        /// <summary>
        /// Refreshes the View menu just before it opens, so its check marks and enabled states
        /// match the current fields at that moment.
        /// </summary>
        internal void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            showFunctionNamesToolStripMenuItem.Checked = m_bShowFunctionName;
            autoRefreshLogToolStripMenuItem.Checked = m_autoRefreshLogTimer.Enabled;
            // Time synchronization is offered only when the parent holds more than one LogWindow,
            // because it needs another window to match.
            timeSynchroNowToolStripMenuItem.Enabled = (((MDIMainForm)MdiParent).CountOfChildrenByType(typeof(LogWindow)) > 1);
            // see if we need to enable decryption of the current focused message
            bool bDecryptionEnabled = false;
            // Decryption is enabled only for a focused message that reports itself encrypted and
            // not yet decrypted. Any exception while checking leaves it disabled.
            try
            {
                if (m_focusedMessage != null)
                {
                    if (m_focusedMessage.is_encrypted() && !m_focusedMessage.is_decrypted())
                    {
                        bDecryptionEnabled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            decryptMessageToolStripMenuItem.Enabled = bDecryptionEnabled;
        }

        private void searchToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            searchMatchingScopeToolStripMenuItem.Enabled = IsValidJumpToMatchingScope();
        }

        /// <summary>
        /// Checks the one Color Column entry whose text equals the current coloring target. For the
        /// regex and filter modes that is their fixed name; for a non-negative index it is the
        /// column's name; otherwise it is the "none" name. Matching is by exact text, so the menu
        /// item texts must equal those names. Separators and other non-menu items fail the as cast
        /// and are skipped.
        /// </summary>
        private void colorColumnToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                var checkTarget = COLUMN_COLOR_NONE_NAME;
                if (m_colToColor == COLUMN_COLOR_ON_REGEX_INDEX)
                {
                    checkTarget = COLUMN_COLOR_ON_REGEX_NAME;
                }
                else if (m_colToColor == COLUMN_COLOR_ON_FILTER_INDX)
                {
                    checkTarget = COLUMN_COLOR_ON_FILTER_NAME;
                }
                else if (m_colToColor > -1)
                {
                    var cdef = (ColumnDef)m_colInfo.col_definitions()[m_colToColor];
                    checkTarget = cdef.m_name;
                }

                int count = colorColumnToolStripMenuItem.DropDownItems.Count;
                for (int i = 0; i < count; i++)
                {
                    var mitem = colorColumnToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem;
                    if (mitem != null)
                    {
                        mitem.Checked = (mitem.Text == checkTarget);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles function-name display. The toolbar button is updated here, while the menu check
        /// is set in viewToolStripMenuItem_DropDownOpening. All rows are invalidated because every
        /// row's text may change.
        /// </summary>
        private void showFunctionNamesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // toggle the logic and update current data
            m_bShowFunctionName = !m_bShowFunctionName;
            showFunctionNameToolStripButton.Checked = m_bShowFunctionName;

            // Update the display.
            InvalidateAllItems();
        }

        /// <summary>
        /// Passes the click to the parent form's handler. If the parent is not an MDIMainForm, form
        /// is null, and the call throws inside the try and is reported.
        /// </summary>
        private void showContextInDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var form = MdiParent as MDIMainForm;
                form.messageDetailShowContext_Click(sender, e);
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "Error changing preferences.");
            }
        }

        /// <summary>
        /// Shows the bookmark list dialog over this window's m_userBookmarks, then republishes any
        /// edits to the raw log file and, if asked, jumps to a bookmark.
        /// </summary>
        private void showBookmarksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Check to see if we should jump after the dialog is completed
                var dlg = new show_bookmarks_dialog(m_EffectiveZoneOffset, TimeZoneOption);
                dlg.bookmarks = m_userBookmarks;
                dlg.Icon = Icon;
                var dlgResult = dlg.ShowDialog();

                // If we need to, update all our persisted copies of the bookmarks
                if (dlg.BookmarksAreDirty)
                {
                    // Replace the collection on the raw log file, which will keep a clone
                    m_bookmarksDirty = true;
                    // The raw log file's persisted set is cleared and rebuilt from every user
                    // bookmark, so entries deleted in the dialog do not remain there.
                    // m_bookmarksDirty records that the set changed.
                    m_interfaceRawLogFile.clear_persisted_bookmarks();
                    foreach (PersistedBookmark pb in m_userBookmarks)
                    {
                        m_interfaceRawLogFile.add_persisted_bookmark(pb);
                    }

                    // Cause a refresh wo take determine the set of bookmarked messages up to date on a render.
                    InvalidateAllItems();
                }

                // Leave if we don't need to jump anywhere
                if (dlgResult == DialogResult.Yes)
                {
                    // A jump happens only when the dialog returns Yes and its target has a
                    // timestamp. Any other result just closes the dialog.
                    var bmJumpTarget = dlg.bookmarkJumpTarget;
                    if ((bmJumpTarget != null) && (bmJumpTarget.timestamp() != null))
                    {
                        JumpToTimestamp(bmJumpTarget.timestamp(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "Catching exception while showing the bookmarks dialog.");
            }
        }

        /// <summary>
        /// Adds a plain string filter for the given text onto the current filter stack without
        /// showing the filter dialog. Null or empty text is ignored.
        /// </summary>
        public void AddQuickStringFilter(string SearchText)
        {
            // Create a new filter object based on the text the user selected from the query.
            try
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    return;
                }

                // Default options that can be overridden.
                LogFilterOnString.EMatchFormatFlag mff = 0;
                // The match flags follow the current view. With function names shown,
                // IncludeFuncName is added. If the last search dialog flags had
                // SpecialStrInRawField set, IgnoreInvalidSeq is added. Example: both true gives
                // IncludeFuncName | IgnoreInvalidSeq; both false gives 0.
                if (m_bShowFunctionName)
                {
                    mff |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName;
                }
                if (((int)m_SearchDlgLastFlags2 & (int)SearchDialog.SearchFlags.SpecialStrInRawField) > 0)
                {
                    mff |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq;
                }

                ILogFilter filter = new LogFilterOnString(SearchText, LogFilterOnString.EMatchModeFlag.eMatchModeFlag_Default, mff);

                // Add it on top of the last layer without the user having to see the colum filter dialog.
                add_current_message_to_filter_common(filter);
            }
            catch (Exception eUnhexpected)
            {
                ShowStandardException(eUnhexpected, "An error occurred while adjusting the filter.");
            }
        }

        /// <summary>
        /// Drops a histogram window from m_LinkedHistograms, so histogramUpdateLatestWindow and the
        /// closing cleanup no longer reach it.
        /// </summary>
        public void UnlinkHistogramWindow(histogram_window win)
        {
            m_LinkedHistograms.Remove(win);
        }

        /// <summary>
        /// Builds settings for a new histogram, lets the user edit them in a dialog, and opens the
        /// window linked to this one. The log reader is a pseudo clone, so the histogram does not
        /// share this window's reader.
        /// </summary>
        private void histogramNewWindow(object sender, EventArgs e)
        {
            try
            {
                var histoSettings = new histogram_window.HistogramSettings();
                // Start and stop come from the whole log's time range, not from the visible or
                // filtered rows.
                histoSettings.startTimeRaw = m_tmWholeLogStart.m_time.m_TimeValue;
                histoSettings.stopTimeRaw = m_tmWholeLogEnd.m_time.m_TimeValue;
                histoSettings.logReader = pseudo_clone_log_reader();
                histoSettings.logTitle = Helpers.log_file_name_string(m_strFileNamesWithData);
                histoSettings.offsetFromUTC = m_EffectiveZoneOffset;
                var form = MdiParent as MDIMainForm;
                var rawSpan = m_tmWholeLogEnd.m_time.m_TimeValue - m_tmWholeLogStart.m_time.m_TimeValue;
                // In time mode the configured unit sets the display unit, and each unit case
                // copies HistogramDefaultTime into millisecondsPerBar unchanged. An unknown unit
                // code falls back to 300000 ms bars shown in minutes.
                if (form.m_config.logWindowConfig.HistogramDefaultIsTime)
                {
                    switch (form.m_config.logWindowConfig.HistogramDefaultTimeUnits)
                    {
                        case 0: // ms
                            histoSettings.millisecondsPerBar = (long)form.m_config.logWindowConfig.HistogramDefaultTime;
                            histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Milliseconds;
                            break;

                        case 1: // s
                            histoSettings.millisecondsPerBar = (long)form.m_config.logWindowConfig.HistogramDefaultTime;
                            histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Seconds;
                            break;

                        case 2: // min
                            histoSettings.millisecondsPerBar = (long)form.m_config.logWindowConfig.HistogramDefaultTime;
                            histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Minutes;
                            break;

                        case 3: // hours
                            histoSettings.millisecondsPerBar = (long)form.m_config.logWindowConfig.HistogramDefaultTime;
                            histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Hours;
                            break;

                        default: // five minutes
                            histoSettings.millisecondsPerBar = 300000L;
                            histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Minutes;
                            break;
                    }
                }
                else
                {
                    // In count mode the span is split into the configured number of bars, with at
                    // least 1 bar so the division is never by zero. Example: a span of 36000000 ms
                    // over 100 bars gives 360000 ms per bar. Integer division truncates, so a span
                    // shorter than the bar count gives 0.
                    uint uiDefaultNumberOfBars = Math.Max(form.m_config.logWindowConfig.HistogramDefaultNum, 1u);
                    var histoSpan = rawSpan / NS_IN_ONE_MS / uiDefaultNumberOfBars;
                    histoSettings.millisecondsPerBar = (long)histoSpan;
                    // The display unit follows the bar width: above 10800000 ms it is hours, above
                    // 180000 ms minutes, above 1000 ms seconds, and otherwise milliseconds. The
                    // 360000 ms example shows as minutes.
                    if (histoSettings.millisecondsPerBar > 10800000L)
                    {
                        histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Hours;
                    }
                    else if (histoSettings.millisecondsPerBar > 180000L)
                    {
                        histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Minutes;
                    }
                    else if (histoSettings.millisecondsPerBar > 1000L)
                    {
                        histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Seconds;
                    }
                    else
                    {
                        histoSettings.bucketDisplayUnit = histogram_window.HistogramSettings.BucketDisplayUnit.Milliseconds;
                    }
                }
                // Long spans get a coarser virtual bucket: 3600000 ms above the larger threshold
                // and 60000 ms above the smaller one; otherwise the setting keeps its default.
                // These thresholds are compared against rawSpan in its raw units, not in
                // milliseconds.
                if (rawSpan > 432000000000000uL)
                {
                    histoSettings.virtualBucketTimeInMs = 3600000uL;
                }
                else if (rawSpan > 129600000000000uL)
                {
                    histoSettings.virtualBucketTimeInMs = 60000uL;
                }
                // The title number is the count of histograms already linked plus one, so a number
                // can repeat after a window is unlinked.
                histoSettings.windowTitle = "Histogram " + (m_LinkedHistograms.Count + 1).ToString();

                // Figure out the graphs default height for display purposes.
                var newWindow = new histogram_window();
                // The window is created here to read its default graph height, rounded down to a
                // multiple of 40. Example: 250 becomes 240, and the Y scale is 1000 / 240, about
                // 4.17 messages per pixel.
                var graphHeight = newWindow.defaultGraphHeight / 40 * 40;

                // Figure out the default ratio.
                const int DEFAULT_GRAPH_HIGHT_FACTOR = 1000;
                histoSettings.YAxisMessagesPerPixel = (double)DEFAULT_GRAPH_HIGHT_FACTOR / graphHeight;

                // Create the settings dialog for a new histogram plot and set its initial state.
                var optionsDlg = new histogram_settings();
                optionsDlg.loadSettings(histoSettings, graphHeight);

                // Show it and leave if the user hit cancel on it.
                if (optionsDlg.ShowDialog(this) != DialogResult.OK)
                {
                    // On cancel the new window is neither linked nor shown.
                    return;
                }

                // Update the settings structure based on the user's changes.
                optionsDlg.saveSettings(histoSettings);

                // Provide it initial focus information.
                histoSettings.filterSpec = m_filterStringStack1.CurrentCombinedXml;
                histoSettings.filterDesc = string.Empty;

                // Tie it to this window and configure it.
                newWindow.settings = histoSettings;

                // Go ahead and show it,we are ready to go!
                m_LinkedHistograms.Add(newWindow);
                // The window is added to m_LinkedHistograms before it is shown. That makes it the
                // one histogramUpdateLatestWindow targets and one that FormClosing detaches.
                newWindow.OwnerLogWindow = this;
                newWindow.MdiParent = MdiParent;
                newWindow.Show();
            }
            catch (Exception eUnhexpected)
            {
                ShowStandardException(eUnhexpected, "An error occurred while opening the histogram.");
            }
        }

        /// <summary>
        /// Refreshes the most recently linked histogram with a fresh reader and the current filter
        /// stack, keeping its other settings. Does nothing when no histogram is linked.
        /// </summary>
        private void histogramUpdateLatestWindow(object sender, EventArgs e)
        {
            try
            {
                if (m_LinkedHistograms.Count < 1)
                {
                    return;
                }
                histogram_window newWindow = m_LinkedHistograms[m_LinkedHistograms.Count - 1];

                // Get the current set of settings.
                var histoSettings = new histogram_window.HistogramSettings();
                // The existing settings are cloned rather than edited in place. A fresh default
                // object is used when the window has none.
                var settingsToClone = newWindow.settings;
                if (settingsToClone != null)
                {
                    histoSettings = settingsToClone.Clone();
                }

                // Provide the histogram window with the new field reader. It is important
                // that we use the clone so we are not sharing the stateful log filter.
                histoSettings.logReader = pseudo_clone_log_reader();
                // The filter fields are blanked and then set from the current combined filter XML.
                // The histogram ends with the filter now in effect and an empty description.
                histoSettings.filterSpec = string.Empty;
                histoSettings.filterDesc = string.Empty;

                // Provide it new focus information.
                histoSettings.filterSpec = m_filterStringStack1.CurrentCombinedXml;
                histoSettings.filterDesc = string.Empty;

                // Tie it to this window and configure it.
                newWindow.settings = histoSettings;
            }
            catch (Exception eUnhexpected)
            {
                ShowStandardException(eUnhexpected, "An error occurred while updating the histogram.");
            }
        }

        /// <summary>
        /// Lets the user pick the list font, then recomputes the visible row count, refreshes
        /// scrolling and the display, and stores the font in the shared configuration.
        /// </summary>
        private void chooseLogWindowFont_Click(object sender, EventArgs e)
        {
            try
            {
                // Prepare the dialog with our current settings.
                var fontDlg = new FontDialog();
                fontDlg.FontMustExist = true;
                fontDlg.ShowApply = false;
                fontDlg.ShowColor = false;
                fontDlg.ShowEffects = false;
                fontDlg.ShowHelp = false;
                fontDlg.Font = listView1.Font;

                if (fontDlg.ShowDialog() != DialogResult.Cancel)
                {
                    listView1.Font = fontDlg.Font;
                    // Rows are the client height minus the header and horizontal scroll bar,
                    // divided by the font height plus one pixel, with a minimum of 1. Example: 600
                    // - 20 - 17 = 563, and a font height of 15 gives 563 / 16 = 35 rows.
                    m_iNumberOfVisibleRows = (listView1.ClientRectangle.Height - listView1.m_headerCtrl.Height - listView1.m_hScroll.Height) / (m_iFontHeight + 1);
                    m_iNumberOfVisibleRows = Math.Max(m_iNumberOfVisibleRows, 1);

                    // We may need to help adjust the scroll bar
                    if (m_bInitializeComplete)
                    {
                        // Scrolling is adjusted only after initialization, and a failure there is
                        // ignored so the new font still applies.
                        try
                        {
                            ScrollSeekTopIndex();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    InvalidateAllItems();

                    // A failure to save to the configuration is reported on its own, and the font
                    // stays applied to this window.
                    try
                    {
                        // Synchronize to the application-level configuration.
                        var config = (MdiParent as MDIMainForm).Config.logWindowConfig;
                        config.FontFamilyName = fontDlg.Font.Name;
                        config.FontSize = fontDlg.Font.Size;
                    }
                    catch (Exception uhUnexpected)
                    {
                        ShowStandardException(uhUnexpected, "The new font was set but could not be save to the permanent configuration.");
                    }
                }
            }
            catch (Exception uhUnexpected)
            {
                ShowStandardException(uhUnexpected, "An error occurred while changing the display font.");
            }
        }

        /// <summary>
        /// Copy places simple, rich and HTML forms on the clipboard together. The other copy
        /// entries each place a single format, and CSV comes only from its own entry.
        /// </summary>
        public void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedItemsToClipboard(CopyClipboardFlags.TypeSimple | CopyClipboardFlags.TypeRich | CopyClipboardFlags.TypeHTML);
        }

        private void copyAsSimpleTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedItemsToClipboard(CopyClipboardFlags.TypeSimple);
        }

        private void copyAsRichTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedItemsToClipboard(CopyClipboardFlags.TypeRich);
        }

        private void copyAsHtmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedItemsToClipboard(CopyClipboardFlags.TypeHTML);
        }

        private void copyAsCsvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedItemsToClipboard(CopyClipboardFlags.TypeCSV);
        }

        internal void editSelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ListView_OnSelectAll();
            }
            catch (Exception uhUnexpected)
            {
                ShowStandardException(uhUnexpected, "An error occurred while selecting rows.");
            }
        }

        /// <summary>
        /// Reads the clipboard in this order: a private timestamp jump target, then text that
        /// parses as a window snapshot, then text shaped like a full or time-only message
        /// timestamp. Anything else is ignored.
        /// </summary>
        private void editPasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Clipboard.ContainsData(ClipBoardDataFormat_TimestampJumpTarget))
                {
                    var jumpTargetData = Clipboard.GetData(ClipBoardDataFormat_TimestampJumpTarget);
                    if ((jumpTargetData != null) && (jumpTargetData is string))
                    {
                        // Only the text before the first '~' is used as the timestamp. It is
                        // parsed with a zone offset of 0, unlike the text forms below, which use
                        // m_EffectiveZoneOffset.
                        var strTimestamp = (jumpTargetData as string).Trim();
                        var izDilaimer = strTimestamp.IndexOf('~');
                        if (izDilaimer > -1)
                        {
                            strTimestamp = strTimestamp.Substring(0, izDilaimer).Trim();
                        }
                        var jtstamp = new MessageTimestamp();
                        Helpers.string_as_timestamp(strTimestamp, 0, ref jtstamp);
                        JumpToTimestamp(jtstamp, true);
                    }
                }
                else if (Clipboard.ContainsText())
                {
                    var strClipBoard = Clipboard.GetText();
                    // Test to see if someone is putting their a Log Viewer "snapshot" on the clip board.
                    try
                    {
                        // If the constructor accepts the text as a snapshot, applying it is queued
                        // with BeginInvoke so it runs after this handler returns. A constructor
                        // exception means the text is not a snapshot, and parsing goes on.
                        var lws = new LogWindowSnapshot(strClipBoard);
                        ApplySavedSnapshotHandler ashNew = apply_saved_snapshot;
                        BeginInvoke(ashNew, lws);
                        return; // Worked!!!
                    }
                    catch (Exception)
                    {
                        // Ignore this exception and pass through.
                    }

                    // Figure out what kind of string we are working with a paste of here:
                    //  yyyy-MM-dd hh:mm:ss.fractional.distinguisher
                    const RegexOptions regOptFlags = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant; //Logical OR these values
                    MessageTimestamp constructTimestamp = null;
                    if (constructTimestamp == null)
                    {
                        // Do an initial scan for our most standard message timestamp
                        var regstr = @"^\s*\d\d\d\d-\d\d-\d\d\s+\d\d:\d\d:\d\d\.\d{3,9}_\d+\s*$";
                        // Matches a whole trimmed value shaped like dddd-dd-dd hh:mm:ss.fff_n. The
                        // fraction may have 3 to 9 digits, and a distinguisher after the
                        // underscore is required.
                        Regex reg = new Regex(regstr, regOptFlags);
                        Match match = reg.Match(strClipBoard);
                        if (match.Success)
                        {
                            // If we have a match, pass it to the string to timestamp converter for handling.
                            strClipBoard = strClipBoard.Trim(); // remove surrounding spaces.
                            // The gap between date and time is collapsed to one space. Example: "
                            // dddd-dd-dd<tab><tab>hh:mm:ss.fff_7 " becomes "dddd-dd-dd
                            // hh:mm:ss.fff_7".
                            int iFirstWhitespace = strClipBoard.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                            if (iFirstWhitespace > -1)
                            {
                                strClipBoard = strClipBoard.Substring(0, iFirstWhitespace).Trim(new[] { ' ', '\t', '\r', '\n' }) +
                                    " " + strClipBoard.Substring(iFirstWhitespace).Trim(new[] { ' ', '\t', '\r', '\n' });
                            }
                            constructTimestamp = new MessageTimestamp();
                            Helpers.string_as_timestamp(strClipBoard, m_EffectiveZoneOffset, ref constructTimestamp);
                        }
                    }
                    // Runs only when the full date-and-time form did not match.
                    if (constructTimestamp == null)
                    {
                        // Do a sweep and see if the user just put part of the time stamp on the clipboard.
                        var regstr = @"^\s*\d\d:\d\d:\d\d(\.\d{3,9})?(_\d+)?\s*$";
                        // Accepts a bare time with an optional fraction and an optional
                        // distinguisher, such as hh:mm:ss or hh:mm:ss.fff_3.
                        Regex reg = new Regex(regstr, regOptFlags);
                        Match match = reg.Match(strClipBoard);
                        // The date is taken from the whole log's start time, read from its
                        // file-time value as UTC, so the pasted time is placed on the log's first
                        // day. The time part goes through Helpers.massage_time_string before it is
                        // appended.
                        if (match.Success)
                        {
                            // A quirk of our Message date representation is that datetimes at the start of the day
                            // will show as times only. Prepend the appropriate date to this.
                            var firstTimestamp = DateTime.FromFileTimeUtc((long)m_tmWholeLogStart.m_time.as_filetime_value());
                            // If we have a match, pass it to the string to timestamp converter for handling.
                            strClipBoard = firstTimestamp.ToString("yyyy-MM-dd ") + Helpers.massage_time_string(strClipBoard.Trim());
                            constructTimestamp = new MessageTimestamp();
                            Helpers.string_as_timestamp(strClipBoard, m_EffectiveZoneOffset, ref constructTimestamp);
                        }
                    }

                    // Do the jump, if we have the timestamp set at this point.
                    if (constructTimestamp != null)
                    {
                        // Reached only when one of the patterns matched. Other text leaves the
                        // view unchanged.
                        JumpToTimestamp(constructTimestamp, true);
                    }

                }
            }
            catch (Exception uhUnexpected)
            {
                ShowStandardException(uhUnexpected, "An error occurred while accessing the clipboard.");
            }
        }

        /// <summary>
        /// Opens a second window over the same files, with a copy of this window's filter stack.
        /// </summary>
        private void fileNewWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Replicate this window in a new window.
            try
            {
                // Make sure this work is saved -- it won't be updated after the launch message is
                // sent by the config manager, because we are not moving any windows.
                writeConfigurationChanges();

                // The new window gets the same file list as an array. Its filter stack is copied
                // only after the files open successfully, and a failed open disposes the window
                // instead of showing it.
                var newWindow = new LogWindow(m_strFileNamesWithData.ToArray());
                newWindow.MdiParent = MdiParent;
                if (newWindow.OpenTheLogFileWithFeedback())
                {
                    newWindow.m_filterStringStack1.copy_from(m_filterStringStack1);
                    newWindow.Show();
                    // WindowState is set after Show so the copy appears in the normal,
                    // non-maximized state.
                    newWindow.WindowState = FormWindowState.Normal;
                }
                else
                {
                    newWindow.Dispose();
                }
            }
            catch (Exception eUnhexpected)
            {
                ShowStandardException(eUnhexpected, "An error occurred while cloning the current log window.");
            }
        }

        /// <summary>
        /// Passes straight to fileOpenLatestInSeries and adds no exception handling of its own.
        /// </summary>
        private void fileOpenLatestInSeriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fileOpenLatestInSeries();
        }
        #endregion

    }
}
