/*
 * Opens one or more logs on a background thread while keeping the form responsive, then serves a
 * worker thread that reads messages around the visible rows. OpenTheLogFileWithFeedback starts
 * OpenLogThread and pumps messages, showing a progress dialog if the open lasts beyond three
 * seconds, and then tests the new reader by seeking to its last and first messages.
 * LogReadingThread waits on wake-up and exit handles, obtains a LogReaderThreadInfo describing its
 * next task and performs that task in a loop. HandleLogLookupReaderThreadInfo fills that info from
 * UI-side fields, and the other Handle methods take results into m_LoadedEntries, dropping any
 * whose numbering schema differs from m_uCurrentNumberingSchema.
 * compute_interesting_cache_item_range and PurgeStaleSavedItems limit how many cached rows are
 * kept beyond the visible, selected, focused and anchored messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form
    {
        #region log open stuff

        /// <summary>
        /// Returns true only when the open thread stored no exception and both seek_last and
        /// seek_first on m_interfaceRawLogFile returned without throwing. Each failure is reported
        /// in a message box and yields false. While waiting it pumps Application.DoEvents instead
        /// of joining the thread, so the form keeps painting and handling input.
        /// </summary>
        public bool OpenTheLogFileWithFeedback()
        {
            // OpenLogThread sets m_interfaceRawLogFile and m_LogInternalUuids on this new thread.
            // This method reads them only after the wait loops below have seen the thread end.
            Thread logOpener = new Thread(new ParameterizedThreadStart(OpenLogThread));
            // logOpenParams is shared with the thread: it carries the MDI parent in and carries
            // any exception back out.
            OpenLogParams logOpenParams = new OpenLogParams();

            // If the parent is not an MDIMainForm, mainForm is null. The worker then throws when
            // it reads LogContext, and that exception comes back through logOpenParams.exception.
            logOpenParams.mainForm = this.MdiParent as MDIMainForm;

            logOpener.Start(logOpenParams);
            // Sleep(0) gives up the rest of the time slice so the new thread can begin running
            // before polling starts.
            Thread.Sleep(0);
            // Grace period: for up to three seconds the form only pumps messages, so a quick open
            // never shows the progress dialog.
            DateTime then = DateTime.Now.AddSeconds(3);
            while (logOpener.IsAlive && DateTime.Now < then)
                Application.DoEvents();

            // Computed once because the dialog text and the open-error text both use it. When the
            // name is trimmed for the dialog, the error message below also shows the trimmed form.
            string logOpenString = Helpers.log_file_name_string(m_strFileNamesWithData);
            if (logOpener.IsAlive)
            {
                // Repaints the form before the dialog appears, so no unpainted area is left behind
                // it.
                this.Update();
                using (progress_dialog pd = new progress_dialog())
                {
                    string prefix = string.Empty;
                    // A Graphics for the dialog's window is used so measured widths match how
                    // labelMessage draws in pd.Font.
                    using (Graphics g = System.Drawing.Graphics.FromHwnd(pd.Handle))
                    {
                        // Room for the name is the label width, minus the message template
                        // measured with an empty name, minus 10 pixels of slack. For example, a
                        // 400-pixel label and a 250-pixel template leave 140 pixels.
                        int width = pd.labelMessage.Width - (int) g.MeasureString("Opening log '' and reading index file...", pd.Font).Width - 10;
                        // Drops leading characters one at a time until the name fits, keeping the
                        // end of the name. prefix becomes an ellipsis once anything is cut. The
                        // Length test stops the loop at an empty string even if width is negative.
                        while (logOpenString.Length > 0 && g.MeasureString(logOpenString, pd.Font).Width > width)
                        {
                            logOpenString = logOpenString.Substring(1);
                            prefix = "...";
                        }
                    }


                    pd.labelMessage.Text = string.Format("Opening log '{0}' and reading index file...", prefix + logOpenString);
                    // Show is not modal, so the loop below keeps pumping messages and the dialog
                    // stays painted while the thread runs.
                    pd.Show();

                    // There is no timeout here: the dialog stays up until OpenLogThread returns,
                    // however long that takes.
                    while (logOpener.IsAlive)
                        Application.DoEvents();

                    pd.Close();
                }
            }

            // The exception field is checked only after the thread has finished, so the other
            // thread can no longer write it.
            if (logOpenParams.exception != null)
            {
                ShowStandardException(logOpenParams.exception, string.Format("An error occurred while opening file '{0}'.", logOpenString));
                return false;
            }

            // Seeking to the last and then the first message exercises both ends of the opened
            // reader. A throw here means the log opened but cannot be navigated. robChamp and
            // readerControl are scratch objects whose contents are thrown away.
            bool bLogOpenSuccess = true;
            try
            {
                LogMessage robChamp = new LogMessage();
                ReaderControl readerControl = new ReaderControl();

                m_interfaceRawLogFile.seek_last(robChamp, readerControl);
                m_interfaceRawLogFile.seek_first(robChamp, readerControl);
            }
            catch (System.ApplicationException E)
            {
                // An ApplicationException whose text contains the index-failure marker is reported
                // as an index problem without the native text. Any other ApplicationException
                // shows the native text.
                if (E.Message.IndexOf("error.i3trace.idx.failure") > -1)
                {
                    MessageBox.Show(null, string.Format("Log '{0}' was opened but the index file could not be created or opened.",
                        Helpers.log_file_name_string(m_strFileNamesWithData)),
                        "Log open failure", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

                else
                {
                    MessageBox.Show(null, string.Format("Log '{0}' was opened but seek operations fail.  The native error text is:\n{1}",
                    Helpers.log_file_name_string(m_strFileNamesWithData), E.Message),
                    "Log open failure", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                bLogOpenSuccess = false;
            }
            catch (System.Exception E)
            {
                // Exceptions that are not ApplicationException get the same wording as the generic
                // ApplicationException case.
                MessageBox.Show(null, string.Format("Log '{0}' was opened but seek operations fail.  The native error text is:\n{1}",
                    Helpers.log_file_name_string(m_strFileNamesWithData), E.Message),
                    "Log open failure", MessageBoxButtons.OK, MessageBoxIcon.Stop);

                bLogOpenSuccess = false;
            }
            return bLogOpenSuccess;
        }

        /// <summary>
        /// Worker body started by OpenTheLogFileWithFeedback. With one file it opens a single
        /// LogReader and uses it as m_interfaceRawLogFile. With several files it opens each one and
        /// wraps them all in a MergingLogReader. Every exception, including the empty-list case, is
        /// stored in lp.exception rather than escaping the thread.
        /// </summary>
        void OpenLogThread(object data)
        {
            OpenLogParams lp = data as OpenLogParams;

            try
            {
                // m_strFileNamesWithData is read on this thread while the UI thread only pumps
                // messages, so the list must stay unchanged until the open finishes.
                if (m_strFileNamesWithData.Count == 1)
                {
                    LogReader rob = new LogReader(lp.mainForm.LogContext);
                    LogProperties props = new LogProperties();
                    // build_open_log_properties fills props from the FileWithData entry before
                    // open_log uses them.
                    Helpers.build_open_log_properties(m_strFileNamesWithData[0], props);
                    rob.open_log(m_strFileNamesWithData[0].filename, props);

                    // Assigned only after open_log returns. If the open throws,
                    // m_interfaceRawLogFile keeps its previous value and no UUID is added.
                    m_interfaceRawLogFile = rob;
                    m_LogInternalUuids.Add(DiscoverLogsUuid(rob));
                }

                else if (m_strFileNamesWithData.Count > 1)
                {
                    // A new list is created on every multi-file open. If a later file fails, the
                    // readers opened so far stay in this list, but m_interfaceRawLogFile is not
                    // replaced.
                    m_underlyingMergedSources = new List<LogReader>();
                    ILogReaderVector_t readers = new ILogReaderVector_t();
                    foreach (FileWithData logFile in m_strFileNamesWithData)
                    {
                        LogReader rob = new LogReader(lp.mainForm.LogContext);
                        LogProperties props = new LogProperties();
                        Helpers.build_open_log_properties(logFile, props);
                        rob.open_log(logFile.filename, props);
                        readers.Add(rob);
                        m_underlyingMergedSources.Add(rob);

                        // Each successfully opened file adds one UUID, in the same order as
                        // m_strFileNamesWithData.
                        m_LogInternalUuids.Add(DiscoverLogsUuid(rob));
                    }

                    // The merged reader is published only after every source file has opened.
                    MergingLogReader merge = new MergingLogReader();
                    merge.sources = readers;
                    m_interfaceRawLogFile = merge;
                }

                else
                {
                    // An empty file list is reported through the same exception path as an open
                    // failure.
                    throw new ArgumentNullException("No Filenames to open");
                }
            }
            catch (Exception E)
            {
                lp.exception = E;
            }
        }

        /// <summary>
        /// Turns m_initialTimestamp into a pending seek-to-time request for the worker. It accepts
        /// "day@time", or a bare time whose day is taken from the start of the whole log. If either
        /// part ends up empty, no request is made. Any parse error is swallowed, leaving
        /// m_InterfaceReadThreadTask unchanged.
        /// </summary>
        void SetInitialTimestampIfNecessary()
        {
            try
            {
                if (m_initialTimestamp != null && m_initialTimestamp != string.Empty)
                {
                    MessageTimestamp msgTimestamp = null;
                    string dayString = string.Empty;
                    string timeString = string.Empty;

                    // For "D@T", the text before '@' is normalized by massage_day_string and the
                    // text after it by massage_time_string.
                    int atIdx = m_initialTimestamp.IndexOf('@');
                    if (atIdx > -1)
                    {
                        timeString = Helpers.massage_time_string(m_initialTimestamp.Substring(atIdx + 1));
                        dayString = Helpers.massage_day_string(m_initialTimestamp.Substring(0, atIdx));
                    }

                    else
                    {
                        timeString = Helpers.massage_time_string(m_initialTimestamp);
                        // Without '@', the day is the first ten characters of the log start,
                        // rendered in the log's time zone. If m_tmWholeLogStart is null or the
                        // rendering is shorter than ten characters, dayString stays empty and no
                        // seek is requested.
                        if (m_tmWholeLogStart != null)
                        {
                            // borrow day from log
                            string dayAndTime = Helpers.timestamp_as_string(this.m_tmWholeLogStart.m_time, this.LogTimeZoneOffset,
                                true);
                            //04/26/2006 11:21:59
                            if (dayAndTime.Length >= 10)
                                dayString = dayAndTime.Substring(0, 10);
                        }
                    }

                    if (dayString != string.Empty && timeString != string.Empty)
                    {
                        // Day and time are joined with a single space and parsed using
                        // LogTimeZoneOffset.
                        string specifiedTimestamp = string.Format("{0} {1}", dayString, timeString);

                        msgTimestamp = new MessageTimestamp();
                        msgTimestamp.m_time.m_TimeValue = Helpers.string_as_timestamp(specifiedTimestamp, LogTimeZoneOffset);
                        msgTimestamp.m_sequenceId = 0;
                    }
                    if (msgTimestamp != null)
                    {
                        // Task and time are set together. HandleLogLookupReaderThreadInfo passes
                        // m_InterfaceReadThreadTime to the worker when it sees eTaskSeekTime. A
                        // new MessageTimestamp is built from msgTimestamp for the request.
                        m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                        m_InterfaceReadThreadTime = new MessageTimestamp(msgTimestamp);
                    }
                }
            }
            catch (Exception)
            {
                // ignore errors
            }
        }

        /// <summary>
        /// Backing delegates for the five events below. Each event's add and remove accessors
        /// combine into or remove from one of these fields.
        /// </summary>
        private LogSeekDataReady3Handler s;
        private LogSeekDataBoundsHandler u;
        private LogSeekDataEmptyHandler v;
        private LogLookupReaderThreadInfoHandler w;
        private LogDisplayStringHandler z;
        // LogReadingThread() helper
        event LogSeekDataReady3Handler m_LogSeekDataReady3
        {
            // Synchronized locks the instance for the duration of the accessor. Subscriptions made
            // from different threads therefore cannot overwrite each other's change to the
            // delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s -= value; }
        }

        private event LogSeekDataBoundsHandler m_LogSeekDataBounds
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { u += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { u -= value; }
        }

        private event LogSeekDataEmptyHandler m_LogSeekDataEmpty
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { v += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { v -= value; }
        }

        private event LogLookupReaderThreadInfoHandler m_LogLookupReaderThreadInfo
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { w += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { w -= value; }
        }

        private event LogDisplayStringHandler m_LogDisplayString
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { z += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { z -= value; }
        }


        /// <summary>
        /// Takes one message from the worker and splices it into m_LoadedEntries. It drops the
        /// message if the form is disposed or the schema differs. It also drops it if the cache's
        /// back entry (forward read) or front entry (backward read) no longer equals the bookmark
        /// the worker started from, so only adjacent results are accepted. The first message into
        /// an empty cache sets the visible, focused and anchored items.
        /// </summary>
        void HandleLogEntryAvailable3(object sender, LogReaderThreadInfo threadInfo, LogMessage Msg)
        {
            if (this.IsDisposed)
                return;

            try
            {
                // we always verify the full numbering schema in order to catch
                // an additional race condition where the numbering schema was up to date
                // when the worker thread started, and then the filter was altered
                // while the worker thread was active, thereby forcing the worker
                // thread to start all over and have a new numbering schema.
                if (threadInfo.uNumberingSchema != m_uCurrentNumberingSchema)
                {
                    return;
                }

                try
                {
                    // Decrypts only when the message's key id matches one of the keyed crypto key
                    // ids held by the MDI parent's LogContext. Any failure in this block is
                    // ignored and the message is kept as it is.
                    if (Msg.is_encrypted() && !Msg.is_decrypted())
                    {
                        // Category and instance are joined with this separator to form one
                        // comparable string per key.
                        const string separatorPattern = "~!~";

                        // The key list is built the first time it is needed and reused for as long
                        // as m_cachedCryptoKeys stays non-null.
                        if (m_cachedCryptoKeys == null)
                        {
                            LogReaderContext lrContext = (MdiParent as MDIMainForm).LogContext;
                            CryptoKeyIdVect_t keysContext = lrContext.get_keyed_crypto_key_ids();
                            this.m_cachedCryptoKeys = new List<string>();
                            foreach (CryptoKeyId ckid in keysContext)
                                this.m_cachedCryptoKeys.Add(string.Format("{0}{1}{2}", ckid.category(), separatorPattern, ckid.instance()));
                        }

                        // An empty key list skips the comparison entirely. The loop stops at the
                        // first matching key.
                        if (m_cachedCryptoKeys.Count > 0)
                        {
                            CryptoKeyId ckid2 = Msg.crypto_key_id();
                            string keyString = string.Format("{0}{1}{2}", ckid2.category(), separatorPattern, ckid2.instance());
                            foreach (string key in m_cachedCryptoKeys)
                            {
                                if (key == keyString)
                                {
                                    Msg.decrypt();
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // make worker thread stop servicing UI requests
                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNormal;
                // Any arriving data ends a pending seek request, so the next lookup falls back to
                // normal buffering around the view.
                m_InterfaceReadThreadTime = null;

                // The first message into an empty cache becomes the top visible row. Focus and
                // anchor are set to it only if they are unset. A seek-begin or seek-end result
                // also marks it as the known beginning or end of data and widens the timestamp
                // range.
                if (m_LoadedEntries.Count == 0)
                {
                    m_LoadedEntries.add_front(Msg);

                    m_firstVisibleMsg = Msg;

                    if (m_focusedMessage == null)
                        m_focusedMessage = Msg;
                    if (m_anchoredItem == null)
                        m_anchoredItem = m_focusedMessage;

                    if (threadInfo.eTask == LogReaderThreadInfo.ETask.eTaskSeekBegin)
                    {
                        SetKnownBeginOfData(m_firstVisibleMsg);
                        UpdateLogTimestampRange(Msg.timestamp(), true);
                    }
                    else if (threadInfo.eTask == LogReaderThreadInfo.ETask.eTaskSeekEnd)
                    {
                        SetKnownEndOfData(m_firstVisibleMsg);
                        UpdateLogTimestampRange(Msg.timestamp(), false);
                    }

                    // A freshly filled cache can change every row, so the whole list is repainted.
                    InvalidateAllItems();
                }
                else if (threadInfo.referenceIsPrev)
                {
                    // Forward read: the message belongs after the bookmark the worker started
                    // from. If the cache's last entry has changed since then, the message is
                    // dropped.
                    if (!m_LoadedEntries.bookmark_back().equals(threadInfo.bookmarkReference))
                        return;

                    // Evaluated before add_back, while back() is still the previous last row. It
                    // is true only with more than three rows loaded and exactly one selection that
                    // is both that last row and the focused message.
                    bool followFocusedItem
                                        = m_LoadedEntries.Count > 3 && m_SelectedItems.Count == 1 &&
                            m_SelectedItems.Contains(m_LoadedEntries.back()) &&
                            m_focusedMessage != null &&
                                        (m_focusedMessage.equals(m_SelectedItems[0]));  // => selected item not moved from bottom / end of log
                    m_LoadedEntries.add_back(Msg);
                    if (followFocusedItem)
                    {
                        m_followLogItem = m_SelectedItems[0].bookmark().clone();
                        m_followCompletionTimer.Start();
                    }

                    InvalidateItem(Msg);
                    InvalidateItem(Msg, 1);
                }
                else
                {
                    // Backward read: the message is accepted only if the cache's first entry is
                    // still the bookmark the worker read backward from.
                    if (!m_LoadedEntries.bookmark_front().equals(threadInfo.bookmarkReference))
                        return;

                    // Checked before add_front. If the leading loading row was showing, the new
                    // message replaces it as the first visible row and that row is repainted.
                    bool bWasBOD = this.IsShowingLeadingLoadingItem();
                    m_LoadedEntries.add_front(Msg);

                    if (bWasBOD)
                    {
                        m_bShowLeadingLoadingRow = false;
                        m_firstVisibleMsg = Msg;
                        InvalidateItem(Msg);
                    }
                }

                // An ordinary read can reach either end marker, so the known timestamp range is
                // widened whenever the message equals knownBOD or knownEOD.
                if (m_LoadedEntries.knownBOD != null && Msg.equals(m_LoadedEntries.knownBOD))
                    UpdateLogTimestampRange(Msg.timestamp(), true);
                if (m_LoadedEntries.knownEOD != null && Msg.equals(m_LoadedEntries.knownEOD))
                    UpdateLogTimestampRange(Msg.timestamp(), false);

                // delete stale, saved items, if any
                PurgeStaleSavedItems();

                if (Msg.equals(m_firstVisibleMsg))
                {
                    UpdateScrollThumb();
                }

                // When the focused message itself arrives, the parent's detail view is refreshed
                // and the matching-scope button is re-evaluated.
                if (m_focusedMessage != null && Msg.equals(m_focusedMessage))
                {
                    MDIMainForm wnd = MdiParent as MDIMainForm;
                    if (wnd != null)
                    {
                        wnd.updateMessageDetail(this, Msg);
                    }
                    searchMatchingScopeToolStripButton.Enabled = IsValidJumpToMatchingScope();
                }
            }
            catch (Exception E)
            {
                ShowStandardException(E, "An error occurred while processing a log entry.");
            }
        }

        /// <summary>
        /// Answers the worker's request for its next task by filling info from UI-side fields.
        /// Every branch stamps the current numbering schema so results can be matched later, and a
        /// closing window returns a no-op. A pending filter, refresh or offset request is copied
        /// into info and its field is cleared, so each request is delivered once.
        /// </summary>
        void HandleLogLookupReaderThreadInfo(object sender, LogReaderThreadInfo info)
        {
            if (m_windowClosing)
            {
                info.uNumberingSchema = m_uCurrentNumberingSchema;
                info.eTask = LogReaderThreadInfo.ETask.eTaskNoop;
                return;
            }

            if (m_workerThreadNewFilterXml != null && m_workerThreadNewFilterXml != string.Empty)
            {
                info.newFilterString = m_workerThreadNewFilterXml;
                info.newFilterStringTimeLo = m_workerThreadNewFilterTimeLo;
                info.newFilterStringTimeHi = m_workerThreadNewFilterTimeHi;
                m_workerThreadNewFilterXml = null;
                m_workerThreadNewFilterTimeLo = null;
                m_workerThreadNewFilterTimeHi = null;

                // The bookmark list is sent along with the filter only when the filter matches on
                // bookmarks. Each entry of m_userBookmarks is cloned into the array.
                if (filter_contains_bookmark_matcher(info.newFilterString))
                {
                    info.newBookmarkList = new PersistedBookmark[m_userBookmarks.Count];
                    for (int idx = 0; idx < m_userBookmarks.Count; ++idx)
                    {
                        info.newBookmarkList[idx] = m_userBookmarks[idx].clone();
                    }
                }
            }
            info.refreshLog = m_workerThreadRefreshScheduled;
            m_workerThreadRefreshScheduled = false;

            info.newOffsets = m_workerThreadNewOffsets;
            m_workerThreadNewOffsets = null;

            switch (m_InterfaceReadThreadTask)
            {
                case LogReaderThreadInfo.ETask.eTaskNoop:
                    info.eTask = LogReaderThreadInfo.ETask.eTaskNoop;
                    info.uNumberingSchema = m_uCurrentNumberingSchema;
                    break;
                case LogReaderThreadInfo.ETask.eTaskSeekBegin:
                case LogReaderThreadInfo.ETask.eTaskSeekEnd:
                    info.eTask = m_InterfaceReadThreadTask;
                    info.uNumberingSchema = m_uCurrentNumberingSchema;
                    info.timeTaskTime = null; // not used
                    break;
                case LogReaderThreadInfo.ETask.eTaskSeekTime:
                    info.eTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
                    // trust that m_InterfaceReadThreadTime is read/copy-only
                    info.timeTaskTime = m_InterfaceReadThreadTime;
                    info.uNumberingSchema = m_uCurrentNumberingSchema;
                    break;
                case LogReaderThreadInfo.ETask.eTaskNormal:
                    {
                        info.eTask = LogReaderThreadInfo.ETask.eTaskNormal;
                        info.uNumberingSchema = m_uCurrentNumberingSchema;

                        // Forced items come first. The first SpecialLogMessage that needs a
                        // leading entry starts a backward read from the cache front; one that
                        // needs a trailing entry starts a forward read from the cache back.
                        bool bDidForceSet = false;
                        foreach (SpecialLogMessage slm in this.m_forcedItems)
                        {
                            if (slm.needs_leading_entry(m_LoadedEntries))
                            {
                                info.bookmarkReference = m_LoadedEntries.bookmark_front().clone();
                                info.referenceIsPrev = false;
                                bDidForceSet = true;
                                break;
                            }
                            else if (slm.needs_trailing_entry(m_LoadedEntries))
                            {
                                info.bookmarkReference = m_LoadedEntries.bookmark_back().clone();
                                info.referenceIsPrev = true;
                                bDidForceSet = true;
                                break;
                            }
                        }

                        if (bDidForceSet)
                            break;

                        // While the end is not yet known, the cache is extended forward until
                        // count_above(m_firstVisibleMsg) reaches the number of visible rows. For
                        // example, 12 against 30 visible rows triggers a read past the back.
                        if (m_LoadedEntries.knownEOD == null)
                        {
                            int num = m_LoadedEntries.count_above(m_firstVisibleMsg);
                            if (num < m_iNumberOfVisibleRows)
                            {
                                info.bookmarkReference = m_LoadedEntries.bookmark_back().clone();
                                info.referenceIsPrev = true;
                                break;
                            }
                        }

                        // When the beginning is not known and the first visible row is the cache
                        // front, nothing is loaded above the view, so the worker reads backward
                        // from the front.
                        if (m_LoadedEntries.knownBOD == null && m_LoadedEntries.front().equals(m_firstVisibleMsg))
                        {
                            info.bookmarkReference = m_LoadedEntries.bookmark_front().clone();
                            info.referenceIsPrev = false;
                            break;
                        }
                        LogMessage interestingLo;
                        LogMessage interestingHi;
                        // Counts spare rows outside the range the user cares about. nB counts
                        // entries from interestingHi to the back; nA counts entries from the front
                        // to interestingLo. A null bound counts as zero.
                        compute_interesting_cache_item_range(out interestingLo, out interestingHi);

                        int nBEntriesInCache = interestingHi == null ? 0 : m_LoadedEntries.distance(interestingHi, m_LoadedEntries.back());
                        int nAEntriesInCache = interestingLo == null ? 0 : m_LoadedEntries.distance(m_LoadedEntries.front(), interestingLo);
                        // The worker goes idle only when both sides are satisfied. Each side must
                        // either hold MAX_SAVED_LOADED_ENTRIES spare rows or already reach its
                        // loaded beginning or end.
                        if (nAEntriesInCache >= MAX_SAVED_LOADED_ENTRIES || m_LoadedEntries.IsLoadedBOD)
                        {
                            if (nBEntriesInCache >= MAX_SAVED_LOADED_ENTRIES || m_LoadedEntries.IsLoadedEOD)
                            // already have known data bounds, so sit quiet
                            {
                                info.eTask = LogReaderThreadInfo.ETask.eTaskNoop;
                                break;
                            }
                        }

                        // Picks a direction. true means reading forward from the back
                        // (referenceIsPrev true). A side that is full or at its data boundary
                        // sends the read to the other side. Otherwise the counts are compared in
                        // buckets of ten: nA 57 and nB 23 give 5 and 2, and 2 <= 5 sends the read
                        // to the back. Equal buckets, such as 51 and 58, also go to the back.
                        bool read_more_above_than_below = true;
                        if (nAEntriesInCache >= MAX_SAVED_LOADED_ENTRIES)
                            read_more_above_than_below = true;
                        else if (nBEntriesInCache >= MAX_SAVED_LOADED_ENTRIES)
                            read_more_above_than_below = false;
                        else if (m_LoadedEntries.IsLoadedBOD)
                            read_more_above_than_below = true;
                        else if (m_LoadedEntries.IsLoadedEOD)
                            read_more_above_than_below = false;
                        else
                        {
                            int today = nAEntriesInCache / 10;
                            int tomorrow = nBEntriesInCache / 10;
                            read_more_above_than_below = tomorrow <= today;
                        }

                        if (read_more_above_than_below)
                        {
                            info.eTask = LogReaderThreadInfo.ETask.eTaskNormal;
                            info.uNumberingSchema = m_uCurrentNumberingSchema;
                            info.bookmarkReference = m_LoadedEntries.bookmark_back().clone();
                            info.referenceIsPrev = true;
                        }
                        else
                        {
                            info.eTask = LogReaderThreadInfo.ETask.eTaskNormal;
                            info.uNumberingSchema = m_uCurrentNumberingSchema;
                            info.bookmarkReference = m_LoadedEntries.bookmark_front().clone();
                            info.referenceIsPrev = false;
                        }
                        break;
                    }
                // Any unrecognized task value is answered with a no-op.
                default:
                    info.eTask = LogReaderThreadInfo.ETask.eTaskNoop;
                    info.uNumberingSchema = m_uCurrentNumberingSchema;
                    break;
            }
        }

        /// <summary>
        /// Trims m_LoadedEntries so that at most MAX_SAVED_LOADED_ENTRIES rows lie beyond the
        /// interesting range on each side. For example, if the limit were 100 and 130 rows followed
        /// interestingHi, 30 would be removed from the back. A null bound counts as zero and trims
        /// nothing. Any exception is swallowed and the cache is left as it stands.
        /// </summary>
        void PurgeStaleSavedItems()
        {
            try
            {
                // compute_interesting_cache_item_range indexes into the cache, so an empty cache
                // must return before it is called.
                if (m_LoadedEntries.Count == 0)
                    return;

                LogMessage bookmarkLo, bookmarkHi;

                compute_interesting_cache_item_range(out bookmarkLo, out bookmarkHi);

                int nBEntriesInCache = bookmarkHi == null ? 0 : m_LoadedEntries.distance(bookmarkHi, m_LoadedEntries.back());
                int nAEntriesInCache = bookmarkLo == null ? 0 : m_LoadedEntries.distance(m_LoadedEntries.front(), bookmarkLo);
                if (nBEntriesInCache > MAX_SAVED_LOADED_ENTRIES)
                {
                    for (int i = nBEntriesInCache - MAX_SAVED_LOADED_ENTRIES; i > 0; --i)
                        m_LoadedEntries.remove_back();

                    nBEntriesInCache = m_LoadedEntries.distance(bookmarkHi, m_LoadedEntries.back());
                }

                if (nAEntriesInCache > MAX_SAVED_LOADED_ENTRIES)
                {
                    for (int i = nAEntriesInCache - MAX_SAVED_LOADED_ENTRIES; i > 0; --i)
                        m_LoadedEntries.remove_front();

                    nAEntriesInCache = m_LoadedEntries.distance(m_LoadedEntries.front(), bookmarkLo);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the span of cached messages to keep. The span runs from the first visible row to
        /// one screenful below it, clamped to the last entry. It is then widened to cover the first
        /// and last selected items, the focused message and the anchor. For example, with the first
        /// visible row at index 40, 25 visible rows and 50 entries, interestingHi is entry Min(65,
        /// 49) = 49.
        /// </summary>
        void compute_interesting_cache_item_range(out LogMessage interestingLo, out LogMessage interestingHi)
        {
            interestingLo = m_firstVisibleMsg;
            interestingHi = m_LoadedEntries[Math.Min(
                                  m_LoadedEntries.IndexOf(m_firstVisibleMsg) + m_iNumberOfVisibleRows,
                                  m_LoadedEntries.Count - 1)];

            if (!m_SelectedItems.is_empty())
            {
                LogMessage firstSelectedItem = m_SelectedItems[0];
                LogMessage lastSelectedItem = m_SelectedItems[m_SelectedItems.Count - 1];

                expand_range_by(ref interestingLo, ref interestingHi, firstSelectedItem);
                expand_range_by(ref interestingLo, ref interestingHi, lastSelectedItem);
            }
            expand_range_by(ref interestingLo, ref interestingHi, m_focusedMessage);
            expand_range_by(ref interestingLo, ref interestingHi, m_anchoredItem);

            // With forced items present, both bounds become null. Callers then count zero spare
            // rows on each side, so nothing is purged and the worker idles only once both ends are
            // loaded.
            if (m_forcedItems.Count > 0)
            {
                interestingLo = null;
                interestingHi = null;
            }
        }

        /// <summary>
        /// Widens the range by timestamp to include item. If item lies outside the range but is not
        /// in the cache, that bound becomes null, and a null bound is never widened again. A null
        /// item changes nothing.
        /// </summary>
        void expand_range_by(ref LogMessage interestingLo, ref LogMessage interestingHi, LogMessage item)
        {
            if (item != null)
            {
                if (interestingLo != null && item.timestamp().compare(interestingLo.timestamp()) < 0)
                    interestingLo = m_LoadedEntries.ContainsKey(item) ? item : null;
                if (interestingHi != null && item.timestamp().compare(interestingHi.timestamp()) > 0)
                    interestingHi = m_LoadedEntries.ContainsKey(item) ? item : null;
            }
        }

        /// <summary>
        /// Called when the worker reaches an end of the log. For a forward read, the bookmark
        /// reference becomes the known end and the last cached timestamp widens the range; for a
        /// backward read, the same happens at the beginning. An empty cache means no entries were
        /// found, and the log is shown as empty.
        /// </summary>
        void HandleLogSeekDataBounds(object sender, LogReaderThreadInfo threadInfo)
        {
            if (this.IsDisposed)
                return;

            try
            {
                bool bPrevDirection = threadInfo.referenceIsPrev;   // true for End of log, false for Beginning of Log
                uint uSchema = threadInfo.uNumberingSchema;

                // we don't display any data for any other numbering schema
                if (uSchema != m_uCurrentNumberingSchema)
                {
                    return;
                }

                if (m_LoadedEntries.Count == 0)
                {
                    // Show "Log is empty" because worker thread found no log entries in range.
                    m_bLogHasNoRows = true;
                }
                else if (bPrevDirection)
                {
                    SetKnownEndOfData(threadInfo.bookmarkReference);
                    UpdateLogTimestampRange(m_LoadedEntries.back().timestamp(), false);
                }
                else
                {
                    SetKnownBeginOfData(threadInfo.bookmarkReference);
                    UpdateLogTimestampRange(m_LoadedEntries.front().timestamp(), true);
                }

                InvalidateAllItems();
            }
            catch (Exception E)
            {
                ShowStandardException(E, "An error occurred while seeking to the log bounds.");
            }
        }

        /// <summary>
        /// Called when a seek found nothing. Setting the task to no-op stops later lookups from
        /// repeating the seek until something sets m_InterfaceReadThreadTask again.
        /// </summary>
        void HandleLogSeekDataEmpty(object sender, uint uNumberingSchema)
        {
            if (this.IsDisposed)
                return;

            try
            {
                // we don't display any data for any other numbering schema
                if (uNumberingSchema != m_uCurrentNumberingSchema)
                {
                    return;
                }

                m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNoop;
                m_InterfaceReadThreadTime = null;

                // Show "Log is empty" because worker thread found no log entries in range.
                m_bLogHasNoRows = true;

                InvalidateAllItems();
            }
            catch (Exception E)
            {
                ShowStandardException(E, "An error occurred while seeking to the log bounds.");
            }
        }

        void HandleLogDisplayString(object sender, string message,
            MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            // The caption is fixed; the text, buttons and icon all come from the caller.
            MessageBox.Show(message, "PELMEDEX Log Viewer", buttons, icon);
        }

        /// <summary>
        /// After a refresh, reloads topics and context-attribute definitions from
        /// m_interfaceRawLogFile, then reads the last message to update the end timestamp. knownEOD
        /// is cleared and m_bLogHasNoRows is reset, because rows may now follow the previous end.
        /// </summary>
        void do_post_refresh_tasks()
        {
            try
            {
                m_logTopics.Clear();
                uint nTopics = m_interfaceRawLogFile.topic_count();
                for (uint uTopicIndex = 0; uTopicIndex < nTopics; uTopicIndex++)
                {
                    TraceTopic TopicInfo = new TraceTopic();
                    // Topics for which topic_at_idx returns false are skipped, so m_logTopics can
                    // end up shorter than topic_count.
                    if (m_interfaceRawLogFile.topic_at_idx(uTopicIndex, TopicInfo))
                    {
                        m_logTopics.Add(new Topic(TopicInfo.subsystem_name(), TopicInfo.topic_name(), TopicInfo.topic_hash()));
                    }
                }

                m_logContextAttributeDefs.Clear();
                uint nKeys = m_interfaceRawLogFile.context_attribute_count();
                for (uint uKeyIndex = 0; uKeyIndex < nKeys; uKeyIndex++)
                {
                    BinLogContextAttribute contextAttribute = m_interfaceRawLogFile.context_attribute_at_idx(uKeyIndex);
                    // Attributes that are not valid are skipped in the same way.
                    if (contextAttribute.valid())
                    {
                        m_logContextAttributeDefs.Add(contextAttribute);
                    }
                }

                // A failure in this inner block is reported on its own and does not prevent the
                // state reset that follows.
                try
                {
                    LogMessage endMsg = new LogMessage();
                    ReaderControl readerControl = new ReaderControl();
                    // If seek_last returns false, m_tmWholeLogEnd keeps its old value.
                    if (m_interfaceRawLogFile.seek_last(endMsg, readerControl))
                    {
                        MessageTimestamp msgTimestamp = new MessageTimestamp(endMsg.timestamp());
                        m_tmWholeLogEnd = new MessageTimestamp(endMsg.timestamp());
                        UpdateLogTimestampRange(m_tmWholeLogEnd, false);
                    }
                }
                catch (System.Exception E)
                {
                    ShowStandardException(E, "The log was refreshed but the seek operation to discover the ending timestamp failed.");
                }

                m_bLogHasNoRows = false;
                m_LoadedEntries.knownEOD = null;

                if (m_LoadedEntries.Count == 0)
                {
                    InvalidateAllItems();
                }
                else
                {
                    InvalidateItem(m_LoadedEntries.back(), 1);
                }
            }
            catch (Exception E)
            {
                ShowStandardException(E, "An error occurred while refreshing the log.");
            }
        }

        /// <summary>
        /// Worker loop. It sleeps until hWakeUp or hExitThread is signalled, then repeatedly
        /// fetches a LogReaderThreadInfo, applies any new filter, refresh, offsets or bookmarks,
        /// and runs the requested read. A no-op task or a cancellation sends it back to waiting.
        /// Disposal, InvalidOperationException, a failed wait or an unexpected error ends the
        /// thread.
        /// </summary>
        void LogReadingThread(object threadStartParms)
        {
            try
            {
                LogWindow.WorkerThreadThreadParams threadParms = threadStartParms as LogWindow.WorkerThreadThreadParams;
                TRACE_ITEM(string.Format("WORKER3: Starting on thread {0}",
                    System.Threading.Thread.CurrentThread.ManagedThreadId));

                // lastBookmark carries the read position from one task to the next. It is cleared
                // after a new filter, new offsets, a cancellation or an ApplicationException.
                BinLogBookmark lastBookmark = null;

                // logReader wraps the reader from the parameters. Filters and refresh go through
                // this wrapper, while offsets and bookmarks go to threadParms.logReader directly.
                FilteredReader logReader = new FilteredReader();
                logReader.source = threadParms.logReader;

                while (true)
                {
                    try
                    {
                        // since we don't currently have a good way to interrupt
                        // ourselves from the UI thread, when we change our numbering
                        // schema etc, we've got to make the next iteration of the
                        // loop check for the new numbering schema strings.
                        int nWaitResult = WaitHandle.WaitAny(new WaitHandle[] { threadParms.hWakeUp, threadParms.hExitThread });

                        // Index 0 is hWakeUp. The cancel flag on readerControl is reset at each
                        // wake-up, before any work starts.
                        if (nWaitResult == 0)
                        {
                            threadParms.readerControl.reset_cancel_operation();
                            TRACE_ITEM("WORKER3:                            (Log worker thread wakes up for work)");
                        }
                        else if (nWaitResult == 1)
                        {
                            TRACE_ITEM("WORKER3:                            (Log worker thread EXITS per signal)");
                            // 2.0 HACK : "return" crashes our application badly when it has embedded
                            // UI controls coming from Microsoft.  (But strangely works in our own controls.)
                            break;
                        }
                        else
                        {
                            TRACE_ITEM("WORKER3:                            (Log worker thread wait error!!!)");
                            ThrowStringToInterfaceThread("An error occured in the reading thread waiting for work",
                                MessageBoxIcon.Stop, MessageBoxButtons.OK);
                            break;
                        }

                        // The inner loop keeps running tasks without waiting for as long as tasks
                        // keep coming. It is left only by an exception.
                        while (true)	// while there's more work to do automatically....
                        {
                            LogReaderThreadInfo threadBoundInfo = null;
                            try
                            {
                                // Cancellation is checked both before and after the request
                                // handling. Both checks throw ArgumentOutOfRangeException, which
                                // this loop uses as its cancel signal.
                                if (threadParms.readerControl.is_cancel_operation_set())
                                {
                                    throw new ArgumentOutOfRangeException();
                                }

                                threadBoundInfo = new LogReaderThreadInfo();
                                ReadThread_AskInterfaceThreadForLogReaderInfo(threadBoundInfo, threadParms.hExitThread);

                                if (!string.IsNullOrEmpty(threadBoundInfo.newFilterString))
                                {
                                    // lastBookmark is reset after a new filter or new offsets, so
                                    // the next task starts without a remembered position.
                                    ReadThread_SetNewFilter(threadBoundInfo, threadParms.logReader, logReader);
                                    lastBookmark = null;
                                }

                                if (threadBoundInfo.refreshLog)
                                {
                                    ReadThread_RefreshLog(logReader);
                                }

                                if (threadBoundInfo.newOffsets != null)
                                {
                                    ReadThread_SetNewOffsets(threadBoundInfo, threadParms.logReader);
                                    lastBookmark = null;
                                }

                                if (threadBoundInfo.newBookmarkList != null)
                                {
                                    ReadThread_SetNewBookmarks(threadBoundInfo, threadParms.logReader);
                                    // no need to recreate the filter since the <bookmark/> element
                                    // consists purely of a serial number number
                                }

                                // UI thread may have given us new operations to do
                                // or told us to start all over
                                if (threadParms.readerControl.is_cancel_operation_set())
                                {
                                    throw new ArgumentOutOfRangeException();
                                }

                                switch (threadBoundInfo.eTask)
                                {
                                    case LogReaderThreadInfo.ETask.eTaskSeekBegin:
                                        ReadThread_ReadSeekBegin(logReader, ref lastBookmark, threadBoundInfo, threadParms.readerControl);
                                        break;
                                    case LogReaderThreadInfo.ETask.eTaskSeekEnd:
                                        ReadThread_ReadSeekEnd(logReader, ref lastBookmark, threadBoundInfo, threadParms.readerControl);
                                        break;
                                    case LogReaderThreadInfo.ETask.eTaskSeekTime:
                                        ReadThread_ReadSeekTime(logReader, ref lastBookmark, threadBoundInfo, threadParms.readerControl);
                                        break;
                                    case LogReaderThreadInfo.ETask.eTaskNormal:
                                        ReadThread_ReadSeekNormal(logReader, ref lastBookmark, threadBoundInfo, threadParms.readerControl);
                                        break;
                                    // hWakeUp is reset before throwing, so the outer WaitAny
                                    // blocks until something sets it again.
                                    case LogReaderThreadInfo.ETask.eTaskNoop:
                                        TRACE_ITEM("WORKER3: Resetting event because task is no-op");
                                        threadParms.hWakeUp.Reset();
                                        throw new WorkerThreadNoWorkException();
                                }
                            }
                            catch (WorkerThreadNoWorkException)
                            {
                                // Rethrown untouched so the outer catch returns the thread to
                                // waiting.
                                throw;
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                TRACE_ITEM("WORKER3: The UI job was cancelled ");
                                lastBookmark = null;
                                // internal pseudo-error methheadType to say "user interrupted us, look innocent,
                                // and proceed as normal"
                                throw;
                            }
                            catch (ApplicationException E)
                            {
                                lastBookmark = null;
                                if (E.Message.IndexOf("utf", StringComparison.InvariantCultureIgnoreCase) > -1)
                                {
                                    TRACE_ITEM("WORKER3: We seem to have encountered an invalid utf8 seq while looking for item ");
                                    if (threadBoundInfo != null)
                                    {
                                        switch (threadBoundInfo.eTask)
                                        {
                                            case LogReaderThreadInfo.ETask.eTaskNoop:
                                                break;
                                            case LogReaderThreadInfo.ETask.eTaskSeekBegin:
                                            case LogReaderThreadInfo.ETask.eTaskSeekEnd:
                                            case LogReaderThreadInfo.ETask.eTaskSeekTime:
                                                ThrowLogEmptyToInterfaceThread(threadBoundInfo.uNumberingSchema);
                                                break;
                                            case LogReaderThreadInfo.ETask.eTaskNormal:
                                                if (threadBoundInfo.referenceIsPrev)
                                                    ThrowLogEndToInterfaceThread(threadBoundInfo);
                                                else
                                                    ThrowLogBeginToInterfaceThread(threadBoundInfo);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        ThrowLogEmptyToInterfaceThread(threadBoundInfo.uNumberingSchema);
                                    }
                                    ThrowStringToInterfaceThread(E, "The log reading caught an exception while operating on an invalid utf-8 sequence.  You should consider checking the  appropriate box in the string filter configuration to ignore invalid sequences (and also fix the subsystem that created the message).  The native error text is \n" + E.Message,
                                        MessageBoxIcon.Stop, MessageBoxButtons.OK);
                                    throw new ArgumentOutOfRangeException();
                                }
                                else
                                {
                                    TRACE_ITEM("WORKER3: Catching general exception while executing job ");
                                    throw;
                                }
                            }
                        } // while (true)
                    }
                    catch (WorkerThreadNoWorkException)
                    {
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                        break;	// it's a signal that the form is going away
                    }
                    catch (InvalidOperationException)
                    {
                        break;	// it's a signal that the form is going away
                    }
                    catch (Exception E)
                    {
                        ThrowStringToInterfaceThread(E,
                        "The log reading thread caught an unexpected exception. The log reading might fail.",
                            MessageBoxIcon.Stop, MessageBoxButtons.OK);
                        break;	// unknown "fatal" problem, we're going down
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception E)
            {
                ThrowStringToInterfaceThread(E,
                "The log reading thread caught an unexpected exception. The log reading might fail.",
                    MessageBoxIcon.Stop, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Refresh goes through the filtered wrapper rather than through the raw reader.
        /// </summary>
        void ReadThread_RefreshLog(FilteredReader logReader)
        {
            logReader.refresh_log();
        }
    }
    #endregion
}
