/*
 * Owner-draws the log list, maps the log's time span onto the vertical scroll bar, handles column
 * header resizing and clicks, and manages user bookmarks and per-source time offsets for the
 * LogWindow form. Painting walks m_LoadedEntries forward from m_firstVisibleMsg, one row per
 * message, each m_iFontHeight + 1 pixels tall below the header. A "Loading..." placeholder row is
 * added at the top or bottom while the loaded entries do not yet reach the start or end of the
 * data. InvalidateItem uses the same row geometry, so a repaint request covers exactly the strip
 * that painting fills. Changing a time offset cancels the worker thread, clears every loaded,
 * focused and selected item, re-seeks the log extents, then wakes the worker with a seek-to-begin
 * task.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PELMEDEX.LogViewer
{
	public partial class LogWindow : System.Windows.Forms.Form
	{
        #region Public Members

        /// <summary>
        /// Turns a screen row index into its client-area strip and invalidates only that strip. Row
        /// 0 starts right under the header, and each row advances by m_iFontHeight + 1, the same
        /// step ListView_OnPaint uses for y.
        /// </summary>
        public void InvalidateItem(int screenIndex)
        {
            Rectangle rcArea = this.listView1.ClientRectangle;

            // Example: with client top 0, header height 20 and font height 13, screenIndex 3 gives
            // 0 + 20 + 3 * 14 = 62.
            int iItemTop = rcArea.Top + this.listView1.m_headerCtrl.Height + screenIndex * (this.m_iFontHeight + 1);
            // The strip is m_iFontHeight + 2 high, one pixel more than the row fill in
            // RenderLogRow, so the separating pixel line is repainted too. Its width stops at the
            // vertical scroll bar.
            Rectangle rcItem = new Rectangle(0, iItemTop, rcArea.Width - this.listView1.m_vScroll.Width , this.m_iFontHeight + 2);

            this.listView1.Invalidate(rcItem);
        }

        public void InvalidateItem(LogMessage msg)
        {
            // Invalidates the message's own row, with no extra row shift.
            InvalidateItem(msg, 0);
        }

        /// <summary>
        /// Finds the screen row of msg by stepping forward from the first visible message. It
        /// checks at most m_iNumberOfVisibleRows + 1 rows, the same count ListView_OnPaint draws,
        /// and invalidates the matching row shifted by offset. A message that is not loaded or not
        /// on screen causes no repaint. SetKnownEndOfData passes offset 1 to repaint the row just
        /// below the message.
        /// </summary>
        public void InvalidateItem(LogMessage msg, int offset)
        {
            // Without a first visible message no entry rows have been painted, so there is no row
            // to locate.
            if (msg == null || m_firstVisibleMsg == null)
                return;

            // While the leading "Loading..." row occupies the top slot, every message row is
            // painted one slot lower.
            int impliedOffset = IsShowingLeadingLoadingItem() ? 1 : 0;

            IEnumerator<LogMessage> it = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);
            if (it.MoveNext())
            {
                for (int idx = 0; idx <= m_iNumberOfVisibleRows; idx++)
                {
                    LogMessage line = it.Current;
                    if (msg.equals(line))
                    {
                        // Example: the message is the third visible entry (idx 2), a leading
                        // loading row is shown and offset is 1, so screen row 4 is invalidated.
                        InvalidateItem(idx + impliedOffset + offset);
                        return;
                    }

                    // Running out of loaded entries before a match means msg is not on screen.
                    if (!it.MoveNext())
                        return;
                }
            }
        }

        #endregion

        #region ClampingRenderingAndInvalidation

        /*****************************************************************************
         *                                                                           *
         *   Clamping and Rendering and Invalidation                                 *
         *                                                                           *
         *****************************************************************************/

        internal void UpdateLogTimestampRange(MessageTimestamp TimeBegin, MessageTimestamp TimeEnd)
        {
            // Copies the time value and sequence id of both arguments into the stored begin and
            // end timestamps.
            m_timestampBegin.m_time.m_TimeValue = TimeBegin.m_time.m_TimeValue;
            m_timestampBegin.m_sequenceId = TimeBegin.m_sequenceId;

            m_timestampEnd.m_time.m_TimeValue = TimeEnd.m_time.m_TimeValue;
            m_timestampEnd.m_sequenceId = TimeEnd.m_sequenceId;

            TRACE_ITEM("TIMERANGE: Update time range to "
                       + Helpers.timestamp_as_string(m_timestampBegin, m_LogTimeZoneOffset, true)
                       + "(C) -> "
                       + Helpers.timestamp_as_string(m_timestampEnd, m_LogTimeZoneOffset, true)
                        + "(C)");

            // The span, divided by NS_IN_ONE_MS, is the scroll range in milliseconds.
            ulong sRange = (m_timestampEnd.m_time.m_TimeValue - m_timestampBegin.m_time.m_TimeValue) / NS_IN_ONE_MS;

            // The threshold is seven days in milliseconds (604,800,000). Above it, one scroll unit
            // is a second and m_vscrollFactor 1000 records that, which keeps Maximum inside int
            // range. Example: a 10-day log, 864,000,000 ms, gives Maximum 864,002 with factor
            // 1000. A 1-hour log, 3,600,000 ms, gives Maximum 3,600,002 with factor 1.
            if (sRange > 7 * 24 * 60 * 60 * 1000ul)
            {
                this.listView1.m_vScroll.Minimum = 0;
                this.listView1.m_vScroll.Maximum = (int)(sRange / 1000) + 2;
                m_vscrollFactor = 1000;
            }
            else
            {
                this.listView1.m_vScroll.Minimum = 0;
                this.listView1.m_vScroll.Maximum = (int)sRange + 2;
                m_vscrollFactor = 1;
            }
            // Called after Maximum and m_vscrollFactor are both set, so the thumb is placed on the
            // new scale.
            this.UpdateScrollThumb();
        }

        /// <summary>
        /// Same scaling as the two-timestamp overload, but replaces only the begin or only the end
        /// timestamp and keeps the other one. The trace formats the timestamps with the flag false
        /// instead of true.
        /// </summary>
        internal void UpdateLogTimestampRange(MessageTimestamp Time, bool bIsBeginTime)
        {
            if (bIsBeginTime)
            {
                m_timestampBegin.m_time.m_TimeValue = Time.m_time.m_TimeValue;
                m_timestampBegin.m_sequenceId = Time.m_sequenceId;
            }
            else
            {
                m_timestampEnd.m_time.m_TimeValue = Time.m_time.m_TimeValue;
                m_timestampEnd.m_sequenceId = Time.m_sequenceId;
            }

            TRACE_ITEM("TIMERANGE: Update time range to "
                       + Helpers.timestamp_as_string(m_timestampBegin, m_LogTimeZoneOffset, false)
                       + "(C) -> "
                       + Helpers.timestamp_as_string(m_timestampEnd, m_LogTimeZoneOffset, false)
                       + "(C)");

            // Uses the updated end together with whichever end was kept, so the range always spans
            // both stored timestamps.
            ulong sRange = (m_timestampEnd.m_time.m_TimeValue - m_timestampBegin.m_time.m_TimeValue) / NS_IN_ONE_MS;

            if (sRange > 7 * 24 * 60 * 60 * 1000ul)
            {
                this.listView1.m_vScroll.Minimum = 0;
                this.listView1.m_vScroll.Maximum = (int)(sRange / 1000) + 2;
                m_vscrollFactor = 1000;
            }
            else
            {
                this.listView1.m_vScroll.Minimum = 0;
                this.listView1.m_vScroll.Maximum = (int)sRange + 2;
                m_vscrollFactor = 1;
            }
            this.UpdateScrollThumb();

        }

        /// <summary>
        /// Scans the loaded entries from the last one backwards for the entry whose bookmark equals
        /// value. If none matches, found stays null and the LogMessage overload returns without
        /// change.
        /// </summary>
        internal void SetKnownEndOfData(BinLogBookmark value)
        {
            LogMessage found = null;

            for (int n = m_LoadedEntries.Count - 1; n >= 0; n--)
            {
                LogMessage m = m_LoadedEntries[n];
                if (m.bookmark().equals(value))
                {
                    found = m;
                    break;
                }
            }

            SetKnownEndOfData(found);
        }

        /// <summary>
        /// Records msg as the known end of data. Null, and the same message given again, are
        /// ignored, so repeated notices cause no repaint. ListView_OnPaint draws a trailing
        /// "Loading..." row only while knownEOD is null, so the row below the message (offset 1) is
        /// invalidated to clear that placeholder.
        /// </summary>
        internal void SetKnownEndOfData(LogMessage msg)
        {
            if (msg == null)
            {
                return;
            }

            if (m_LoadedEntries.knownEOD != null &&
                m_LoadedEntries.knownEOD.equals(msg))
            {
                return;
            }

            m_LoadedEntries.knownEOD = msg;
            InvalidateItem(m_LoadedEntries.knownEOD, 1);
        }

        /// <summary>
        /// Scans the loaded entries from the front for the first one whose bookmark equals value,
        /// then passes it on. Null, when nothing matched, is ignored by the overload.
        /// </summary>
        internal void SetKnownBeginOfData(BinLogBookmark value)
        {
            LogMessage found = null;
            foreach (LogMessage m in m_LoadedEntries)
            {
                if (m.bookmark().equals(value))
                {
                    found = m;
                    break;
                }
            }
            SetKnownBeginOfData(found);
        }

        /// <summary>
        /// Records msg as the known beginning of data. Null and repeats are ignored.
        /// </summary>
        internal void SetKnownBeginOfData(LogMessage msg)
        {
            if (msg == null)
            {
                return;
            }

            if (m_LoadedEntries.knownBOD != null &&
                m_LoadedEntries.knownBOD.equals(msg))
            {
                return;
            }

            // Read before knownBOD changes so the state before and after can be compared.
            bool bWasShowingLoadingBOD  = IsShowingLeadingLoadingItem();

            m_LoadedEntries.knownBOD = msg;

            // When the leading "Loading..." row disappears, every message row moves up one slot,
            // so the whole list is repainted rather than one row.
            if (bWasShowingLoadingBOD && !IsShowingLeadingLoadingItem())
            {
                InvalidateAllItems();
            }
        }

        /// <summary>
        /// Stores a dragged header width into the matching ColumnDef and repaints. It then
        /// recomputes the horizontal scroll range from the summed widths of all columns used in the
        /// current log. The event is ignored while m_bInColumnReconfig is set.
        /// </summary>
        internal void ListView_HeaderColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (m_bInColumnReconfig)
                return;

            // Header indexes count only visible columns, so get_visible_column_at maps the header
            // index to its definition.
            ColumnDef def = this.m_colInfo.get_visible_column_at(e.ColumnIndex);

            def.m_width = (uint)this.listView1.m_headerCtrl.Columns[e.ColumnIndex].Width;

            InvalidateAllItems();

            // Example: used widths 100, 250 and 80 give 430, which is passed to HorzScrollMax.
            int iColumnWidth = 0;
            foreach (ColumnDef def2 in this.m_colInfo.col_definitions())
            {
                if (def2.m_usedInCurrentLog)
                    iColumnWidth += (int)def2.m_width;
            }

            int newMax = HorzScrollMax(iColumnWidth);
			// Only when the maximum changes is the current value clamped to it. The scroll handler
			// is then called with a synthetic SmallIncrement event so the view's horizontal offset
			// is re-applied with the clamped value.
			if( newMax != this.listView1.m_hScroll.Maximum )
			{
				this.listView1.m_hScroll.Maximum = newMax;				
				this.listView1.m_hScroll.Value = Math.Min(this.listView1.m_hScroll.Value, newMax);
				ListView_HandleOnHScroll( this.listView1, new ScrollEventArgs(ScrollEventType.SmallIncrement, this.listView1.m_hScroll.Value) );
			}
        }

        /// <summary>
        /// Selects the clicked column for value-based row coloring. All header images are cleared,
        /// and the clicked header's visible index is mapped back to an index in the full
        /// col_definitions list by counting only columns used in the current log. The color tables
        /// are then reset and all rows repainted.
        /// </summary>
        private void ListView_HeaderColumnClick( object sender, ColumnClickEventArgs e)
        {
            if (m_bInColumnReconfig)
                return;

            foreach (ColumnHeader head in this.listView1.m_headerCtrl.Columns)
            {
                head.ImageIndex = -1;
                // Called after each ImageIndex change, with the header control's window handle, so
                // the header shows the change.
                Helpers.column_header_bitmap_hack(this.listView1.m_headerCtrl.Handle, head);
            }

            // -1 means no coloring column. It stays -1 if the loop finds no column for e.Column.
            m_colToColor = -1;

            int colIndex = -1;
            // get the real col def...
            for (int idx = 0; idx < this.m_colInfo.col_definitions().Count; idx++)
            {
                ColumnDef def = (ColumnDef)this.m_colInfo.col_definitions()[idx];

                if (!def.m_usedInCurrentLog)
                    continue;

                colIndex++;

                // Example: definitions [A used, B unused, C used] and a click on header 1 reach
                // colIndex 1 at idx 2, so m_colToColor becomes 2 (C).
                if (colIndex == e.Column)
                {
                    m_colToColor = idx;
                    this.listView1.m_headerCtrl.Columns[colIndex].ImageIndex = this.listView1.COLUMN_HEADER_IMAGE_COLORED;
                    Helpers.column_header_bitmap_hack(this.listView1.m_headerCtrl.Handle, this.listView1.m_headerCtrl.Columns[colIndex]);
                    break;
                }
            }


            // Reset so color assignments start fresh for the newly chosen column's values.
            m_valueToColorMapper.reset_color_tables();
            InvalidateAllItems();
            this.listView1.Focus();
        }

        /// <summary>
        /// Clamps a scroll value to Maximum - LargeChange + 1, the highest value a dragged WinForms
        /// scroll bar reaches. Example: Maximum 1000 and LargeChange 100 turn 950 into 901. A null
        /// bar leaves the value unchanged.
        /// </summary>
        private int HorzScrollHackValue(int iScrollValue, ScrollBar bar)
        {
            if (bar == null)
                return iScrollValue;

            // SCROLL  BAR BUG: On XPSP2, if there's a large max, and you set
            // the value near the top, there's a 32K limit
            // for the max!  So you won't see where you actually are...

            return Math.Min(iScrollValue, (bar.Maximum - bar.LargeChange) + 1);
        }

        #endregion

        #region BookmarkSearch

        /****************************************************************************
         *                                                                          *
         *   Bookmark Search                                                        *
         *                                                                          *
         ****************************************************************************/

        private void searchNextBookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Searches forward from the current position for the next bookmark.
            searchCommonBookmarkToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        private void searchPrevBookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Searches backward from the current position for the previous bookmark.
            searchCommonBookmarkToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
        }
		
        /// <summary>
        /// Beeps and does nothing when there are no bookmarks, or when none is found in eDirection.
        /// Otherwise it jumps to the bookmark's timestamp.
        /// </summary>
        private void searchCommonBookmarkToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
        {
            if (m_userBookmarks.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            MessageTimestamp timeCurrent;
            BinLogBookmark bookmarkCurrent;

            // The starting point is the focused message, else the first loaded entry, else the
            // start of the whole log with no bookmark.
            if (null != m_focusedMessage)
            {
                timeCurrent = m_focusedMessage.timestamp();
                bookmarkCurrent = m_focusedMessage.bookmark();
            }
            else if (m_LoadedEntries.Count > 0)
            {
                // Builds a new MessageTimestamp from the front entry's timestamp instead of
                // keeping that entry's object.
                timeCurrent = new MessageTimestamp(m_LoadedEntries.front().timestamp());
                bookmarkCurrent = m_LoadedEntries.bookmark_front();
            }
            else
            {
                timeCurrent = new MessageTimestamp(m_tmWholeLogStart);
                bookmarkCurrent = null;
            }

            MessageTimestamp foundTime = find_next_valid_bookmark(eDirection, timeCurrent, bookmarkCurrent);
            if (null == foundTime)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            JumpToTimestamp(foundTime, true);
        }

        #endregion

        #region Bookmark Creation and deletion

        /*****************************************************************************
         *                                                                           *
         *   Bookmark Creation and deletion                                          *
         *                                                                           *
         *****************************************************************************/

        private void searchToggleBookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the bookmark on every selected message, or on the focused message when
            // nothing is selected, and does nothing when neither exists. Each message toggles on
            // its own, so a mixed selection loses bookmarks on some rows and gains them on others.
            // An exception is shown to the user, and toggles already done in the loop remain.
            if (m_SelectedItems.is_empty() && this.m_focusedMessage == null)
            {
                return;
            }

            try
            {
                if (!m_SelectedItems.is_empty())
                {
                    foreach (LogMessage msg in m_SelectedItems)
                    {
                        ToggleBookmarkOnLineInternal(msg);
                    }
                }
                else if (null != m_focusedMessage)
                {
                    ToggleBookmarkOnLineInternal(m_focusedMessage);
                }
            }
            catch (System.Exception eon)
            {
                ShowStandardException(eon, "An error occurred while creating a bookmark.");
            }
        }

        /// <summary>
        /// Bookmarks are keyed by message timestamp. An existing one is removed from
        /// m_userBookmarks and from the raw log file's persisted bookmarks. Otherwise a new one is
        /// added to both, with text taken from the rendered message column and its hint. Either way
        /// the row repaints and m_bookmarksDirty is set.
        /// </summary>
        internal void ToggleBookmarkOnLineInternal(LogMessage msgFocused)
        {
            PersistedBookmark foundBookmark = m_userBookmarks.find_bookmark(msgFocused.timestamp());

            if (null != foundBookmark)
            {
                // bookmark exists -> remove it
                this.m_userBookmarks.Remove(foundBookmark);
                this.m_interfaceRawLogFile.remove_persisted_bookmark(foundBookmark);
                InvalidateItem(msgFocused);
            }
            else
            {
                // bookmark not found -> create it

                PersistedBookmark newBookmark = msgFocused.persistable_bookmark();

                string firstColVal = RenderLogColumnTextMessage(msgFocused, true);
                string secondColVal = RenderLogColumnTextMessageHint(msgFocused);

                // Joined with one space and trimmed, so an empty hint leaves no trailing space:
                // "Connection opened" and "" give "Connection opened".
                newBookmark.message = string.Format("{0} {1}", firstColVal, secondColVal).Trim();

                this.m_userBookmarks.Add(newBookmark);
                this.m_interfaceRawLogFile.add_persisted_bookmark(newBookmark);
                InvalidateItem(msgFocused);
            }

            m_bookmarksDirty = true;
        }


        /// <summary>
        /// Returns the timestamp of the next bookmark in eDirection, or null. Candidates after
        /// timeCurrent are gathered first. Each is checked, in list order, against the loaded
        /// entries and returned when a loaded line has exactly the same timestamp. Otherwise the
        /// whole candidate list goes to the search thread's exact timestamp search. Any exception
        /// yields null, the same as not found.
        /// </summary>
        private MessageTimestamp find_next_valid_bookmark(FilteredReader.EScanDirection eDirection, MessageTimestamp timeCurrent, BinLogBookmark bookmarkCurrent)
        {
            try
            {
                List<MessageTimestamp> lstMatches = new List<MessageTimestamp>();

                m_userBookmarks.get_bookmarks_after(timeCurrent, eDirection, lstMatches);
                if (lstMatches.Count == 0)
                {
                    return null;
                }

                if (m_LoadedEntries.Count > 0)
                {
                    MessageTimestamp timeFirst = m_LoadedEntries.front().timestamp();
                    MessageTimestamp timeLast = m_LoadedEntries.back().timestamp();

                    for (int n = 0; n < lstMatches.Count; n++)
                    {
                        MessageTimestamp b = lstMatches[n];

                        // Stops at the first candidate outside the loaded span [timeFirst,
                        // timeLast] and leaves the rest to the exact search below.
                        if (b.is_greater_than(timeLast) || b.is_less_than(timeFirst))
                            break;

                        // Compares the candidate against every loaded line in turn, one linear
                        // pass per candidate.
                        foreach (LogMessage line in m_LoadedEntries)
                        {
                            MessageTimestamp lineTime = line.timestamp();

                            if (lineTime.is_equal_to(b))
                            {
                                return (b);
                            }
                        }
                    }
                }

                LogMessage lmNextBookmark = new LogMessage();

                try
                {
                    // Fills lmNextBookmark with the message found; its timestamp is returned only
                    // when the call reports success.
                    bool bOk = m_interfaceSearchThreadCtrl.do_exact_timestamp_search(
                                        m_interfaceLogReader,
                                        lstMatches, lmNextBookmark);
                    if (!bOk)
                    {
                        // Status text is set only on a reported miss. An exception skips it and
                        // still returns null.
                        SetStatusBarLabel("Bookmark not found");
                    }
                    else
                    {
                        return (lmNextBookmark.timestamp());
                    }
                }
                catch (System.Exception)
                {
                }
            }
            catch (System.Exception)
            {
            }

            return null;
        }
        #endregion

        #region Context Captions

        /*****************************************************************************
         *                                                                           *
         *   Context Captions                                                        *
         *                                                                           *
         *****************************************************************************/

        internal BinLogContextAttribute LookupContextAttributeForId(ushort id)
        {
            // Linear scan of the context attribute definitions. Returns the first one whose id
            // matches, or null.
            foreach (BinLogContextAttribute attr in m_logContextAttributeDefs)
            {
                if (attr.id() == id)
                    return attr;
            }

            return null;
        }

        #endregion

        #region OnLoad_Construction

        private void InitializeRendering()
        {
            // Sets up column management and value coloring, with -1 meaning no coloring column.
            m_colInfo = new ColumnManagement();
            m_colToColor = -1;
            m_valueToColorMapper = new ValueToColorMapper();

            this.m_focusPen.DashStyle = DashStyle.Dot;
            // The row height used by painting and invalidation comes from the list's font.
            this.m_iFontHeight = this.listView1.Font.Height;
            // Bold and underlined variant of the list font, stored in bookmarkFont.
            this.bookmarkFont = new Font(this.listView1.Font, FontStyle.Bold | FontStyle.Underline);
            this.listView1.FontChanged += new EventHandler(this.ListView_FontChanged);

            this.timeJitterToolStripMenuItem.Click += new EventHandler(this.timeJitterToolStripMenuItem_Click);

            // Runs once at the end, after the fields above are set.
            ListView_OnResize(new EventArgs());
        }
		
        #endregion

        #region Menu Handlers

        private void logHeaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the raw log file's header together with the whole log's start and end times,
            // modally over this window.
            HeaderViewDialog dlg = new HeaderViewDialog(((MDIMainForm)MdiParent).m_config.mainConfig);

            dlg.set_header(this.m_interfaceRawLogFile, 0);
            dlg.set_header_zero_times(this.m_tmWholeLogStart.m_time, this.m_tmWholeLogEnd.m_time);

            dlg.ShowDialog(this);
        }

        private void toolsTakeSnapshot_Click(object sender, EventArgs e)
        {
            try
            {
                // Captures this window into a snapshot dialog and shows it. Errors from capture or
                // display are reported to the user.
                LogWindowSnapshotSettings snapshot = new LogWindowSnapshotSettings();

                snapshot.Icon = this.Icon;
                snapshot.capture(this);

                snapshot.ShowDialog(this);
            }
            catch (System.Exception eon)
            {
                ShowStandardException(eon, "An error was caught while capturing a log snapshot.");
            }
        }

        /// <summary>
        /// Edits time offsets in milliseconds and applies them if confirmed. With one data file, a
        /// text box is prefilled with the current offset. Otherwise a multi-row dialog lists
        /// "(whole log)" followed by each file. On OK, the loaded view is rebuilt from scratch with
        /// the new offsets.
        /// </summary>
        private void timeJitterToolStripMenuItem_Click(object sender, EventArgs e)
        {
			try
			{
                List<long> new_offsets = new List<long>();
                DialogResult dlgResult = DialogResult.Cancel;

                if (this.m_strFileNamesWithData.Count == 1)
                {
                    RelativeTime current_offset = this.m_interfaceRawLogFile.log_time_offset;
                    long val = current_offset.as_msec();

                    InputStringDialog d = new InputStringDialog();
                    d.Icon = this.Icon;
                    d.labelInputLabel.Width = 151;
                    d.labelInputLabel.Text = "Manual Time Offset (in ms):";
                    d.textInputString.Left = d.labelInputLabel.Right + 6;
                    d.textInputString.Width = d.ClientSize.Width - d.textInputString.Left - d.labelInputLabel.Left;
                    d.textInputString.Text = val.ToString();
                    d.Text = "Enter Manual Time Offset";

                    // Empty text is treated like Cancel, and the offset stays as it was.
                    if (DialogResult.OK == d.ShowDialog() &&
                        d.textInputString.Text != string.Empty)
                    {
                        // Text that does not parse leaves 0, because the parse exception is
                        // discarded. Example: "abc" gives 0, and "-250" gives -250.
                        val = 0;

                        try
                        {
                            val = Convert.ToInt64(d.textInputString.Text);
                        }
                        catch (System.Exception)
                        {
                        }

                        dlgResult = DialogResult.OK;
                        new_offsets.Add(val);
                    }
                }
                else
                {
                    // Index 0 holds the raw log file's offset. Each index after it holds one
                    // merged source's offset, up to the smaller of the file count and the source
                    // count.
                    new_offsets.Add(this.m_interfaceRawLogFile.log_time_offset.as_msec());

                    for (int idx = 0; idx < Math.Min(this.m_strFileNamesWithData.Count, this.m_underlyingMergedSources.Count); idx++)
                    {
                        new_offsets.Add(((ILogReader)this.m_underlyingMergedSources[idx]).log_time_offset.as_msec());
                    }

                    List<string> named_sources = new List<string>();
                    named_sources.Add("(whole log)");
                    foreach (FileWithData file in this.m_strFileNamesWithData)
                    {
                        named_sources.Add(file.filename);
                    }

                    multiple_offset_dialog d = new multiple_offset_dialog();
                    d.file_names = named_sources;
                    d.offsets = new_offsets;

                    // The dialog edits the new_offsets list it was given, and that list is applied
                    // below.
                    if (d.ShowDialog(this) == DialogResult.OK)
                    {
                        dlgResult = DialogResult.OK;
                    }
                }

                if (dlgResult == DialogResult.OK)
                {
                    // The worker's current operation is cancelled before the state it uses is
                    // changed.
                    this.m_workerThreadReaderControl.cancel_operation();

                    // Incremented once for every applied offset change.
                    this.m_uCurrentNumberingSchema++;

                    if (this.m_strFileNamesWithData.Count == 1)
                    {
                        this.m_interfaceRawLogFile.log_time_offset = RelativeTime.milliseconds(new_offsets[0]);
                    }
                    else
                    {
                        this.m_interfaceRawLogFile.log_time_offset = RelativeTime.milliseconds(new_offsets[0]);

                        // new_offsets[idx] goes to merged source idx - 1. Example: three offsets
                        // and two sources set sources 0 and 1 from entries 1 and 2.
                        for (int idx = 1; idx < Math.Min(new_offsets.Count, m_underlyingMergedSources.Count + 1); idx++)
                        {
                            ((ILogReader)this.m_underlyingMergedSources[idx - 1]).log_time_offset = RelativeTime.milliseconds(new_offsets[idx]);
                        }
                    }

                    // There may be addition semantics to throwing away the bookmark file...
                    // So we remember it was dirty...

                    bool bBookmarkFileWasDirty = this.m_bookmarksDirty;

                    this.ReadBookmarkFile();

                    // Restore the dirty bit of bookmarks... 

                    this.m_bookmarksDirty = bBookmarkFileWasDirty;

                    // We can still use the iterator but restart its position...

                    this.m_workerThreadNewOffsets = new_offsets.ToArray();

                    // Passes the filter, and with it the new offsets, to the worker thread before
                    // the loaded entries are cleared.
                    this.marshal_new_filter_to_worker_thread();

                    // Everything loaded, focused, anchored or selected refers to the old offsets,
                    // so it is all dropped. The anchor takes the just-cleared focus, which is
                    // null.
                    this.m_firstVisibleMsg = null;

                    this.m_LoadedEntries.knownBOD = null;
                    this.m_LoadedEntries.knownEOD = null;
                    this.m_LoadedEntries.Clear();

                    this.m_bLogHasNoRows = false;
                    this.m_bShowLeadingLoadingRow = false;
                    this.m_bShowTrailingLoadingRow = false;

                    this.m_focusedMessage = null;
                    this.m_anchoredItem = this.m_focusedMessage;
                    this.m_SelectedItems.Clear();

                    // Re-Seek the new start and end of data...
                    try
                    {
                        // A low clamp that sat at the old start of the log is moved to the new
                        // start, so it stays at the start. A clamp set elsewhere is left alone.
                        bool bRestoreGlobalClampMin = (m_tmGlobalTimeClampLo.m_TimeValue == m_tmWholeLogStart.m_time.m_TimeValue);

                        LogMessage tmpResult = new LogMessage();
                        ReaderControl tmpControl = new ReaderControl();

                        // The end is sought only after the start is found. The last seek_first
                        // returns the reader to the start of the log.
                        if (m_interfaceRawLogFile.seek_first(tmpResult, tmpControl))
                        {
                            this.m_tmWholeLogStart = new MessageTimestamp(tmpResult.timestamp());

                            if (bRestoreGlobalClampMin)
                                this.m_tmGlobalTimeClampLo.m_TimeValue = this.m_tmWholeLogStart.m_time.m_TimeValue;

                            if (m_interfaceRawLogFile.seek_last(tmpResult, tmpControl))
                            {
                                this.m_tmWholeLogEnd = new MessageTimestamp(tmpResult.timestamp());
                            }
                        }

                        m_interfaceRawLogFile.seek_first(tmpResult, tmpControl);

                    }
                    catch (System.Exception e1)
                    {
                        // A failed seek is reported, but the offsets stay applied.
                        ShowStandardException(e1,
                            string.Format(
                                "The offset was applied to log file '{0}' but the seek operations to discover the new timestamp extents failed.",
                                Helpers.log_file_name_string(this.m_strFileNamesWithData))
                                );
                    }

                    // The scroll range is recomputed from the extents, which keep their old values
                    // if the seeks failed.
                    UpdateLogTimestampRange(this.m_tmWholeLogStart, this.m_tmWholeLogEnd);

                    InvalidateAllItems();
                    InternalSelectedItemsChanged();
                    InternalFocusedItemChanged();

                    this.m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
                    this.m_InterfaceReadThreadTime = null;	// NULL is important, means start of log by convention...

                    // Runs after the task is set to seek-begin and before the worker is woken.
                    this.recalc_time_range_reader();

                    // The worker is woken last, once all state above is in place.
                    this.m_workerThreadWakeUp.Set();
                }
            }
            catch (System.Exception eon)
            {
                ShowStandardException(eon, "An error occurred while setting the offset");
            }
		}
		
        #endregion

        #region Painting
        /*****************************************************************************
         *                                                                           *
         *   Painting                                                                *
         *                                                                           *
         *****************************************************************************/
        internal bool IsShowingLeadingLoadingItem()
        {
            // Returns false when the log has no rows, and true when nothing is loaded yet. It
            // returns false once the loaded entries reach the beginning of data. Otherwise it is
            // true only when the first loaded entry is the first visible one and
            // m_bShowLeadingLoadingRow is set.
            if (m_bLogHasNoRows)
            {
                return false;
            }

            if (m_LoadedEntries.Count == 0)
                return true;

            if (m_LoadedEntries.IsLoadedBOD)
                return false;

            if (m_LoadedEntries.front().equals(m_firstVisibleMsg) && m_bShowLeadingLoadingRow)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// True whenever entries are loaded but the end of data is not, unless the log has no rows.
        /// </summary>
        internal bool IsShowingTrailingLoadingItem()
        {
            if (m_bLogHasNoRows)
            {
                return false;
            }

            if (m_LoadedEntries.Count == 0)
                return false;

            if (m_LoadedEntries.IsLoadedEOD)
                return false;

            return true;
        }
        /// <summary>
        /// Paints rows top down from below the header, skipped entirely while m_lockWindowUpdate is
        /// set. Rows start at -offsetx so columns scroll horizontally. Their width adds offsetx
        /// back, so each row still ends at the vertical scroll bar. It paints a "no entries" line,
        /// a single loading line, or entry rows with optional loading rows above and below.
        /// </summary>
        internal void ListView_OnPaint(PaintEventArgs e)
        {
            if (this.m_lockWindowUpdate)
                return;

            // FIX XP HORIZ SCROLL BUG issue: row-offset

            int offsetx = HorzScrollHackValue(this.listView1.m_hScroll.Value, this.listView1.m_hScroll);
            // y is the top of the next row to paint, advancing by m_iFontHeight + 1 per row.
            int y = this.listView1.m_headerCtrl.Height;

            {
                // Painting stops above the horizontal scroll bar.
                int iPaintBottom = this.listView1.ClientRectangle.Bottom - this.listView1.m_hScroll.Height;

                //row header 
                if (this.m_bLogHasNoRows)
                {
                    // Example: offsetx 150, client width 800 and scroll bar width 17 give x -150
                    // and width 783, so the right edge is 633, the scroll bar's left.
                    Rectangle rcItem = new Rectangle(
                        -offsetx,
                        y,
                        this.listView1.ClientRectangle.Width - this.listView1.m_vScroll.Width + offsetx,
                        this.m_iFontHeight);
                    if (rcItem.IntersectsWith(e.ClipRectangle))
                        RenderLogRowNoRecords(e, rcItem);

                    y += (m_iFontHeight + 1);
                }
                else if (m_LoadedEntries.Count == 0)
                {
                    Rectangle rcItem = new Rectangle(
                        -offsetx,
                        y,
                        this.listView1.ClientRectangle.Width - this.listView1.m_vScroll.Width + offsetx,
                        this.m_iFontHeight);
                    if (rcItem.IntersectsWith(e.ClipRectangle))
                        RenderLogRowLoading(e, rcItem);

                    y += (m_iFontHeight + 1);
                }
                else
                {
                    if (IsShowingLeadingLoadingItem())
                    {
                        Rectangle rcItem = new Rectangle(
                            -offsetx,
                            y,
                            this.listView1.ClientRectangle.Width - this.listView1.m_vScroll.Width + offsetx,
                            this.m_iFontHeight);
                        if (rcItem.IntersectsWith(e.ClipRectangle))
                        {
                            // An exception while drawing the leading loading row is ignored, and
                            // the rest of the paint continues.
                            try
                            {
                                RenderLogRowLoading(e, rcItem);
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                        y += (m_iFontHeight + 1);
                    }

                    BinLogBookmark lastBookmark = null;
                    IEnumerator<LogMessage> it = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);

                    if (it.MoveNext())
                    {
                        // Draws up to m_iNumberOfVisibleRows + 1 rows, so a partly visible last
                        // row is included. It stops early at the end of the loaded entries or when
                        // y reaches iPaintBottom.
                        for (int idx = 0; idx < this.m_iNumberOfVisibleRows + 1; idx++)
                        {
                            LogMessage line = it.Current;

                            lastBookmark = line.bookmark();

                            //row header 
                            Rectangle rcItem = new Rectangle(
                                -offsetx,
                                y,
                                this.listView1.ClientRectangle.Width - this.listView1.m_vScroll.Width + offsetx,
                                this.m_iFontHeight);
                            if (rcItem.IntersectsWith(e.ClipRectangle))
                                RenderLogRow(e, line, rcItem);

                            // The dotted focus rectangle is drawn only while the form contains
                            // focus.
                            if (line.equals(this.m_focusedMessage) && this.ContainsFocus)
                            {
                                e.Graphics.DrawRectangle(m_focusPen, rcItem);
                            }

                            y += (m_iFontHeight + 1);
                            if (!it.MoveNext())
                                break;
                            if (y >= iPaintBottom)
                                break;
                        }
                    }

                    // A trailing "Loading..." row appears only while knownEOD is unset, the last
                    // painted row is the last loaded entry, and room remains.
                    if (this.m_LoadedEntries.knownEOD == null &&
                        lastBookmark != null
                        && m_LoadedEntries.bookmark_back().equals(lastBookmark)
                        && y < iPaintBottom)
                    {
                        Rectangle rcItem = new Rectangle(
                            -offsetx,
                            y,
                            this.listView1.ClientRectangle.Width - this.listView1.m_vScroll.Width + offsetx,
                            this.m_iFontHeight);
                        if (rcItem.IntersectsWith(e.ClipRectangle))
                            RenderLogRowLoading(e, rcItem);

                        y += (m_iFontHeight + 1);
                    }
                }
            }

            // FIX XP HORIZ SCROLL BUG issue: row-bottom

            e.Graphics.FillRectangle(
                SystemBrushes.Window,
                0,
                y,
                this.listView1.ClientSize.Width - this.listView1.m_vScroll.Width,
                (this.listView1.ClientRectangle.Bottom - this.listView1.m_hScroll.Height) - y + 1);
            // The fill above starts at the final y, so rows left over from an earlier paint are
            // erased. The corner square between the scroll bars is painted last.
            RenderLittleSquareBetweenScrollBars(e);
        }

        /// <summary>
        /// The corner square takes its left and width from the vertical scroll bar and its top and
        /// height from the horizontal one. It is filled only if it lies in the clip area.
        /// Exceptions are ignored.
        /// </summary>
        private void RenderLittleSquareBetweenScrollBars(PaintEventArgs e)
        {
            try
            {
                Rectangle rcSquare = new Rectangle(
                    this.listView1.m_vScroll.Left,
                    this.listView1.m_hScroll.Top,
                    this.listView1.m_vScroll.Width,
                    this.listView1.m_hScroll.Height);

                if (rcSquare.IntersectsWith(e.ClipRectangle))
                    e.Graphics.FillRectangle(SystemBrushes.Control, rcSquare);
            }
            catch (System.Exception)
            {
            }
        }

        ////////////////////////////////////////////////

        private void RenderLogRow(PaintEventArgs e, LogMessage msg, Rectangle rcItem)
        {
            // The background is one pixel taller than the row so it also covers the pixel line
            // between rows.
            Rectangle rcItem2 = new Rectangle(
                rcItem.Left,
                rcItem.Top,
                rcItem.Width,
                rcItem.Height + 1);

            // Background priority is selection first, then regex coloring, filter coloring,
            // column-value coloring, and otherwise the plain window color.
            bool isSelected = m_SelectedItems.Contains(msg);
            bool isBookmark = (msg != null) && m_userBookmarks.is_bookmarked(msg.timestamp());

            Color backColor = SystemColors.Window;

            if (isSelected)
            {
                // Selected rows use Highlight while the form has focus, and InactiveCaption
                // otherwise.
                backColor = (this.ContainsFocus) ?
                    SystemColors.Highlight :
                    SystemColors.InactiveCaption;
            }
            else if (m_colToColor == COLUMN_COLOR_ON_REGEX_INDEX && msg != null)
            {
                // The color key is the first matching regex's index and its first group,
                // "index@group". Example: regex 2 capturing "ERR" gives "2@ERR". With no match the
                // key stays empty and is still sent to the mapper.
                string messageText = RenderLogColumnTextForColoring(new ColumnDef(11, "Message", "Message", string.Empty, 100, HorizontalAlignment.Left, true), msg);
                string regex_combo_id = string.Empty;
                for (int idx = 0; idx < m_ColoringRegexs.Count; idx++)
                {
                    Regex regex = m_ColoringRegexs[idx];
                    Match match = regex.Match(messageText);
                    if (match.Success)
                    {
                        regex_combo_id = string.Format("{0}@{1}", idx.ToString(), match.Result("$1"));
                        break;
                    }
                }
                uint rgb3 = m_valueToColorMapper.get_line_color(regex_combo_id);
                // The mapper's value is forced fully opaque by OR-ing in alpha 0xff. unchecked is
                // needed because that constant exceeds int.MaxValue.
                backColor = Color.FromArgb((int)rgb3 | unchecked((int)0xff000000));
            }
            else if (m_colToColor == COLUMN_COLOR_ON_FILTER_INDX && msg != null)
            {
                // The key concatenates the names of all matching filters in list order. Example:
                // filters "A" and "C" matching gives "AC".
                string filter_combo_id = string.Empty;
                foreach (NamedLogFilter pair in  m_ColoringFilters)
                {
                    ILogFilter filter_object = pair.get_filter();
                    if (filter_object != null && filter_object.does_match(m_interfaceLogReader, msg))
                    {
                        filter_combo_id += pair.name();
                    }
                }
                uint rgb2 = m_valueToColorMapper.get_line_color(filter_combo_id);
                backColor = Color.FromArgb((int)rgb2 | unchecked((int)0xff000000));
            }
            else if (m_colToColor != -1 && msg != null)
            {
                // m_colToColor indexes the full definitions list, as set by the header click
                // handler.
                ColumnDef col = (ColumnDef)this.m_colInfo.col_definitions()[m_colToColor];
                string text = RenderLogColumnTextForColoring(col, msg);

                uint rgb = m_valueToColorMapper.get_line_color(text);
                backColor = Color.FromArgb((int)rgb | unchecked((int)0xff000000));
            }
            else
            {
                backColor = SystemColors.Window;
            }

            using (Brush brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, rcItem2);

                if (msg != null)
                {
                    // Columns are laid out left to right by the running sum of the used columns'
                    // widths. The offset advances even for columns outside the clip, which are not
                    // drawn.
                    int iColumnOffset = 0;

                    // render the items...
                    foreach (ColumnDef def in this.m_colInfo.col_definitions())
                    {
                        if (!def.m_usedInCurrentLog)
                            continue;

                        Rectangle rcText = new Rectangle(
                            rcItem.Left + iColumnOffset,
                            rcItem.Top, (int)def.m_width, rcItem.Height);

                        // Example: widths 100 and 250 put the second column at rcItem.Left + 100,
                        // which becomes +102 with width 246 after the 2-pixel inset on each side.
                        rcText.Inflate(-2, 0);

                        iColumnOffset += (int)def.m_width;

                        if (rcText.IntersectsWith(e.ClipRectangle))
                            RenderLogColumn(e, rcText, def, backColor, isSelected, isBookmark, msg);
                    }
                }
            }
        }
		
		/// <summary>
		/// Fills the row area, including the separating pixel line, with the window color and draws
		/// nothing else.
		/// </summary>
		private void RenderLogRowEmpty( PaintEventArgs e, Rectangle rcItem)
		{
			Rectangle rcItem2 = new Rectangle(
				rcItem.Left,
				rcItem.Top,
				rcItem.Width,
				rcItem.Height + 1);

			e.Graphics.FillRectangle(SystemBrushes.Window, rcItem2);
		}

        /// <summary>
        /// Shows the "no entries match" line. The fill runs from x = 0 to the row's right edge,
        /// while the text uses rcItem and so shifts with horizontal scrolling. With isSelected
        /// false, the window-color branch runs.
        /// </summary>
        private void RenderLogRowNoRecords(PaintEventArgs e, Rectangle rcItem)
        {
            bool isSelected = false;
            Rectangle rcItem2 = new Rectangle(
                0,
                rcItem.Top,
                rcItem.Right,
                rcItem.Height + 1);

            if (isSelected)
            {
                e.Graphics.FillRectangle(
                    this.ContainsFocus ? SystemBrushes.Highlight : SystemBrushes.InactiveCaption,
                    rcItem2);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, rcItem2);
            }

            RenderLogColumnGeneralString(e, this.listView1.Font, rcItem, "    [No log entries match the current filter]", isSelected, StringAlignment.Near);
        }

        /// <summary>
        /// Same layout as the "no entries" row, but with the text "Loading...".
        /// </summary>
        private void RenderLogRowLoading(PaintEventArgs e, Rectangle rcItem)
        {
            bool isSelected = false;
            Rectangle rcItem2 = new Rectangle(
                0,
                rcItem.Top,
                rcItem.Right,
                rcItem.Height + 1);

            if (isSelected)
            {
                e.Graphics.FillRectangle(
                    this.ContainsFocus ? SystemBrushes.Highlight : SystemBrushes.InactiveCaption,
                    rcItem2);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, rcItem2);
            }

            RenderLogColumnGeneralString(e, this.listView1.Font, rcItem, "    Loading...", isSelected, StringAlignment.Near);
        }

        /// <summary>
        /// Gives the text whose value picks a row color. Timestamp values fall into buckets within
        /// their hour, of TimeColorInterval milliseconds each, so messages in the same bucket share
        /// a color. Message type uses a temporary Type column. Any other column uses its normal
        /// rendered text.
        /// </summary>
        internal string RenderLogColumnTextForColoring(ColumnDef col, LogMessage msg)
        {
            string fieldValue = string.Empty;
            if ((uint)ColumnManagement.EColType.eColType_Timestamp == col.m_type)
            {
                // Integer division by NS_IN_ONE_HR and multiplication back give the start of the
                // message's hour.
                ulong timeHr = msg.timestamp().m_time.m_TimeValue / NS_IN_ONE_HR;
                timeHr *= NS_IN_ONE_HR;
                ulong timeDeltaMs = (msg.timestamp().m_time.m_TimeValue - timeHr) / NS_IN_ONE_MS;

                // Example: 12 min 30 s into the hour is 750,000 ms. With an interval of 60,000
                // that gives "12".
                fieldValue = (timeDeltaMs / ((MDIMainForm)this.MdiParent).Config.logWindowConfig.TimeColorInterval).ToString();
            }
            else if ((uint)ColumnManagement.EColType.eColType_MsgType == col.m_type)
            {
                ColumnDef temp_col_type_defn = new ColumnDef(0, "Type", "Type", string.Empty, 10, HorizontalAlignment.Left, true);
                fieldValue = RenderLogColumnText(temp_col_type_defn, msg);
            }
            else
            {
                fieldValue = RenderLogColumnText(col, msg);
            }

            return fieldValue;
        }

        private string RenderLogColumnText(ColumnDef col, LogMessage msg)
        {
            // Forwards with true to the three-argument RenderLogColumnText.
            return RenderLogColumnText(col, msg, true);
        }

        #endregion
    }
}
