/*
 * Implements the log window's search, seek and start-up handlers. Color search and named-filter
 * search look first in the cache of loaded entries, m_LoadedEntries, next to the focused message.
 * When that fails they hand off to a search controller or to another search routine. Every seek
 * follows the same pattern. It cancels the worker's current read, bumps m_uCurrentNumberingSchema
 * and clears or reseeds the cache. It then sets m_InterfaceReadThreadTask and
 * m_InterfaceReadThreadTime and signals m_workerThreadWakeUp so the background reader reloads
 * around the new position. The handle-created handler builds the readers, time bounds, filter,
 * topics and columns before it starts that worker thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;

namespace PELMEDEX.LogViewer
{
	public partial class LogWindow : System.Windows.Forms.Form
	{
        /// <summary>
        /// Finds the next or previous message whose coloring key equals the focused message's key.
        /// The key is built in one of three ways, depending on m_colToColor. In regex mode it is
        /// "index@group" for the first regex that matches. In filter mode it is the names of all
        /// matching coloring filters joined together. Otherwise it is the text of the coloring
        /// column. The handler scans the loaded cache first and only falls back to a reader-level
        /// search when the cache does not reach the start or end of the data.
        /// </summary>
        private void searchCommonOnColorFilterToolStripMenuItem_Click(FilteredReader.EScanDirection direction)
        {
            try
            {
                // A value of -1 means coloring is switched off, so there is no key to compare and
                // the handler only beeps.
                if (m_colToColor == -1)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                if (m_focusedMessage == null)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                LogMessage focusedItem = m_focusedMessage;
                // Only user messages can start a color search; any other message type beeps and
                // returns.
                if (focusedItem.msg_type() != EMsgType.msg_type_user)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                // Obtain to-be-matched string
                ColumnDef colToColor    = null;
                // An empty string is kept when no coloring regex matches. A focused message with
                // no matching regex therefore matches later messages that also have no matching
                // regex.
                string    matchstr      = String.Empty;
                if (m_colToColor == COLUMN_COLOR_ON_REGEX_INDEX)
                {
                    // Regex coloring always runs against the Message column text, whatever columns
                    // are shown. The same ad-hoc column definition is rebuilt inside the scan loop
                    // below so that both sides are rendered the same way.
                    String unformattedMessage = RenderLogColumnTextForColoring(new ColumnDef(11, "Message", "Message", String.Empty, 100, HorizontalAlignment.Left, true), focusedItem);
                    for (int i = 0; i < m_ColoringRegexs.Count; ++i)
                    {
                        Regex expr = m_ColoringRegexs[i];
                        Match matchResult = expr.Match(unformattedMessage);
                        if (matchResult.Success)
                        {
                            // For example, if regex 2 matches and its first group captures "net",
                            // the key is "2@net". The regex index is part of the key, so the same
                            // capture from a different regex is not a match.
                            matchstr = String.Format("{0}@{1}", i.ToString(), matchResult.Result("$1"));
                            break;
                        }
                    }
                }
                else if (m_colToColor == COLUMN_COLOR_ON_FILTER_INDX)
                {
                    foreach (NamedLogFilter colorByFilter in m_ColoringFilters)
                    {
                        ILogFilter filter = colorByFilter.get_filter();
                        if (filter != null)
                        {
                            if (filter.does_match(m_interfaceLogReader, focusedItem))
                            {
                                // Names are joined with no separator, in the order of
                                // m_ColoringFilters. For example, filters "A" and "B" both
                                // matching gives "AB".
                                matchstr += colorByFilter.name();
                            }
                        }
                    }
                }
                else
                {
                    // Only this branch sets colToColor. In regex and filter modes it stays null
                    // when it is passed to do_color_search.
                    colToColor = (ColumnDef) m_colInfo.col_definitions()[m_colToColor];
                    matchstr = RenderLogColumnTextForColoring(colToColor, focusedItem);
                }

                // Search boundary
                if (m_LoadedEntries.ContainsKey(m_focusedMessage))
                {
                    // The cache enumerator starts at the focused message and walks in the
                    // requested direction.
                    MessageCache.CacheEnumerator iter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, direction);
                    if (iter != null)
                    {
                        if (iter.MoveNext())
                        {
                            // The first MoveNext lands on the focused message itself; the second
                            // moves past it, so the search never finds its own starting row.
                            if (iter.MoveNext()) // skip the first, matched item
                            {
                                do
                                {
                                    LogMessage logMessage = iter.Current;
                                    String itemstr = String.Empty;
                                    if (m_colToColor == COLUMN_COLOR_ON_REGEX_INDEX)
                                    {
                                        String unformattedMessage = RenderLogColumnTextForColoring(new ColumnDef(11, "Message", "Message", String.Empty, 100, HorizontalAlignment.Left, true), logMessage);
                                        for (int i = 0; i < m_ColoringRegexs.Count; ++i)
                                        {
                                            Regex expr = m_ColoringRegexs[i];
                                            Match matchResult = expr.Match(unformattedMessage);
                                            if (matchResult.Success)
                                            {
                                                itemstr = String.Format("{0}@{1}", i.ToString(), matchResult.Result("$1"));
                                                break;
                                            }
                                        }
                                    }
                                    else if (m_colToColor == COLUMN_COLOR_ON_FILTER_INDX)
                                    {
                                        foreach (NamedLogFilter colorByFilter in m_ColoringFilters)
                                        {
                                            ILogFilter filter = colorByFilter.get_filter();
                                            if (filter != null)
                                            {
                                                if (filter.does_match(m_interfaceLogReader, logMessage))
                                                {
                                                    itemstr += colorByFilter.name();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemstr = RenderLogColumnTextForColoring(colToColor, logMessage);
                                    }

                                    // On a match, the focus and the selection anchor move to the
                                    // found message, and the old selection is cleared with an
                                    // invalidate. If the row is on screen, it is invalidated in
                                    // place. If not, it is selected without an invalidate and
                                    // scrolled into view, since scrolling repaints anyway.
                                    if (itemstr == matchstr)
                                    {
                                        m_focusedMessage = logMessage;
                                        m_anchoredItem = m_focusedMessage;
                                        InternalFocusedItemChanged();
                                        InternalClearSelectedItemsWithInvalidate();
                                        if (IsItemVisible(m_focusedMessage))
                                        {
                                            InternalSelectItem(m_focusedMessage, InvalidateFlags.FLAG_INVALIDATE);
                                        }
                                        else
                                        {
                                            InternalSelectItem(m_focusedMessage, InvalidateFlags.FLAG_NO_INVALIDATE);
                                            EnsureItemVisible(m_focusedMessage);
                                        }
                                        InternalSelectedItemsChanged();
                                        return;
                                    }
                                }
                                while (iter.MoveNext());
                            }
                        }
                    }

                    // If the cache already holds the end of the data (forward) or the beginning
                    // (backward), nothing lies beyond it and the search ends here. Otherwise
                    // control falls through to a reader-level search.
                    if ((direction == FilteredReader.EScanDirection.eScanDirection_Forward && m_LoadedEntries.IsLoadedEOD) ||
                        (direction == FilteredReader.EScanDirection.eScanDirection_Backward && m_LoadedEntries.IsLoadedBOD))
                    {
                        SetStatusBarLabel("Match not found");
                        System.Media.SystemSounds.Beep.Play();
                        return;
                    }
                }

                LogMessage newFirstVisibleMessage = new LogMessage();
                try
                {
                    // The reader search starts where the cache ends in the search direction: the
                    // last loaded bookmark going forward, the first going backward.
                    BinLogBookmark newSearchStartingBookmark = (direction == FilteredReader.EScanDirection.eScanDirection_Forward) ?
                        m_LoadedEntries.bookmark_back() : m_LoadedEntries.bookmark_front();
                    bool bSuccess = m_interfaceSearchThreadCtrl.do_color_search(
                        m_interfaceLogReader,
                        newSearchStartingBookmark,
                        matchstr,
                        colToColor,
                        newFirstVisibleMessage,
                        direction);
                    if (!bSuccess)
                    {
                        SetStatusBarLabel("Match not found");
                        System.Media.SystemSounds.Beep.Play();
                    }
                    else
                    {
                        // A hit replaces the whole view. The numbering schema moves on, the
                        // worker's current read is cancelled, and the cache is reseeded with the
                        // found message as both the first visible and the focused row. The worker
                        // is then woken in normal mode to fill in around it.
                        ++m_uCurrentNumberingSchema;
                        m_workerThreadReaderControl.cancel_operation();

                        m_firstVisibleMsg = newFirstVisibleMessage;
                        m_LoadedEntries.Clear();
                        m_LoadedEntries.add_front(newFirstVisibleMessage);

                        m_bLogHasNoRows = false;
                        m_bShowLeadingLoadingRow = false;
                        m_bShowTrailingLoadingRow = false;

                        m_focusedMessage = newFirstVisibleMessage;
                        m_anchoredItem = m_focusedMessage;

                        m_SelectedItems.Clear();
                        InternalSelectItem(m_firstVisibleMsg, InvalidateFlags.FLAG_NO_INVALIDATE);
                        InvalidateAllItems();

                        InternalSelectedItemsChanged();
                        InternalFocusedItemChanged();

                        m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNormal;
                        m_InterfaceReadThreadTime = null;
                        m_workerThreadWakeUp.Set();
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    SetStatusBarLabel("Search aborted!");
                    System.Media.SystemSounds.Beep.Play();
                }
                catch (Exception)
                {
                    SetStatusBarLabel("Search error!");
                    System.Media.SystemSounds.Beep.Play();
                }
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "An error occurred while searching by message color.");
            }
        }
        
        /// <summary>
        /// Moves every other open LogWindow in the same MDI parent to the focused message's
        /// timestamp. Windows with a zero handle are skipped, and so is this window, by comparing
        /// handles.
        /// </summary>
        private void timeSynchroNowToolStripButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_bLogHasNoRows)
					return;
				if (m_focusedMessage == null)
					return;

				MessageTimestamp messageTimestamp = new MessageTimestamp(m_focusedMessage.timestamp());
				foreach (Form mdiChild in MdiParent.MdiChildren)
				{
					LogWindow logWindow = mdiChild as LogWindow;
					if (logWindow != null
						&& logWindow.Handle != IntPtr.Zero
						&& logWindow.Handle != Handle)
					{
						logWindow.JumpToTimestamp(messageTimestamp, true);
					}
				}
			}
			catch (Exception ex)
			{
				ShowStandardException(ex, "Error while synchronizing logs.");
			}
		}

        /// <summary>
        /// Forward and backward menus share one builder; direction only decides which click handler
        /// each generated item gets.
        /// </summary>
        private void searchForwardOnNamedFilterToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            searchCommonOnNamedFilterToolStripMenuItem_DropDownOpening(sender, e, FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        private void searchBackwardOnNamedFilterToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            searchCommonOnNamedFilterToolStripMenuItem_DropDownOpening(sender, e, FilteredReader.EScanDirection.eScanDirection_Backward);
        }

        /// <summary>
        /// Rebuilds the submenu each time it opens, from the current named filter XML and the
        /// current ad-hoc filter XML. An item is added for each top-level child that is a labelled
        /// filter container, or a Not operator whose direct child is a labelled container. The
        /// label becomes the menu text. The filter's XML is stored in ShortcutKeyDisplayString with
        /// ShowShortcutKeys off, so the click handler can rebuild the filter without showing the
        /// XML.
        /// </summary>
        private void searchCommonOnNamedFilterToolStripMenuItem_DropDownOpening(object sender, EventArgs e, FilteredReader.EScanDirection direction)
        {
            try
            {
                ToolStripMenuItem itemMain = sender as ToolStripMenuItem;
                if (itemMain == null)
                    return;

                // Clearing first keeps entries from piling up across repeated openings.
                itemMain.DropDownItems.Clear();

                bool hasItems = false;
                string[] lines = new string[] { m_filterStringStack1.CurrentNamedXml, m_filterStringStack1.CurrentAdHocXml };
                foreach (string line in lines)
                {
                    // Text that does not parse to a filter container is skipped, so an empty
                    // ad-hoc stack adds nothing.
                    ILogFilterContainer filterContainer = ILogFilter.create_from_xml(line) as ILogFilterContainer;
                    if (filterContainer != null)
                    {
                        List<ILogFilter> results = new List<ILogFilter>();
                        filterContainer.get_sub_operations(results);

                        // the topmost child-level item must either be a filter container with a name, or a not whose single child is a filter container with a name
                        foreach (ILogFilter filter in results)
                        {
                            if (filter is ILogFilterContainer)
                            {
                                string filterName = (filter as ILogFilterContainer).label;
                                if (string.IsNullOrEmpty(filterName) == false)
                                {
                                    // The filter is enabled before to_xml, so the stored XML
                                    // searches with it active even when it is switched off in the
                                    // filter stack.
                                    filter.set_enabled(true);

                                    ToolStripMenuItem submenuitem = new ToolStripMenuItem(filterName);
                                    submenuitem.ShortcutKeyDisplayString = filter.to_xml();
                                    submenuitem.ShowShortcutKeys = false;
                                    if (direction == FilteredReader.EScanDirection.eScanDirection_Forward)
                                        submenuitem.Click += new EventHandler(searchForwardOnNamedFilterToolStripMenuItem_Click);
                                    else
                                        submenuitem.Click += new EventHandler(searchBackwardOnNamedFilterToolStripMenuItem_Click);
                                    itemMain.DropDownItems.Add(submenuitem);
                                    hasItems = true;
                                }
                            }
                            else if (filter is LogFilterOperatorNot)
                            {
                                ILogFilter filter2 = (filter as LogFilterOperatorNot).sub_operation;
                                if (filter2 != null && filter2 is ILogFilterContainer)
                                {
                                    string filterName = (filter2 as ILogFilterContainer).label;
                                    if (string.IsNullOrEmpty(filterName) == false)
                                    {
                                        // Both the Not and its child are enabled, so neither level
                                        // is serialized as disabled.
                                        filter.set_enabled(true);
                                        filter2.set_enabled(true);

                                        ToolStripMenuItem submenuitem = new ToolStripMenuItem(filterName);
                                        submenuitem.ShortcutKeyDisplayString = filter.to_xml();
                                        submenuitem.ShowShortcutKeys = false;
                                        if (direction == FilteredReader.EScanDirection.eScanDirection_Forward)
                                            submenuitem.Click += new EventHandler(searchForwardOnNamedFilterToolStripMenuItem_Click);
                                        else
                                            submenuitem.Click += new EventHandler(searchBackwardOnNamedFilterToolStripMenuItem_Click);
                                        itemMain.DropDownItems.Add(submenuitem);
                                        hasItems = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // When nothing qualified, a disabled "(none)" entry shows that the menu is empty
                // rather than broken.
                if (hasItems == false)
                {
                    ToolStripItem sub = itemMain.DropDownItems.Add("(none)");
                    sub.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }
        
        private void searchForwardOnNamedFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchCommonOnNamedFilterToolStripMenuItem_Click(sender, e, FilteredReader.EScanDirection.eScanDirection_Forward);
        }
        
        private void searchBackwardOnNamedFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchCommonOnNamedFilterToolStripMenuItem_Click(sender, e, FilteredReader.EScanDirection.eScanDirection_Backward);
        }

        /// <summary>
        /// Rebuilds the filter from the XML stored on the clicked menu item and optimizes it with
        /// Helpers.filter_optimize. It then wraps it in a new FilteredReader over
        /// m_interfaceLogReader, so the search applies on top of the view filter already in force.
        /// The search itself is delegated to searchCommonAgainToolStripMenuItem_Click.
        /// </summary>
        private void searchCommonOnNamedFilterToolStripMenuItem_Click(object sender, EventArgs e, FilteredReader.EScanDirection direction)
        {
            try
            {
                if (m_bLogHasNoRows)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                ToolStripMenuItem subitem = sender as ToolStripMenuItem;
                if (subitem == null)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                ILogFilter xml_filter = Helpers.filter_optimize(ILogFilter.create_from_xml(subitem.ShortcutKeyDisplayString));
                if (xml_filter == null)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                // m_interfaceSearchReader is replaced on each click, so the search routine reads
                // the filter chosen last.
                m_interfaceSearchReader = new FilteredReader();
                m_interfaceSearchReader.source = m_interfaceLogReader;
                m_interfaceSearchReader.filter = xml_filter;

                searchCommonAgainToolStripMenuItem_Click(sender, null, true, direction);
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "An error occurred while setting the new filter");
            }
        }

        //
        //  Management and caching of selected regions
        // 

        // Updates info panel about currently highlighted area.
        internal void InternalFocusedItemChanged()
        {
            // Pushes the focused message, or null when nothing is focused, to the MDI parent's
            // detail panel. Only a non-null focus updates m_LastFocusedTimestamp, so that field
            // keeps the last real focus.
            MDIMainForm form = MdiParent as MDIMainForm;
            if (form != null)
            {
                if (m_focusedMessage == null)
                    form.updateMessageDetail(this, null);
                else
                {
                    form.updateMessageDetail(this, m_focusedMessage);
                    m_LastFocusedTimestamp = new MessageTimestamp(m_focusedMessage.timestamp());
                }
            }
            
            // This runs even when there is no MDIMainForm parent, so the matching-scope button
            // state always follows the focus.
            searchMatchingScopeToolStripButton.Enabled = IsValidJumpToMatchingScope();
        }

        // it doesn't invalidate items..if the number of selected items is allowed to change, probably should invalidate a lot of items
        internal void InternalSelectedItemsChanged()
        {
            // The status bar shows the elapsed-time string only when hosted by an MDIMainForm.
            MDIMainForm form = MdiParent as MDIMainForm;
            if (form != null)
            {
                SetStatusBarLabel(GetElapsedTimeString());
            }

            // enablement of toolbar btns
            buttonGlobalRimeRangeSetBegin.Enabled = m_SelectedItems.Count > 0;
            // Both range buttons are enabled only while at least one item is selected.
            buttonGlobalRimeRangeSetEnd.Enabled = m_SelectedItems.Count > 0;
        }

        /// <summary>
        /// Jumps to the start (bBegin true) or the end of the log. The worker's read is cancelled
        /// and the cache is emptied before the seek task is set. Setting the task before signalling
        /// means the worker sees the new task when it wakes.
        /// </summary>
        internal void ScrollSeekBounds(bool bBegin)
        {
            if (m_bLogHasNoRows)
                return;

            m_workerThreadReaderControl.cancel_operation();
            m_uCurrentNumberingSchema++;
            m_LoadedEntries.Clear();

            if (bBegin)
            {
                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
                m_InterfaceReadThreadTime = null;
            }
            else
            {
                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekEnd;
                m_InterfaceReadThreadTime = null;
            }
            m_workerThreadWakeUp.Set();
            // The scroll thumb moves at once to the whole-log start or end, without waiting for
            // the worker to load rows.
            UpdateScrollThumb(bBegin ? m_tmWholeLogStart : m_tmWholeLogEnd);
        }

        /// <summary>
        /// Seeks to a timestamp by handing an eTaskSeekTime task to the worker. The task time is a
        /// new MessageTimestamp built from Time. m_firstVisibleMsg is cleared along with the cache,
        /// since neither applies after the jump.
        /// </summary>
        internal void ScrollSeekTimestamp(MessageTimestamp Time)
        {
            if (m_bLogHasNoRows)
                return;

            ++m_uCurrentNumberingSchema;
            m_workerThreadReaderControl.cancel_operation();

            m_LoadedEntries.Clear();
            m_firstVisibleMsg = null;

            m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
            m_InterfaceReadThreadTime = new MessageTimestamp(Time);

            m_workerThreadWakeUp.Set();
            UpdateScrollThumb(Time);
        }

        /// <summary>
        /// A message already in the cache is just scrolled into view, without disturbing the
        /// worker. Otherwise the seek goes through its bookmark.
        /// </summary>
        internal void ScrollSeekBookmark(LogMessage targetMsg)
        {
            if (m_bLogHasNoRows)
                return;

            if (m_LoadedEntries.ContainsKey(targetMsg))
            {
                EnsureItemVisible(targetMsg);
                return;
            }

            ScrollSeekBookmark(targetMsg.bookmark());
        }
        
        /// <summary>
        /// Looks the bookmark up in the cache first and scrolls to it if it is found. Otherwise it
        /// seeks the filtered reader to the bookmark on this thread, using a ReaderControl separate
        /// from the worker's. On success it seeds the cache with the found message and lets the
        /// worker load around it.
        /// </summary>
        internal void ScrollSeekBookmark(BinLogBookmark targetBkmrk)
        {
            LogMessage key;
            if (m_LoadedEntries.ContainsKey(targetBkmrk))
            {
                key = m_LoadedEntries[targetBkmrk];
                EnsureItemVisible(key);
                return;
            }

            ++m_uCurrentNumberingSchema;
            m_workerThreadReaderControl.cancel_operation();

            LogMessage newFirstVisibleMessage = new LogMessage();
            bool bSuccess = ((ILogReader) m_interfaceLogReader).seek_bookmark(targetBkmrk, newFirstVisibleMessage, new ReaderControl());
            // A failed seek returns before the cache is cleared, so the rows already loaded stay
            // in place.
            if (!bSuccess)
                return;

            m_LoadedEntries.Clear();
            m_firstVisibleMsg = null;

            // The seed message goes through the same HandleLogEntryAvailable3 path the worker
            // uses, stamped with the current numbering schema. As an eTaskSeekTime result with no
            // time, it sets up the view around the message like a completed seek.
            LogReaderThreadInfo logReaderThreadInfo = new LogReaderThreadInfo();
            logReaderThreadInfo.bookmarkReference = null;
            logReaderThreadInfo.uNumberingSchema = m_uCurrentNumberingSchema;
            logReaderThreadInfo.eTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
            logReaderThreadInfo.timeTaskTime = null;
            logReaderThreadInfo.refreshLog = false;

            HandleLogEntryAvailable3(this, logReaderThreadInfo, newFirstVisibleMessage);

            // After seeding, the worker goes back to normal mode and extends the cache from the
            // new position.
            m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNormal;
            m_InterfaceReadThreadTime = null;
            m_workerThreadWakeUp.Set();
        }

        /// <summary>
        /// Asks the worker to load for the current top position and updates the thumb from the
        /// current state, without clearing the cache.
        /// </summary>
        internal void ScrollSeekTopIndex()
        {
            if (m_bLogHasNoRows)
                return;

            m_workerThreadWakeUp.Set();
            UpdateScrollThumb();
        }

		// NAME           : LogWindow_HandleCreated()
		// DESCRIPTION    : Event handler for when the window is created.
		private void LogWindow_HandleCreated(object sender, EventArgs e)
		{
			#region Pull info from configuration
			// This try covers the whole setup up to the timers. Any failure here marks the log as
			// having no rows and returns before the worker thread starts. From then on the
			// ScrollSeek methods return early, because they check m_bLogHasNoRows.
			try
			{
				MDIMainForm parentForm = MdiParent as MDIMainForm;
				if (parentForm != null)
				{
					m_bShowFunctionName = parentForm.Config.logWindowConfig.ShowFunctionNames;
					showFunctionNameToolStripButton.Checked = m_bShowFunctionName;
					showContextInDetailToolStripMenuItem.Checked = parentForm.Config.logWindowConfig.ShowContextInDetail;
					showContextInDetailToolStripButton.Checked = parentForm.Config.logWindowConfig.ShowContextInDetail;

					// Window Layout.
					if (parentForm.Config.logWindowConfig.Maximized)
					{
						this.WindowState = FormWindowState.Maximized;
					}

					// Search Dlg Options.
					if (parentForm.Config.logWindowConfig.FindDlgICase)
						m_SearchDlgLastFlags |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive;
					// These config flags are only added to the search dialog's saved flags; none
					// are cleared, so existing flags stay.
					if (parentForm.Config.logWindowConfig.FindDlgRegExp)
						m_SearchDlgLastFlags |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp;
					if (parentForm.Config.logWindowConfig.FindDlgIgnoreInvalidSeq)
						m_SearchDlgLastFlags2 |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq;
				}
                ConfigurationLogWindow logWinConfig;
                try
                {
                    logWinConfig = parentForm.Config.logWindowConfig;
                    if (logWinConfig.FontFamilyName != null && logWinConfig.FontFamilyName != String.Empty)
                    {
                        // After an explicit font is set, the list view's resize logic runs at once
                        // so the layout fits the new font.
                        listView1.Font = new Font(logWinConfig.FontFamilyName, logWinConfig.FontSize);
                        ListView_OnResize(new EventArgs());
                    }
                    else
                    {
                        MethodInvoker updateInvoker = new MethodInvoker(OnResizeHeaderControl);
                        // With no configured font, the header resize is posted with BeginInvoke so
                        // it runs after this handler returns rather than during handle creation.
                        this.BeginInvoke(updateInvoker);
                    }
                }
                catch (Exception ex)
                {
                    ShowStandardException(ex, "An error occurred setting the log window font; you will see the default font.");
                }
			#endregion

            // Create window title
            {
                Text = String.Format("PELMEDEX Log - {0}", Helpers.log_file_name_string(m_strFileNamesWithData));
            }

            // Discover time zones before printing timestamps
            {
                // Time zones are found before any timestamp is shown or used, as the block comment
                // requires.
                DiscoverMyTimeZone();
                DiscoverLogsTimeZone();

                ReportOnLogsUuid();
            }

            // Read Bookmark File
            ReadBookmarkFile();

            #region Map in log file and karma
            // The time-range reader is reset here and rebuilt later by recalc_time_range_reader,
            // after the filter is set.
            m_interfaceTimeRangeReader = null;
            
            m_interfaceLogReader = new FilteredReader();
            m_interfaceLogReader.source = m_interfaceRawLogFile;

            m_interfaceSearchThreadCtrl = new InterfaceSearchThreadCtrl(this);

            try
            {
                #region Discover temporal whole-log bounds AKA bounds of seek operations
                // The upper clamp is set to REALLY_HIGH_TIME_VALUE, and the lower clamp later to
                // the first entry's time, so the global clamp spans the whole log.
                m_tmGlobalTimeClampHi.m_TimeValue = REALLY_HIGH_TIME_VALUE;
                {
                    LogMessage tempMessage = new LogMessage();
                    ReaderControl tempReaderControl = new ReaderControl();

                    if (!m_interfaceRawLogFile.seek_first(tempMessage, tempReaderControl))
                        throw new System.Exception("Failed to seek to the first log entry");

                    m_tmWholeLogStart.m_time.m_TimeValue = tempMessage.timestamp().m_time.m_TimeValue;
                    m_tmWholeLogStart.m_sequenceId = tempMessage.timestamp().m_sequenceId;

                    // A provisional end of start plus 24 hours (24 × NS_IN_ONE_HR) is set before
                    // seek_last, so the end stays usable if seek_last throws.
                    m_tmWholeLogEnd.m_time.m_TimeValue = m_tmWholeLogStart.m_time.m_TimeValue + (NS_IN_ONE_HR * ulong.Parse("24"));
                    m_tmWholeLogEnd.m_sequenceId = 0;

                    m_tmGlobalTimeClampLo.m_TimeValue = m_tmWholeLogStart.m_time.m_TimeValue;

                    if (!m_interfaceRawLogFile.seek_last(tempMessage, tempReaderControl))
                        throw new System.Exception("Failed to seek to the last log entry");

                    m_tmWholeLogEnd.m_time.m_TimeValue = tempMessage.timestamp().m_time.m_TimeValue;
                    m_tmWholeLogEnd.m_sequenceId = tempMessage.timestamp().m_sequenceId;

                    // If the last entry's timestamp comes before the first's, the end goes back to
                    // start plus 24 hours with sequence id 0. This keeps the range from running
                    // backwards.
                    if (m_tmWholeLogEnd.is_less_than(m_tmWholeLogStart))
                    {
                        m_tmWholeLogEnd.m_time.m_TimeValue = m_tmWholeLogStart.m_time.m_TimeValue + (NS_IN_ONE_HR * ulong.Parse("24"));
                        m_tmWholeLogEnd.m_sequenceId = 0;
                    }

                    // The raw file is sought back to its first entry after the probe at the end.
                    m_interfaceRawLogFile.seek_first(tempMessage, tempReaderControl);
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // A failure here is reported but not rethrown. Setup continues with whatever
                // bounds were set before the failing seek.
                ShowStandardException(ex, String.Format("The log file '{0}' was opened but the seek operations to discover the timestamp extents failed.",
                    Helpers.log_file_name_string(m_strFileNamesWithData)));
            }

            UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);

            SetInitialTimestampIfNecessary();

            #region Setting filter, primary reader, laying track

            try
            {
                // On first open the saved filters are pushed onto the undo stack with an empty And
                // as the second argument. Later, the combined XML of the stack is what becomes the
                // reader's filter.
                if (m_filterStringStack1.IsUninitialized)
                {
                    ILogFilter newFilter = read_saved_filters();
                    PushThisFilterOntoUndoStack(newFilter, new LogFilterOperatorAnd());
                }
                ILogFilter newFilter2 = ILogFilter.create_from_xml(m_filterStringStack1.CurrentCombinedXml);

                // Caution: set the filter and the start time in either order you want, but set 'm_interfaceLogReader.source' before 'm_interfaceTimeRangeReader.source'
                m_interfaceLogReader.filter = newFilter2;

                recalc_time_range_reader();

                marshal_new_filter_to_worker_thread();
            }
            catch (System.Exception ex)
            {
                ShowStandardException(ex, "An error occurred while setting the initial filter. The log is showing as unfiltered now.");
                // If the filter step failed before the stack was initialized, empty And filters
                // are pushed so the stack has a valid state.
                if (m_filterStringStack1.IsUninitialized)
                {
                    PushThisFilterOntoUndoStack(new LogFilterOperatorAnd(), new LogFilterOperatorAnd());
                }
            }
            #endregion

            #region Get list of Topics, read from log file
            m_logTopics.Clear();
            UInt32 topicit_count = m_interfaceRawLogFile.topic_count();
            // Topics that topic_at_idx fails to read are skipped, so m_logTopics can hold fewer
            // entries than topic_count.
            for ( UInt32 i = 0; i < topicit_count; ++i )
            {
                TraceTopic topic = new TraceTopic();
                bool bSuccess    = m_interfaceRawLogFile.topic_at_idx( i, topic );
                if ( bSuccess )
                    m_logTopics.Add( new Topic( topic.subsystem_name(), topic.topic_name(), topic.topic_hash() ) );
            }
            #endregion

			#region Get context attributes, read from log file
			m_logContextAttributeDefs.Clear();
			UInt32 contextit_count = m_interfaceRawLogFile.context_attribute_count();
			// Only context attributes whose valid() is true are kept; these later drive
			// initialize_for_log.
			for (UInt32 i = 0; i < contextit_count; ++i)
			{
				BinLogContextAttribute contextit = m_interfaceRawLogFile.context_attribute_at_idx(i);
				if (contextit.valid())
					m_logContextAttributeDefs.Add(contextit);
			}
			#endregion

            #region set column info from config
            // Column layout is keyed by file extension. One file uses its own extension, such as
            // ".log". Several files join theirs with "|", such as ".log|.bin". If no entry exists,
            // or the entry is empty, DefaultColumnConfig is used.
            if (parentForm != null)
            {
                // Let's compute the key for our extensions.
                string extension = String.Empty;

                if (m_strFileNamesWithData.Count == 1)
                {
                    extension = System.IO.Path.GetExtension(m_strFileNamesWithData[0].filename);
                }
                else
                {
                    string[] extensions = new string[m_strFileNamesWithData.Count];
                    for (int i = 0; i < m_strFileNamesWithData.Count; ++i)
                    {
                        extensions[i] = System.IO.Path.GetExtension(m_strFileNamesWithData[i].filename);
                    }

                    extension = String.Join("|", extensions);
                }

                string colConfig = String.Empty;
                if (parentForm.Config.logWindowConfig.ColumnConfigByExt.ContainsKey(extension))
                    colConfig = parentForm.Config.logWindowConfig.ColumnConfigByExt[extension];

                if (String.IsNullOrEmpty(colConfig))
                    colConfig = parentForm.Config.logWindowConfig.DefaultColumnConfig;

                // set it
                m_colInfo.load_from_xml(colConfig, 1);
            }

            // Columns are set up for the context attributes found above, so this step must follow
            // the attribute scan.
            m_colInfo.initialize_for_log(m_logContextAttributeDefs);
            RefreshColumnConfig(parentForm.Config.logWindowConfig.ColumnToColor);
            #endregion

            #region Log Timers
            m_autoRefreshLogTimer = new System.Windows.Forms.Timer();
			m_autoRefreshLogTimer.Enabled = false;
			// AutoRefreshInterval is multiplied by 1000 because Timer.Interval is in milliseconds.
			// The timer is created disabled; this handler never starts it.
			m_autoRefreshLogTimer.Interval = parentForm.Config.logWindowConfig.AutoRefreshInterval * 1000; // Milliseconds per second
			m_autoRefreshLogTimer.Tick += new EventHandler(autoRefreshLogTimer_Tick);
			#endregion
			#endregion
			}
			catch (System.Exception ex)
			{
                ShowStandardException(ex, String.Format("The log file '{0}' could not be opened successfully.",
                    Helpers.log_file_name_string(m_strFileNamesWithData)));
                Text = String.Format("PELMEDEX Log - {0} (Failed to open log)",
                    Helpers.log_file_name_string(m_strFileNamesWithData));
				// m_bLogHasNoRows set to true makes the seek and search handlers that check it do
				// nothing for this failed window.
				m_bLogHasNoRows = true;
				return;
			}

			#region Follow Timer Init
			// The follow-completion timer ticks every 650 ms once enabled; like the refresh timer,
			// it starts disabled.
			m_followCompletionTimer = new System.Windows.Forms.Timer();
			m_followCompletionTimer.Enabled = false;
			m_followCompletionTimer.Interval = 650;
			m_followCompletionTimer.Tick += new EventHandler(followLogTimer_CompleteFollow);
			#endregion

            if (this.MdiParent != null && this.MdiParent is MDIMainForm)
            {
                foreach (FileWithData filename in m_strFileNamesWithData)
                {
                    (this.MdiParent as MDIMainForm).add_to_mru_list(filename);
                }
            }

			// The wake-up is signalled before the worker thread exists, so the first wake is
			// already pending when the thread starts.
			m_workerThreadWakeUp.Set(); // Initial scan, schedules timed refresh	

			#region Start Worker thread
			LogWindow.WorkerThreadThreadParams args = new LogWindow.WorkerThreadThreadParams();
			args.readerControl          = m_workerThreadReaderControl;
			args.hExitThread            = m_workerThreadExit;
			args.hWakeUp                = m_workerThreadWakeUp;
            // The worker gets its own reader from pseudo_clone_log_reader rather than
            // m_interfaceLogReader, which the UI thread uses. It shares the cancel control, exit
            // event and wake event with this window.
            args.logReader              = pseudo_clone_log_reader();
			m_workerThread              = new Thread(LogReadingThread);
			m_workerThread.Start(args);
            // Thread.Sleep(0) gives up the rest of this thread's time slice, so the new worker can
            // be scheduled.
            Thread.Sleep(0);

			// The total-span status text is posted with BeginInvoke, so it is shown after this
			// handler and its queued work have run.
			this.BeginInvoke(new MethodInvoker(set_total_span_in_status_bar));
			
			#endregion
		}

        private void set_total_span_in_status_bar()
        {
            try
            {
                // Display the total log time range.
                UInt64 nanoTimespan = (m_tmWholeLogEnd.m_time.m_TimeValue - m_tmWholeLogStart.m_time.m_TimeValue);
                // Splits the whole-log span, in nanoseconds, into hours, minutes, seconds and a
                // nanosecond remainder. For example, with 123,500,000,000 ns left after the hours,
                // minutes are 2 and seconds 3. The remainder, 500,000,000, pads to "500000000".
                // Because it ends in "00", it is cut to "5000000".
                int hh = (int)(nanoTimespan / NS_IN_ONE_HR);
                nanoTimespan = nanoTimespan % NS_IN_ONE_HR;
                int mm = (int)(nanoTimespan / (1000ul * 1000ul * 1000ul * 60ul));
                nanoTimespan = nanoTimespan % (1000ul * 1000ul * 1000ul * 60ul);
                int ss = (int)(nanoTimespan / (1000ul * 1000ul * 1000ul));
                nanoTimespan = nanoTimespan % (1000ul * 1000ul * 1000ul);
                // The remainder is always below one billion after the seconds step, so it fits in
                // an int; the check only guards the cast.
                int ms = nanoTimespan < int.MaxValue ? (int)nanoTimespan : int.MaxValue;
                string strms = ("000000000" + ms.ToString());
                // Left padding to nine digits keeps leading zeros: a remainder of 5,000 becomes
                // "000005000".
                strms = strms.Substring(strms.Length - 9);
                if (strms.EndsWith("00"))
                    strms = strms.Substring(0, 7); // drop the last two zeros off, because nanoseconds are frequently untrustworthy 
                string strInfo = String.Format("Total Log Time Range {0}:{1}:{2}.{3}", hh.ToString("D2"), mm.ToString("D2"), ss.ToString("D2"), strms);
                SetStatusBarLabel(strInfo);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
