/*
 * Restores a saved LogWindow snapshot, defines the helper types used to force a range of messages
 * to load, and copies the current selection to the clipboard as plain text, RTF, HTML, CSV and a
 * timestamp jump target. apply_saved_snapshot first checks that the snapshot's uuids match the
 * open log. It then reapplies the filters, scrolls to the first visible timestamp and restores
 * bookmarks, in that order, so the scroll step knows whether the filter step already restarted the
 * read. Each reload follows one pattern: cancel the worker read, bump m_uCurrentNumberingSchema,
 * clear the cache and selection, set the seek task and time, then signal m_workerThreadWakeUp.
 * ForceRangeLoad registers SpecialLogMessage markers in m_forcedItems and shows a modal wait
 * dialog until the cache covers them. The clipboard path fills one DataObject with one entry per
 * requested format, built by per-message row writers, and always adds the timestamp target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Delegate type with the same signature as apply_saved_snapshot.
        /// </summary>
        private delegate void ApplySavedSnapshotHandler(LogWindowSnapshot snapshot);
        /// <summary>
        /// A null snapshot does nothing. Any exception thrown while applying is swallowed by the
        /// empty catch, so a partial apply keeps whatever state had already changed.
        /// </summary>
        private void apply_saved_snapshot(LogWindowSnapshot snapshot)
        {
            try
            {
                if (snapshot == null)
                {
                    return;
                }

                // the backing file needs to match the saved snapshot
                bool backing_log_files_match = false;
                // The match holds only when the snapshot lists at least one uuid and every one of
                // them is among m_LogInternalUuids. An empty list counts as a mismatch, so filters
                // and bookmarks are skipped but the first visible timestamp is still applied.
                if (snapshot.uuids.Count > 0)
                {
                    backing_log_files_match = true;
                    foreach (string u in snapshot.uuids)
                    {
                        if (!m_LogInternalUuids.Contains(u))
                        {
                            backing_log_files_match = false;
                            break;
                        }
                    }
                }

                MessageTimestamp first_visible_ts = null;
                // An empty or missing timestamp string leaves first_visible_ts null. That skips
                // the scroll step and lets the filter step fall back to the last focused timestamp
                // or the log start.
                if (!string.IsNullOrEmpty(snapshot.first_visible_timestamp))
                {
                    first_visible_ts = new MessageTimestamp();
                    Helpers.string_as_timestamp(snapshot.first_visible_timestamp, 0, ref first_visible_ts);
                }

                // Set to true by the filter step only when it actually restarted the read, so the
                // scroll step does not reset the cache a second time.
                bool appliedFilterAlready = false;

                if (backing_log_files_match)
                {
                    // if we have the same log file, apply the same filters
                    if (!string.IsNullOrEmpty(snapshot.filter_named) || !string.IsNullOrEmpty(snapshot.filter_adhoc))
                    {
                        // The helper returns an exception instead of throwing, so a bad filter
                        // spec is reported and the method still goes on to the scroll and bookmark
                        // steps.
                        Exception exPre = apply_saved_snapshot_filter(snapshot.filter_named, snapshot.filter_adhoc, first_visible_ts, ref appliedFilterAlready);
                        if (exPre != null)
                        {
                            ShowStandardException(exPre, "There was a problem applying the filter specification. The current filter was left unchanged.");
                        }
                    }
                }

                // Runs whether or not the uuids matched.
                if (first_visible_ts != null)
                {
                    apply_saved_snapshot_first_visible(first_visible_ts, appliedFilterAlready);
                }

                // Bookmarks are restored only onto the same backing files, and a null cabinet
                // leaves the current bookmarks untouched.
                if (backing_log_files_match)
                {
                    if (snapshot.bookmarks != null)
                    {
                        apply_saved_snapshot_bookmarks(snapshot.bookmarks);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Replaces the current named and ad hoc filters with the saved XML and restarts the
        /// background read. Returns null both when nothing needed to change and on success;
        /// appliedFilterAlready is set only on success. A parse failure comes back as the returned
        /// exception before any reader or cache state is touched.
        /// </summary>
        private Exception apply_saved_snapshot_filter(string filterNamedXml, string filterAdhocXml,
            MessageTimestamp startingTimestamp, ref bool appliedFilterAlready)
        {
            string preNamedXml = m_filterStringStack1.CurrentNamedXml;
            string preAdHocXml = m_filterStringStack1.CurrentAdHocXml;
            // Differences in whitespace alone count as equal, so reopening with an identical
            // filter skips a full reload.
            if (XmlCompare.is_equal_xml_ignore_white_space(preNamedXml, filterNamedXml) && XmlCompare.is_equal_xml_ignore_white_space(preAdHocXml, filterAdhocXml))
            {
                return null;
            }

            ILogFilter preNamedFilter = null;
            ILogFilter preAdHocFilter = null;
            try
            {
                // Both filters are parsed before anything is reset and before the undo push, so a
                // malformed string leaves the view and the undo stack as they were.
                preNamedFilter = ILogFilter.create_from_xml(filterNamedXml);
                preAdHocFilter = ILogFilter.create_from_xml(filterAdhocXml);
                PushThisFilterOntoUndoStack(preNamedFilter, preAdHocFilter);
            }
            catch (Exception ex)
            {
                return ex;
            }

            // Stops any in-flight read, then increments the numbering schema so this read is
            // numbered apart from the cancelled one.
            m_workerThreadReaderControl.cancel_operation();
            m_uCurrentNumberingSchema++;

            // reset the state variables
            m_bLogHasNoRows = false;
            m_bShowLeadingLoadingRow = false;
            m_bShowTrailingLoadingRow = false;

            // clear all data we currently have
            m_LoadedEntries.Clear();
            // The cache is emptied together with its knownBOD and knownEOD markers, so no begin-
            // or end-of-data marker survives from the previous filter's results.
            m_SelectedItems.Clear();
            m_LoadedEntries.knownBOD = null;
            m_LoadedEntries.knownEOD = null;
            // Seek target in priority order: the snapshot's timestamp, else the last focused
            // message's timestamp, else the start of the log. Each timestamp is passed through new
            // MessageTimestamp(...) before being handed to the read thread.
            if (startingTimestamp != null)
            {
                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                m_InterfaceReadThreadTime = new MessageTimestamp(startingTimestamp);
            }
            else if (m_LastFocusedTimestamp == null)
            {
                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
                m_InterfaceReadThreadTime = null;
            }
            else
            {
                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                m_InterfaceReadThreadTime = new MessageTimestamp(m_LastFocusedTimestamp);
            }
            m_firstVisibleMsg = null;
            m_focusedMessage = null;
            // m_focusedMessage was just set to null, so the anchor is cleared too.
            m_anchoredItem = m_focusedMessage;
            UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
            InvalidateAllItems();
            InternalFocusedItemChanged();
            InternalSelectedItemsChanged();

            // kick off new read
            m_interfaceLogReader.filter = ILogFilter.create_from_xml(m_filterStringStack1.CurrentCombinedXml);
            recalc_time_range_reader();
            marshal_new_filter_to_worker_thread();
            m_workerThreadWakeUp.Set();

            appliedFilterAlready = true;
            return null;
        }
        /// <summary>
        /// Makes the message closest to ts the first visible, focused and anchored row. If ts
        /// already lies inside the loaded cache it only looks it up. Otherwise it restarts the read
        /// at ts, unless the filter step already did, and blocks in a modal wait dialog until that
        /// time is loaded. If the dialog does not end with OK, or no closest message is found, the
        /// view is not scrolled.
        /// </summary>
        private void apply_saved_snapshot_first_visible(MessageTimestamp ts, bool appliedFilterAlready)
        {
            bool wasAlreadyLoaded = false;
            // Short-circuit order matters here: front() and back() are called only when the cache
            // holds at least one entry. Example: a cache spanning 10:00 to 10:05 with ts at 10:07
            // takes the reload path.
            if (m_LoadedEntries.Count == 0 ||
                ts.is_less_than(m_LoadedEntries.front().timestamp()) ||
                ts.is_greater_than(m_LoadedEntries.back().timestamp()))
            {
                // When the filter step has already reset the cache and seeked to the snapshot
                // timestamp, repeating the reset would cancel that read, so only the wait below
                // runs.
                if (!appliedFilterAlready)
                {
                    // Same reset as in apply_saved_snapshot_filter, except that the seek time is
                    // ts itself.
                    m_workerThreadReaderControl.cancel_operation();
                    m_uCurrentNumberingSchema++;

                    // reset the state variables
                    m_bLogHasNoRows = false;
                    m_bShowLeadingLoadingRow = false;
                    m_bShowTrailingLoadingRow = false;

                    // clear all data we currently have
                    m_LoadedEntries.Clear();
                    m_SelectedItems.Clear();
                    m_LoadedEntries.knownBOD = null;
                    m_LoadedEntries.knownEOD = null;
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                    m_InterfaceReadThreadTime = ts;
                    m_firstVisibleMsg = null;
                    m_focusedMessage = null;
                    m_anchoredItem = m_focusedMessage;
                    UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
                    InvalidateAllItems();
                    InternalFocusedItemChanged();
                    InternalSelectedItemsChanged();

                    // kick off new read
                    m_workerThreadWakeUp.Set();
                }

                // The using block makes Dispose clear m_forcedItems after the wait, whatever the
                // dialog result.
                using (ForceRangeLoad op = new ForceRangeLoad(this, new SpecialLogMessageTimeLoaded(new MessageTimestamp(ts))))
                {
                    if (op.WaitForRangeToLoad())
                    {
                        wasAlreadyLoaded = true;
                    }
                }
            }
            else
            {
                wasAlreadyLoaded = true;
            }

            if (wasAlreadyLoaded)
            {
                // find_closest is used because ts need not be the exact timestamp of a loaded
                // message.
                LogMessage closestMsg = m_LoadedEntries.find_closest(ts);
                if (closestMsg != null)
                {
                    m_firstVisibleMsg = closestMsg;
                    m_focusedMessage = closestMsg;
                    m_anchoredItem = closestMsg;
                    ScrollSeekTopIndex();
                    InvalidateAllItems();
                }
            }
        }
        /// <summary>
        /// Adopts the snapshot's cabinet as the window's bookmarks and mirrors it onto the raw log
        /// file by clearing its persisted bookmarks and re-adding each one. It then repaints and
        /// marks bookmarks dirty.
        /// </summary>
        private void apply_saved_snapshot_bookmarks(BookmarkCabinet bookmarks)
        {
            m_userBookmarks = bookmarks;
            m_interfaceRawLogFile.clear_persisted_bookmarks();
            foreach (PersistedBookmark bm in m_userBookmarks)
            {
                m_interfaceRawLogFile.add_persisted_bookmark(bm);
            }
            InvalidateAllItems();
            m_bookmarksDirty = true;
        }
        /// <summary>
        /// Scoped request that the worker thread load particular messages. The constructor adds up
        /// to three non-null markers to the owner's m_forcedItems and wakes the worker,
        /// WaitForRangeToLoad shows the wait dialog, and Dispose empties m_forcedItems. Dispose
        /// clears the whole list, so markers added by anything else in the meantime are cleared
        /// too.
        /// </summary>
        internal class ForceRangeLoad : IDisposable
        {
            private LogWindow m_ownerWindow;
            public ForceRangeLoad(LogWindow ownerWindow, SpecialLogMessage firstBookmark)
                : this(ownerWindow, firstBookmark, null, null)
            { }
            public ForceRangeLoad(LogWindow ownerWindow, SpecialLogMessage firstBookmark, SpecialLogMessage secondBookmark)
                : this(ownerWindow, firstBookmark, secondBookmark, null)
            { }
            /// <summary>
            /// Null arguments are skipped, which lets the shorter constructors pass nulls here. The
            /// wake-up is signalled after the adds, so the markers are already in the list when the
            /// worker is woken.
            /// </summary>
            public ForceRangeLoad(LogWindow ownerWindow, SpecialLogMessage firstBookmark, SpecialLogMessage secondBookmark, SpecialLogMessage thirdBookmark)
            {
                m_ownerWindow = ownerWindow;
                if (firstBookmark != null)
                {
                    m_ownerWindow.m_forcedItems.Add(firstBookmark);
                }
                if (secondBookmark != null)
                {
                    m_ownerWindow.m_forcedItems.Add(secondBookmark);
                }
                if (thirdBookmark != null)
                {
                    m_ownerWindow.m_forcedItems.Add(thirdBookmark);
                }
                m_ownerWindow.m_workerThreadWakeUp.Set();
            }
            /// <summary>
            /// Shows a modal dialog bound to the live cache and the forced markers; returns true
            /// only when the dialog closes with OK.
            /// </summary>
            public bool WaitForRangeToLoad()
            {
                range_wait_dialog cwd = new range_wait_dialog();
                cwd.set_cache(m_ownerWindow.m_LoadedEntries);
                cwd.set_range(m_ownerWindow.m_forcedItems);
                DialogResult result = cwd.ShowDialog(m_ownerWindow);
                return (result == DialogResult.OK);
            }
            public void Dispose()
            {
                m_ownerWindow.m_forcedItems.Clear();
            }
        }
        /// <summary>
        /// A position the cache must cover. is_loaded reports whether the cache already covers it;
        /// the two needs_ methods report whether more entries must be read before the cache's first
        /// entry or after its last.
        /// </summary>
        internal abstract class SpecialLogMessage
        {
            public abstract bool is_loaded(MessageCache loadedEntries);
            public abstract bool needs_leading_entry(MessageCache loadedEntries);
            public abstract bool needs_trailing_entry(MessageCache loadedEntries);
        }
        /// <summary>
        /// Marker for one message, optionally with a count of neighbours that must also be loaded:
        /// before it for a negative offset, after it for a positive one.
        /// </summary>
        internal class SpecialLogMessageRelativeLoaded : SpecialLogMessage
        {
            private int m_relativeOffest;
            private LogMessage m_relativeMsg;

            public SpecialLogMessageRelativeLoaded(LogMessage relativeMessage) : this(relativeMessage, 0) { }

            public SpecialLogMessageRelativeLoaded(LogMessage relativeMessage, int relativeOffset)
            {
                m_relativeMsg = relativeMessage;
                m_relativeOffest = relativeOffset;
            }
            /// <summary>
            /// Offset 0 needs only the message itself. Offset -3 is satisfied once at least 3
            /// entries are loaded below the message or the beginning of data is loaded. +3 mirrors
            /// this with entries above and the end of data.
            /// </summary>
            public override bool is_loaded(MessageCache loadedItems)
            {
                if (m_relativeOffest == 0)
                {
                    return loadedItems.ContainsKey(m_relativeMsg);
                }
                if (m_relativeOffest < 0)
                {
                    if (loadedItems.IsLoadedBOD)
                    {
                        return true;
                    }
                    int count = loadedItems.count_below(m_relativeMsg);
                    return (count >= -m_relativeOffest);
                }
                else
                {
                    if (loadedItems.IsLoadedEOD)
                    {
                        return true;
                    }
                    int count = loadedItems.count_above(m_relativeMsg);
                    return (count >= m_relativeOffest);
                }
            }

            public override bool needs_leading_entry(MessageCache loadedEntries)
            {
                // If the message is not cached yet, leading entries are needed when the cache's
                // first entry is not earlier than the message, meaning the message lies at or
                // before the front. Example: front at 10:00 and message at 09:59 returns true.
                if (!loadedEntries.ContainsKey(m_relativeMsg))
                {
                    var cacheABOD = loadedEntries.front().timestamp();
                    var thisTime = m_relativeMsg.timestamp();
                    return (!cacheABOD.is_less_than(thisTime));
                }

                // With the message cached, only a negative offset can need leading entries. That
                // holds only while fewer than -offset entries sit below it and the beginning of
                // data is not loaded.
                if (m_relativeOffest < 0)
                {
                    if (loadedEntries.IsLoadedBOD)
                    {
                        return false;
                    }

                    int count = loadedEntries.count_below(m_relativeMsg);
                    return (count < -m_relativeOffest);
                }
                return false;
            }

            public override bool needs_trailing_entry(MessageCache loadedEntries)
            {
                // Mirror of needs_leading_entry. An uncached message needs trailing entries when
                // it lies at or after the cache's last entry. A cached one needs them only when a
                // positive offset still lacks entries above and the end of data is not loaded.
                if (!loadedEntries.ContainsKey(m_relativeMsg))
                {
                    var cacheABOD = loadedEntries.back().timestamp();
                    var thisTime = m_relativeMsg.timestamp();
                    return (!cacheABOD.is_greater_than(thisTime));
                }

                if (m_relativeOffest > 0)
                {
                    if (loadedEntries.IsLoadedEOD)
                    {
                        return false;
                    }
                    int count = loadedEntries.count_above(m_relativeMsg);
                    return (count < m_relativeOffest);
                }
                return false;
            }
            public override string ToString()
            {
                // The offset is printed only when nonzero, e.g. "relative: <text> -3".
                return string.Format("relative: {0} {1}", m_relativeMsg.expand_format_message(),
                    (m_relativeOffest == 0) ? string.Empty : m_relativeOffest.ToString());
            }
        }
        /// <summary>
        /// Marker satisfied once the end of data is loaded; it never asks for entries before the
        /// front.
        /// </summary>
        internal class SpecialLogMessageEndLoaded : SpecialLogMessage
        {
            public override bool is_loaded(MessageCache loadedItems)
            {
                return loadedItems.IsLoadedEOD;
            }
            public override bool needs_leading_entry(MessageCache loadedEntries)
            {
                return false;
            }
            public override bool needs_trailing_entry(MessageCache loadedEntries)
            {
                return !loadedEntries.IsLoadedEOD;
            }
            public override string ToString()
            {
                return "end-of-log";
            }
        }
        /// <summary>
        /// Mirror marker satisfied once the beginning of data is loaded.
        /// </summary>
        internal class SpecialLogMessageBeginLoaded : SpecialLogMessage
        {
            public override bool is_loaded(MessageCache loadedItems)
            {
                return loadedItems.IsLoadedBOD;
            }
            public override bool needs_leading_entry(MessageCache loadedEntries)
            {
                return !loadedEntries.IsLoadedBOD;
            }
            public override bool needs_trailing_entry(MessageCache loadedEntries)
            {
                return false;
            }
            public override string ToString()
            {
                return "begin-of-log";
            }
        }

        /// <summary>
        /// Marker for a point in time. It counts as loaded when the cache reaches it on both sides,
        /// where a loaded matching end of data also covers that side.
        /// </summary>
        internal class SpecialLogMessageTimeLoaded : SpecialLogMessage
        {
            private MessageTimestamp m_timestamp;
            public SpecialLogMessageTimeLoaded(MessageTimestamp timestamp)
            {
                m_timestamp = timestamp;
            }
            /// <summary>
            /// Defined only through the two needs_ methods, so an empty cache is never loaded.
            /// </summary>
            public override bool is_loaded(MessageCache loadedItems)
            {
                return (!needs_leading_entry(loadedItems) && !needs_trailing_entry(loadedItems));
            }
            /// <summary>
            /// An empty cache needs both sides. Otherwise leading entries are needed only when the
            /// beginning of data is not loaded and the timestamp is earlier than the cache's first
            /// entry; a timestamp equal to the front counts as covered. Example: front 10:00 and
            /// timestamp 09:58 with no beginning of data gives true.
            /// </summary>
            public override bool needs_leading_entry(MessageCache loadedEntries)
            {
                if (loadedEntries.Count == 0)
                {
                    return true;
                }

                if (loadedEntries.IsLoadedBOD)
                {
                    return false;
                }

                if (m_timestamp.is_less_than(loadedEntries.front().timestamp()))
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Mirror check against the cache's last entry and the end of data.
            /// </summary>
            public override bool needs_trailing_entry(MessageCache loadedEntries)
            {
                if (loadedEntries.Count == 0)
                {
                    return true;
                }

                if (loadedEntries.IsLoadedEOD)
                {
                    return false;
                }

                if (m_timestamp.is_greater_than(loadedEntries.back().timestamp()))
                {
                    return true;
                }
                return false;
            }
            public override string ToString()
            {
                return string.Format("timestamp: {0}", Helpers.timestamp_as_string(m_timestamp, 0, true));
            }
        }
        /// <summary>
        /// Pairs an MDIMainForm reference with an Exception field.
        /// </summary>
        private class OpenLogParams
        {
            public Exception exception;
            public MDIMainForm mainForm;
        }
        /// <summary>
        /// Menu item that remembers a user message subtype and a scan direction. Its Name is the
        /// subtype's enum name, and cyan pixels in its image are drawn transparent.
        /// </summary>
        private class SearchMsgTypeToolStripMenuItem : ToolStripMenuItem
        {
            public EUserMsgSubtype m_msgType;
            public FilteredReader.EScanDirection m_direction;
            public SearchMsgTypeToolStripMenuItem(string text,
                Image image, EventHandler onClick, EUserMsgSubtype msgType,
                FilteredReader.EScanDirection direction)
                : base(text, image, onClick)
            {
                m_msgType = msgType;
                m_direction = direction;
                ImageTransparentColor = System.Drawing.Color.Cyan;
                Name = msgType.ToString();
            }
            /// <summary>
            /// Same as the other constructor, but also sets the initial check state.
            /// </summary>
            public SearchMsgTypeToolStripMenuItem(string text,
                Image image, EventHandler onClick, EUserMsgSubtype msgType,
                FilteredReader.EScanDirection direction, bool checkOn)
                : base(text, image, onClick)
            {
                m_msgType = msgType;
                m_direction = direction;
                ImageTransparentColor = System.Drawing.Color.Cyan;
                Name = msgType.ToString();
                Checked = checkOn;
            }
        };
        /// <summary>
        /// Menu item that carries filter criteria set by whoever creates it.
        /// </summary>
        internal class AddFilterMenuItem : ToolStripMenuItem
        {
            public ILogFilter filterCriteria;
            public AddFilterMenuItem()
            { }
        }
        /// <summary>
        /// Bundles what the worker thread is handed: the reader, the wake-up and exit events, and
        /// the reader control object.
        /// </summary>
        private class WorkerThreadThreadParams
        {
            public ILogReader logReader;
            public System.Threading.ManualResetEvent hWakeUp;
            public System.Threading.ManualResetEvent hExitThread;
            public ReaderControl readerControl;
        }
        /// <summary>
        /// Bit flags, so several formats can be combined in one copy. CopySelectedItemsToClipboard
        /// adds TypeTimeTarget regardless of the flags passed.
        /// </summary>
        [Flags()]
        private enum CopyClipboardFlags
        {
            TypeSimple = 0x0001,
            TypeRich = 0x0002,
            TypeHTML = 0x0004,
            TypeCSV = 0x0008,
            TypeTimeTarget = 0x0010,
        }
        /// <summary>
        /// Writes one message as an HTML table row. User messages pick the row background by
        /// subtype, and corrupt messages use the error colour. Each used column whose m_type is not
        /// 12 becomes a cell with that column's alignment, width, font size and face, holding its
        /// rendered text HTML-escaped.
        /// </summary>
        private void CopyItemToStringBuilderHtmlTable(LogMessage msg, System.Text.StringBuilder sb, int fontSizeInHtmlSize, string fontFace)
        {
            if (msg != null)
            {
                if (msg.msg_type() == EMsgType.msg_type_user)
                {
                    switch (msg.user_msg_type())
                    {
                        case EUserMsgSubtype.user_msg_type_warning: // yellow background for warnings
                            sb.Append("<tr bgColor='#ecec00'>"); // clrMsgUser
                            break;
                        case EUserMsgSubtype.user_msg_type_error: // red background for errors
                            sb.Append("<tr bgColor='#c10000'>"); // clrMsgFatal
                            break;
                        default: // green background for info messages
                            sb.Append("<tr bgColor='#d7ffd7'>"); // clrMsgNormal
                            break;
                    }
                }
                else if (msg.msg_type() == EMsgType.msg_type_corrupt)
                {
                    sb.Append("<tr bgColor='#c10000'>"); // clrMsgFatal
                }
                string align;
                foreach (ColumnDef column in m_colInfo.col_definitions())
                {
                    if ((column.m_type != 12u) &&
                        (column.m_usedInCurrentLog))
                    {
                        switch (column.m_align)
                        {
                            case HorizontalAlignment.Center:
                                align = "center";
                                break;
                            case HorizontalAlignment.Right:
                                align = "right";
                                break;
                            default:
                                align = "left";
                                break;
                        }
                        sb.Append(string.Format("<td align='{0}' width='{1}'><font size='{2}' face='{3}'>", align, column.m_width, fontSizeInHtmlSize, fontFace));
                        sb.Append(Helpers.escape_html(RenderLogColumnText(column, msg, false)));
                        sb.Append("</font></td>");
                    }
                }
                sb.Append("</tr>\r\n");
            }
        }
        /// <summary>
        /// Writes one message as a CSV line ending in CRLF. Every column used in the current log is
        /// written, escaped and joined by commas, including those with m_type 12 that the other
        /// formats skip.
        /// </summary>
        private void CopyItemToStringBuilderCsvText(LogMessage msg, System.Text.StringBuilder sb)
        {
            if (msg != null)
            {
                bool firstColumn = true;
                foreach (ColumnDef column in m_colInfo.col_definitions())
                {
                    if (column.m_usedInCurrentLog)
                    {
                        if (!firstColumn)
                        {
                            sb.Append(",");
                        }
                        firstColumn = false;
                        sb.Append(Helpers.escape_csv(RenderLogColumnText(column, msg)));
                    }
                }
                sb.Append("\r\n");
            }
        }
        /// <summary>
        /// Writes one message as an RTF table row. row_color indexes the colour table written by
        /// CopySelectedItemsToClipboardInFormat: 3 for normal, 4 for warnings, 5 for errors and
        /// corrupt messages.
        /// </summary>
        private void CopyItemToStringBuilderRichText(LogMessage msg, System.Text.StringBuilder sb, int fontSizeInPoints)
        {
            if (msg != null)
            {
                int row_color = 3; // green background for info messages
                if (msg.msg_type() == EMsgType.msg_type_user)
                {
                    switch (msg.user_msg_type())
                    {
                        case EUserMsgSubtype.user_msg_type_warning: // yellow background for warnings
                            row_color = 4; // clrMsgUser
                            break;
                        case EUserMsgSubtype.user_msg_type_error: // red background for errors
                            row_color = 5; // clrMsgFatal
                            break;
                    }
                }
                else if (msg.msg_type() == EMsgType.msg_type_corrupt)
                {
                    row_color = 5; // clrMsgFatal
                }
                sb.Append("\\trowd\\trgaph10\\trpaddl10\\trpaddr10\\trpaddfl3\\trpaddfr3\r\n");
                uint totalWidth = 0;
                // Each cell's right edge is the running sum of column widths times 15. Example:
                // widths 100 then 50 give \cellx1500 and \cellx2250.
                foreach (ColumnDef def in m_colInfo.col_definitions())
                {
                    if ((def.m_type != 12u) && (def.m_usedInCurrentLog))
                    {
                        sb.Append(string.Format("\\clcbpat{1}\\cellx{0}", (int)((totalWidth + def.m_width) * 15), row_color));
                        totalWidth += def.m_width;
                    }
                }
                sb.Append("\\cf0 ");
                foreach (ColumnDef def in m_colInfo.col_definitions())
                {
                    if ((def.m_type != 12u) && (def.m_usedInCurrentLog))
                    {
                        // RTF font sizes are in half points, so a 9 point font becomes \fs18.
                        // Right-aligned columns add \qr; all other columns keep the default
                        // alignment.
                        sb.Append(string.Format("\\pard\\intbl\\b0\\fs{0}", fontSizeInPoints * 2));
                        if (def.m_align == HorizontalAlignment.Right)
                        {
                            sb.Append("\\qr");
                        }
                        sb.Append(" ");
                        sb.Append(Helpers.escape_rtf(RenderLogColumnText(def, msg, false)));
                        sb.Append("\\cell");
                    }
                }
                sb.Append("\\row\r\n");
            }
        }
        /// <summary>
        /// Writes one message as a plain text line. It starts with a two-character severity prefix:
        /// E, W or N plus a space, or two spaces for non-user messages. Each shown column's text
        /// follows, each followed by a space, and the line ends in CRLF.
        /// </summary>
        private void CopyItemToStringBuilderSimpleText(LogMessage msg, System.Text.StringBuilder sb)
        {
            if (msg != null)
            {
                if (msg.msg_type() == EMsgType.msg_type_user)
                {
                    switch (msg.user_msg_type())
                    {
                        case EUserMsgSubtype.user_msg_type_error:
                            sb.Append("E ");
                            break;
                        case EUserMsgSubtype.user_msg_type_warning:
                            sb.Append("W ");
                            break;
                        default:
                            sb.Append("N ");
                            break;
                    }
                }
                else
                {
                    sb.Append("  "); // empty first column for exceptions
                }
                foreach (ColumnDef def in m_colInfo.col_definitions())
                {
                    if ((def.m_type != 12u) && (def.m_usedInCurrentLog))
                    {
                        sb.Append(RenderLogColumnText(def, msg, false));
                        sb.Append(" ");
                    }
                }
                sb.Append("\r\n");
            }
        }
        /// <summary>
        /// Copies the selection in each requested format, plus the timestamp target, as one
        /// clipboard object; an empty selection does nothing. The object is rebuilt and set up to
        /// three times, since clipboard access can throw while another process holds it. Only the
        /// last exception is shown, and only if all three attempts fail.
        /// </summary>
        private void CopySelectedItemsToClipboard(CopyClipboardFlags flags)
        {
            if (m_SelectedItems.is_empty())
            {
                return;
            }
            Exception ex = null;
            for (int iAttempt = 0; iAttempt < 3; iAttempt++)
            {
                try
                {
                    // A new DataObject per attempt, so a failed try leaves no half-filled object
                    // behind.
                    DataObject data = new DataObject();

                    // Each flag is tested on its own, so any combination of formats can go into
                    // the same DataObject.
                    if ((flags & CopyClipboardFlags.TypeSimple) > 0)
                    {
                        CopySelectedItemsToClipboardInFormat(data, CopyClipboardFlags.TypeSimple);
                    }
                    if ((flags & CopyClipboardFlags.TypeRich) > 0)
                    {
                        CopySelectedItemsToClipboardInFormat(data, CopyClipboardFlags.TypeRich);
                    }
                    if ((flags & CopyClipboardFlags.TypeHTML) > 0)
                    {
                        CopySelectedItemsToClipboardInFormat(data, CopyClipboardFlags.TypeHTML);
                    }
                    if ((flags & CopyClipboardFlags.TypeCSV) > 0)
                    {
                        CopySelectedItemsToClipboardInFormat(data, CopyClipboardFlags.TypeCSV);
                    }
                    // always populate the jump to message data format
                    CopySelectedItemsToClipboardInFormat(data, CopyClipboardFlags.TypeTimeTarget);

                    // place it on the clipboard with "copy" semantics so it stays past process shutdown
                    Clipboard.SetDataObject(data, true);

                    return;
                }
                catch (Exception e)
                {
                    ex = e;
                }
            }
            if (ex != null)
            {
                ShowStandardException(ex, "There was a problem accessing the clipboard.");
            }
        }
        /// <summary>
        /// Renders the selection in exactly one format into a fresh StringBuilder and stores the
        /// result on data. A value that matches none of the branches adds nothing.
        /// </summary>
        private void CopySelectedItemsToClipboardInFormat(DataObject data, CopyClipboardFlags format)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (format == CopyClipboardFlags.TypeRich)
            {
                // get the font size from the Windows Forms font, then convert to RTF-style font size
                int rtfFontSizeInPoints = (int)listView1.Font.SizeInPoints;
                // Document header, then a font table for the list view font and a colour table
                // whose entries 1 to 5 are used by \clcbpat in the header and the rows.
                sb.Append("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\\deflangfe1033\r\n");
                sb.Append(this.generate_rtf_font_table(listView1.Font));
                sb.Append("{\\colortbl ;" +
                    "\\red255\\green255\\blue255;" + // clrBackPrimary
                    "\\red235\\green234\\blue219;" + // clrBackSpecial
                    "\\red215\\green255\\blue215;" + // clrMsgNormal
                    "\\red236\\green236\\blue0;" + // clrMsgUser
                    "\\red193\\green0\\blue0;" + // clrMsgFatal
                    "}\r\n");
                sb.Append("\\viewkind4\\uc2");
                // Centred title paragraph naming the log files, followed by a header row whose
                // cells all use colour 2.
                sb.Append(string.Format("\\pard\\qc\\f0\\fs{0} Snippet from ", rtfFontSizeInPoints * 2));
                sb.Append(Helpers.escape_rtf(Helpers.log_file_name_string(m_strFileNamesWithData)));
                sb.Append(" \\par\r\n");
                sb.Append("\\trowd\\trgaph10\\trpaddl10\\trpaddr10\\trpaddfl3\\trpaddfr3\r\n");
                uint totalWidth = 0;
                foreach (ColumnDef def in m_colInfo.col_definitions())
                {
                    if ((def.m_type != 12u) && (def.m_usedInCurrentLog))
                    {
                        // Same cell edge arithmetic as the row writer, so header and data columns
                        // line up.
                        sb.Append(string.Format("\\clcbpat2\\cellx{0}", (int)((totalWidth + def.m_width) * 15)));
                        totalWidth += def.m_width;
                    }
                }
                // header row
                sb.Append("\\pard\\intbl\\qc\\b");
                foreach (ColumnDef def in m_colInfo.col_definitions())
                {
                    if ((def.m_type != 12u) && (def.m_usedInCurrentLog))
                    {
                        sb.Append(string.Format("\\fs{1} {0}\\cell ", def.m_name, rtfFontSizeInPoints * 2));
                    }
                }
                sb.Append("\\row\r\n");
                foreach (LogMessage msg in m_SelectedItems)
                {
                    CopyItemToStringBuilderRichText(msg, sb, rtfFontSizeInPoints);
                }
                // Closing shaded paragraph, then the brace that ends the RTF group.
                sb.Append("\\pard\\bgdkfdiag\\cfpat2\\shading55295\\par\r\n");
                sb.Append("\r\n}");
                data.SetData(DataFormats.Rtf, true, sb.ToString());
                return;
            }

            if (format == CopyClipboardFlags.TypeHTML)
            {
                // HTML font size uses the 1 to 7 scale from font_points_to_html_size; e.g. 10
                // points gives 3.
                int htmlFontSize = this.font_points_to_html_size((int)listView1.Font.SizeInPoints);
                // generate this silly format thing Windows requires for the HTML Format
                sb.Append("Version:0.9\r\n"); // dummy entry for length
                // The clipboard HTML header holds character offsets, and each header line has a
                // fixed length. "EndFragment:" therefore ends at offset 69, and its ten-digit
                // placeholder plus CRLF ends at 81, which is the value StartFragment gives and
                // where the start marker begins.
                sb.Append("StartHTML:-1\r\n");
                sb.Append("EndHTML:-1\r\n"); // dummy entry for length
                sb.Append("StartFragment:81\r\n");
                sb.Append("EndFragment:0000000000\r\n"); // dummy entry for length
                sb.Append("<!--StartFragment-->\r\n");
                sb.Append("<html><head><title>Snippet from ");
                sb.Append(Helpers.escape_html(Helpers.log_file_name_string(m_strFileNamesWithData)));
                sb.Append("</title>\r\n");
                sb.Append("<meta name='GENERATOR' content='lorbetia.exe'>\r\n</head>\r\n");
                sb.Append("<body>\r\n<table border='0' cellspacing='1' cellpadding='1' bgColor='#ece9d8'>\r\n<caption>Snippet from ");
                sb.Append(Helpers.escape_html(Helpers.log_file_name_string(m_strFileNamesWithData)));
                sb.Append("</caption>\r\n");
                // Header row on the special background colour, with column names written as they
                // stand.
                sb.Append("<tr bgColor='#ebeadb'>"); // clrBackSpecial
                foreach (ColumnDef def in m_colInfo.col_definitions())
                {
                    if ((def.m_type != 12u) && (def.m_usedInCurrentLog))
                    {
                        sb.Append(string.Format("<th align='center'><font size='{1}' face='{2}'>{0}</font></th>",
                            def.m_name, htmlFontSize, listView1.Font.Name.ToLowerInvariant()));
                    }
                }
                sb.Append("</tr>");
                foreach (LogMessage msg in m_SelectedItems)
                {
                    CopyItemToStringBuilderHtmlTable(msg, sb, htmlFontSize, listView1.Font.Name.ToLowerInvariant());
                }
                sb.Append("\r\n\t\t</table><br/>\r\n\t</body>\r\n</html>\r\n");
                // After this marker, the Replace below writes sb.Length - 20 into the ten zeros at
                // offset 69. The marker line is 20 characters, so EndFragment points at where
                // "<!--EndFragment-->" begins. The search is limited to 15 characters from offset
                // 69, so only the header placeholder is replaced.
                sb.Append("<!--EndFragment-->\r\n");
                // update endfragment
                sb.Replace("0000000000", (sb.Length - 20).ToString("0000000000"), 69, 15);
                data.SetData(DataFormats.Html, true, sb.ToString());
                return;
            }

            // Plain text is stored as UnicodeText with autoconversion on.
            if (format == CopyClipboardFlags.TypeSimple)
            {
                foreach (LogMessage msg in m_SelectedItems)
                {
                    CopyItemToStringBuilderSimpleText(msg, sb);
                }
                data.SetData(DataFormats.UnicodeText, true, sb.ToString());
                return;
            }

            if (format == CopyClipboardFlags.TypeCSV)
            {
                // The CSV header lists the names of all used columns, the same set
                // CopyItemToStringBuilderCsvText writes per row.
                bool isFirstColumn = true;
                foreach (ColumnDef column in m_colInfo.col_definitions())
                {
                    if (column.m_usedInCurrentLog)
                    {
                        if (!isFirstColumn)
                        {
                            sb.Append(",");
                        }
                        isFirstColumn = false;
                        sb.Append(column.m_name);
                    }
                }
                sb.Append("\r\n");                
                foreach (LogMessage msg in m_SelectedItems)
                {
                    CopyItemToStringBuilderCsvText(msg, sb);
                }
                // CSV is also stored under UnicodeText, the format used for plain text.
                // CopySelectedItemsToClipboard fills CSV after plain text.
                data.SetData(DataFormats.UnicodeText, true, sb.ToString());
                return;
            }

            // Only the first selected message's timestamp is stored, under
            // ClipBoardDataFormat_TimestampJumpTarget with autoconversion off.
            if (format == CopyClipboardFlags.TypeTimeTarget && m_SelectedItems.Count > 0)
            {
                MessageTimestamp ts = m_SelectedItems[0].timestamp();
                sb.Append(Helpers.timestamp_as_string(ts, 0, true));
                data.SetData(ClipBoardDataFormat_TimestampJumpTarget, false, sb.ToString());
                return;
            }
        }
        /// <summary>
        /// Maps a point size onto the HTML font size scale 1 to 7 by upper thresholds. Up to 8
        /// gives 1, 9 gives 2, 10 gives 3, 11 and 12 give 4, 13 to 16 give 5, 17 to 28 give 6, and
        /// anything larger gives 7.
        /// </summary>
        private int font_points_to_html_size(int fontSizeInPoints)
        {
            if (fontSizeInPoints <= 8)
            {
                return 1;
            }
            if (fontSizeInPoints <= 9)
            {
                return 2;
            }
            if (fontSizeInPoints <= 10)
            {
                return 3;
            }
            if (fontSizeInPoints <= 12)
            {
                return 4;
            }
            if (fontSizeInPoints <= 16)
            {
                return 5;
            }
            if (fontSizeInPoints <= 28)
            {
                return 6;
            }
            return 7;
        }
        /// <summary>
        /// Builds an RTF font table with a single entry f0 for the given font. The entry holds a
        /// family keyword, a pitch keyword, the GDI charset and the font name, with family and
        /// pitch taken from the font's text metrics.
        /// </summary>
        private string generate_rtf_font_table(System.Drawing.Font font)
        {
            // we don't know the font family
            // and GDI is not good at telling us
            // so we use alternate logic path
            // first, get the TEXTMETRIC/FMETRIC

            byte bPitchAndFamily = 0; // dummy initialization to suppress "may be unassigned" warning
            // The font is selected into the list view's device context so GetOutlineTextMetrics
            // reports on it.
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(this.listView1.Handle))
            {
                IntPtr hdc = g.GetHdc();
                IntPtr hGdiFont = font.ToHfont();
                IntPtr hOld = SelectObject(hdc, hGdiFont);
                // The first call, with size 0 and no buffer, returns the needed size. The buffer's
                // first int is set to that size before the second call fills it. If the second
                // call returns 0, bPitchAndFamily stays 0, no pitch bit is set and \fprq1 results.
                int nStructSize = LogWindow.GetOutlineTextMetrics(
                    hdc, 0, IntPtr.Zero);
                IntPtr pStruct = Marshal.AllocCoTaskMem(nStructSize);
                Marshal.WriteInt32(pStruct, nStructSize);
                nStructSize = LogWindow.GetOutlineTextMetrics(
                    hdc, nStructSize, pStruct);
                if (nStructSize != 0)
                {
                    TEXTMETRIC_PLUS_CB meteorite = (TEXTMETRIC_PLUS_CB)Marshal.PtrToStructure(
                        pStruct, typeof(TEXTMETRIC_PLUS_CB));
                    bPitchAndFamily = meteorite.tmPitchAndFamily;
                }
                // The old object is selected back before the font handle is deleted, since a GDI
                // object should not be deleted while selected into a DC; only then is the DC
                // released.
                Marshal.FreeCoTaskMem(pStruct);
                SelectObject(hdc, hOld);
                LogWindow.DeleteObject(hGdiFont);
                g.ReleaseHdc();
                hdc = IntPtr.Zero;
                hGdiFont = IntPtr.Zero;
            }

            // from rtfspec_1.7.doc:
            string strFamily;
            // The high four bits of tmPitchAndFamily hold the family, compared against the FF_
            // constants; unrecognised values give no family keyword.
            switch ((bPitchAndFamily & 0xF0))
            {
                case LogWindow.FF_DECORATIVE: strFamily = "\\fdecor"; break;
                case LogWindow.FF_DONTCARE: strFamily = ""; break;
                case LogWindow.FF_MODERN: strFamily = "\\fmodern"; break;
                case LogWindow.FF_ROMAN: strFamily = "\\froman"; break;
                case LogWindow.FF_SCRIPT: strFamily = "\\fscript"; break;
                case LogWindow.FF_SWISS: strFamily = "\\fswiss"; break;
                default: strFamily = ""; break;
            };
            string strPitch;
            // The low four bits hold pitch flags: FIXED_PITCH set gives \fprq2, otherwise \fprq1.
            if ((bPitchAndFamily & 0x0F & LogWindow.FIXED_PITCH) > 0)
            {
                strPitch = "\\fprq2";
            }
            else
            {
                strPitch = "\\fprq1";
            }
            string strName = string.Format(" {0};", font.Name);
            string strCharSet = string.Format("\\fcharset{0}", font.GdiCharSet);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("{\\fonttbl{\\f0");
            sb.Append(strFamily);
            sb.Append(strPitch);
            sb.Append(strCharSet);
            sb.Append(strName);
            sb.Append("}}\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Records the lock state. On unlock it invalidates the form and the list view, then calls
        /// Update so the pending repaint happens at once rather than on a later pass of the message
        /// loop.
        /// </summary>
        private void LockWindowUpdate(bool lockIt)
        {
            m_lockWindowUpdate = lockIt;
            if (!m_lockWindowUpdate)
            {
                Invalidate();
                listView1.Invalidate();
                Update();
            }
        }

        /// <summary>
        /// Delegate signatures that take a sender plus message-box text, reader thread info, a
        /// numbering schema or a log message.
        /// </summary>
        private delegate void LogDisplayStringHandler(object sender, string message,
            MessageBoxIcon icon, MessageBoxButtons buttons);
        private delegate void LogLookupReaderThreadInfoHandler(object sender, LogReaderThreadInfo info);
        private delegate void LogSeekDataBoundsHandler(object sender, LogReaderThreadInfo threadInfo);
        private delegate void LogSeekDataEmptyHandler(object sender, uint uNumberingSchema);
        private delegate void LogSeekDataReady3Handler(object sender, LogReaderThreadInfo threadInfo, LogMessage Msg);
        /// <summary>
        /// Flags enum whose zero value means no invalidation.
        /// </summary>
        [Flags()]
        internal enum InvalidateFlags
        {
            FLAG_NO_INVALIDATE = 0x0000,
            FLAG_INVALIDATE = 0x0001,
        }
    }
}
