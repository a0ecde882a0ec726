/*
 * Handles the log window's Filter menu, stored-filter banks, search/seek and global time range
 * tool strip commands. Filter changes go through PushThisFilterOntoUndoStack, which records named,
 * ad hoc and combined XML in m_filterStringStack1. The handlers that apply a filter then rebuild
 * m_interfaceLogReader's filter from the combined XML and cancel the worker's current operation.
 * They also clear loaded and selected rows, pick a seek task (log start or last focused time) and
 * wake the worker. Searches build a FilteredReader over m_interfaceLogReader, keep it in
 * m_interfaceSearchReader for the "again" commands, and run it through searchInInterfaceThread,
 * which either focuses a match that is already loaded or reloads the view around it.
 */
namespace PELMEDEX.LogViewer
{
    using PELMEDEX;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public partial class LogWindow : Form
    {
        #region tool strip Filter menu
        /// <summary>
        /// Opens the filter configuration dialog seeded with the current named and ad hoc XML from
        /// the undo stack. On OK it builds the new filters, pushes them, and restarts reading under
        /// the new combined filter.
        /// </summary>
        private void filterConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FilterConfigDlg filterConfigForm = new FilterConfigDlg(this);

            MDIMainForm parent = MdiParent as MDIMainForm;

            // The dialog edits the parent's filter config object directly; a clone of it is
            // written back after the dialog closes.
            filterConfigForm.localConfig = parent.m_config.filterCfgConfig;

            filterConfigForm.LoadFilterSpec(m_filterStringStack1.CurrentNamedXml, m_filterStringStack1.CurrentAdHocXml);
            DialogResult rc = filterConfigForm.ShowDialog(this);
            try
            {
                // This copy-back runs whatever the dialog result was, so config edits are kept
                // even when the user cancels; errors here are swallowed so they cannot block
                // applying the filter.
                if (parent != null && filterConfigForm.localConfig != null)
                {
                    parent.m_config.filterCfgConfig = filterConfigForm.localConfig.clone();
                }
            }
            catch (Exception) { }
            if (DialogResult.OK == rc)
            {
                // The worker is cancelled before any shared reading state is touched, so it stops
                // filling m_LoadedEntries under the old filter.
                m_workerThreadReaderControl.cancel_operation();

                ILogFilter namedFilters, adhocFilters;
                try
                {
                    // PushThisFilterOntoUndoStack pushes only as its last step, so if building or
                    // pushing throws, the stack top and the active filter are both left as they
                    // were.
                    filterConfigForm.build_filter_spec(out namedFilters, out adhocFilters);
                    PushThisFilterOntoUndoStack(namedFilters, adhocFilters);
                }
                catch (Exception e1)
                {
                    ShowStandardException(e1, "There was a problem creating the filter object for your new filter specification.  The current filter was left unchanged");
                    // The worker was cancelled above, so it is woken again here to carry on with
                    // the unchanged filter before returning.
                    m_workerThreadWakeUp.Set();
                    return;
                }

                // Every reload path in this file advances this counter before clearing the loaded
                // entries.
                m_uCurrentNumberingSchema++;
                m_bLogHasNoRows = false;
                m_bShowLeadingLoadingRow = false;
                m_bShowTrailingLoadingRow = false;
                m_LoadedEntries.Clear();
                m_SelectedItems.Clear();
                // Forgetting the known beginning and end of data is needed because under a new
                // filter the first and last matching rows can differ.
                m_LoadedEntries.knownBOD = null;
                m_LoadedEntries.knownEOD = null;
                // With no last focused timestamp the worker seeks to the log start; otherwise it
                // seeks to a copy of that timestamp, so the view reopens near where the user was.
                if (m_LastFocusedTimestamp == null)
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
                // The focused message was just set to null, so the anchor becomes null too.
                m_anchoredItem = m_focusedMessage;
                UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
                InvalidateAllItems();
                InternalFocusedItemChanged();
                InternalSelectedItemsChanged();

                // The reader's filter is rebuilt from the combined XML just pushed, so what runs
                // always matches the stack top rather than the dialog's own objects.
                m_interfaceLogReader.filter = ILogFilter.create_from_xml(m_filterStringStack1.CurrentCombinedXml);
                recalc_time_range_reader();
                // Order matters: the interface reader gets the filter and the time range reader is
                // recalculated before the filter is handed to the worker and the worker is woken.
                marshal_new_filter_to_worker_thread();
                m_workerThreadWakeUp.Set();
            }
        } // filterConfigToolStripMenuItem_Click()

        /// <summary>
        /// Disables every sub-filter of the named filter set, keeping them in the spec, and
        /// replaces the ad hoc part with an AND that has no operands, then reloads the log the same
        /// way as the config handler.
        /// </summary>
        private void filterClearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_workerThreadReaderControl.cancel_operation();

                // The named filter is rebuilt from its XML, so disabling sub-filters changes this
                // new object, not anything already stored on the stack.
                ILogFilter namedFilters = ILogFilter.create_from_xml(m_filterStringStack1.CurrentNamedXml);
                if (namedFilters == null)
                    throw new Exception("An internal error occurred while adjusting your filters");

