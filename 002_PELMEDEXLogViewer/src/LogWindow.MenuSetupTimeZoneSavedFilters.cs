/*
 * Builds the log window's message-type search menus, trace-level filter menu and three ad-hoc
 * filter banks, works out the local and the log's time zone offsets in minutes, checks each log's
 * UUID, saves and loads the user's filter tree as XML, and opens fresh readers over the same log
 * files. The menu setup methods add items that share click handlers and tell items apart by the
 * value stored in each item's Tag. DiscoverLogsTimeZone falls back to m_MyTimeZoneOffset on every
 * failure, so DiscoverMyTimeZone has to run first for that fallback to mean anything.
 * write_saved_filters flattens the top container into named filters plus a union flag, and
 * import_saved_filters rebuilds it as an And or Or of labeled, disabled filters.
 * pseudo_clone_log_reader reopens the same files and copies each original reader's time offset
 * onto the new reader.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form {
        #region Event Handlers


        #region search on msg_type

        // configure search type menus
        void SetupSearchOnMsgTypeMenus()
        {
            // Any exception is swallowed with no message, so a failure partway through leaves the
            // menus holding only the items added before it.
            try {
                // Each message type gets three items in the same order: a forward search entry, a
                // backward search entry, and an entry in the search-type drop-down. The two
                // SearchMsgTypeToolStripMenuItem entries carry the subtype and scan direction
                // themselves, and all of them share searchOnMsgTypeToolStripMenuItem_Click.
                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Start Tracing", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ACTIVITY_START], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_start_logging, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Start Tracing", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ACTIVITY_START], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_start_logging, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    // Items.Add returns the index of the new item, which is used to reach it again
                    // and set its Tag. The Tag is the enum member's name as a string (for example
                    // "user_msg_type_start_logging"), not the enum value, so the set-type handler
                    // gets a string.
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Start Tracing", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ACTIVITY_START], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_start_logging.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Stop Tracing", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ACTIVITY_STOP], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_stop_logging, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Stop Tracing", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ACTIVITY_STOP], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_stop_logging, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Stop Tracing", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ACTIVITY_STOP], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_stop_logging.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Note", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NOTE], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_note, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Note", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NOTE], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_note, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Note", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NOTE], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_note.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Warning", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.WARNING], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_warning, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Warning", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.WARNING], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_warning, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Warning", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.WARNING], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_warning.ToString();
                }

                // Only the Error pair passes the extra trailing true argument; every other pair
                // uses the constructor without it.
                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Error", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ERROR], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_error, FilteredReader.EScanDirection.eScanDirection_Forward, true));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Error", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ERROR], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_error, FilteredReader.EScanDirection.eScanDirection_Backward, true));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Error", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ERROR], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_error.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Enter Scope", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NLI_ENTER], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_scope_enter, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Enter Scope", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NLI_ENTER], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_scope_enter, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Enter Scope", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NLI_ENTER], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_scope_enter.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Exit Scope", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NLI_EXIT], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_scope_exit, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Exit Scope", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NLI_EXIT], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_scope_exit, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Exit Scope", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.NLI_EXIT], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_scope_exit.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Object Construction", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.CTAI], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_generic_ctor, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Object Construction", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.CTAI], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_generic_ctor, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Object Construction", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.CTAI], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_generic_ctor.ToString();
                }

                searchForwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Object Destruction", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.DTAI], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_generic_dtor, FilteredReader.EScanDirection.eScanDirection_Forward));
                searchBackwardOnMsgTypeFilterToolStripMenuItem.DropDownItems.Add(new SearchMsgTypeToolStripMenuItem("Object Destruction", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.DTAI], (System.EventHandler)this.searchOnMsgTypeToolStripMenuItem_Click, EUserMsgSubtype.user_msg_type_generic_dtor, FilteredReader.EScanDirection.eScanDirection_Backward));
                {
                    int id = this.searchMsgTypeToolStripDropDown.Items.Add(new ToolStripMenuItem("Object Destruction", listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.DTAI], (EventHandler)this.searchOnMsgTypeSetTypeToolStripMenuItem_Click));
                    this.searchMsgTypeToolStripDropDown.Items[id].Tag = EUserMsgSubtype.user_msg_type_generic_dtor.ToString();
                }

                // The toolbar button starts out with the same Error icon that the Error entries
                // above use.
                this.searchMsgTypeToolStripButton.Image = listView1.imagesMessageTypes.Images[(int)LogListView.NMSG_IMAGE_ID.ERROR];
            }
            catch (System.Exception) {
            }
        }
        #endregion

        // highest log trace level to display
        void SetupFilterOnTraceLevelMenus()
        {
            // Each Tag is an int level, from 100 for "All" down to 10 for "Critical Error", and
            // filterSetTraceLevel_Click is shared by all seven items. Given the stated purpose of
            // a highest level to display, choosing "Warning" (40) would include levels 40 and
            // below, such as Error (20), and leave out Status (60) and the Notes levels. As above,
            // any exception is swallowed silently.
            try {
                // These items have no image (null), unlike the message-type items, which take
                // theirs from listView1's image list.
                int id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("All", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 100;

                id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("Verbose Notes", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 99;

                id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("Notes", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 80;

                id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("Status", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 60;

                id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("Warning", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 40;

                id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("Error", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 20;

                id = this.filterSetTraceLevelToolStripDropDown.Items.Add(new ToolStripMenuItem("Critical Error", null, this.filterSetTraceLevel_Click));
                this.filterSetTraceLevelToolStripDropDown.Items[id].Tag = 10;
            }
            catch (System.Exception) {
            }
        }

        // configure bank-ad-hoc filter menus
        void SetupBankAdHocFiltersMenus()
        {
            try {
                // All three banks share the same Opening handler and the same store, apply and
                // clear handlers. The handlers can only tell the banks apart by the bank number
                // that the loops below write into each item's Tag.
                this.buttonBankAdHoc1ToolStripDropDown.Opening += new System.ComponentModel.CancelEventHandler(this.bankAdHoc_Opening);
                this.buttonBankAdHoc1ToolStripDropDown.Items.Add(new ToolStripMenuItem("Store the Current &Filter Here", null, this.bankAdHoc_BankIt));
                this.buttonBankAdHoc1ToolStripDropDown.Items.Add(new ToolStripMenuItem("Apply &this Stored Filter", null, this.bankAdHoc_SetIt));
                this.buttonBankAdHoc1ToolStripDropDown.Items.Add(new ToolStripMenuItem("&Clear this Stored Filter", null, this.bankAdHoc_ClearIt));

                this.buttonBankAdHoc2ToolStripDropDown.Opening += new System.ComponentModel.CancelEventHandler(this.bankAdHoc_Opening);
                this.buttonBankAdHoc2ToolStripDropDown.Items.Add(new ToolStripMenuItem("Store the Current &Filter Here", null, this.bankAdHoc_BankIt));
                this.buttonBankAdHoc2ToolStripDropDown.Items.Add(new ToolStripMenuItem("Apply &this Stored Filter", null, this.bankAdHoc_SetIt));
                this.buttonBankAdHoc2ToolStripDropDown.Items.Add(new ToolStripMenuItem("&Clear this Stored Filter", null, this.bankAdHoc_ClearIt));

                this.buttonBankAdHoc3ToolStripDropDown.Opening += new System.ComponentModel.CancelEventHandler(this.bankAdHoc_Opening);
                this.buttonBankAdHoc3ToolStripDropDown.Items.Add(new ToolStripMenuItem("Store the Current &Filter Here", null, this.bankAdHoc_BankIt));
                this.buttonBankAdHoc3ToolStripDropDown.Items.Add(new ToolStripMenuItem("Apply &this Stored Filter", null, this.bankAdHoc_SetIt));
                this.buttonBankAdHoc3ToolStripDropDown.Items.Add(new ToolStripMenuItem("&Clear this Stored Filter", null, this.bankAdHoc_ClearIt));

                // The foreach casts every item to ToolStripMenuItem, which holds only because this
                // method adds nothing else. Any other item type would throw InvalidCastException,
                // which the empty catch would hide, and the Tags would be left unset. Bank 1 items
                // get Tag 1, bank 2 items get 2, and bank 3 items get 3.
                foreach (ToolStripMenuItem tsmi in buttonBankAdHoc1ToolStripDropDown.Items) {
                    tsmi.Tag = 1;
                }
                foreach (ToolStripMenuItem tsmi in buttonBankAdHoc2ToolStripDropDown.Items) {
                    tsmi.Tag = 2;
                }
                foreach (ToolStripMenuItem tsmi in buttonBankAdHoc3ToolStripDropDown.Items) {
                    tsmi.Tag = 3;
                }
            }
            catch (System.Exception) {
            }
        }

        #endregion

        #region functions
        /// <summary>
        /// Forwards the text only when the MDI parent is an MDIMainForm. With no parent, or a
        /// parent of another type, the `as` cast yields null and the text is dropped without an
        /// error.
        /// </summary>
        internal void SetStatusBarLabel(string strText) {
            MDIMainForm mdi = this.MdiParent as MDIMainForm;
            if (mdi != null) {
                mdi.SetStatusBarLabel(strText);
            }
        }

        // record time zone, in minutes
        void DiscoverMyTimeZone()
        {
            // The offset is UTC minus local time, in minutes. At UTC+2, a local time of 12:00 is
            // 10:00 UTC, so dt is -2 hours and the offset is -120. At UTC-5 the offset is +300.
            try {
                // Gain my own time zone

                DateTime now = System.DateTime.Now;
                DateTime utcTime = TimeZone.CurrentTimeZone.ToUniversalTime(now);
                TimeSpan dt = (utcTime - now);
                // The cast truncates TotalMinutes toward zero. Zones with fractional-hour offsets
                // such as +5:45 still come out exact, because the difference is a whole number of
                // minutes.
                m_MyTimeZoneOffset = (int)dt.TotalMinutes;
            }
            catch (System.Exception e) {
                // On failure the user is told, and m_MyTimeZoneOffset is left as it was before
                // this call.
                ShowStandardException(e, "An error occurred while looking up the local time zone.  The local zone will be set to GMT.");
            }
        }

        /// <summary>
        /// Reads the TZOFFSET, TZNAME and FILENAME header entries of every nested log, keeps the
        /// logs that have an offset, and settles on one value for m_LogTimeZoneOffset. Every error
        /// path ends in the catch, which sets the local offset.
        /// </summary>
        void DiscoverLogsTimeZone()
        {
            try {
                // Gain time zone from headers

                uint num_logs = m_interfaceRawLogFile.nested_log_count();
                // With zero nested logs there is no header to read, so the throw sends control
                // straight to the catch and the local offset is used.
                if (num_logs < 1) {
                    throw new Exception("Log has no header, can't discover time zone");
                }

                // this list keeps the time zone info, the name of the nested log, and the file from which it came
                // where it could be determined.
                // item 0: time zone offset
                // item 1: time zone name
                // item 2: file name
                // there may be more than one of these .. but all should have the same time zone
                List<string[]> time_zone_consensus = new List<string[]>();

                for (uint idx_nested = 0; idx_nested < num_logs; ++idx_nested) {
                    // A fresh array is made for each nested log, and entries missing from its
                    // header stay null. If a header repeats one of these names, the later value
                    // overwrites the earlier one.
                    string[] tzinfo = new string[3];
                    BinLogHeader blh = m_interfaceRawLogFile.nested_log_header_at_idx(idx_nested);
                    for (uint idx = 0; idx < blh.num_header_entries(); ++idx) {
                        HeaderEntry he = blh.header_entry_at(idx);
                        string name = he.name();
                        // Header names are matched exactly and case-sensitively.
                        if (name == "TZOFFSET") {
                            tzinfo[0] = he.value();
                        }
                        else if (name == "TZNAME") {
                            tzinfo[1] = he.value();
                        }
                        else if (name == "FILENAME") {
                            tzinfo[2] = he.value();
                        }
                    }
                    // Only logs with a non-empty TZOFFSET are kept. Their name and file name slots
                    // may still be null.
                    if (tzinfo[0] != null && tzinfo[0] != "") {
                        time_zone_consensus.Add(tzinfo);
                    }
                }

                // Convert.ToInt32 parses the string, so a non-numeric offset throws
                // FormatException, and the catch then falls back to the local offset.
                if (time_zone_consensus.Count == 1) {
                    // there is only 1 log that we know anything about, and it has a time zone
                    m_LogTimeZoneOffset = System.Convert.ToInt32(time_zone_consensus[0][0]);
                }
                else if (time_zone_consensus.Count > 1) {
                    // there are some logs here with time zone information

                    // see if there really is a consensus
                    bool all_in_agreement = true;
                    // The offsets are compared as strings, neighbour to neighbour, which is enough
                    // because equality is transitive. For example, "-60", "-60", "0" passes at i=1
                    // and fails at i=2. Text such as "60" and "+60" counts as a disagreement even
                    // though the numbers are equal.
                    for (int i = 1; i < time_zone_consensus.Count; ++i) {
                        if (time_zone_consensus[i][0] != time_zone_consensus[i - 1][0]) {
                            all_in_agreement = false;
                            break;
                        }
                    }

                    if (all_in_agreement) {
                        m_LogTimeZoneOffset = System.Convert.ToInt32(time_zone_consensus[0][0]);
                    }
                    else {
                        // not everyone is in agreement!  Offer the 'first' choice in case the remainder don't have any..
                        m_LogTimeZoneOffset = System.Convert.ToInt32(time_zone_consensus[0][0]);
                        // When the offsets disagree, the user picks one in the time_zone_picker
                        // dialog, which is given the whole list so it can show each log's zone
                        // name and file. After the dialog, OnResizeHeaderControl is queued through
                        // BeginInvoke, so it runs later on the UI thread rather than inside this
                        // method.
                        time_zone_picker which_one_is_it = new time_zone_picker();
                        which_one_is_it.zone_info = time_zone_consensus;
                        // ShowDialog is modal, so this method blocks until the user closes the
                        // picker.
                        DialogResult dr = which_one_is_it.ShowDialog();
                        if (dr == DialogResult.OK) {
                            // OK takes the offset the user selected, which replaces the
                            // first-entry value set just above.
                            m_LogTimeZoneOffset = which_one_is_it.SelectionOffset;
                        }
                        else {
                            // Any result other than OK, such as Cancel or closing the window, uses
                            // the local offset rather than the first log's offset.
                            m_LogTimeZoneOffset = m_MyTimeZoneOffset;
                        }

                        // just throw the delegate, man.  It'll resolve when it resolves..
                        BeginInvoke(new MethodInvoker(OnResizeHeaderControl));
                    }
                }
                else {
                    // Reached when nested logs exist but none has a non-empty TZOFFSET.
                    throw new Exception("No time zone entries in log headers");
                }
            }
            catch (Exception e) {
                // Every failure in this method lands here: a message is shown, then the local
                // offset is used for the log.
                ShowStandardException(e, "An error occurred while looking up the log's time zone.  The current local time zone will be used instead.");

                m_LogTimeZoneOffset = m_MyTimeZoneOffset;
            }
        }

        /// <summary>
        /// m_LogInternalUuids is kept parallel to m_strFileNamesWithData by index, and an empty
        /// string marks a UUID that could not be loaded, which is what DiscoverLogsUuid returns on
        /// any failure. One message is shown for each file with an empty UUID. If the two lists
        /// differ in length, the UUID list is cut or padded to match, so after this call both lists
        /// always have the same length.
        /// </summary>
        void ReportOnLogsUuid()
        {
            try {
                for (int i = 0; i < m_strFileNamesWithData.Count; ++i) {
                    string file = m_strFileNamesWithData[i].filename;
                    // The guard keeps the index inside the UUID list when that list is shorter
                    // than the file list. Files with no UUID entry at all get no per-file message
                    // here.
                    if (m_LogInternalUuids.Count > i) {
                        if (m_LogInternalUuids[i] == string.Empty) {
                            ShowStandardException(string.Format("There was a problem loading a Uuid from log '{0}'.  Bookmarks and other features might not persist properly.", file));
                        }
                    }
                }

                // sanity check: verify the two lists are of identical lengths
                if (m_strFileNamesWithData.Count != m_LogInternalUuids.Count) {
                    // just make a guess as to where we mis-counted
                    while (m_LogInternalUuids.Count > m_strFileNamesWithData.Count) {
                        // With 3 files and 5 UUIDs, the last two UUIDs are removed. With 3 files
                        // and 1 UUID, two empty strings are appended, using the same "not loaded"
                        // marker as a failed read.
                        m_LogInternalUuids.RemoveAt(m_LogInternalUuids.Count - 1);
                    }
                    while (m_LogInternalUuids.Count < m_strFileNamesWithData.Count) {
                        m_LogInternalUuids.Add(string.Empty);
                    }

                    // The throw has no message of its own. It only sends control to the catch so
                    // the generic warning is shown once the lists have been evened out.
                    throw new Exception();
                }
            }
            catch (Exception e) {
                ShowStandardException(e, "There was a problem loading a Uuid from a log.  Bookmarks and other features might not persist properly.");
            }
        }

        /// <summary>
        /// Returns the value of the first UUID entry in the header of nested log 0. Other nested
        /// logs are never examined. An empty string comes back when there are no nested logs, when
        /// no UUID entry exists, when any call throws, or when the entry's value is itself empty,
        /// so callers cannot tell these cases apart.
        /// </summary>
        static string DiscoverLogsUuid(LogReader log)
        {
            try {
                uint num_logs = log.nested_log_count();
                if (num_logs < 1) {
                    throw new Exception("Log has no header, can't discover log's uuid");
                }

                string ret = String.Empty;
                bool found_it = false;

                // The header is read through the ILogReader interface rather than directly on
                // LogReader.
                BinLogHeader blh = ((ILogReader)log).nested_log_header_at_idx(0);
                for (uint idx = 0; idx < blh.num_header_entries(); ++idx) {
                    HeaderEntry he = blh.header_entry_at(idx);
                    if (he.name() == "UUID") {
                        found_it = true;
                        ret = he.value();
                        break;
                    }
                }

                if (!found_it) {
                    // The throw only routes the missing-entry case into the catch, which returns
                    // an empty string.
                    throw new Exception("");
                }

                return ret;
            }
            catch (Exception) {
                // this is usual - indicates an old log format

                return String.Empty;
            }
        }

        /// <summary>
        /// Both offsets are in minutes. MyTimeZoneOffset is UTC minus local time, so UTC+1 reads
        /// -60. LogTimeZoneOffset holds either a parsed header value or, on any fallback, this same
        /// local value.
        /// </summary>
        public int MyTimeZoneOffset { get { return m_MyTimeZoneOffset; } }
        public int LogTimeZoneOffset { get { return m_LogTimeZoneOffset; } }

        /// <summary>
        /// Loads the saved filter tree from the default filters file and never returns null from
        /// this code. A missing file gives an empty And filter with no message. A read or parse
        /// error shows a message and also gives an empty And filter.
        /// </summary>
        private ILogFilter read_saved_filters()
        {
            try {
                string filename = Helpers.get_default_filters_file();

                // A missing file is treated as normal and is not reported to the user.
                if (false == File.Exists(filename)) {
                    return new LogFilterOperatorAnd();
                }

                return LogWindow.import_saved_filters(filename);
            }
            catch (Exception e) {
                ShowStandardException(e, "An error occurred while reading the saved filters file.  Some saved filters may not be available.");
            }

            return new LogFilterOperatorAnd();
        }

        /// <summary>
        /// Passing null makes the two-argument overload write to the default filters file.
        /// </summary>
        internal void write_saved_filters(ILogFilter filterTree)
        {
            write_saved_filters(filterTree, null);
        }

        /// <summary>
        /// The top filter must be a container, or this throws before any file is touched. Each
        /// direct child becomes a NamedLogFilter whose name is the child's container label, or the
        /// label of a container directly under a Not. A Not with nothing inside is dropped, and any
        /// other filter keeps the name "Unnamed filter". Write errors are rethrown to the caller,
        /// unlike read_saved_filters, which shows a message and carries on.
        /// </summary>
        internal void write_saved_filters(ILogFilter filterTree, string fileName)
        {
            // Build a list of named filters

            IList<NamedLogFilter> list = new List<NamedLogFilter>();

            StringBuilder strBuilder = new StringBuilder();

            if (!(filterTree is ILogFilterContainer)) {
                throw new System.Exception("Filter tree is corrupt");
            }

            ILogFilterContainer tree = filterTree as ILogFilterContainer;

            List<ILogFilter> lifilters = new List<ILogFilter>();
            // get_sub_operations fills the given list with the container's direct children.
            tree.get_sub_operations(lifilters);
            foreach (ILogFilter lfilter in lifilters) {
                string name = "Unnamed filter";

                // its possible that the only filter stored is a NOT filter (for a default)
                if (lfilter is ILogFilterContainer) {
                    name = (lfilter as ILogFilterContainer).label;
                }
                else if (lfilter is LogFilterOperatorNot) {
                    // A Not whose child is a leaf rather than a container keeps the default name,
                    // because a leaf has no label to read.
                    ILogFilter subfilter = (lfilter as LogFilterOperatorNot).sub_operation;
                    if (null == subfilter) {
                        // nothing inside of it - skip it
                        continue;
                    }
                    else if (subfilter is ILogFilterContainer) {
                        name = (subfilter as ILogFilterContainer).label;
                    }
                }
                list.Add(new NamedLogFilter(name, lfilter));
            }

            NamedLogFilters namedFilters = new NamedLogFilters();
            namedFilters.set_filters(list);
            // The union flag records whether the top container is an Or. import_saved_filters
            // compares it to "Yes" without regard to case and rebuilds an Or when it matches.
            namedFilters.set_property(FILTER_PROP_USE_UNION, (tree is LogFilterOperatorOr) ? "Yes" : "No");

            // serialize the object
            string data = NamedLogFilters.get_xml_from_filters(namedFilters);

            // The XML is built before the file is opened, so a serialization failure leaves any
            // existing file untouched. StreamWriter(string) overwrites the file rather than
            // appending, and Close in finally releases the handle even when Write throws.
            StreamWriter writeFilters = null;
            try {
                if (string.IsNullOrEmpty(fileName)) {
                    // Both a null and an empty fileName fall back to the default filters file.
                    fileName = Helpers.get_default_filters_file();
                }
                writeFilters = new StreamWriter(fileName);
                writeFilters.Write(data);
            }
            catch (System.Exception) {
                throw;
            }
            finally {
                if (writeFilters != null) {
                    writeFilters.Close();
                }
            }
        }

        /// <summary>
        /// Reads the whole file, parses it into named filters, and gives each kept filter a label.
        /// A container is labeled directly, a Not over a container labels that container, a Not
        /// over a leaf gets a labeled And inserted under the Not, and a bare leaf is wrapped in a
        /// labeled And. The label matters because write_saved_filters only reads names from
        /// container labels, so this wrapping is what lets a name survive the next save. Every kept
        /// filter is disabled, and the result is an Or when the union flag is "Yes" and an And
        /// otherwise.
        /// </summary>
        internal static ILogFilter import_saved_filters(string filename)
        {
            // read input

            string data = String.Empty;
            StreamReader readFilters = null;
            try {
                // Errors from opening or reading the file are rethrown, and read_saved_filters
                // catches them. The reader is closed in finally in either case.
                readFilters = new StreamReader(filename);
                data = readFilters.ReadToEnd();
            }
            catch (System.Exception) {
                throw;
            }
            finally {
                if (readFilters != null) {
                    readFilters.Close();
                }
            }

            // parse filter-tree

            NamedLogFilters namedFilters = new NamedLogFilters();
            NamedLogFilters.get_filters_from_xml(data, namedFilters);

            IList<NamedLogFilter> list = namedFilters.get_filters();

            List<ILogFilter> andlist = new List<ILogFilter>();

            foreach (NamedLogFilter ifilter in list) {
                string name = ifilter.name();

                // Only an exact empty string is replaced with a name. Note that
                // write_saved_filters uses a differently capitalized default, "Unnamed filter".
                if (name == String.Empty) {
                    name = "Unnamed Filter";
                }

                // CR23114: all the way up top-level filters on user boxes need to be 'and'
                ILogFilter filter = ifilter.get_filter();

                // An entry whose filter is null is skipped entirely and does not appear in the
                // result.
                if (filter != null) {
                    // ensure container types are labeled.
                    if (filter is ILogFilterContainer) {
                        (filter as ILogFilterContainer).label = name;
                    }
                    else if (filter is LogFilterOperatorNot) {
                        ILogFilter subfilter = (filter as LogFilterOperatorNot).sub_operation;
                        if (null == subfilter) {
                            // nothing inside of it - skip it
                            continue;
                        }
                        else if (subfilter is ILogFilterContainer) {
                            // not filter has a containing filter underneath it - label it
                            (subfilter as ILogFilterContainer).label = name;
                        }
                        else {
                            // insert an and-filter to hold onto its label
                            LogFilterOperatorAnd andFilter = new LogFilterOperatorAnd(subfilter);
                            // The result keeps the Not on top, as Not(And["name"](leaf)), so the
                            // filter's logic is unchanged while the And carries the label.
                            andFilter.label = name;
                            (filter as LogFilterOperatorNot).sub_operation = andFilter;
                        }

                    }
                    else {
                        // insert an and-filter to give it a label and enable it
                        LogFilterOperatorAnd andFilter = new LogFilterOperatorAnd(filter);
                        // For example, a leaf saved as "Errors only" comes back as an And labeled
                        // "Errors only" holding that leaf, which write_saved_filters will then
                        // save under the same name.
                        andFilter.label = name;
                        filter = andFilter;
                    }

                    // don't evaluate any user filter until the user clicks on the enabled-marker
                    filter.set_enabled(false);
                    // Filters keep the order they had in the file.
                    andlist.Add(filter);
                }
            }

            // above operator claims to be an 'AND', but user might have used the UNION option - so convert it

            if (string.Equals(namedFilters.get_property(FILTER_PROP_USE_UNION), "Yes", StringComparison.InvariantCultureIgnoreCase)) {
                // The Or is built from the same labeled, disabled list, so only the way the top
                // level combines its children differs from the And case.
                return new LogFilterOperatorOr(andlist);
            }

            return new LogFilterOperatorAnd(andlist);
        }

        /// <summary>
        /// Opens new readers on the same files, using the MDI parent's LogContext, and copies
        /// log_time_offset from each original so timestamps display in the same zone. The only
        /// reader state carried over here is that offset. The code requires MdiParent to be an
        /// MDIMainForm, and for a merging reader m_underlyingMergedSources must line up index for
        /// index with m_strFileNamesWithData.
        /// </summary>
        internal ILogReader pseudo_clone_log_reader()
        {
            if (m_interfaceRawLogFile is LogReader) {
                // make a new reader using the same context as the original and
                // get it into the same time zone for displaying timestamps

                LogReader originalReader = m_interfaceRawLogFile as LogReader;

                // The cast throws InvalidCastException if the MDI parent is some other form type.
                // A null parent makes the .LogContext access throw instead.
                LogReader newReader = new LogReader(((MDIMainForm)this.MdiParent).LogContext);
                LogProperties logProperties = new LogProperties();
                // Only the first file entry is used for a single reader, and its open properties
                // are built from that entry before the log is opened.
                Helpers.build_open_log_properties(m_strFileNamesWithData[0], logProperties);
                newReader.open_log(m_strFileNamesWithData[0].filename, logProperties);
                ((ILogReader)newReader).log_time_offset = ((ILogReader)originalReader).log_time_offset;

                return newReader;
            }
            else if (m_interfaceRawLogFile is MergingLogReader) {
                // for this container, we should clone each *inside* the container first

                ILogReaderVector_t newSources = new ILogReaderVector_t();
                int i;

                for (i = 0; i < m_underlyingMergedSources.Count; ++i) {
                    // make a new reader using the same context as the original and
                    // get it into the same time zone for displaying timestamps

                    LogReader originalReader = m_underlyingMergedSources[i];
                    // The file entry is taken at the same index as the source reader, so a file
                    // list shorter than the source list throws ArgumentOutOfRangeException.
                    FileWithData origLogFilename = m_strFileNamesWithData[i];

                    LogReader newReader = new LogReader(((MDIMainForm)this.MdiParent).LogContext);
                    LogProperties logProperties = new LogProperties();
                    Helpers.build_open_log_properties(origLogFilename, logProperties);
                    newReader.open_log(origLogFilename.filename, logProperties);
                    ((ILogReader)newReader).log_time_offset = ((ILogReader)originalReader).log_time_offset;

                    newSources.Add(newReader);
                }

                // The new merging reader gets only the newly opened sources.
                MergingLogReader containingReader = new MergingLogReader();
                containingReader.sources = newSources;
                
                return containingReader;
            }
            else {
                // Any other reader type, including a null m_interfaceRawLogFile, ends here with an
                // ArgumentNullException.
                throw new System.ArgumentNullException("No logs to clone");
            }
        }
        #endregion
    }
}
