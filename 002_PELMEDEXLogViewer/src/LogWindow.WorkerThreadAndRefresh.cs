/*
 * Hosts the log window's worker-thread read steps, the calls that hand results back to the UI
 * thread, and the UI-side refresh, bookmark, column, filter, time-zone and shutdown handling. The
 * UI thread records a task in fields such as m_InterfaceReadThreadTask and
 * m_InterfaceReadThreadTime, then sets m_workerThreadWakeUp. The worker applies new filters,
 * offsets and bookmarks to its own reader and runs one of the ReadThread_ReadSeek* steps. Each
 * step reports back through a ThrowxxxToInterfaceThread method, which queues the call with
 * BeginInvoke and returns at once if the form is already disposed. Dispose signals
 * m_workerThreadExit, cancels any blocking read and waits a bounded time for the worker to stop
 * before closing the raw log.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace PELMEDEX.LogViewer
{
	public partial class LogWindow : System.Windows.Forms.Form
	{
        #region Methods

		#region Worker Thread Members

        /// <summary>
        /// Rebuilds the worker's filtered reader for a new filter. When both time bounds are set, a
        /// TimeRangeReader is placed between the raw reader and the filter; when either bound is
        /// null, the filter reads the raw reader directly. Both branches parse newFilterString
        /// again, so the worker gets its own filter object built from the XML.
        /// </summary>
        private void ReadThread_SetNewFilter(LogReaderThreadInfo threadInfo, ILogReader rawReader, FilteredReader workerLogReader)
        {
            if ((null == threadInfo.newFilterStringTimeLo) || (null == threadInfo.newFilterStringTimeHi))
            {
                workerLogReader.source = rawReader;
                workerLogReader.filter = ILogFilter.create_from_xml(threadInfo.newFilterString);
            }
            else
            {
                TimeRangeReader trr = new TimeRangeReader();
                trr.source = rawReader;
                trr.begin_timestamp = threadInfo.newFilterStringTimeLo;
                trr.end_timestamp = threadInfo.newFilterStringTimeHi;

                workerLogReader.source = trr;
                workerLogReader.filter = ILogFilter.create_from_xml(threadInfo.newFilterString);
            }
        }

        /// <summary>
        /// Element 0 of newOffsets is the reader-wide offset in milliseconds. For a
        /// MergingLogReader, the remaining elements become the per-source vector, in order. For
        /// example, {0, 250, -100} sets log_time_offset to 0 ms and log_time_offsets to [250 ms,
        /// -100 ms]. An empty array throws on index 0, and the empty catch leaves the earlier
        /// offsets as they were.
        /// </summary>
        private void ReadThread_SetNewOffsets(LogReaderThreadInfo threadInfo, ILogReader rawReader)
        {
            try
            {
                if (rawReader is MergingLogReader)
                {
                    rawReader.log_time_offset = RelativeTime.milliseconds(threadInfo.newOffsets[0]);
                    RelativeTimeVector_t vec = new RelativeTimeVector_t();
                    for (uint u = 1; u < threadInfo.newOffsets.Length; ++u)
                    {
                        vec.Add(RelativeTime.milliseconds(threadInfo.newOffsets[u]));
                    }
                    (rawReader as MergingLogReader).log_time_offsets = vec;
                }
                else
                {
                    rawReader.log_time_offset = RelativeTime.milliseconds(threadInfo.newOffsets[0]);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the worker reader's bookmark set: it clears the set, then re-adds each
        /// persisted bookmark in list order. If an add throws, the bookmarks added before it stay
        /// in place and the user is warned through the UI thread.
        /// </summary>
        private void ReadThread_SetNewBookmarks(LogReaderThreadInfo threadInfo, ILogReader rawReader)
        {
            try
            {
                rawReader.clear_persisted_bookmarks();
                foreach( PersistedBookmark pb in threadInfo.newBookmarkList )
                {
                    rawReader.add_persisted_bookmark(pb);
                }
            }
            catch (Exception)
            {
                ThrowStringToInterfaceThread("An internal problem with setting bookmarks occurred, " +
                "some bookmarks may not work properly", MessageBoxIcon.Error, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Seeks to the first row that passes the filter. On success, it stores a clone of that
        /// row's bookmark as the saved position, which ReadThread_ReadSeekNormal later compares
        /// against. It then sends the row to the UI. On failure, it reports an empty log for the
        /// current numbering schema.
        /// </summary>
        private void ReadThread_ReadSeekBegin(FilteredReader logReader, ref BinLogBookmark workerThreadSavedPosition,
            LogReaderThreadInfo threadInfo, ReaderControl readerControl)
        {
            Debug.Assert(null != logReader);
            Debug.Assert(null != threadInfo);

            LogMessage readMessage = new LogMessage();

            //  reset saved bookmark so it doesn't short circuit actual work
            workerThreadSavedPosition = null;

            bool readResult = logReader.seek_first(readMessage, readerControl);
            if (readResult)
            {
                //  set saved bookmark to know where we are
                workerThreadSavedPosition = (readMessage.bookmark() as BinLogBookmark).clone();

                ThrowLogEntryToInterfaceThread(threadInfo, readMessage);
            }
            else
            {
                ThrowLogEmptyToInterfaceThread( threadInfo.uNumberingSchema );
            }
        }

        /// <summary>
        /// Mirrors ReadThread_ReadSeekBegin but seeks to the last filtered row, the starting point
        /// used when a refresh has no loaded rows and no remembered timestamp.
        /// </summary>
        private void ReadThread_ReadSeekEnd(FilteredReader logReader, ref BinLogBookmark workerThreadSavedPosition,
            LogReaderThreadInfo threadInfo, ReaderControl readerControl)
        {
            Debug.Assert(null != logReader);
            Debug.Assert(null != threadInfo);

            LogMessage readMessage = new LogMessage();

            //  reset saved bookmark so it doesn't short circuit actual work
            workerThreadSavedPosition = null;

            bool readResult = logReader.seek_last(readMessage, readerControl);
            if (readResult)
            {
                //  set saved bookmark to know where we are
                workerThreadSavedPosition = (readMessage.bookmark() as BinLogBookmark).clone();

                ThrowLogEntryToInterfaceThread(threadInfo, readMessage);
            }
            else
            {
                ThrowLogEmptyToInterfaceThread( threadInfo.uNumberingSchema );
            }
        }

        /// <summary>
        /// Seeks to the first filtered row at or near threadInfo.timeTaskTime, as seek_timestamp
        /// decides. The result is handled the same way as the begin and end seeks, so a failed seek
        /// reports an empty log rather than an end of data.
        /// </summary>
        private void ReadThread_ReadSeekTime(FilteredReader logReader, ref BinLogBookmark workerThreadSavedPosition,
            LogReaderThreadInfo threadInfo, ReaderControl readerControl)
        {
            Debug.Assert(null != logReader);
            Debug.Assert(null != threadInfo);

            LogMessage readMessage = new LogMessage();

            //  reset saved bookmark so it doesn't short circuit actual work
            workerThreadSavedPosition = null;

            bool readResult = logReader.seek_timestamp(threadInfo.timeTaskTime, readMessage, readerControl);
            if (readResult)
            {
                //  set saved bookmark to know where we are
                workerThreadSavedPosition = (readMessage.bookmark() as BinLogBookmark).clone();

                ThrowLogEntryToInterfaceThread(threadInfo, readMessage);
            }
            else
            {
                ThrowLogEmptyToInterfaceThread(threadInfo.uNumberingSchema);
            }
        }

        /// <summary>
        /// Reads the row next to threadInfo.bookmarkReference. When the saved position already
        /// equals the reference, the reader is taken to be sitting on it and the seek_bookmark call
        /// is skipped. When referenceIsPrev is set, the reference is the row before the one wanted,
        /// so it steps with next; otherwise it steps with prev. A failed step reports end of data
        /// in that direction, not an empty log.
        /// </summary>
        private void ReadThread_ReadSeekNormal(FilteredReader logReader, ref BinLogBookmark workerThreadSavedPosition,
            LogReaderThreadInfo threadInfo, ReaderControl readerControl)
        {
            Debug.Assert(null != logReader);
            Debug.Assert(null != threadInfo);

            LogMessage readMessage = new LogMessage();
            bool readResult = false;

            //  to read forward or backwards we first need to know where we are
            if ((null == workerThreadSavedPosition) || (false == workerThreadSavedPosition.equals(threadInfo.bookmarkReference)))
            {
                //  the saved position might not be valid, so reset it
                workerThreadSavedPosition = null;

                //  issue the seek
                readResult = logReader.seek_bookmark(threadInfo.bookmarkReference, readMessage, readerControl);

                // Records the reference as the current position after the seek. The next line
                // clears it again until the directional step succeeds.
                workerThreadSavedPosition = threadInfo.bookmarkReference.clone();
            }

            //  now look on one side of that
            workerThreadSavedPosition = null;
            if (threadInfo.referenceIsPrev)
            {
                readResult = logReader.next(readMessage, readerControl);
            }
            else
            {
                readResult = logReader.prev(readMessage, readerControl);
            }

            //  now do something with the message or note there is nothing in that direction
            if (readResult)
            {
                //  set saved bookmark to know where we are
                workerThreadSavedPosition = (readMessage.bookmark() as BinLogBookmark).clone();

                ThrowLogEntryToInterfaceThread(threadInfo, readMessage);
            }
            else
            {
                ThrowLogEndToInterfaceThread(threadInfo);
            }
        }

        /// <summary>
        /// Runs on the worker thread and blocks until the UI thread has run the queued request or
        /// the exit event fires. WaitAny returns the index of the handle that fired, so 1 means
        /// m_workerThreadExit was set; that is turned into ObjectDisposedException so the worker
        /// can unwind. The disposal checks before and after the wait cover a form torn down around
        /// the call.
        /// </summary>
        private void ReadThread_AskInterfaceThreadForLogReaderInfo(LogReaderThreadInfo threadInfo, System.Threading.ManualResetEvent exitEvent)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.Name);
            }

            IAsyncResult rv = this.BeginInvoke(w, new object[] { this, threadInfo });

            // A null IAsyncResult leaves no handle to wait on, so the request is abandoned with an
            // exception instead of waiting forever.
            if (null == rv)
            {
                TRACE_ITEM("Failure asking UI thread for work!");
                throw new ArgumentOutOfRangeException();
            }

            WaitHandle[] handles = new WaitHandle[2];
            handles[0] = rv.AsyncWaitHandle;
            handles[1] = exitEvent;
            int nHandleFired = WaitHandle.WaitAny(handles);
            if (1 == nHandleFired)
            {
                throw new ObjectDisposedException(this.Name);
            }

            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.Name);
            }
        }

		#endregion

		#region ThrowxxxToInterfaceThread Members

        /// <summary>
        /// Each ThrowxxxToInterfaceThread method checks IsDisposed first, because
        /// Control.BeginInvoke throws on a disposed control. Each queues its call without waiting,
        /// so the worker keeps reading while the UI applies the result.
        /// </summary>
        internal void ThrowLogEntryToInterfaceThread(LogReaderThreadInfo threadInfo, LogMessage msg)
        {
            if (this.IsDisposed)
            {
                return;
            }

            BeginInvoke(s, new object[] { this, threadInfo, msg });
        }

        internal void ThrowLogBeginToInterfaceThread(LogReaderThreadInfo threadInfo)
        {
            if (this.IsDisposed)
            {
                return;
            }

            BeginInvoke(u, new object[] { this, threadInfo });
        }

        internal void ThrowLogEndToInterfaceThread(LogReaderThreadInfo threadInfo)
        {
            if (this.IsDisposed)
            {
                return;
            }

            BeginInvoke(u, new object[] { this, threadInfo });
        }

        /// <summary>
        /// Passes only the numbering schema, which lets the UI tell an empty result for the current
        /// filter from one produced under an earlier schema.
        /// </summary>
        internal void ThrowLogEmptyToInterfaceThread(uint uNumberingSchema)
        {
            if (this.IsDisposed)
            {
                return;
            }

            //  we have NO rows at all
            BeginInvoke(v, new object[] { this, uNumberingSchema });
        }

        /// <summary>
        /// Queues a message box request on the UI thread. Worker code cannot show UI directly, so
        /// it routes errors through here.
        /// </summary>
        internal void ThrowStringToInterfaceThread(string message, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            if (!this.IsDisposed)
            {
                this.BeginInvoke(z, new object[] { this, message, icon, buttons });
            }
        }

        /// <summary>
        /// Appends ex.ToString(), which includes the exception type and stack trace, only when the
        /// exception has a non-empty Message; otherwise only the caller's text is shown.
        /// </summary>
        internal void ThrowStringToInterfaceThread(Exception ex, string message, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            string newMessage;
            if (ex != null && ex.Message != null && ex.Message != string.Empty)
            {
                newMessage = string.Format("{0}\nThe native error is {1}", message, ex.ToString());
            }
            else
            {
                newMessage = message;
            }

            ThrowStringToInterfaceThread(newMessage, icon, buttons);
        }

        #endregion

		#region Trace And Debug Members

        internal void TRACE_ITEM(string strTrace)
        {
        }

        /// <summary>
        /// The ShowStandardException overloads chain from an exception with a default text, to an
        /// exception with a custom text, to a plain string. The final overload shows a modal box
        /// with a Stop icon and the fixed caption.
        /// </summary>
        internal static void ShowStandardException(Exception ex)
        {
            ShowStandardException(ex, "A general exception has occurred");
        }

        internal static void ShowStandardException(Exception ex, string strCustomMessage)
        {
            StringBuilder sbx = new StringBuilder();
            sbx.Append(strCustomMessage);
            if (null != ex.Message && string.Empty != ex.Message)
            {
                sbx.Append("\nThe native error is:\n");
                sbx.Append(ex.ToString());
            }

            ShowStandardException(sbx.ToString());
        }

        internal static void ShowStandardException(string strCustomMessage)
        {
            MessageBox.Show(strCustomMessage,
                "PELMEDEX Log Viewer",
                MessageBoxButtons.OK,
                MessageBoxIcon.Stop);
        }

		#endregion

		#region Event Handlers And Menus
		
		/// <summary>
		/// Reuses the manual refresh handler, so timed refreshes follow the same refresh_log check
		/// and task selection as a button press.
		/// </summary>
		private void autoRefreshLogTimer_Tick(object sender, System.EventArgs e)
        {
            // Just run the command that is tied to the refresh button
            refreshLogToolStripButton_Click(sender, e);
        }

        private void autoRefreshLogToolStripButton_Click(object sender, EventArgs e)
        {
            // Turn auto refresh on or off
            m_autoRefreshLogTimer.Enabled = !m_autoRefreshLogTimer.Enabled;

            // Keeps the button's checked state in step with the timer after the toggle.
            autoRefreshLogToolStripButton.Checked = m_autoRefreshLogTimer.Enabled;
        }

        /// <summary>
        /// Runs on the UI thread. If the UI reader's refresh_log reports nothing new, it returns
        /// without waking the worker. Otherwise it picks the worker's next task: continue from
        /// loaded rows, else seek the last focused timestamp, else jump to the end. The task fields
        /// are set before m_workerThreadWakeUp.Set, so the worker sees them when it wakes.
        /// </summary>
        private void refreshLogToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (false == m_interfaceLogReader.refresh_log())
                {
                    return;
                }

                //  indicate to reader thread that the log needs to be reloaded
                m_workerThreadRefreshScheduled = true;

                //  note that it will clear the loaded log when it gets ready to mess with it, but do NOT
                //  clear it here in the interface thread

                if (m_LoadedEntries.Count > 0)
                {
                    //  we have log rows loaded, so continue from there
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNormal;
                }
                else if (null != m_LastFocusedTimestamp)
                {
                    //  try to reload previously focused timestamp
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                    // Copies the timestamp so the task has its own instance, separate from
                    // m_LastFocusedTimestamp.
                    m_InterfaceReadThreadTime = new MessageTimestamp(m_LastFocusedTimestamp);
                }
                else
                {
                    //  go to end of log
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekEnd;
                }

                do_post_refresh_tasks();
                m_workerThreadWakeUp.Set();
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "An error occurred while refreshing the log.");
            }
        }

        /// <summary>
        /// Finishes a follow-the-log step after the timer fires. It acts only when exactly one item
        /// is selected and that item is the one being followed. In that case it moves selection,
        /// focus and anchor to the last loaded entry and invalidates both the old and new focused
        /// rows so they repaint. The follow marker is cleared whether or not the move happened.
        /// </summary>
        private void followLogTimer_CompleteFollow(object sender, EventArgs e)
        {
            try
            {
                m_followCompletionTimer.Stop();

                if ((null != m_followLogItem) && (1 == m_SelectedItems.Count) && (m_SelectedItems[0].bookmark().equals(m_followLogItem)))
                {
                    //  we should display the LAST message we have, because the reader thread
                    //  should have attempted to read past it to get things in the worker thread
                    if (m_LoadedEntries.Count > 0)
                    {
                        LogMessage msgToShow = m_LoadedEntries.back();
                        EnsureItemVisible(msgToShow);
                        InternalClearSelectedItemsWithInvalidate();
                        m_SelectedItems.Add(msgToShow);
                        InternalSelectedItemsChanged();

                        // Repaints the previously focused row before focus moves, so its focus
                        // outline is removed.
                        InvalidateItem(m_focusedMessage);

                        m_focusedMessage = msgToShow;
                        m_anchoredItem = m_focusedMessage;
                        InternalFocusedItemChanged();
                        InvalidateItem(msgToShow);
                    }
                }

                m_followLogItem = null;
            }
            catch (System.Exception)
            {
            }
        }

		#endregion

		#region Bookmark File Management Functions

        /// <summary>
        /// Saves persisted bookmarks only when m_bookmarksDirty is set. Access failures are
        /// reported in two ways: as UnauthorizedAccessException, or as any exception whose message
        /// contains "EACCES". Both give the same no-write-access text.
        /// </summary>
        private void WriteBookmarkFile()
        {
            try
            {
                if( m_bookmarksDirty )
                {
                    m_interfaceRawLogFile.save_persisted_bookmarks();
                }
            }
            catch( System.UnauthorizedAccessException )
            {
                ShowStandardException("The bookmark file was not written because you don't have write access to that file or directory.");
            }
            catch( System.Exception ex )
            {
                if( ex.Message.IndexOf("EACCES") > -1 )
                {
                    ShowStandardException("The bookmark file was not written because you don't have write access to that file or directory.");
                }
                else 
                {
                    ShowStandardException(ex, "An error occurred while writing the bookmark file. Saved bookmarks may not be available.");
                }
            }
        }

        /// <summary>
        /// Rebuilds m_userBookmarks from the raw log file's persisted list in index order. The
        /// dirty flag is cleared only after a complete read; if the read throws partway, the list
        /// is partial and the flag keeps its old value.
        /// </summary>
        private void ReadBookmarkFile()
        {
            try
            {
                m_userBookmarks.Clear();
                uint uNumPersistedBookmarks = m_interfaceRawLogFile.persisted_bookmark_count();
                for( uint u=0; u < uNumPersistedBookmarks; ++u )
                {
                    PersistedBookmark pb = m_interfaceRawLogFile.persisted_bookmark_at_idx(u);
                    m_userBookmarks.Add(pb);
                }

                m_bookmarksDirty = false;
            }
            catch( System.Exception ex )
            {
                ShowStandardException(ex, "An error occurred while reading the bookmark file. Saved bookmarks may not be available.");
            }
        }

		#endregion

        #endregion  //  Methods



        #region MISSING INTERFACE


        #region COLUMN MANAGEMENT

        /// <summary>
        /// Rebuilds the header columns and the color-column menu from the column definitions. The
        /// menu ends up as: the none entry, a separator, one entry per column used in this log, a
        /// separator, then the regex entry and the filter entry. m_bInColumnReconfig stays true
        /// during the rebuild and is cleared before the final scroll handler call.
        /// </summary>
        public void RefreshColumnConfig(string strColumnToColor)
        {
            m_bInColumnReconfig = true;

            TimeZoneViewOption tzvo = TimeZoneOption;

            colorColumnToolStripMenuItem.DropDownItems.Clear();
            ToolStripItem tsmi = colorColumnToolStripMenuItem.DropDownItems.Add(COLUMN_COLOR_NONE_NAME);
            tsmi.Click += new System.EventHandler(this.colorColumnToolStripMenuSubItem_Click);
            colorColumnToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());

            int iTotalColumnWidth = 0;
            listView1.m_headerCtrl.Columns.Clear();
            // m_colToColor stores the definition index u, not the header position. For example,
            // with definitions [A unused, B used, C used] and C chosen, it becomes 2 while C is
            // header column 1.
            m_colToColor = -1;
            for (int u = 0; u < m_colInfo.col_definitions().Count; ++u)
            {
                ColumnDef colDef = (ColumnDef)m_colInfo.col_definitions()[u];

                if (colDef.m_usedInCurrentLog)
                {
                    string description = colDef.m_description;

                    //  append indicative information for time columns
                    if (4 == colDef.m_type)
                    {
                        switch (tzvo)
                        {
                            case TimeZoneViewOption.eTimeZoneMyLocal:
                                description = description + " (L)";
                                break;
                            case TimeZoneViewOption.eTimeZoneLogLocal:
                                description = description + " (C)";
                                break;
                            case TimeZoneViewOption.eTimeZoneUTC:
                                description = description + " (U)";
                                break;
                        }
                    }

                    ColumnHeader ch = listView1.m_headerCtrl.Columns.Add(description, (int)colDef.m_width);
                    iTotalColumnWidth += (int)colDef.m_width;

                    tsmi = colorColumnToolStripMenuItem.DropDownItems.Add(colDef.m_name);
                    tsmi.Click += new System.EventHandler(this.colorColumnToolStripMenuSubItem_Click);

                    if ((null != strColumnToColor) && (strColumnToColor == colDef.m_name))
                    {
                        m_colToColor = u;
                        ch.ImageIndex = listView1.COLUMN_HEADER_IMAGE_COLORED;
                    }

                    // Runs for every added header so each one gets the bitmap treatment, not just
                    // the colored column.
                    Helpers.column_header_bitmap_hack(listView1.m_headerCtrl.Handle, ch);
                }
            }
            // Total width counts only the columns actually added, so unused definitions do not
            // widen the scroll range.
            listView1.m_hScroll.Maximum = HorzScrollMax(iTotalColumnWidth);

            //  now like the regex and filtered column options - index is NOT the expected index number, but
            //  is about the same as the column index

            if (COLUMN_COLOR_ON_REGEX_NAME == strColumnToColor)
            {
                m_colToColor = COLUMN_COLOR_ON_REGEX_INDEX;
            }

            colorColumnToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            tsmi = colorColumnToolStripMenuItem.DropDownItems.Add(COLUMN_COLOR_ON_REGEX_NAME);
            tsmi.Click += new System.EventHandler(this.colorColumnToolStripMenuSubItem_Click);

            if (COLUMN_COLOR_ON_FILTER_NAME == strColumnToColor) { m_colToColor = COLUMN_COLOR_ON_FILTER_INDX; }
            tsmi = colorColumnToolStripMenuItem.DropDownItems.Add(COLUMN_COLOR_ON_FILTER_NAME);
            tsmi.Click += new System.EventHandler(this.colorColumnToolStripMenuSubItem_Click);

            // Derives the effective zone offset from the same option that set the header suffixes.
            // NewTimeZoneSetting repeats this switch, so the two must change together.
            switch (tzvo)
            {
                case TimeZoneViewOption.eTimeZoneMyLocal:
                    {
                        m_EffectiveZoneOffset = m_MyTimeZoneOffset;
                    }
                    break;

                case TimeZoneViewOption.eTimeZoneLogLocal:
                    {
                        m_EffectiveZoneOffset = m_LogTimeZoneOffset;
                    }
                    break;

                case TimeZoneViewOption.eTimeZoneUTC:
                    {
                        m_EffectiveZoneOffset = 0;
                    }
                    break;
            }

            // Scrolls back to the left edge and replays a First scroll event, so the header and
            // rows lay out against the new column set.
            listView1.m_hScroll.Value = 0;

            m_bInColumnReconfig = false;
            this.ListView_HandleOnHScroll(this, new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.First, 0));
        }

        #endregion

        #region PublicRefreshLogAccess

        /// <summary>
        /// PerformClick routes through refreshLogToolStripButton_Click, so external callers get the
        /// same checks and worker hand-off as the toolbar button.
        /// </summary>
        public void refresh_log()
        {
            refreshLogToolStripButton.PerformClick();
        }

        /// <summary>
        /// Reloads bookmarks and repaints only when refresh_persisted_bookmarks returns true.
        /// </summary>
        public void rescan_bookmarks()
        {
            try
            {
                if (m_interfaceRawLogFile.refresh_persisted_bookmarks())
                {
                    ReadBookmarkFile();
                    InvalidateAllItems();
                }
            }
            catch (System.Exception ex)
            {
                ShowStandardException(ex, "An error occurred while rescanning bookmarks.");
            }
        }


    


        /// <summary>
        /// Builds a timestamp string from the user's day and time text, then jumps to it. If both
        /// are empty, nothing happens. If only the day is empty, it takes the text before the first
        /// space of the whole log's start time, formatted in the same zone as the input, so a bare
        /// time lands on the log's first day. A positive sequence number parsed from the time text
        /// is appended after an underscore.
        /// </summary>
        internal void JumpToTimestamp(string day, string time, bool isUtc, bool moveSelectionThere)
        {
            if (string.IsNullOrEmpty(day) && string.IsNullOrEmpty(time))
            {
                return;
            }

            //  massage it to deal with common desires we can assume as the user
            if (string.IsNullOrEmpty(day))
            {
                day = Helpers.timestamp_as_string(m_tmWholeLogStart, isUtc? 0: m_EffectiveZoneOffset, true);
                int n = day.IndexOf(' ');
                if (-1 < n) { day = day.Substring(0, n); }
            }
            else
            {
                day = Helpers.massage_day_string(day);
            }

            uint uSeqNumber = PELMEDEX.LogViewer.Helpers.massage_time_sequence_number(time);
            time = PELMEDEX.LogViewer.Helpers.massage_time_string(time);

            string strTime = string.Format("{0} {1}", day, time);
            if (0 < uSeqNumber)
            {
                strTime = strTime + "_" + uSeqNumber.ToString();
            }

            MessageTimestamp mts = new MessageTimestamp();
            // The same offset as the day default is used here, so the parsed time and the
            // substituted day agree on the zone: 0 for UTC input, otherwise m_EffectiveZoneOffset.
            Helpers.string_as_timestamp(strTime, isUtc ? 0 : m_EffectiveZoneOffset, ref mts);

            //  now go there
            JumpToTimestamp(mts, moveSelectionThere);
        }


        /// <summary>
        /// Applies a new ad hoc filter and restarts the worker's reading. The order matters: the
        /// current filter is pushed for undo first; then any blocking worker read is cancelled;
        /// then the numbering schema is bumped so stale results can be recognised. After that,
        /// loaded rows, selection and focus are cleared, the UI reader and time range are reset,
        /// and the filter is marshalled to the worker. Only then is the worker woken.
        /// </summary>
        public void set_current_adhoc_filter(ILogFilter ilf)
        {
            try
            {
                if (null == ilf)
                {
                    // Thrown inside the try, so a null filter ends in the standard error box with
                    // nothing changed.
                    throw new System.Exception("An internal error occurred while adjusting your filters");
                }

                //  for undo support
                ILogFilter oldFilter = ILogFilter.create_from_xml(m_filterStringStack1.CurrentNamedXml);
                // Captures the current filter from its XML before anything is replaced, so undo
                // restores what was active.
                PushThisFilterOntoUndoStack(oldFilter, ilf);

                //  The worker thread may END UP BLOCKING LONG TERM waiting for something
                //  to be read in the log.  Therefore we must interrupt any such condition.
                m_workerThreadReaderControl.cancel_operation();

                //  reset numbering schema, so reader thread knows to refresh
                m_uCurrentNumberingSchema++;

                //  clear everything we know about sorting
                m_LoadedEntries.Clear();
                m_SelectedItems.Clear();

                //  reset knownThings
                m_LoadedEntries.knownBOD = null;
                m_LoadedEntries.knownEOD = null;

                //  we want a new reading task, note m_focusedMessage is still in the loaded list
                if (null == m_LastFocusedTimestamp)
                {
                    //  there was no focused message at all, so read forward as we used to originally
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
                    // Clears any leftover seek time so the begin task does not carry a stale
                    // value.
                    m_InterfaceReadThreadTime = null;
                }
                else
                {
                    //  there was a message focused, we will trust that message's timestamp
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                    m_InterfaceReadThreadTime = new MessageTimestamp(m_LastFocusedTimestamp);
                }

                //  m_firstVisibleMsg has definetly been unloaded
                m_firstVisibleMsg = null;

                m_focusedMessage = null;
                m_anchoredItem = m_focusedMessage;

                //  reset log starting and ending timestamps to those of the now loaded log file
                UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);

                //  invalidate the control
                InvalidateAllItems();

                //  don't bother invalidating items, we don't know what's loaded anymore.
                InternalFocusedItemChanged();
                InternalSelectedItemsChanged();

                m_bLogHasNoRows = false;
                m_bShowLeadingLoadingRow = false;
                m_bShowTrailingLoadingRow = false;

                //  replace the current interface filter with 'ilf'
                m_interfaceLogReader.filter = ilf;
                // Recalculated after the new filter is set, so the time-range reader sits in front
                // of the updated filter.
                recalc_time_range_reader();

                //  replace the worker thread's filter with 'ilf'
                marshal_new_filter_to_worker_thread();

                //  the worker thread will now attempt to pudge out a reasonable page
                m_workerThreadWakeUp.Set();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while changing the filter.");
            }
        }

        #endregion

        #region TimeZoneAdjustmentFunctions

        /// <summary>
        /// Reapplies the time-zone option without rebuilding columns. visibleColumn counts only
        /// used definitions, which turns a definition index into a header position. For example,
        /// with [A unused, T used time] the time column is header 0. Only the first used time
        /// column is renamed before the loop stops, and the effective offset is then set as in
        /// RefreshColumnConfig.
        /// </summary>
        public void NewTimeZoneSetting()
        {
            try
            {
                TimeZoneViewOption tzvo = TimeZoneOption;

                UInt32 iTotalColumnWidth = 0;
                int visibleColumn = -1;
                for (int u = 0; u < m_colInfo.col_definitions().Count; ++u)
                {
                    ColumnDef colDef = (ColumnDef)m_colInfo.col_definitions()[u];
                    if (colDef.m_usedInCurrentLog)
                    {
                        ++visibleColumn;
                    }

                    if (colDef.m_usedInCurrentLog && (4 == colDef.m_type))
                    {
                        string strDescription = colDef.m_description;

                        //  append indicative information for time columns
                        switch (tzvo)
                        {
                            case TimeZoneViewOption.eTimeZoneMyLocal:
                                strDescription = strDescription + " (L)";
                                break;
                            case TimeZoneViewOption.eTimeZoneLogLocal:
                                strDescription = strDescription + " (C)";
                                break;
                            case TimeZoneViewOption.eTimeZoneUTC:
                                strDescription = strDescription + " (U)";
                                break;
                        }

                        listView1.m_headerCtrl.Columns[visibleColumn].Text = strDescription;
                        InvalidateAllItems();
                        // Only handle changing the header text of the first timestamp column for efficiency
                        break;
                    }

                    iTotalColumnWidth += colDef.m_width;
                }

                switch (tzvo)
                {
                    case TimeZoneViewOption.eTimeZoneMyLocal:
                        {
                            m_EffectiveZoneOffset = m_MyTimeZoneOffset;
                        }
                        break;

                    case TimeZoneViewOption.eTimeZoneLogLocal:
                        {
                            m_EffectiveZoneOffset = m_LogTimeZoneOffset;
                        }
                        break;

                    case TimeZoneViewOption.eTimeZoneUTC:
                        {
                            m_EffectiveZoneOffset = 0;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Read through the MDI parent's configuration. The form must be an MDI child of
        /// MDIMainForm, or the cast yields null and the property access throws.
        /// </summary>
        public TimeZoneViewOption TimeZoneOption
        {
            get
            {
                Configuration cfg = (this.MdiParent as MDIMainForm).Config;
                return cfg.mainConfig.TimeZoneOption;
            }
        }

        /// <summary>
        /// Holds the value last chosen by RefreshColumnConfig or NewTimeZoneSetting: 0 for UTC,
        /// otherwise the local or log zone offset.
        /// </summary>
        public int TimeZoneEffectiveOffset
        {
            get
            {
                return m_EffectiveZoneOffset;
            }
        }
        #endregion

        #region ADD ADDITIONAL PUBLIC FUNCTIONS
        public AbsoluteTime TimestampMinimum { get { return m_timestampBegin.m_time; } }
        public AbsoluteTime TimestampMaximum { get { return m_timestampEnd.m_time; } }
        #endregion

        /// <summary>
        /// Reacts only to the settings that changed between the two configurations. A new
        /// time-color interval repaints rows only when a real definition column is colored and it
        /// is a type 4 time column. The auto-refresh interval is in seconds and the timer takes
        /// milliseconds, so 5 becomes 5000. The context-detail setting updates both the menu item
        /// and the button, and refreshes the detail view only if this window is the active MDI
        /// child.
        /// </summary>
        public void newConfigAvailable(Configuration oldConfig, Configuration newConfig)
        {
            if ((oldConfig.logWindowConfig.TimeColorInterval != newConfig.logWindowConfig.TimeColorInterval) &&
                 (m_colToColor > -1) &&
                 (m_colToColor != COLUMN_COLOR_ON_REGEX_INDEX) &&
                 (m_colToColor != COLUMN_COLOR_ON_FILTER_INDX))
            {
                // The special regex and filter colour indexes are excluded above, so only
                // definition indexes are used here.
                ColumnDef cd = (m_colInfo.col_definitions()[m_colToColor] as ColumnDef);
                if (4 == cd.m_type)
                {
                    InvalidateAllItems();
                }
            }

            if (oldConfig.logWindowConfig.AutoRefreshInterval != newConfig.logWindowConfig.AutoRefreshInterval)
            {
                m_autoRefreshLogTimer.Interval = newConfig.logWindowConfig.AutoRefreshInterval * 1000;
            }

            if (oldConfig.logWindowConfig.ShowContextInDetail != newConfig.logWindowConfig.ShowContextInDetail)
            {
                showContextInDetailToolStripMenuItem.Checked = newConfig.logWindowConfig.ShowContextInDetail;
                showContextInDetailToolStripButton.Checked = newConfig.logWindowConfig.ShowContextInDetail;
                if (this.MdiParent.ActiveMdiChild == this)
                {
                    InternalFocusedItemChanged();
                }
            }
        }

        /// <summary>
        /// Any exception, including a null topic list, makes the method return null instead of a
        /// partial array.
        /// </summary>
        public string[] GetTraceTopics()
        {
            try
            {
                // Turn the list of topics (where each topic has a subsystem and a name) to an array
                // of strings with each string containing the subsystem and the name of the topic
                // "subsystem:topicname"
                string[] topics = new string[m_logTopics.Count];
                for (int i=0; i<m_logTopics.Count; i++)
                {
                    topics[i] = m_logTopics[i].Subsystem + ":" + m_logTopics[i].TopicName;
                }
                return topics;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns null when nothing is selected. For one selected item, it returns that item's
        /// timestamp in the effective zone. For several, it returns the span between the first and
        /// last selected items as hours, minutes, seconds and nanoseconds, along with the count.
        /// </summary>
        public string GetElapsedTimeString()
        {
            try
            {
                if (false == m_SelectedItems.is_empty())
                {
                    string elapsedTime = string.Empty;
                    if (1 == m_SelectedItems.Count)
                    {
                        elapsedTime = string.Format("Timestamp {0}", Helpers.timestamp_as_string(m_SelectedItems[0].timestamp(), m_EffectiveZoneOffset, false));
                    }
                    else
                    {
                        ulong beginTs = m_SelectedItems[0].timestamp().m_time.m_TimeValue;
                        ulong endTs = m_SelectedItems[m_SelectedItems.Count - 1].timestamp().m_time.m_TimeValue;
                        ulong difference = endTs - beginTs;

                        int hours = (int)(difference / NS_IN_ONE_HR);
                        difference = difference % NS_IN_ONE_HR;

                        // The literals are nanoseconds per minute and per second. For example, a
                        // remainder of 61,500,000,000 ns gives 1 minute, 1 second and 500,000,000
                        // ns.
                        int minutes = (int)(difference / 60000000000UL);
                        difference = difference % 60000000000UL;

                        int seconds = (int)(difference / 1000000000UL);
                        difference = difference % 1000000000UL;

                        int nanoseconds = (int)difference;
                        // Left-pads to nine digits: 123 becomes "000000123". A value ending in two
                        // zeros is cut to seven digits, so 500,000,000 prints as "5000000" and 0
                        // prints as "0000000".
                        string strNanoSeconds = "000000000" + nanoseconds.ToString();
                        strNanoSeconds = strNanoSeconds.Substring(strNanoSeconds.Length - 9);
                        if (strNanoSeconds.EndsWith("00"))
                        {
                            strNanoSeconds = strNanoSeconds.Substring(0, 7);
                        }

                        elapsedTime = string.Format("Elapsed Time {0}:{1}:{2}.{3} ({4} messages)",
                                                    hours.ToString("D2"),
                                                    minutes.ToString("D2"),
                                                    seconds.ToString("D2"),
                                                    strNanoSeconds,
                                                    m_SelectedItems.Count);
                    }

                    return elapsedTime;
                }
                
                return null;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns true only when a focused message exists, is a user message, and has one of the
        /// six scope, constructor, destructor or start/stop-logging subtypes. Any exception yields
        /// false.
        /// </summary>
        private bool IsValidJumpToMatchingScope()
        {
            bool isValid = false;

            try
            {
                // Don't try to do anything if we don't have anything selected
                if (m_focusedMessage == null)
                {
                    return false;
                }

                LogMessage msg = m_focusedMessage;
                if (EMsgType.msg_type_user == msg.msg_type())
                {
                    switch (msg.user_msg_type())
                    {
                        case EUserMsgSubtype.user_msg_type_scope_enter:
                        case EUserMsgSubtype.user_msg_type_scope_exit:
                        case EUserMsgSubtype.user_msg_type_generic_ctor:
                        case EUserMsgSubtype.user_msg_type_start_logging:
                        case EUserMsgSubtype.user_msg_type_generic_dtor:
                        case EUserMsgSubtype.user_msg_type_stop_logging:
                            isValid = true;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return isValid;
        }

        /// <summary>
        /// Width hidden beyond the view, plus LargeChange - 1, because a WinForms scroll bar can
        /// only reach Maximum - LargeChange + 1. For example, with an 800 px client, a 17 px
        /// vertical bar, 1200 px of columns and LargeChange 100, this gives 417 + 99 = 516, and the
        /// reachable value is 417.
        /// </summary>
        private int HorzScrollMax(int iTotalColumnWidth)
        {
            int viewWidth = listView1.ClientSize.Width - listView1.m_vScroll.Width;
            int uMax = System.Math.Max(iTotalColumnWidth - viewWidth, 0);
            uMax += listView1.m_hScroll.LargeChange - 1;

            return uMax;
        }

        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed on every disposing call. The teardown below runs
			// only once.
			if (disposing && (components != null))
			{
				components.Dispose();
			}			
			if (disposing && !IsDisposed) // Mono disposes a closed MDI child twice
			{
                if (null != m_interfaceSearchThreadCtrl)
                {
                    m_interfaceSearchThreadCtrl.Dispose();
                    m_interfaceSearchThreadCtrl = null;
                }

				//  Always need to shut down the worker thread
				m_workerThreadExit.Set();
				// Cancels any read the worker is blocked in, so it can notice the exit event. The
				// task is set to no-op so it does not start new work.
				m_workerThreadReaderControl.cancel_operation();
				m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNoop;

				try
				{
					// Polls up to 19 times at 500 ms, about 9.5 seconds at most, and stops early
					// once the worker thread is gone or no longer alive.
					int iLimit = 20;
					while( --iLimit > 0 )
					{
						if ((null == m_workerThread) || (false == m_workerThread.IsAlive)) break;
						System.Threading.Thread.Sleep(500);
					}
				}
				catch(System.Exception)
				{
				}

				m_focusPen.Dispose();
				m_focusPen = null;
				
				m_interfaceLogReader = null;
				m_interfaceSearchReader = null;
				m_interfaceTimeRangeReader = null;
				m_underlyingMergedSources = null;
				// The raw file is closed according to its concrete type before Dispose; a
				// LogReader is closed only if it is still open.
				if( null != m_interfaceRawLogFile )
				{
					if( m_interfaceRawLogFile is LogReader )
					{
						if( (m_interfaceRawLogFile as LogReader).is_open() )
						{
							(m_interfaceRawLogFile as LogReader).close();
						}
					}
					else if( m_interfaceRawLogFile is MergingLogReader )
					{
						(m_interfaceRawLogFile as MergingLogReader).close();
					}

					m_interfaceRawLogFile.Dispose();
					m_interfaceRawLogFile = null;
				}
			}
			base.Dispose( disposing );
		}
    }
}