                // Only a container exposes sub-operations; a named filter that is not a container
                // is pushed unchanged and stays enabled.
                if (namedFilters is ILogFilterContainer)
                {
                    System.Collections.Generic.List<ILogFilter> v = new System.Collections.Generic.List<ILogFilter>();
                    ((ILogFilterContainer)namedFilters).get_sub_operations(v);
                    foreach (ILogFilter i in v)
                    {
                        i.set_enabled(false);
                    }
                }

                // The ad hoc part is an AND with no operands; the combined XML comes from
                // PushThisFilterOntoUndoStack after optimizing both parts.
                PushThisFilterOntoUndoStack(namedFilters, new LogFilterOperatorAnd());

                // Here the new filter is applied and handed to the worker before the view state is
                // reset. All of it sits in one try, so any failure shows the message below.
                m_interfaceLogReader.filter = ILogFilter.create_from_xml(m_filterStringStack1.CurrentCombinedXml);
                recalc_time_range_reader();
                marshal_new_filter_to_worker_thread();

                m_uCurrentNumberingSchema++;
                m_LoadedEntries.Clear();
                m_SelectedItems.Clear();
                m_LoadedEntries.knownBOD = null;
                m_LoadedEntries.knownEOD = null;

                if (m_LastFocusedTimestamp == null)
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
                m_anchoredItem = m_focusedMessage;
                UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
                InvalidateAllItems();
                InternalFocusedItemChanged();
                InternalSelectedItemsChanged();

                m_bLogHasNoRows = false;
                m_bShowLeadingLoadingRow = false;
                m_bShowTrailingLoadingRow = false;

