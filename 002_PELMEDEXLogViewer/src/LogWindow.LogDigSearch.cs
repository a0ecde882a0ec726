/*
 * Implements the navigation ("dig") menu of a log view window, plus several related actions:
 * context attribute reports, the header dialog, decryption passphrases and time range
 * recalculation. Each search handler reads m_focusedMessage and builds an ILogFilter that
 * describes a related message, such as a scope partner, the same thread, topic, function, file and
 * line, a context attribute value, the constructor or destructor for the same this pointer, or a
 * call level. It then wraps m_interfaceLogReader in a FilteredReader and passes that reader to
 * searchInInterfaceThread with a scan direction, beeping when nothing is found.
 * recalc_time_range_reader rewires what m_interfaceLogReader reads from, and
 * marshal_new_filter_to_worker_thread turns the current filter into XML and timestamp fields for
 * the worker thread. Context attribute report windows are tracked in m_LinkedContextAttrbReports,
 * so there is one window per attribute id.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PELMEDEX.LogViewer
{
   /// <summary>
   /// Both the topmost container for the filtering query and log viewer items
   ///  and (confusingly) also the MDI child form container for a *single* log view session
   /// </summary>
   public partial class LogWindow : System.Windows.Forms.Form
   {
      /// <summary>
      /// Rebuilds the context attribute submenu from scratch each time it opens, so it follows the
      /// current m_logContextAttributeDefs. An empty definition list gives a single "(none)" item
      /// with no click handler. If an exception is thrown partway through, the submenu keeps only
      /// the items added before it.
      /// </summary>
      private void toolsAnaylzeContextAttribs_DropDownOpening(object sender, EventArgs e)
      {
         try
         {
            // Clearing first stops repeated openings of the menu from stacking up duplicate items.
            toolsAnaylzeContextAttribs.DropDownItems.Clear();
            if (m_logContextAttributeDefs.Count == 0)
            {
               ToolStripMenuItem tsmi = new ToolStripMenuItem("(none)");
               toolsAnaylzeContextAttribs.DropDownItems.Add(tsmi);
            }
            else
            {
               foreach (BinLogContextAttribute def in m_logContextAttributeDefs)
               {
                  ToolStripMenuItem tsmi = new ToolStripMenuItem(def.description(), null,
                      new System.EventHandler(toolsAnaylzeContextAttribItems_Click));
                  // The id is stored in Tag as a decimal string, and
                  // toolsAnaylzeContextAttribItems_Click turns it back into a number with
                  // Convert.ToUInt16, so the two methods must agree on this format.
                  tsmi.Tag = def.id().ToString();

                  toolsAnaylzeContextAttribs.DropDownItems.Add(tsmi);
               }
            }
         }
         catch (System.Exception)
         {
            // don't let exceptions bubble up to the form, i don't want to deal with them
         }
      }

      /// <summary>
      /// Takes a report window out of the list that toolsAnaylzeContextAttribItems_Click checks.
      /// After that, a later click on the same attribute builds a new window instead of activating
      /// this one.
      /// </summary>
      public void UnlinkContextAttribReportWindow(context_attrib_report_window win)
      {
         m_LinkedContextAttrbReports.Remove(win);
      }

      /// <summary>
      /// Keeps at most one linked report window per attribute id. If a linked window already shows
      /// the clicked attribute, it is brought to the front. Otherwise a new window is built,
      /// registered in m_LinkedContextAttrbReports and shown as an MDI child.
      /// </summary>
      private void toolsAnaylzeContextAttribItems_Click(object sender, EventArgs e)
      {
         try
         {
            var mi = (sender as ToolStripMenuItem);
            // Reads back the string written into Tag when the submenu was built; for example, the
            // string "7" becomes attribute id 7.
            ushort nAttribId = System.Convert.ToUInt16(mi.Tag);

            BinLogContextAttribute attrib = this.LookupContextAttributeForId(nAttribId);

            bool bAnalysisWindowCreationNeeded = true;
            // Linear scan over the linked windows; a window whose context_attribute_def is still
            // null is passed over and never counts as a match.
            foreach (context_attrib_report_window crw in m_LinkedContextAttrbReports)
            {
               if ((null != crw.context_attribute_def) && (crw.context_attribute_def.id() == attrib.id()))
               {
                  crw.Activate();
                  bAnalysisWindowCreationNeeded = false;
                  break;
               }
            }
            if (bAnalysisWindowCreationNeeded)
            {
               // The filter is captured as combined XML at launch time, so the report starts from
               // the filter that is in force at the moment of the click.
               string filterXml = m_filterStringStack1.CurrentCombinedXml;
               context_attrib_report_window new_context_attrib_report_window = new context_attrib_report_window();
               new_context_attrib_report_window.set_log_title(Helpers.log_file_name_string(m_strFileNamesWithData));
               // The report is given a reader from pseudo_clone_log_reader instead of this
               // window's m_interfaceLogReader.
               new_context_attrib_report_window.set_log_reader(this.pseudo_clone_log_reader());
               new_context_attrib_report_window.set_filter_spec(filterXml);
               new_context_attrib_report_window.context_attribute_def = attrib;

               // Setting OwnerLogWindow gives the report a reference back to this window. The
               // window is registered in the list before Show, so it is already found by id by the
               // time it appears.
               new_context_attrib_report_window.OwnerLogWindow = this;
               m_LinkedContextAttrbReports.Add(new_context_attrib_report_window);

               // Taking this window's MdiParent makes the report a sibling MDI child of this log
               // window rather than a child of it.
               new_context_attrib_report_window.MdiParent = this.MdiParent;

               new_context_attrib_report_window.Show();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while launching the context attribute report.");
         }
      }

      /// <summary>
      /// Shows the log header for the focused message's source id in a modal dialog built from the
      /// MDI main form's configuration. With no focused message it only beeps.
      /// </summary>
      void viewMatchingHeader_Click(System.Object sender, System.EventArgs e)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            // Assumes the parent is an MDIMainForm; if it is not, the cast yields null, the member
            // access throws, and the catch below reports the error.
            HeaderViewDialog headerWin = new HeaderViewDialog((this.MdiParent as MDIMainForm).m_config.mainConfig);
            headerWin.set_header(m_interfaceRawLogFile, m_focusedMessage.log_source_id());
            // The start and end times of the whole log are passed as the header's zero times,
            // independent of the current filter.
            headerWin.set_header_zero_times(m_tmWholeLogStart.m_time, m_tmWholeLogEnd.m_time);
            headerWin.ShowDialog(this);
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      /// <summary>
      /// Asks for the passphrase that belongs to the focused message's crypto key. A missing or
      /// unencrypted message beeps, and a message that is already decrypted returns silently.
      /// </summary>
      void enterDecryptionPassphraseForFocusedMessage_Click(System.Object sender, System.EventArgs e)
      {
         try
         {
            if ((m_focusedMessage == null) || (!m_focusedMessage.is_encrypted()))
            {
               System.Media.SystemSounds.Beep.Play();
               return; // stale menu item click or some such, just big um boop and bail out
            }
            if (m_focusedMessage.is_decrypted())
            {
               // it's already decrypted, nothing to do
               return;
            }
            // The key id is read before the dialog opens, so the notification after OK uses the
            // key of the message that was focused when the dialog was opened.
            CryptoKeyId kid = m_focusedMessage.crypto_key_id();
            string kidString = kid.ToString();

            var dlg = new enter_passphrase_dialog();
            dlg.LogMessage = m_focusedMessage;
            dlg.EncryptionContext = (this.MdiParent as MDIMainForm).LogContext;
            // Only OK leads to any further action; cancelling changes nothing.
            DialogResult dr = dlg.ShowDialog(this);
            if (DialogResult.OK == dr)
            {
               var mdi = this.MdiParent as MDIMainForm;
               bool thisShouldNotHappen = false;
               // The main form is told about the new passphrase for this key. The detail pane for
               // the message is then refreshed and the list is repainted, so the decrypted text
               // appears.
               mdi.OnNewEncryptionPassphraseEntered(kid, ref thisShouldNotHappen);
               mdi.updateMessageDetail(this, m_focusedMessage);
               this.listView1.Invalidate();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while configuring decryption info");
         }
      }

      /// <summary>
      /// Works out the time window implied by the current filter, starting from the whole-log
      /// bounds and limited by the global clamp values. If that window is narrower at either end, a
      /// TimeRangeReader is placed between the raw log file and m_interfaceLogReader; otherwise
      /// m_interfaceLogReader reads the raw file directly. Both branches discard
      /// m_interfaceSearchReader whenever the reader chain is rewired.
      /// </summary>
      private void recalc_time_range_reader()
      {
         // time range has potentially changed, we may need to construct or dispose the time range reader so that its begin and end are correct
         var tlo = new MessageTimestamp(m_tmWholeLogStart);
         var thi = new MessageTimestamp(m_tmWholeLogEnd);
         Helpers.ComputeTimeRangeOfFilter(m_interfaceLogReader.filter, m_tmGlobalTimeClampLo, m_tmGlobalTimeClampHi, ref tlo, ref thi);
         // Example: if the filter allows 10:00 to 11:00 in a log that spans 09:00 to 12:00, tlo is
         // later than the start, so the range reader is built. If the filter leaves both ends
         // untouched, the else branch runs instead.
         if (tlo.is_greater_than(m_tmWholeLogStart) || thi.is_less_than(m_tmWholeLogEnd))
         {
            // When only the lower bound was narrowed, the upper bound is replaced with
            // REALLY_HIGH_TIME_VALUE, so the range does not stop at the current end of the log.
            if (thi.is_equal_to(m_tmWholeLogEnd))
            {
               thi.m_time.m_TimeValue = REALLY_HIGH_TIME_VALUE;
            }
            // A new TimeRangeReader is built on every narrowing rather than updating the old one;
            // the previous one is dropped along with its reference.
            m_interfaceTimeRangeReader = new TimeRangeReader();
            m_interfaceTimeRangeReader.source = m_interfaceRawLogFile;
            m_interfaceTimeRangeReader.begin_timestamp = tlo;
            m_interfaceTimeRangeReader.end_timestamp = thi;
            m_interfaceLogReader.source = m_interfaceTimeRangeReader;
            m_interfaceSearchReader = null;
         }
         else
         {
            m_interfaceLogReader.source = m_interfaceRawLogFile;
            m_interfaceTimeRangeReader = null;
            m_interfaceSearchReader = null;
         }
      }

      /// <summary>
      /// Passes the current filter to the worker thread as an XML string and timestamp fields
      /// rather than as live filter objects. A null filter is sent as the XML of an empty AND
      /// operator. The time fields are only written when a time range reader exists; otherwise they
      /// keep whatever they held before.
      /// </summary>
      private void marshal_new_filter_to_worker_thread()
      {
         // we need to convert from the object model to intermediate strings since, you know, deadlocks on STAs see
         // http://stackoverflow.com/questions/5808960/whats-the-deal-with-comexception-not-implemented-exceptions
         ILogFilter oneFilter = m_interfaceLogReader.filter;
         m_workerThreadNewFilterXml = (null != oneFilter) ? oneFilter.to_xml() : (new LogFilterOperatorAnd()).to_xml();

         if (null != m_interfaceTimeRangeReader)
         {
            // New MessageTimestamp instances are built from the range reader's begin and end for
            // the worker thread to use.
            m_workerThreadNewFilterTimeLo = new MessageTimestamp(m_interfaceTimeRangeReader.begin_timestamp);
            m_workerThreadNewFilterTimeHi = new MessageTimestamp(m_interfaceTimeRangeReader.end_timestamp);
         }
      }

      /// <summary>
      /// XML overload: a null or empty string, or XML that fails to parse, counts as having no
      /// bookmark matcher. Otherwise the parsed filter is passed to the object overload.
      /// </summary>
      private bool filter_contains_bookmark_matcher(string filterXml)
      {
         if (string.IsNullOrEmpty(filterXml))
         {
            return false;
         }
         try
         {
            ILogFilter lf = ILogFilter.create_from_xml(filterXml);
            return filter_contains_bookmark_matcher(lf);
         }
         catch (System.Exception)
         {
         }
         return false;
      }
      /// <summary>
      /// Recursive check that returns true only when an enabled LogFilterOnBookmarks can be reached
      /// through a chain of enabled NOT, AND, OR or surrounding-context operators. A disabled node
      /// hides its whole subtree, and any other filter type yields false. Example: enabled AND{
      /// disabled OR{Bookmarks}, enabled Bookmarks } returns false for the first child and true for
      /// the second, so the result is true.
      /// </summary>
      private bool filter_contains_bookmark_matcher(ILogFilter ilf)
      {
         if (null == ilf)
         {
            return false;
         }
         if ((ilf is LogFilterOnBookmarks) && (ilf.is_enabled()))
         {
            return true;
         }
         if ((ilf is LogFilterOperatorNot) && (ilf.is_enabled()))
         {
            return this.filter_contains_bookmark_matcher((ilf as LogFilterOperatorNot).sub_operation);
         }
         // AND and OR are treated the same way, because the question is whether a bookmark matcher
         // is present, not whether the filter would match anything.
         if ((ilf is LogFilterOperatorAnd) && (ilf.is_enabled()))
         {
            // The sub-operations are copied into a fresh list by get_sub_operations before being
            // walked.
            List<ILogFilter> subops = new List<ILogFilter>();
            (ilf as LogFilterOperatorAnd).get_sub_operations(subops);
            foreach (ILogFilter sub in subops)
            {
               if (this.filter_contains_bookmark_matcher(sub))
               {
                  return true;
               }
            }
         }
         else if ((ilf is LogFilterOperatorOr) && (ilf.is_enabled()))
         {
            List<ILogFilter> subops = new List<ILogFilter>();
            (ilf as LogFilterOperatorOr).get_sub_operations(subops);
            foreach (ILogFilter sub in subops)
            {
               if (this.filter_contains_bookmark_matcher(sub))
               {
                  return true;
               }
            }
         }
         else if ((ilf is LogFilterOnSurroundingContext) && (ilf.is_enabled()))
         {
            return this.filter_contains_bookmark_matcher((ilf as LogFilterOnSurroundingContext).sub_operation);
         }
         return false;
      }

      /// <summary>
      /// Called after a passphrase is entered for keyId. It tries again to decrypt each loaded
      /// message that is still encrypted and whose key id has the same instance and category as
      /// keyId. The list is repainted only when at least one retried message is visible. An
      /// exception sets appearsNotToWork to true; otherwise the flag keeps the caller's value.
      /// </summary>
      public void OnNewEncryptionPassphraseEntered(CryptoKeyId keyId, ref bool appearsNotToWork)
      {
         // the passphrase or passphrases that we were apprised of might not have done us any good (bad passphrase)
         
         // did anything happen that should lead us to invalidate our cache of known crypto keys?
         //  invalidate if new passphrase was provided
         try
         {
            // The cached key set is cleared before the null check, so even a call with a null
            // keyId forces the cache to be rebuilt.
            this.m_cachedCryptoKeys = null;

            if (null == keyId)
            {
               return;
            }

            bool atLeastOneRowChanged = false;
            foreach (LogMessage msg in m_LoadedEntries)
            {
               if (msg.is_encrypted() && (!msg.is_decrypted()))
               {
                  // presumably, the corresponding passphrase was just entered and it's worth another attempt at decryption now
                  CryptoKeyId cki = msg.crypto_key_id();
                  // Matching here uses exact equality of both instance and category, and messages
                  // with any other key are left untouched.
                  if ((cki.instance() == keyId.instance()) && (cki.category() == keyId.category()))
                  {
                     msg.decrypt();
                     // Visibility is checked after decrypting, so rows that are scrolled out of
                     // view do not trigger a repaint.
                     if (this.IsItemVisible(msg))
                     {
                        atLeastOneRowChanged = true;
                     }
                  }
               }
            }
            if (atLeastOneRowChanged)
            {
               this.listView1.Invalidate();
            }
         }
         catch (System.Exception)
         {
            appearsNotToWork = true;
         }
      }

      /// <summary>
      /// Merges the raw log's crypto key ids into knownKeyIds, adding each one whose category and
      /// instance are not already present, compared ignoring case. Example: if the known list holds
      /// ("Db","Main") and the log has ("db","MAIN") and ("db","aux"), only the second is added.
      /// Ids added earlier in the same call are compared too, so duplicates inside the log are
      /// added once. An exception stops the merge and leaves the ids added so far.
      /// </summary>
      public void discover_crypto_ids(IList<CryptoKeyId> knownKeyIds)
      {
         try
         {
            uint numCryptoKeyIds = m_interfaceRawLogFile.crypto_key_id_count();
            for (uint i = 0; i < numCryptoKeyIds; i++)
            {
               CryptoKeyId cki = m_interfaceRawLogFile.crypto_key_id_at_idx(i);
               bool weHaveThisOne = false;
               foreach (CryptoKeyId curr in knownKeyIds)
               {
                  if ((String.Compare(curr.category(), cki.category(), ignoreCase: true) == 0)
                     && (String.Compare(curr.instance(), cki.instance(), ignoreCase: true) == 0))
                  {
                     weHaveThisOne = true;
                     break;
                  }
               }
               if (!weHaveThisOne)
               {
                  knownKeyIds.Add(cki);
               }
            }
         }
         catch (System.Exception)
         {
         }
      }

      #region log dig menu items

      /// <summary>
      /// Jumps to the partner of the focused message. A scope enter pairs with the exit on the same
      /// thread, function and call level; a generic constructor pairs with the destructor for the
      /// same this pointer; and start logging pairs with stop logging. Enter, constructor and start
      /// search forward, and their partners search backward. A non-user message builds no filter
      /// and returns silently, while other user subtypes beep.
      /// </summary>
      private void searchMatchingScopeToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               return;
            }
            FilteredReader.EScanDirection dir = FilteredReader.EScanDirection.eScanDirection_Forward;

            ILogFilter iLogFilter = null;
            LogMessage msg = m_focusedMessage;
            if (msg.msg_type() == EMsgType.msg_type_user)
            {
               EUserMsgSubtype utype = msg.user_msg_type();
               switch (utype)
               {
                  case EUserMsgSubtype.user_msg_type_scope_enter:
                     dir = FilteredReader.EScanDirection.eScanDirection_Forward;
                     // All four conditions must hold, so exits of the same function on other
                     // threads or at other call levels, such as recursive calls, are not taken as
                     // the partner.
                     iLogFilter = new LogFilterOperatorAnd(
new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_scope_exit),
new LogFilterOnThreadId(msg.thread_id()),
new LogFilterOnFunctionName(msg.function_name()),
new LogFilterOnCallLevel(msg.call_level()));
                     break;
                  case EUserMsgSubtype.user_msg_type_scope_exit:
                     dir = FilteredReader.EScanDirection.eScanDirection_Backward;
                     iLogFilter = new LogFilterOperatorAnd(
new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_scope_enter),
new LogFilterOnThreadId(msg.thread_id()),
new LogFilterOnFunctionName(msg.function_name()),
new LogFilterOnCallLevel(msg.call_level()));
                     break;
                  case EUserMsgSubtype.user_msg_type_generic_ctor:
                     dir = FilteredReader.EScanDirection.eScanDirection_Forward;
                     iLogFilter = new LogFilterOperatorAnd(
new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_generic_dtor),
new LogFilterOnThisPointer(Helpers.get_this_pointer(m_logContextAttributeDefs, msg)));
                     break;
                  case EUserMsgSubtype.user_msg_type_generic_dtor:
                     dir = FilteredReader.EScanDirection.eScanDirection_Backward;
                     iLogFilter = new LogFilterOperatorAnd(
new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_generic_ctor),
new LogFilterOnThisPointer(Helpers.get_this_pointer(m_logContextAttributeDefs, msg)));
                     break;
                  case EUserMsgSubtype.user_msg_type_start_logging:
                     iLogFilter = new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_stop_logging);
                     dir = FilteredReader.EScanDirection.eScanDirection_Forward;
                     break;
                  case EUserMsgSubtype.user_msg_type_stop_logging:
                     iLogFilter = new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_start_logging);
                     dir = FilteredReader.EScanDirection.eScanDirection_Backward;
                     break;
                  default:
                     System.Media.SystemSounds.Beep.Play();
                     return;
               }
            }
            if (null == iLogFilter)
            {
               return;
            }
            // Uses a local reader, so m_interfaceSearchReader keeps its previous value after this
            // search.
            FilteredReader searchReader = new FilteredReader();
            searchReader.source = m_interfaceLogReader;
            searchReader.filter = iLogFilter;
            // The numbering schema and the focused message are noted before searching. The earlier
            // message is selected again only if the search succeeded and the numbering schema is
            // unchanged afterwards.
            uint numberingSchemaBefore = m_uCurrentNumberingSchema;
            LogMessage msgBefore = m_focusedMessage;
            if (searchInInterfaceThread(searchReader, null, true, dir)
               && (numberingSchemaBefore == m_uCurrentNumberingSchema) && (null != msgBefore))
            {
               InternalSelectItem(msgBefore, InvalidateFlags.FLAG_INVALIDATE);
               InternalSelectedItemsChanged();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      void searchNextSameThreadToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameThreadToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchPrevSameThreadToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameThreadToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      /// <summary>
      /// Shared body for next/previous on the same thread. It needs a focused user message, filters
      /// on that message's thread id, starts from the current position (null start) and skips the
      /// current message itself. The reader is kept in m_interfaceSearchReader, which
      /// recalc_time_range_reader clears.
      /// </summary>
      void searchCommonSameThreadToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            ILogFilter iLogFilter = new LogFilterOnThreadId(m_focusedMessage.thread_id());
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: true, eDirection: eDirection))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      /// <summary>
      /// Jumps to the last message of the focused message's thread. It first finds a bookmark for
      /// the final row, then searches backward from there for the thread id. An empty log returns
      /// silently, and a focused message that is not a user message beeps.
      /// </summary>
      private void searchLastSameThreadToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         try
         {
            if (m_bLogHasNoRows)
            {
               return;
            }
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            // Zero is only a starting value; every path that goes on to search has assigned the
            // focused message's thread id.
            ulong dwThreadIdToMagnetize = 0;
            LogMessage msg = m_focusedMessage;
            if (msg.msg_type() == EMsgType.msg_type_user)
            {
               dwThreadIdToMagnetize = msg.thread_id();
            }
            else
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            BinLogBookmark bmAtEnd = null;
            // If the loaded entries already reach the end of the data, the last loaded bookmark is
            // used. Otherwise the end is found with a backward search over m_interfaceLogReader,
            // with no start, into a new LogMessage.
            if (m_LoadedEntries.IsLoadedEOD)
            {
               bmAtEnd = m_LoadedEntries.bookmark_back();
            }
            else
            {
               LogMessage pMsgAtEnd = new LogMessage();
               if (this.m_interfaceSearchThreadCtrl.do_search(this.m_interfaceLogReader, null, pMsgAtEnd, false, FilteredReader.EScanDirection.eScanDirection_Backward))
               {
                  bmAtEnd = pMsgAtEnd.bookmark().clone();
               }
            }
            // If no final row can be found, the method returns without a beep.
            if (null == bmAtEnd)
            {
               return;
            }

            ILogFilter iLogFilter = new LogFilterOnThreadId(dwThreadIdToMagnetize);

            FilteredReader searchReader = new FilteredReader();
            searchReader.source = m_interfaceLogReader;
            searchReader.filter = iLogFilter;

            // The search starts at the final row with dontMatchCurrentMessage set to false, so the
            // final row itself is chosen when it belongs to the thread.
            if (!searchInInterfaceThread(searchReader, bmAtEnd, false, FilteredReader.EScanDirection.eScanDirection_Backward))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while seeking");
         }
      }

      void searchNextSameTopicToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameTopicToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchPrevSameTopicToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameTopicToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      /// <summary>
      /// Needs both the topic and the subsystem text, rendered the same way as the list columns; if
      /// either is empty, it beeps. The filter takes the subsystem as its scope, then the topic.
      /// </summary>
      void searchCommonSameTopicToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            string lpszTopic = RenderLogColumnTextTopic(m_focusedMessage);
            string lpszScope = RenderLogColumnTextSubsystem(m_focusedMessage);
            if (string.IsNullOrEmpty(lpszTopic) || string.IsNullOrEmpty(lpszScope))
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            ILogFilter iLogFilter = new LogFilterOnTopicName(lpszScope, lpszTopic);
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: true, eDirection: eDirection))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      void searchNextSameFunctionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameFunctionToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchPrevSameFunctionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameFunctionToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      /// <summary>
      /// Matches by the focused message's function name in the chosen direction; an empty name
      /// beeps, because there is nothing to match on.
      /// </summary>
      void searchCommonSameFunctionToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            string function_name = m_focusedMessage.function_name();
            if (string.IsNullOrEmpty(function_name))
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            ILogFilter iLogFilter = new LogFilterOnFunctionName(function_name);
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: true, eDirection: eDirection))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      void searchNextSameFileLineToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameFileLineToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchPrevSameFileLineToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonSameFileLineToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      void searchCommonSameFileLineToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            string file_name = m_focusedMessage.file_name();
            if (string.IsNullOrEmpty(file_name))
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            ILogFilter iLogFilter = new LogFilterOnFileAndLine(file_name, m_focusedMessage.line_number());
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: true, eDirection: eDirection))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      /// <summary>
      /// These menu items must carry a boxed byte in Tag, unlike the string ids of the report
      /// submenu, because the cast unboxes directly. The cast runs before any try block.
      /// </summary>
      void searchNextSameContextAttributeToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         byte attrib_id = (byte)(sender as ToolStripMenuItem).Tag;
         searchCommonSameContextAttributeToolStripMenuItem_Click(attrib_id, FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchPrevSameContextAttributeToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         byte attrib_id = (byte)(sender as ToolStripMenuItem).Tag;
         searchCommonSameContextAttributeToolStripMenuItem_Click(attrib_id, FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      /// <summary>
      /// Looks up the attribute definition, then finds the focused message's value for that
      /// attribute id. It walks the parallel active_context_attributes and
      /// active_context_attribute_values lists up to the shorter length, skipping null entries, and
      /// the first matching id wins. A missing definition or value beeps.
      /// </summary>
      void searchCommonSameContextAttributeToolStripMenuItem_Click(byte attribId, FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            BinLogContextAttribute binLogContextAttrib = LookupContextAttributeForId(attribId);
            if (null == binLogContextAttrib)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            BinLogContextValue value = null;
            var active_attributes = m_focusedMessage.active_context_attributes;
            var active_attribute_values = m_focusedMessage.active_context_attribute_values;
            // Example: with three attributes and two values, only indices 0 and 1 are checked. If
            // either list is null, the count is 0, the loop is skipped and the method beeps.
            int common_count = ((null != active_attributes) && (null != active_attribute_values)) ? System.Math.Min(active_attribute_values.Count, active_attributes.Count) : 0;
            for (int test_idx = 0; test_idx < common_count; test_idx++)
            {
               var test_attrib = active_attributes[test_idx];
               if (null == test_attrib)
               {
                  continue;
               }
               var test_value = active_attribute_values[test_idx];
               if (null == test_value)
               {
                  continue;
               }
               if (test_attrib.attrib_id() == attribId)
               {
                  value = test_value;
                  break;
               }
            }
            if (null == value)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            ILogFilter iLogFilter = null;
            // String and UUID attributes are both matched on their string form, and every other
            // type is matched on its 64-bit value. All of these filters use the definition's name,
            // not its id.
            if (binLogContextAttrib.type() == EContextAttributeType.eCAT_String)
            {
               iLogFilter = new LogFilterOnStringContextAttribute(binLogContextAttrib.name(), value.string_value());
            }
            else if (binLogContextAttrib.type() == EContextAttributeType.eCAT_UUID)
            {
               value.uuid_value();
               iLogFilter = new LogFilterOnStringContextAttribute(binLogContextAttrib.name(), value.string_value());
            }
            else
            {
               iLogFilter = new LogFilterOnValueContextAttribute(binLogContextAttrib.name(), value.uint64_value());
            }
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: true, eDirection: eDirection))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      /// <summary>
      /// Searches backward for the generic constructor with the same this pointer. Because
      /// dontMatchCurrentMessage is false, a focused constructor message finds itself. A zero this
      /// pointer, meaning none was found, beeps.
      /// </summary>
      void searchBackwardObjectConstructionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }

            ulong dwThisPointer = Helpers.get_this_pointer(m_logContextAttributeDefs, m_focusedMessage);
            if (dwThisPointer == 0)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }

            ILogFilter iLogFilter = new LogFilterOperatorAnd(new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_generic_ctor), new LogFilterOnThisPointer(dwThisPointer));
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: false, eDirection: FilteredReader.EScanDirection.eScanDirection_Backward))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }
      /// <summary>
      /// Forward counterpart that finds the generic destructor for the same this pointer; here too
      /// the current message can be the match.
      /// </summary>
      void searchForwardObjectDestructionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }

            ulong dwThisPointer = Helpers.get_this_pointer(m_logContextAttributeDefs, m_focusedMessage);
            if (dwThisPointer == 0)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }

            ILogFilter iLogFilter = new LogFilterOperatorAnd(new LogFilterOnUserMsgType(EUserMsgSubtype.user_msg_type_generic_dtor), new LogFilterOnThisPointer(dwThisPointer));
            if (null == iLogFilter)
            {
               return;
            }

            m_interfaceSearchReader = new FilteredReader();
            m_interfaceSearchReader.source = m_interfaceLogReader;
            m_interfaceSearchReader.filter = iLogFilter;
            if (!searchInInterfaceThread(m_interfaceSearchReader, searchStart: null, dontMatchCurrentMessage: false, eDirection: FilteredReader.EScanDirection.eScanDirection_Forward))
            {
               System.Media.SystemSounds.Beep.Play();
            }
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      void searchStepOverForwardCallLevelToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchStepOverCommonCallLevelToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchStepOverBackwardCallLevelToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchStepOverCommonCallLevelToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      /// <summary>
      /// Step over: matches messages on the same thread whose call level lies anywhere from 0 up to
      /// the current level, so messages from deeper calls are skipped. Example: at level 2 the
      /// filter accepts levels 0, 1 and 2.
      /// </summary>
      void searchStepOverCommonCallLevelToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }

            var levels = new UInt32Vector_t();
            // The loop bound is inclusive, so the focused message's own level is part of the set.
            for (uint i = 0; i <= m_focusedMessage.call_level(); i++)
            {
               levels.Add(i);
            }

            ILogFilter iLogFilter = new LogFilterOperatorAnd(new LogFilterOnCallLevel(levels), new LogFilterOnThreadId(m_focusedMessage.thread_id()));

            searchJumpCommonCallLevelToolStripMenuItem_Click(iLogFilter, eDirection);
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }

      /// <summary>
      /// Step into reuses the same-thread search, because the next message on the thread at any
      /// level, including a deeper one, is where stepping in would land.
      /// </summary>
      void searchStepIntoForwardCallLevelToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchNextSameThreadToolStripMenuItem_Click(sender, e); // default double click behavior is pretty much step into, too, yeah
      }
      void searchStepIntoBackwardCallLevelToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchPrevSameThreadToolStripMenuItem_Click(sender, e); // default double click behavior is pretty much step into, too, yeah
      }

      void searchStepOutBackwardCallLevelToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchStepOutCommonCallLevelToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }
      void searchStepOutForwardCallLevelToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchStepOutCommonCallLevelToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      /// <summary>
      /// Step out: matches messages on the same thread at exactly one level less than the focused
      /// one. For example, level 3 searches for level 2: backward reaches the caller before the
      /// call, and forward reaches the caller after it returns.
      /// </summary>
      void searchStepOutCommonCallLevelToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
      {
         try
         {
            if (m_focusedMessage == null)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            if (m_focusedMessage.msg_type() != EMsgType.msg_type_user)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }
            // Level 0 has no outer level, and because 1u is subtracted below, this check keeps
            // that subtraction from running at 0.
            if (m_focusedMessage.call_level() < 1)
            {
               System.Media.SystemSounds.Beep.Play();
               return;
            }

            ILogFilter iLogFilter = new LogFilterOperatorAnd(new LogFilterOnCallLevel(m_focusedMessage.call_level() - 1u), new LogFilterOnThreadId(m_focusedMessage.thread_id()));

            searchJumpCommonCallLevelToolStripMenuItem_Click(iLogFilter, eDirection);
         }
         catch (System.Exception ex)
         {
            ShowStandardException(ex, "An error occurred while searching for the item");
         }
      }
      /// <summary>
      /// Shared final step for the call-level searches. It has no try block of its own, so
      /// exceptions are caught by its callers. It starts from the current position and skips the
      /// current message.
      /// </summary>
      void searchJumpCommonCallLevelToolStripMenuItem_Click(ILogFilter ptrFilterObject, FilteredReader.EScanDirection eDirection)
      {
         if (null == ptrFilterObject)
         {
            return;
         }
         FilteredReader searchReader = new FilteredReader();
         searchReader.source = m_interfaceLogReader;
         searchReader.filter = ptrFilterObject;
         if (!searchInInterfaceThread(searchReader, null, true, eDirection))
         {
            System.Media.SystemSounds.Beep.Play();
         }
      }

      /// <summary>
      /// Opens the timestamp dialog limited to m_timestampBegin and m_timestampEnd, starting at the
      /// focused message's timestamp, or at the whole-log start when nothing is focused. The dialog
      /// still opens for an empty log, but OK then does nothing.
      /// </summary>
      void searchTimestampJumpToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         var ttiDlg = new TimestampSelectDlg(TimeZoneOption, m_EffectiveZoneOffset,
            m_timestampBegin.m_time.m_TimeValue, m_timestampEnd.m_time.m_TimeValue);
         MessageTimestamp tsCurr;
         if (null != m_focusedMessage)
         {
            tsCurr = m_focusedMessage.timestamp();
         }
         else
         {
            tsCurr = new MessageTimestamp(m_tmWholeLogStart);
         }
         ttiDlg.TimestampCurrent = tsCurr;
         if (DialogResult.OK == ttiDlg.ShowDialog(this))
         {
            if (m_bLogHasNoRows)
            {
               return; // ehh don't bother to warn them at this point
            }
            MessageTimestamp ts = ttiDlg.TimestampCurrent;
            // moveSelectionThere makes the jump also select the row at or near the chosen time.
            JumpToTimestamp(ts, moveSelectionThere: true);
         }
      }

      /// <summary>
      /// Forward and backward wrappers for the color-filter search, following the same pattern as
      /// the other direction pairs.
      /// </summary>
      void searchForwardOnColorFilterToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonOnColorFilterToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
      }
      void searchBackwardOnColorFilterToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
      {
         searchCommonOnColorFilterToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
      }

      #endregion
   }
}