                m_workerThreadWakeUp.Set();

            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while changing the filter.");
            }
        } // filterClearAllToolStripMenuItem_CLick()

        /// <summary>
        /// Maps the clicked trace-level menu item to a byte mask and adds it as an include filter
        /// through add_current_message_to_filter_common.
        /// </summary>
        private void filterSetTraceLevel_Click(object sender, EventArgs e)
        {
            try
            {
                byte mask;
                if (sender == filterSetTraceLevelAllToolStripMenuItem)
                {
                    mask = 0x64;
                }
                else if (sender == filterSetTraceLevelVerboseToolStripMenuItem)
                {
                    mask = 0x63;
                }
                else if (sender == filterSetTraceLevelNotesToolStripMenuItem)
                {
                    mask = 0x50;
                }
                else if (sender == filterSetTraceLevelStatusToolStripMenuItem)
                {
                    mask = 0x3C;
                }
                else if (sender == filterSetTraceLevelWarningToolStripMenuItem)
                {
                    mask = 0x28;
                }
                else if (sender == filterSetTraceLevelErrorToolStripMenuItem)
                {
                    mask = 0x14;
                }
                else if (sender == filterSetTraceLevelCriticalToolStripMenuItem)
                {
                    mask = IMAGE_CTRL_ADDTOPIC;
                }
                else
                {
                    // Any other sender carries its mask in Tag. A null sender or a non-menu-item
                    // sender throws on the Tag access, and a Tag that cannot convert to a byte
                    // throws, and all of these reach the catch below.
                    mask = Convert.ToByte((sender as ToolStripMenuItem).Tag);
                }
                // The second argument true makes this an include filter rather than an exclude
                // one.
                add_current_message_to_filter_common(new LogFilterOnTraceLevel(mask), true /*is_include*/);
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while setting the trace level filter");
            }
        } // filterSetTraceLevel_Click()
        #endregion

        #region tool strip Filter->bank stuff
        /* Tag = source string pair */
        private void bankAdHoc_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A bank dropdown's Tag holds a StringPair only while the bank is full. Items from
            // index 1 on are enabled only then, and item 0 is never changed here.
            try
            {
                ToolStripDropDown s = (ToolStripDropDown)sender;
                for (int i = 1; i < s.Items.Count; i++)
                {
                    s.Items[i].Enabled = (s.Tag != null && (s.Tag is Helpers.StringPair));
                }
            }
            catch (Exception) { }
        } // bankAdHoc_Opening()


        /// <summary>
        /// Snapshots the current named and ad hoc XML into bank 1, 2 or 3, chosen by the menu
        /// item's integer Tag, and marks that bank's button as full.
        /// </summary>
        private void bankAdHoc_BankIt(object sender, EventArgs e)
        {
            try
            {
                // The pair holds the XML strings taken at this moment, so later filter changes do
                // not alter what is banked.
                Helpers.StringPair newPair = new Helpers.StringPair(m_filterStringStack1.CurrentNamedXml, m_filterStringStack1.CurrentAdHocXml);

                // A Tag outside 1 to 3 falls through and does nothing; a Tag that is not a boxed
                // int throws InvalidCastException, which is caught below.
                switch ((int)(sender as ToolStripMenuItem).Tag)
                {
                    case 1:
                        buttonBankAdHoc1ToolStripButton.Text = "Stored Filter 1 (Full)";
                        buttonBankAdHoc1ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_document.Image"));
                        // This dropdown Tag is what bankAdHoc_Opening checks and bankAdHoc_SetIt
                        // reads back.
                        buttonBankAdHoc1ToolStripDropDown.Tag = newPair;
                        break;
                    case 2:
                        buttonBankAdHoc2ToolStripButton.Text = "Stored Filter 2 (Full)";
                        buttonBankAdHoc2ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_document.Image"));
                        buttonBankAdHoc2ToolStripDropDown.Tag = newPair;
                        break;
                    case 3:
                        buttonBankAdHoc3ToolStripButton.Text = "Stored Filter 3 (Full)";
                        buttonBankAdHoc3ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_document.Image"));
                        buttonBankAdHoc3ToolStripDropDown.Tag = newPair;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while operating on the filter");
            }
        } // bankAdHoc_BankIt()
        /// <summary>
        /// Reverses bankAdHoc_BankIt for the bank chosen by the integer Tag. Once the dropdown Tag
        /// is null, Opening disables the bank's items and SetIt only beeps.
        /// </summary>
        private void bankAdHoc_ClearIt(object sender, EventArgs e)
        {
            try
            {
                switch ((int)(sender as ToolStripMenuItem).Tag)
                {
                    case 1:
                        buttonBankAdHoc1ToolStripButton.Text = "Stored Filter 1 (Empty)";
                        buttonBankAdHoc1ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_empty.Image"));
                        buttonBankAdHoc1ToolStripDropDown.Tag = null;
                        break;
                    case 2:
                        buttonBankAdHoc2ToolStripButton.Text = "Stored Filter 2 (Empty)";
                        buttonBankAdHoc2ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_empty.Image"));
                        buttonBankAdHoc2ToolStripDropDown.Tag = null;
                        break;
                    case 3:
                        buttonBankAdHoc3ToolStripButton.Text = "Stored Filter 3 (Empty)";
                        buttonBankAdHoc3ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_empty.Image"));
                        buttonBankAdHoc3ToolStripDropDown.Tag = null;
                        break;
                }
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while operating on the filter");
            }
        } // bankAdHoc_ClearIt()
        /// <summary>
        /// Applies a banked filter pair by passing it on in a new menu item's Tag, because
        /// filterApplySavedFilterCommonToolStripMenuItem_Click reads its pair from the sender's
        /// Tag.
        /// </summary>
        private void bankAdHoc_SetIt(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem sendingMenuItem = (ToolStripMenuItem)sender;
                // The clicked item's Owner is the bank dropdown whose Tag bankAdHoc_BankIt set.
                ToolStrip owner = sendingMenuItem.Owner;
                Helpers.StringPair s = owner.Tag as Helpers.StringPair;
                if (s == null)
                {
                    // An empty bank gives only a beep and leaves the current filter unchanged.
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                ToolStripMenuItem fwd = new ToolStripMenuItem();
                fwd.Tag = s;

                filterApplySavedFilterCommonToolStripMenuItem_Click(fwd, new EventArgs());
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while operating on the filter");
            }
        } // bankAdHoc_SetIt()
        #endregion

        #region tool strip search/seek stuff
        /// <summary>
        /// A null start means searching from the focused message, and true skips that message, so
        /// repeated clicks move on to the next match.
        /// </summary>
        private void searchOnMsgTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchOnMsgTypeToolStripMenuItem_Click(sender, null, true);
        }

        /// <summary>
        /// Marks the chosen message type as checked in both the forward and backward lists, found
        /// by item Name, and shows its image on the button. It then builds a message-type search
        /// reader and runs it in the direction stored on the item.
        /// </summary>
        private void searchOnMsgTypeToolStripMenuItem_Click(object sender, BinLogBookmark startItem, bool dontMatchCurrentMessage)
        {
            try
            {
                SearchMsgTypeToolStripMenuItem msgTypeItem = sender as SearchMsgTypeToolStripMenuItem;
                if (msgTypeItem == null)
                {
                    throw new Exception("sender is not an expected type");
                }

                foreach (ToolStripMenuItem i in searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems)
                {
                    i.Checked = false;
                }
                foreach (ToolStripMenuItem i in searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems)
                {
                    i.Checked = false;
                }
                ((ToolStripMenuItem)searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems[msgTypeItem.Name]).Checked = true;
                ((ToolStripMenuItem)searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems[msgTypeItem.Name]).Checked = true;

                // The selection and button image are updated before the empty-log check, so the
                // chosen type is kept even when there is nothing to search.
                searchMsgTypeToolStripButton.Image = msgTypeItem.Image;

                if (m_bLogHasNoRows)
                    return;
                // This replaces any earlier search reader, so the forward/backward "again"
                // commands now repeat this message-type search instead of a previous string
                // search.
                m_interfaceSearchReader = new FilteredReader();
                m_interfaceSearchReader.source = m_interfaceLogReader;
                ILogFilter filter = new LogFilterOnUserMsgType(msgTypeItem.m_msgType);
                m_interfaceSearchReader.filter = filter;

                // The direction comes from the item's m_direction, not from which button or list
                // started the search.
                searchCommonAgainToolStripMenuItem_Click(sender, startItem, dontMatchCurrentMessage, msgTypeItem.m_direction);
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while searching for the message type.");
            }
        } // searchOnMsgTypeToolStripMenuItem_Click()

        /* used to set starting point for seek */
        private void searchFirstMsgTypeToolStripButton_Click(object sender, EventArgs e)
        {
            // Finds a start point and searches forward from it, including the start itself. The
            // start is the first loaded row when the beginning of data is loaded; otherwise it is
            // the first message the interface reader yields in a forward scan.
            try
            {
                if (m_bLogHasNoRows)
                    return;
                BinLogBookmark seekItem = null;
                if (m_LoadedEntries.IsLoadedBOD)
                {
                    seekItem = m_LoadedEntries.bookmark_front();
                }
                else
                {
                    LogMessage m = new LogMessage();
                    // With a null start bookmark the scan begins at the reader's edge in the given
                    // direction. The found bookmark is cloned so the seek keeps its own copy apart
                    // from the temporary message m.
                    if (m_interfaceSearchThreadCtrl.do_search(m_interfaceLogReader, null, m, false, FilteredReader.EScanDirection.eScanDirection_Forward))
                        seekItem = m.bookmark().clone();
                }
                // If the log yields no message, the button does nothing.
                if (seekItem == null)
                    return;
                // Passing false lets the start message itself be the match, so a first message of
                // the chosen type is found and not skipped.
                searchNextMsgTypeToolStripButton_Click(seekItem, false);
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while seeking");
            }
        } // searchFirstMsgTypeToolStripButton_Click()

        private void searchPrevMsgTypeToolStripButton_Click(object sender, EventArgs e)
        {
            searchPrevMsgTypeToolStripButton_Click(null, true);
        }
        /// <summary>
        /// Uses the checked item of the backward list and returns quietly when none is checked. The
        /// search direction comes from that item's m_direction.
        /// </summary>
        private void searchPrevMsgTypeToolStripButton_Click(BinLogBookmark startItem, bool dontMatchCurrentMessage)
        {
            try
            {
                ToolStripMenuItem currentSelected = null;

                foreach (ToolStripMenuItem v in searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems)
                {
                    if (v.Checked)
                    {
                        currentSelected = v;
                        break;
                    }
                }

                if (currentSelected == null)
                    return;
                searchOnMsgTypeToolStripMenuItem_Click(currentSelected, startItem, dontMatchCurrentMessage);
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while seeking");
            }
        } // searchPrevMsgTypeToolStripButton_Click()

        /// <summary>
        /// Changes the selected message type without searching. The sender's Tag is the Name of the
        /// type item, and any failure, such as an unknown name, is swallowed and leaves the
        /// selection as it was.
        /// </summary>
        private void searchOnMsgTypeSetTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem senderItem = sender as ToolStripMenuItem;
                ToolStripMenuItem typeItem = searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems[(string)senderItem.Tag] as ToolStripMenuItem;
                foreach (ToolStripMenuItem i in searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems)
                {
                    i.Checked = false;
                }
                foreach (ToolStripMenuItem i in searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems)
                {
                    i.Checked = false;
                }
                ((ToolStripMenuItem)(searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems[typeItem.Name])).Checked = true;
                ((ToolStripMenuItem)(searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems[typeItem.Name])).Checked = true;
                searchMsgTypeToolStripButton.Image = typeItem.Image;
            }
            catch (Exception) { }
        } // searchOnMsgTypeSetTypeToolStripMenuItem_Click()

        /* find the current (new) selected item + direction and go */
        private void searchNextMsgTypeToolStripButton_Click(object sender, EventArgs e)
        {
            // null and true search from the focused message and skip it, so each click moves to
            // the next match.
            searchNextMsgTypeToolStripButton_Click(null, true);
        }
        /// <summary>
        /// Same as the backward variant, but takes the checked item from the forward list.
        /// </summary>
        private void searchNextMsgTypeToolStripButton_Click(BinLogBookmark startItem, bool dontMatchCurrentMessage)
        {
            try
            {
                ToolStripMenuItem currentSelected = null;

                foreach (ToolStripMenuItem v in searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems)
                {
                    if (v.Checked)
                    {
                        currentSelected = v;
                        break;
                    }
                }

                if (currentSelected == null)
                    return;
                searchOnMsgTypeToolStripMenuItem_Click(currentSelected, startItem, dontMatchCurrentMessage);
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while seeking");
            }
        } // searchNextMsgTypeToolStripButton_Click()

        /// <summary>
        /// Mirrors the first-message button: it starts from the last loaded row when the end of
        /// data is loaded, otherwise from the last message a backward scan yields. It then searches
        /// backward, including that start.
        /// </summary>
        private void searchLastMsgTypeToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_bLogHasNoRows)
                    return;
                BinLogBookmark seekItem = null;
                if (m_LoadedEntries.IsLoadedEOD)
                {
                    seekItem = m_LoadedEntries.bookmark_back();
                }
                else
                {
                    LogMessage m = new LogMessage();
                    if (m_interfaceSearchThreadCtrl.do_search(m_interfaceLogReader, null, m, false, FilteredReader.EScanDirection.eScanDirection_Backward))
                        seekItem = m.bookmark().clone();
                }
                if (seekItem == null)
                    return;
                searchPrevMsgTypeToolStripButton_Click(seekItem, false);
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while seeking");
            }
        } // searchLastMsgTypeToolStripButton_Click()

        internal void searchForwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchCommonToolStripMenuItem_Click(sender, e, FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        internal void searchBackwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchCommonToolStripMenuItem_Click(sender, e, FilteredReader.EScanDirection.eScanDirection_Backward);
        }

        /// <summary>
        /// Shows the find dialog filled in with the last text and flags. On OK with non-empty text
        /// it stores those choices, saves the case, regexp and ignore-invalid flags to the parent
        /// config, builds a string filter and starts the search.
        /// </summary>
        private void searchCommonToolStripMenuItem_Click(object sender, EventArgs e, FilteredReader.EScanDirection eDirection)
        {
            try
            {
                if (m_bLogHasNoRows)
                    return;
                // A thread id of 0 means there is no focused message, and the same-thread option
                // is then disabled in the dialog.
                ulong currentThreadId = 0;
                if (m_focusedMessage != null)
                    currentThreadId = m_focusedMessage.thread_id();

                FindStringDialog dlg = new FindStringDialog();
                dlg.Icon = this.Icon;
                dlg.SearchDirection = eDirection;
                dlg.SearchText = m_SearchDlgLastText;
                dlg.filterModeFlags = m_SearchDlgLastFlags;
                // The include-function-name format flag is set only when the window shows function
                // names; of the last format flags, only the ignore-invalid-sequence one is carried
                // over.
                dlg.filterFormatFlags = m_bShowFunctionName ? LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName : 0;
                if ((m_SearchDlgLastFlags2 & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0)
                    dlg.filterFormatFlags |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq;
                if (currentThreadId == 0)
                {
                    dlg.DisableControls(LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread);
                }
                DialogResult rc = dlg.ShowDialog();
                if ((DialogResult.OK == rc) &&
                    (dlg.SearchText != null) &&
                    (dlg.SearchText != string.Empty))
                {
                    // The dialog can change the direction, so the user's choice there overrides
                    // the one the menu command passed in.
                    eDirection = dlg.SearchDirection;
                    m_SearchDlgLastText = dlg.SearchText;
                    m_SearchDlgLastFlags = dlg.filterModeFlags;
                    m_SearchDlgLastFlags2 = dlg.filterFormatFlags;

                    MDIMainForm parent = MdiParent as MDIMainForm;
                    // Any failure in saving the flags to the parent config, such as having no MDI
                    // parent, is swallowed so the search still runs.
                    try
                    {
                        parent.Config.logWindowConfig.FindDlgICase = ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) > 0);
                        parent.Config.logWindowConfig.FindDlgRegExp = ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0);
                        parent.Config.logWindowConfig.FindDlgIgnoreInvalidSeq = ((m_SearchDlgLastFlags2 & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0);
                    }
                    catch (Exception) { }

                    m_interfaceSearchReader = new FilteredReader();
                    m_interfaceSearchReader.source = m_interfaceLogReader;
                    ILogFilter filter;
                    // The thread-id filter is ANDed in only when the same-thread flag is set and a
                    // nonzero thread id was found; otherwise the plain string filter is used.
                    if (((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread) > 0) &&
                        (currentThreadId > 0))
                    {
                        filter = new LogFilterOperatorAnd(new LogFilterOnString(dlg.SearchText, dlg.filterModeFlags, dlg.filterFormatFlags),
                            new LogFilterOnThreadId(currentThreadId));
                    }
                    else
                    {
                        filter = new LogFilterOnString(dlg.SearchText, dlg.filterModeFlags, dlg.filterFormatFlags);
                    }
                    m_interfaceSearchReader.filter = filter;

                    // A null start and true search from the focused message and skip it.
                    searchCommonAgainToolStripMenuItem_Click(sender, null, true, eDirection);
                }
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An exception was caught while setting up the search operation");
            }
        } // searchForwardToolStripMenuItem_Click()

        internal void searchForwardAgainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses m_interfaceSearchReader; with no reader yet the common handler opens the find
            // dialog instead.
            searchCommonAgainToolStripMenuItem_Click(sender, null, true, FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        internal void searchBackwardAgainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchCommonAgainToolStripMenuItem_Click(sender, null, true, FilteredReader.EScanDirection.eScanDirection_Backward);
        }

        /// <summary>
        /// Repeats the stored search. When none exists yet it opens the find dialog, which sets a
        /// reader and calls back here; with an empty log it does nothing.
        /// </summary>
        private void searchCommonAgainToolStripMenuItem_Click(object sender, BinLogBookmark startItem, bool dontMatchCurrentMessage, FilteredReader.EScanDirection eDirection)
        {
            if (m_bLogHasNoRows)
                return;
            if (m_interfaceSearchReader == null)
            {
                searchCommonToolStripMenuItem_Click(sender, new EventArgs(), eDirection);
                return;
            }

            searchInInterfaceThread(m_interfaceSearchReader, startItem, dontMatchCurrentMessage, eDirection);
        }
        #endregion

        #region tool strip globel time range
        /// <summary>
        /// Opens the global time range dialog with the whole-log bounds, the current clamps and the
        /// time zone settings. On OK it passes the chosen bounds to SetGlobalTimeRangeLimits.
        /// </summary>
        private void buttonGlobalRimeRangeSet_Click(object sender, EventArgs e)
        {
            try
            {
                global_time_range_dialog dlgR = new global_time_range_dialog();
                dlgR.initialize(m_tmWholeLogStart.m_time.m_TimeValue,
                    m_tmWholeLogEnd.m_time.m_TimeValue,
                    m_tmGlobalTimeClampLo.m_TimeValue,
                    m_tmGlobalTimeClampHi.m_TimeValue, TimeZoneOption, LogTimeZoneOffset, MyTimeZoneOffset);
                try
                {
                    // The dialog icon is made from a bitmap with Cyan made transparent; if that
                    // fails the dialog keeps its default icon.
                    Bitmap bm = (Bitmap)resources.GetObject("time_range.Image");
                    bm.MakeTransparent(Color.Cyan);
                    IntPtr ptr = bm.GetHicon();
                    Icon small_Icon = System.Drawing.Icon.FromHandle(ptr);
                    dlgR.Icon = small_Icon;
                }
                catch (Exception) { }
                if (DialogResult.OK == dlgR.ShowDialog())
                {
                    ToolStripMenuItem fwd = new ToolStripMenuItem();
                    // SetGlobalTimeRangeLimits reads the range from its sender's Tag as "lo|hi",
                    // so a new menu item is built only to carry that string.
                    fwd.Tag = dlgR.global_time_clamp_lo() + "|" + dlgR.global_time_clamp_hi();
                    fwd.Text = "Dummy tool strip item";
                    SetGlobalTimeRangeLimits(fwd, new EventArgs());
                }
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while adjusting the time range filter.");
            }
        } // buttonGlobalRimeRangeSet_Click()

        /* User selects begin of global rime range */
        private void buttonGlobalRimeRangeSetBegin_Click(object sender, EventArgs e)
        {
            // Needs a selection; with none it beeps and leaves the range unchanged.
            try
            {
                if (m_SelectedItems.Count == 0)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }
                // The first selected item's timestamp becomes the low bound, and the text after
                // "|" is left empty.
                MessageTimestamp ts = m_SelectedItems[0].timestamp();
                ToolStripMenuItem fwd = new ToolStripMenuItem();
                fwd.Tag = ts.m_time.m_TimeValue + "|";
                fwd.Text = "Dummy tool strip item";
                SetGlobalTimeRangeLimits(fwd, new EventArgs());
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while adjusting the time range filter.");
            }
        } // buttonGlobalRimeRangeSetBegin_Click()

        /* User selects end of global rime range */
        private void buttonGlobalRimeRangeSetEnd_Click(object sender, EventArgs e)
        {
            // Needs a selection; with none it beeps and leaves the range unchanged.
            try
            {
                if (m_SelectedItems.Count == 0)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }
                // The last selected item gives the high bound, e.g. with three selected items
                // index 2 is used; the text before "|" is left empty.
                MessageTimestamp ts = m_SelectedItems[m_SelectedItems.Count - 1].timestamp();
                ToolStripMenuItem fwd = new ToolStripMenuItem();
                fwd.Tag = "|" + ts.m_time.m_TimeValue;
                fwd.Text = "Dummy tool strip item";
                SetGlobalTimeRangeLimits(fwd, new EventArgs());
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while adjusting the time range filter.");
            }
        } // buttonGlobalRimeRangeSetEnd_Click()

        private void buttonGlobalRimeRangeUnset_Click(object sender, EventArgs e)
        {
            try
            {
                // Sets the range from the whole log's start time up to REALLY_HIGH_TIME_VALUE,
                // covering the log from its first message onward.
                ToolStripMenuItem fwd = new ToolStripMenuItem();
                fwd.Tag = (m_tmWholeLogStart.m_time.m_TimeValue.ToString()) + "|" + (LogWindow.REALLY_HIGH_TIME_VALUE).ToString();
                fwd.Text = "Dummy tool strip item";
                SetGlobalTimeRangeLimits(fwd, new EventArgs());
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred while adjusting the time range filter.");
            }
        } // buttonGlobalRimeRangeUnset_Click()
        #endregion

        #region tool strip saved filters stuff
        /// <summary>
        /// Rebuilds the saved-filters submenu each time it opens, so it reflects the current saved
        /// filters; a "(none)" entry is added when nothing was appended. Errors are swallowed so
        /// the menu still opens.
        /// </summary>
        private void filterSavedFiltersToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                filterSavedFiltersToolStripMenuItem.DropDownItems.Clear();
                append_toggled_saved_filters(filterSavedFiltersToolStripMenuItem);
                if (filterSavedFiltersToolStripMenuItem.DropDownItems.Count == 0)
                {
                    filterSavedFiltersToolStripMenuItem.DropDownItems.Add("(none)");
                }
            }
            catch (Exception)
            { }
        } // filterSavedFiltersToolStripMenuItem_DropDownOpening()

        /// <summary>
        /// Applies a StringPair of named and ad hoc XML taken from the sender's Tag: it pushes it
        /// onto the undo stack, builds the combined filter, then resets the view and restarts the
        /// worker the same way as the config dialog handler.
        /// </summary>
        private void filterApplySavedFilterCommonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem sendingMenuItem = sender as ToolStripMenuItem;
                if (sendingMenuItem == null || sendingMenuItem.Tag == null || !(sendingMenuItem.Tag is Helpers.StringPair))
                {
                    // A wrong Tag type also raises this exception, and the outer catch reports it.
                    throw new ArgumentNullException("The menu item data is not a string pair, which is unexpected at this time");
                }
                ILogFilter ilf = null;
                // If the push or the build fails, the handler returns before the worker is
                // cancelled, so reading goes on under the previous filter.
                try
                {
                    Helpers.StringPair s = sendingMenuItem.Tag as Helpers.StringPair;
                    PushThisFilterOntoUndoStack(s.First, s.Second);
                    ilf = ILogFilter.create_from_xml(m_filterStringStack1.CurrentCombinedXml);
                }
                catch (Exception e1)
                {
                    ShowStandardException(e1, "There was a problem creating the filter object for your new filter specification. The current filter was left unchanged.");
                    return;
                }

                m_workerThreadReaderControl.cancel_operation();

                m_uCurrentNumberingSchema++;
                m_bLogHasNoRows = false;
                m_bShowLeadingLoadingRow = false;
                m_bShowTrailingLoadingRow = false;
                m_LoadedEntries.Clear();
                m_SelectedItems.Clear();
                m_LoadedEntries.knownBOD = null;
                m_LoadedEntries.knownEOD = null;
                if (m_LastFocusedTimestamp == null)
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
                m_anchoredItem = m_focusedMessage;
                UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
                InvalidateAllItems();
                InternalFocusedItemChanged();
                InternalSelectedItemsChanged();

                // ilf was built from the combined XML pushed above, so the reader's filter matches
                // the stack top.
                m_interfaceLogReader.filter = ilf;
                recalc_time_range_reader();
                marshal_new_filter_to_worker_thread();

                m_workerThreadWakeUp.Set();
            }
            catch (Exception e1)
            {
                ShowStandardException(e1, "An error occurred setting your saved filter");
            }
        } // filterApplySavedFilterCommonToolStripMenuItem_Click()
        #endregion

        #region common code and save off current filter in stack
        /// <summary>
        /// Runs the reader in the given direction on the interface thread, from searchStart or,
        /// when that is null, from the focused message. A match that is already loaded just gets
        /// focus and selection. Any other match makes the loaded rows be replaced by the match
        /// alone, and the worker then fills in around it. It returns true when a match was focused.
        /// </summary>
        private bool searchInInterfaceThread(FilteredReader reader, BinLogBookmark searchStart, bool dontMatchCurrentMessage, FilteredReader.EScanDirection eDirection)
        {
            bool success = false;
            try
            {
                if (m_bLogHasNoRows)
                    return false;
                if (reader == null)
                    return false;
                // The wait cursor is set and both windows are repainted before the search blocks
                // the UI thread.
                Cursor.Current = Cursors.WaitCursor;
                MDIMainForm parent = MdiParent as MDIMainForm;
                if (parent != null)
                    parent.Update();
                this.Update();

                LogMessage m = new LogMessage();
                BinLogBookmark b = searchStart;
                // Cloning gives do_search its own bookmark object instead of the focused message's
                // one.
                if (b == null && m_focusedMessage != null)
                    b = m_focusedMessage.bookmark().clone();
                // On no match the status bar says so, and the exception thrown here goes to the
                // beep handler below, so "not found" shows no dialog.
                if (!m_interfaceSearchThreadCtrl.do_search(reader, b, m, dontMatchCurrentMessage, eDirection))
                {
                    SetStatusBarLabel("Match not found");
                    throw new ArgumentOutOfRangeException();
                }

                // A match already among the loaded rows needs no reload; focus, anchor and
                // selection just move to it.
                if (m_LoadedEntries.ContainsKey(m))
                {
                    success = true;
                    // The previously focused row is invalidated so it is redrawn without focus.
                    if (m_focusedMessage != null)
                        InvalidateItem(m_focusedMessage);
                    m_focusedMessage = m;
                    m_anchoredItem = m_focusedMessage;
                    InternalFocusedItemChanged();
                    InternalClearSelectedItemsWithInvalidate();
                    InternalSelectItem(m, InvalidateFlags.FLAG_INVALIDATE);
                    EnsureItemVisible(m);
                    InternalSelectedItemsChanged();
                }
                if (!success)
                {
                    // The worker is cancelled before m_LoadedEntries is rebuilt, and the counter
                    // is advanced, as in every other reload path in this file.
                    m_workerThreadReaderControl.cancel_operation();
                    m_uCurrentNumberingSchema++;
                    success = true;
                    m_firstVisibleMsg = m;
                    m_LoadedEntries.Clear();
                    // The loaded entries now hold only the match, which is also the first visible
                    // and focused row.
                    m_LoadedEntries.add_front(m);
                    m_bLogHasNoRows = false;
                    m_bShowLeadingLoadingRow = false;
                    m_bShowTrailingLoadingRow = false;
                    m_focusedMessage = m;
                    m_anchoredItem = m_focusedMessage;
                    m_SelectedItems.Clear();
                    // No invalidation here, since InvalidateAllItems follows right after.
                    InternalSelectItem(m_firstVisibleMsg, InvalidateFlags.FLAG_NO_INVALIDATE);
                    InvalidateAllItems();
                    InternalSelectedItemsChanged();
                    InternalFocusedItemChanged();
                    // Unlike the filter handlers, no seek is requested: the task is eTaskNormal
                    // with no time, and the worker is then woken.
                    m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskNormal;
                    m_InterfaceReadThreadTime = null;
                    m_workerThreadWakeUp.Set();
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                System.Media.SystemSounds.Beep.Play();
            }
            catch (ApplicationException x)
            {
                // An ApplicationException whose message contains "utf" (case-insensitive) gets a
                // specific hint about the ignore-invalid-sequence option; any other one gets the
                // standard report.
                if (x.Message.IndexOf("utf", StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    MessageBox.Show("The log reading caught an exception while operating on an invalid utf-8 sequence.  You should consider checking the " +
                        " appropriate box in the search dialog to ignore invalid sequences (and also fix the subsystem that created the message).",
                        "PELMEDEX Log Viewer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    ShowStandardException(x, "An exception was caught while searching for the item");
                }
            }
            catch (Exception e)
            {
                ShowStandardException(e, "An exception was caught while searching for the item");
            }
            // Every exception is caught above, so the cursor is restored on every path that set
            // it; the early returns happen before the wait cursor is set.
            Cursor.Current = Cursors.Default;
            return success;
        }

        /// <summary>
        /// Records a new filter state. The named and ad hoc XML are stored as given, and the
        /// combined XML comes from the optimized parts: both parts null gives a no-op filter, and a
        /// single null part leaves the other alone. Two parts are ORed only when both given tops
        /// were LogFilterOperatorOr and are ANDed otherwise. For example, named = Or(a,b) and ad
        /// hoc = And(c) combine as And.
        /// </summary>
        private void PushThisFilterOntoUndoStack(ILogFilter namedFilters, ILogFilter adhocFilters)
        {
            // The XML is taken before optimizing, so the stack keeps the filters as given, and
            // these are the strings later read back through CurrentNamedXml and CurrentAdHocXml.
            string beforeNamed = namedFilters.to_xml();
            string beforeAdHoc = adhocFilters.to_xml();
            string combined;

            // The Or tests are taken before filter_optimize, whose result may have a different top
            // node or be null.
            bool bApplyingSavedOr = namedFilters is LogFilterOperatorOr;
            bool bApplyFreeFormOr = adhocFilters is LogFilterOperatorOr;
            namedFilters = Helpers.filter_optimize(namedFilters);
            adhocFilters = Helpers.filter_optimize(adhocFilters);
            if (namedFilters == null && adhocFilters == null)
            {
                combined = ((ILogFilter)(new LogFilterNoop())).to_xml();
            }
            else if (namedFilters == null)
            {
                combined = adhocFilters.to_xml();
            }
            else if (adhocFilters == null)
            {
                combined = namedFilters.to_xml();
            }
            else
            {
                if (bApplyingSavedOr && bApplyFreeFormOr != false)
                {
                    combined = Helpers.filter_optimize(new LogFilterOperatorOr(namedFilters, adhocFilters)).to_xml();
                }
                else
                {
                    combined = Helpers.filter_optimize(new LogFilterOperatorAnd(namedFilters, adhocFilters)).to_xml();
                }
            }
            // The stack receives named, ad hoc and combined XML in that order; nothing is pushed
            // if any step above throws.
            m_filterStringStack1.push(beforeNamed, beforeAdHoc, combined);
        }

        // passed string args are XML versions of ILogFilter
        private void PushThisFilterOntoUndoStack(string namedFilterXml, string adhocFilterXml)
        {
            // Parses both XML strings and delegates; parse errors propagate to the caller, which
            // reports them and leaves the current filter in place.
            PushThisFilterOntoUndoStack(ILogFilter.create_from_xml(namedFilterXml), ILogFilter.create_from_xml(adhocFilterXml));
        }
        #endregion
    }
}
