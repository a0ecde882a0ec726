namespace PELMEDEX.LogViewer
{
  using System;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using System.Text;
  using System.Text.RegularExpressions;

  /// <summary>
  /// Encapsulates a window showing one single listview of log messages.
  /// </summary>
  public partial class LogWindow : Form
  {
    /// <summary>
    /// We were invoked in an attempt to find the "next" log in a series, and will replace the current
    /// window with that one, if a new log can be found. returns true on success
    /// </summary>
    private bool fileOpenLatestInSeries()
    {
      // If the file name already ends in _<#> then we want to build a regex to replace the end with the wildcard (*) character. 
      try
      {
        // Work on copies so the open window's file list stays unchanged unless a replacement
        // window is built from these.
        FileWithData[] logNamesWithData = new FileWithData[m_strFileNamesWithData.Count];
        for (int i = 0; i < m_strFileNamesWithData.Count; i++)
        {
          logNamesWithData[i] = m_strFileNamesWithData[i].clone();
        }

        // Find the latest similarly named logfile in the current directory
        // as we're asked to replace this one
        foreach (FileWithData name in logNamesWithData)
        {
          string file = name.filename;
          {
            // Only names whose extension is exactly ".ininlog" are followed; the comparison is
            // ordinal, so other spellings of the extension are skipped.
            if (Path.GetExtension(file) != ".ininlog") continue; // Can only do this on regular logs, ignore any other kind

            RegexOptions opts = RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
            Regex rxLastOrBegin = new Regex(@"^(.*)\.ininlog$", opts);
            Regex rxNumbered = new Regex(@"^(.*)_(\d+)\.ininlog$", opts);
            
            // Determine the root name
            string rootName = String.Empty;
            // The numbered pattern has to be tried first, because the plain pattern would also
            // match "x_3.ininlog" and give a root of "x_3" instead of "x".
            Match match = rxNumbered.Match(file);
            if (match.Success )
              rootName = match.Result("$1");
            else
            {
              match = rxLastOrBegin.Match(file);
              if (match.Success)
                rootName = match.Result("$1");
            }

            // A file with no root name keeps its current name in the copy.
            if (rootName == String.Empty) continue; // We couldn't determine a root name

            // Find all files matching the root name
            string[] filesFound = Directory.GetFiles(Path.GetDirectoryName(rootName), Path.GetFileName(rootName) + "_*.ininlog");

            // Now look for any files that end with an underscore/digit sequence, and find
            // the highest one
            int iHighestFound = 0;
            // If no numbered sibling is found, the current file is kept.
            string foundifle = file;
            foreach (string sNumberedLog in filesFound)
            {
              try
              {
                match = rxNumbered.Match(sNumberedLog);
                if (match.Success)
                {
                  // The comparison is numeric, so "x_12" beats "x_3" even though "x_3" sorts later
                  // as a string. A digit run too large for Int32 throws here, and that file is
                  // skipped.
                  int i = Convert.ToInt32(match.Result("$2"));
                  if (i > iHighestFound)
                  {
                    foundifle = sNumberedLog;
                    iHighestFound = i;
                  }
                }
              }
              catch (Exception)
              {
                // Do nothing; just ignore it
              }
            }

            name.filename = foundifle;

            // If the log sits in a date-named directory, the series may continue
            // in later date directories; take the highest log of each of them
            try
            {
              // A date folder is recognised only when the parent folder of the root name is
              // exactly four, two and two digits joined by dashes.
              string strNames = Path.GetDirectoryName(rootName);
              Regex rxNames = new Regex(@"^(\d\d\d\d)-(\d\d)-(\d\d)$", opts);
              match = rxNames.Match(Path.GetFileName(strNames));
              if (match.Success)
              {
                int yearmatch = Convert.ToInt32(match.Result("$1"));
                int monthmatch = Convert.ToInt32(match.Result("$2"));
                int daymatch = Convert.ToInt32(match.Result("$3"));

                List<string> dirListGreater = new List<string>();
                // The wildcard is looser than the regex, so each child folder name is checked
                // again with the regex below.
                foreach (string strChild in Directory.GetDirectories(Path.GetDirectoryName(strNames), "????-??-??"))
                {
                  match = rxNames.Match(Path.GetFileName(strChild));
                  if (match.Success)
                  {
                    int yearholder = Convert.ToInt32(match.Result("$1"));
                    int monthholder = Convert.ToInt32(match.Result("$2"));
                    int dayholder = Convert.ToInt32(match.Result("$3"));

                    // Only folders dated strictly after the current one are collected; the current
                    // folder was already handled above.
                    if ((yearholder > yearmatch) ||
                     ((yearholder == yearmatch) && (monthholder > monthmatch)) ||
                     ((yearholder == yearmatch) && (monthholder == monthmatch) && (dayholder > daymatch)))
                      dirListGreater.Add(strChild);
                  }
                }
                // Because every name has the fixed yyyy-mm-dd width, a string sort puts them in
                // date order. The loop below therefore ends on the newest folder, and the last
                // assignment decides the result.
                dirListGreater.Sort();

                foreach (string strChild in dirListGreater)
                {
                  // Unlike the first search, this pattern also matches the unnumbered root file,
                  // because a new folder can start the series without a suffix.
                  filesFound = Directory.GetFiles(strChild, Path.GetFileName(rootName) + "*.ininlog");
                  // Starting below zero lets an unnumbered file, which counts as 0, win when it is
                  // the only match.
                  iHighestFound = -1;
                  foundifle = file;

                  foreach (string sNumberedLog in filesFound)
                  {
                    try
                    {
                      match = rxNumbered.Match(sNumberedLog);
                      if (match.Success)
                      {
                        int i = Convert.ToInt32(match.Result("$2"));
                        if (i > iHighestFound)
                        {
                          foundifle = sNumberedLog;
                          iHighestFound = i;
                        }
                      }
                      else
                      {
                        match = rxLastOrBegin.Match(sNumberedLog);
                        if (match.Success)
                        {
                          // An unnumbered log counts as number 0
                          int i = 0;
                          if (i > iHighestFound)
                          {
                            foundifle = sNumberedLog;
                            iHighestFound = i;
                          }
                        }

                      }
                    }
                    catch (Exception)
                    {
                      // Do nothing; just ignore it
                    }
                  }
                  // in this case we transitioned a date boundary
                  if (iHighestFound >= 0)
                    name.filename = foundifle;
                }
              }
            }
            catch (Exception)
            {
              // Do nothing; just ignore it
            }
          } // End if
        } // End foreach
        // if we're going to loop back and display the same log files, disregard the request
          bool foundchanges = true;
          // Nothing changes when every file name equals the current one. In that case the request
          // is dropped and the window is kept.
          for(int i = 0; i < Math.Min(logNamesWithData.Length, m_strFileNamesWithData.Count); i++ )
          {
            if(logNamesWithData[i].filename != m_strFileNamesWithData[i].filename)
              {
                foundchanges = false;
                break;
              }
          }
          if (foundchanges == true) return false;


        foreach(FileWithData result in logNamesWithData)
        {
          // Every file must still exist before the current window is given up. One missing file
          // cancels the whole replacement.
          if(!File.Exists(result.filename))
          {
              MessageBox.Show(this, string.Format("Cannot open files because {0} does not exist",result.filename),
                  "File Open", MessageBoxButtons.OK, MessageBoxIcon.Hand);
              return false;
          }
        }
        // Current settings are saved before the replacement window is built.
        writeConfigurationChanges();

        // Create a new window with this log and then close this one
        LogWindow Replacement = new LogWindow(logNamesWithData);
        Replacement.MdiParent = MdiParent;
        if (Replacement.OpenTheLogFileWithFeedback())
        {
          // The filter history is copied only after the new window has opened its logs
          // successfully, so undo and redo carry over.
          Replacement.m_filterStringStack1.copy_from(this.m_filterStringStack1);
          Replacement.Show();
        }
        else
        {
          Replacement.Dispose();
          return false;
        }
      } 
      catch(Exception exception)
      {
        ShowStandardException(exception, "An error occurred while finding the latest log in this series.");
        return false;
      }

      return true;    
    }
    /// <summary>
    /// Close this window and replace it with the last file in a series of files
    /// </summary>
    private void fileReplaceLatestToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (this.fileOpenLatestInSeries())
        {
          try
          {
            // The current window closes only after a replacement was shown.
            Close();
          }
          catch (Exception closeException)
          {
            ShowStandardException(closeException, "An error occurred while closing the old window.");
            return;
          }
        }
    }

    /// <summary>
    /// Delete the file represented by the currently open log
    /// </summary>
    private void fileDeleteLogToolStripMenuItem_Click(object sender, EventArgs e)
    {
      string s;
      if(m_strFileNamesWithData.Count == 1)
        s = string.Format("Are you sure you want to delete log '{0}'?", m_strFileNamesWithData[0].filename);
      else
        s = string.Format("Are you sure you want to delete the {0} log files?", m_strFileNamesWithData.Count);

      try
      {
        if (DialogResult.Yes != MessageBox.Show(this, s, "PELMEDEX Log Viewer", MessageBoxButtons.YesNo, MessageBoxIcon.Hand))
          return;

        // Close unlinks the window from this list, so the loop shrinks the list until it is empty.
        // Taking the last entry avoids shifting indexes.
        while (m_LinkedHistograms.Count > 0)
        {
          histogram_window linked = m_LinkedHistograms[m_LinkedHistograms.Count - 1];
          linked.Close();  // This will call the Unlink
          if (!linked.IsDisposed)
            linked.Dispose();
        }

        while (m_LinkedContextAttrbReports.Count > 0)
        {
          context_attrib_report_window linked = m_LinkedContextAttrbReports[m_LinkedContextAttrbReports.Count - 1];
          linked.Close();  // This will call the Unlink
          if (!linked.IsDisposed)
            linked.Dispose();
        }

        // The window and its linked windows are closed and disposed before any file is deleted.
        // The file list is still read afterwards from the field.
        this.Close();
        this.MdiParent = null;
        if (!this.IsDisposed)
          this.Dispose();
        // Each log is deleted on its own, so a failure on one file is reported and the next file
        // is still tried.
        foreach (FileWithData fileWithData in m_strFileNamesWithData)
        {
          string logPath = fileWithData.filename;
          try
          { File.Delete(logPath); }
          catch (UnauthorizedAccessException ex)
          {
            ShowStandardException(ex, string.Format("An error occurred while deleting '{0}'.", logPath));
          }
          catch (IOException)
          {
            // An IOException is reported as the file being held by another process.
            ShowStandardException(string.Format("The log '{0}' cannot be deleted because it is currently in use by another process.", logPath));
          }
          catch (Exception deleteException)
          {
            ShowStandardException(deleteException, string.Format("An error occurred while deleting log '{0}'.", logPath));
          }

          try
          {
            // The index and bookmark files are named by appending a suffix to the full log path.
            // For example, "a.ininlog" has "a.ininlog.ininlog_idx". Failures on these files are
            // not reported.
            if (System.IO.File.Exists(logPath + ".ininlog_idx"))
              File.Delete(logPath + ".ininlog_idx");
          }
          catch (Exception) { } // We tried

          try
          {
            if (System.IO.File.Exists(logPath + ".ininlog_bkmk"))
              File.Delete(logPath + ".ininlog_bkmk");
          }
          catch (Exception) { } // We tried
        }
      }
      catch (Exception exception)
      {
        ShowStandardException(exception, "An error occurred while deleting the current log file.");
      }
    }

    /// <summary>
    /// When the user wants to export a subset of the current messages. We do
    /// this by spawning snipper to perform the correct set of filter actions
    /// </summary>
    private void fileExportToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        string snipper = Helpers.get_snipper_exe();
        if (String.IsNullOrEmpty(snipper))
        {
          ShowStandardException("Failed to locate the snipper binary in your executable path");
          return;
        }

        SaveFileDialog dlg = new SaveFileDialog();
        dlg.AddExtension = true;
        dlg.CheckPathExists = true;
        dlg.DefaultExt = ".ininlog";
        dlg.Filter = "PELMEDEX Log Files (*.ininlog)|*.ininlog|All Files (*.*)|*.*";
        dlg.SupportMultiDottedExtensions = true;
        dlg.Title = "Export Output File";

        DialogResult dlgResult = dlg.ShowDialog(this);
        if (dlgResult != DialogResult.OK)
          return;

        //
        // The target file we'd like to write
        string outLogPath = dlg.FileName;
        // The output file and its companion files are removed first. The tool always creates the
        // output file, even with zero records, so this keeps stale files from remaining beside the
        // new export.
        try  // Finish #402 The API always creates the output file even if 0 records are present
        {
          if (System.IO.File.Exists(outLogPath))
            File.Delete(outLogPath);
        }
        catch (Exception) { } // We tried

        try
        {
          if (System.IO.File.Exists(outLogPath + ".ininlog_idx"))
            File.Delete(outLogPath + ".ininlog_idx");
        }
        catch (Exception) { } // We tried

        try
        {
          if (System.IO.File.Exists(outLogPath + ".ininlog_bkmk"))
            File.Delete(outLogPath + ".ininlog_bkmk");
        }
        catch (Exception) { } // We tried

        // The combined filter is written to this temporary file and passed to the tool by path.
        string inTempLogFilterPath = System.IO.Path.GetTempFileName();

        // We write the *current combined filter plus the time range marker* into
        // our own temporary filter XML file for export; this is what we export
        ILogFilter filter = ILogFilter.create_from_xml(m_filterStringStack1.CurrentCombinedXml);

        // Do we need to add an additional filter for the time range?
        // The range covers every message stamped at the lo and hi times
        if ((m_tmGlobalTimeClampLo.m_TimeValue > m_tmWholeLogStart.m_time.m_TimeValue) ||
          (m_tmGlobalTimeClampHi.m_TimeValue < m_tmWholeLogEnd.m_time.m_TimeValue))
        {
          // Pairing the low time with 0 and the high time with uint.MaxValue includes every
          // message stamped at exactly those two times. The range filter is added only when the
          // clamp is narrower than the whole log.
          LogFilterOnTimeRange onTimeFilter = new LogFilterOnTimeRange(new MessageTimestamp(m_tmGlobalTimeClampLo, 0), new MessageTimestamp(m_tmGlobalTimeClampHi, uint.MaxValue));
          if (filter == null)
            filter = onTimeFilter;
          else if (!(filter is LogFilterOperatorAnd))
            filter = new LogFilterOperatorAnd(filter, onTimeFilter);
          else // We know it's an and filter, so just modify the existing one
          {
            // An existing AND filter gets the time range as one more operand, rather than being
            // nested inside a new AND.
            LogFilterOperatorAnd and = filter as LogFilterOperatorAnd;
            IList<ILogFilter> subOps = new List<ILogFilter>();
            and.get_sub_operations(subOps);
            subOps.Add(onTimeFilter);
            and.set_sub_operations(subOps);
          }
        }
        NamedLogFilters filters = new NamedLogFilters();
        IList<NamedLogFilter> subs = new List<NamedLogFilter>();
        // The name given here must match the "--filter exportFilter" argument below.
        subs.Add(new NamedLogFilter("exportFilter", filter));
        filters.set_filters(subs);
        // Setting union to "No" makes the tool apply the named filter as it is rather than
        // unioning filters.
        filters.set_property(FILTER_PROP_USE_UNION, "No");

        string xml = NamedLogFilters.get_xml_from_filters(filters);

        StreamWriter tmpLogFile = null;
        try
        {
          // The finally block closes the writer, so the file is complete before the tool reads it.
          tmpLogFile = new StreamWriter(inTempLogFilterPath);
          tmpLogFile.Write(xml);
        }
        catch (Exception) { throw; }
        finally
        {
          if (tmpLogFile != null)
            tmpLogFile.Close();
        }

        StringBuilder sb = new StringBuilder();
        // Every path is quoted because paths can contain spaces.
        sb.Append(" --out \"");
        sb.Append(outLogPath);
        sb.Append("\"");
        sb.Append(" --filter exportFilter");
        sb.Append(" --filter_file \""); // File holding the filter named by --filter
        sb.Append(inTempLogFilterPath);
        sb.Append("\"");
        foreach (FileWithData fileWithData in m_strFileNamesWithData)
        {
          sb.Append(" --log \"");
          // The decorated name is passed rather than the bare file name, so any time range the
          // user formatted into it is kept.
          sb.Append(fileWithData.decorated_filename);// #425 Keep user formatted start-end string here
          sb.Append("\"");
        }

        {
          external_app_monitor dlgExportFile = new external_app_monitor();
          dlgExportFile.AppTitle = "Exporting...";
          dlgExportFile.AppFileName = snipper;
          dlgExportFile.AppArguments = sb.ToString();
          // The "close on success" choice comes from the config, and whatever the user sets in the
          // dialog is written back afterwards.
          dlgExportFile.AppCloseOnSuccessExit = (MdiParent as MDIMainForm).m_config.mainConfig.CloseExternalAppMonitorOnSuccess;
          dlgExportFile.ShowDialog();
          (MdiParent as MDIMainForm).m_config.mainConfig.CloseExternalAppMonitorOnSuccess = dlgExportFile.AppCloseOnSuccessExit;

          // The temporary filter file is removed only after the dialog has closed, which means the
          // tool has finished with it.
          if(File.Exists(inTempLogFilterPath))
            File.Delete(inTempLogFilterPath);
        }
      }
      catch (Exception exception)
      {
        ShowStandardException(exception, "An error occurred while exporting.");
      }
    }

    /// <summary>
    /// Handle request to add/remove columns. Also handles fixing up the "Color on X" 
    /// </summary>
    private void manageColumnsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        string strColColorMenuItem = string.Empty;
        // Zero and above is a column index. The negative sentinels mean colour by regex or by
        // filter. This name is passed on so that colouring can be restored after the columns
        // change.
        if (m_colToColor > -1)
          strColColorMenuItem = ((ColumnDef)m_colInfo.col_definitions()[m_colToColor]).m_name;
        else if (m_colToColor == COLUMN_COLOR_ON_REGEX_INDEX)
          strColColorMenuItem = COLUMN_COLOR_ON_REGEX_NAME;
        else if (m_colToColor == COLUMN_COLOR_ON_FILTER_INDX)
          strColColorMenuItem = COLUMN_COLOR_ON_FILTER_NAME;

        // Screen updates stay locked while the column dialog runs and the columns are rebuilt.
        LockWindowUpdate(true);

        if (m_colInfo.display_column_change_dialog(this, m_logContextAttributeDefs))
          this.RefreshColumnConfig(strColColorMenuItem);

        LockWindowUpdate(false);
      }
      catch (Exception exception)
      {
        ShowStandardException(exception, "An internal error occurred while changing the column configuration.");
      }
    }

    /// <summary>
    /// Display a dialog to help the user determine the regex we'll use
    /// to color the messages
    /// </summary>
    internal void colorColumnToolStripMenuSubItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Reset the colored column header text on all columns
        foreach (ColumnHeader column in this.listView1.m_headerCtrl.Columns)
        {
          // All header colour marks are cleared first; the newly chosen column, if any, gets its
          // mark again below.
          column.ImageIndex = -1;
          Helpers.column_header_bitmap_hack(listView1.m_headerCtrl.Handle, column);
        }

        ToolStripDropDownItem selectedItem = sender as ToolStripDropDownItem;
        if (selectedItem != null)
        {
          // This stays -1 for "Color None", or when no column name matches.
          int winColorSelection = -1;
          if (selectedItem.Text == COLUMN_COLOR_ON_REGEX_NAME)
          {
            winColorSelection = COLUMN_COLOR_ON_REGEX_INDEX;
            color_regex_dialog dlg = new color_regex_dialog();
            dlg.set_expressions(this.m_ColoringRegexs);
            // Cancelling the regex or filter dialog returns before the colour tables are reset, so
            // the previous colouring setting stays.
            if (dlg.ShowDialog(this) == DialogResult.OK)
              dlg.get_expressions(this.m_ColoringRegexs);
            else
              return; //<! Bug #677 fix
          }
          else if (selectedItem.Text == COLUMN_COLOR_ON_FILTER_NAME)
          {
            winColorSelection = COLUMN_COLOR_ON_FILTER_INDX;
            named_filter_picker_dialog dlg = new named_filter_picker_dialog();
            dlg.set_expressions(this.m_filterStringStack1.CurrentNamedXml, this.m_filterStringStack1.CurrentAdHocXml, this.m_ColoringFilters);
            if (dlg.ShowDialog(this) == DialogResult.OK)
              dlg.get_expressions(this.m_ColoringFilters);
            else
              return;
          }
          else if (selectedItem.Text != COLUMN_COLOR_NONE_NAME)
          {
            //
            // Done with "Color on Filter", "Color on Regex", and "Color None", so must be the column number

            int iDisplayableColIndx = -1;
            // Definitions include columns not shown in this log, so only shown columns are counted
            // to find the header position. The count starts at -1 so the first shown column is
            // header 0.
            for (int iColumn = 0; iColumn < m_colInfo.col_definitions().Count; iColumn++)
            {
              ColumnDef colDef = (ColumnDef)m_colInfo.col_definitions()[iColumn];
              if (colDef.m_usedInCurrentLog)
                iDisplayableColIndx++;
              if (colDef.m_name == selectedItem.Text)
              {
                winColorSelection = iColumn;
                listView1.m_headerCtrl.Columns[iDisplayableColIndx].ImageIndex = listView1.COLUMN_HEADER_IMAGE_COLORED;
                Helpers.column_header_bitmap_hack(listView1.m_headerCtrl.Handle, listView1.m_headerCtrl.Columns[iDisplayableColIndx]);
                break;
              }
            }
          }

          // Cached colours are reset before the new column is set, so no colour from the old
          // column is reused.
          this.m_valueToColorMapper.reset_color_tables();
          this.m_colToColor = winColorSelection;

          // Bug #585 Exception being thrown on change color column
          InvalidateAllItems();
        }
      }
      catch (System.Exception)
      {
      }
    }

    #region Filtering
    /// <summary>
    /// Handle opening up of the filter menu; just update our grayed/no grayedness
    /// physical window state to make the options appropriate for the current undo/redo
    /// state
    /// </summary>
    private void filterToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
    {
      try
      {
        // Undo and redo are enabled only while the menu is open and the stack allows them.
        this.filterUndoToolStripMenuItem.Enabled = this.m_filterStringStack1.CanUndo;
        this.filterRedoToolStripMenuItem.Enabled = this.m_filterStringStack1.CanRedo;
        filterGlobalTimeRangeSetBegin.Enabled = buttonGlobalRimeRangeSetBegin.Enabled;
        filterGlobalTimeRangeSetEnd.Enabled = this.buttonGlobalRimeRangeSetEnd.Enabled;
        filterGlobalTimeRangeUnset.Enabled = this.buttonGlobalRimeRangeUnset.Enabled;
      }
      catch (Exception)
      {
        // Could be a window is disposing itself; danger is it could make the
        // window unusable if we failed to update this e.g. but eh, not worth the effort
      }
    }

    /// <summary>
    /// Handle the filter menu going away; re-enable the undo/redo items
    /// </summary>
    private void filterToolStripMenuItem_DropDownClosed(object sender, EventArgs e)
    {
      try
      {
        // These are enabled again while the menu is closed. Their click handlers check the stack
        // themselves and beep when there is nothing to do.
        this.filterUndoToolStripMenuItem.Enabled = true;
        this.filterRedoToolStripMenuItem.Enabled = true;
      }
      catch (Exception)
      {
        // Could be a window is disposing itself; danger is it could make the
        // window unusable if we failed to update this e.g. but eh, not worth the effort
      }
    }

    /// <summary>
    /// Handle user wants to to un-do a filter change
    /// </summary>
    private void filterUndoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        if (!this.m_filterStringStack1.CanUndo)
        {
          System.Media.SystemSounds.Beep.Play();
          return;
        }

        //
        // Create and marshal a new filter
        ILogFilter filter = null;
        try
        {
          // If the filter cannot be built here, the handler returns before any reader state has
          // been touched.
          this.m_filterStringStack1.undo();
          filter = ILogFilter.create_from_xml(this.m_filterStringStack1.CurrentCombinedXml);
        }
        catch (Exception exception)
        {
          ShowStandardException(exception, "There was a problem creating the filter object for your new filter specification.  The current filter was left unchanged");
          return;
        }

        //
        // Kill off all cached messages and request new ones
        m_workerThreadReaderControl.cancel_operation();
        // Bumping the numbering schema separates rows numbered under the old filter from new ones.
        m_uCurrentNumberingSchema++;
        m_bLogHasNoRows = false;
        m_bShowLeadingLoadingRow = false;
        m_bShowTrailingLoadingRow = false;
        // The cache is cleared before its begin and end markers, so no stale marker refers to rows
        // that are gone.
        m_LoadedEntries.Clear(); //<! Clear the cache first
        m_SelectedItems.Clear();
        m_LoadedEntries.knownBOD = null; //<! Clear BOD state
        m_LoadedEntries.knownEOD = null; //<! Clear EOD state

        // The view seeks back to the last focused time if there is one; otherwise it goes to the
        // start of the log.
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
        this.InternalFocusedItemChanged();
        this.InternalSelectedItemsChanged();

        // The filter is set on the interface reader and the time range is recalculated before the
        // filter is marshalled. The worker is woken last, after all the state it reads is in
        // place.
        this.m_interfaceLogReader.filter = filter;
        recalc_time_range_reader();
        marshal_new_filter_to_worker_thread();
        this.m_workerThreadWakeUp.Set();
      }
      catch (Exception exception)
      {
        ShowStandardException(exception, "An error occurred while changing the filter.");
      }
    }

    /// <summary>
    /// Handle user wants to to re-do a filter change
    /// </summary>
    private void filterRedoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        if (!this.m_filterStringStack1.CanRedo)
        {
          System.Media.SystemSounds.Beep.Play();
          return;
        }

        //
        // Create a new filter
        ILogFilter filter = null;
        try
        {
          // Same sequence as undo. A failed filter build returns before any reader state is
          // touched.
          this.m_filterStringStack1.redo();
          filter = ILogFilter.create_from_xml(this.m_filterStringStack1.CurrentCombinedXml);
        }
        catch (Exception exception)
        {
          ShowStandardException(exception, "There was a problem creating the filter object for your new filter specification.  The current filter was left unchanged");
          return;
        }

        //
        // Kill off all cached messages and request new ones
        m_workerThreadReaderControl.cancel_operation();
        m_uCurrentNumberingSchema++;
        m_bLogHasNoRows = false;
        m_bShowLeadingLoadingRow = false;
        m_bShowTrailingLoadingRow = false;
        m_LoadedEntries.Clear(); //<! Clear the cache first
        m_SelectedItems.Clear();
        m_LoadedEntries.knownBOD = null; //<! Clear BOD state
        m_LoadedEntries.knownEOD = null; //<! Clear EOD state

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
        this.InternalFocusedItemChanged();
        this.InternalSelectedItemsChanged();
        this.m_interfaceLogReader.filter = filter;
        recalc_time_range_reader();
        marshal_new_filter_to_worker_thread();
        this.m_workerThreadWakeUp.Set();
      }
      catch (System.Exception exception)
      {
        ShowStandardException(exception, "An error occurred while changing the filter.");
      }
    }

    /// <summary>
    /// Handle asking for some kind of "quick" simple filter string/regex - which
    /// we only use to create a simple anonymous filter.  Cannot be used to create
    /// logical filter combination types.
    /// </summary>
    private void filterQuickStringToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        LogFilterOnString.EMatchFormatFlag iFilterFormatFlags;

        FindStringDialog dlg = new FindStringDialog();
        dlg.Text = "Quick String Filter";
        dlg.Icon = Icon;
        dlg.DisableDirectionControls();
        dlg.SearchText = m_SearchDlgLastText;
        dlg.filterModeFlags = m_SearchDlgLastFlags;
        dlg.DisableControls(LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread);
        // The match format follows whether function names are shown. Only the
        // ignore-invalid-parse-state bit is carried over from the last search.
        iFilterFormatFlags = m_bShowFunctionName ? LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName : LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_Default;
        iFilterFormatFlags |= (m_SearchDlgLastFlags2 & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq);
        dlg.filterFormatFlags = iFilterFormatFlags;

        // An empty search text does nothing and leaves the remembered search settings unchanged.
        if (dlg.ShowDialog(this) == DialogResult.OK &&
          (dlg.SearchText != null && dlg.SearchText != string.Empty))
        {
          m_SearchDlgLastText = dlg.SearchText;
          m_SearchDlgLastFlags = dlg.filterModeFlags;
          m_SearchDlgLastFlags2 = dlg.filterFormatFlags;

          try
          {
            (MdiParent as MDIMainForm).Config.logWindowConfig.FindDlgICase = ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) > 0);
            (MdiParent as MDIMainForm).Config.logWindowConfig.FindDlgRegExp = ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0);
            (MdiParent as MDIMainForm).Config.logWindowConfig.FindDlgIgnoreInvalidSeq = ((m_SearchDlgLastFlags2 & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0);
          }
          catch (Exception) { } // Nice-to-have

          ILogFilter filter = new LogFilterOnString(dlg.SearchText, dlg.filterModeFlags, dlg.filterFormatFlags);
          add_current_message_to_filter_common(filter);
        }
      }
      catch (Exception exception)
      {
        ShowStandardException(exception, "An error occurred while changing the filter.");
      }
    }

    /// <summary>
    /// Bring up the filtering reporting window
    /// </summary>
    private void filterConfigDropDownToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Only if the button is hit, normally - in other cases, this is useless
        MDIMainForm parent = MdiParent as MDIMainForm;
        if (parent == null)
          return;
        System.Drawing.Point pt = Control.MousePosition;
        pt = parent.toolStrip.PointToClient(pt);
        int iOffsetToDropDown = this.filterConfigDropDownToolStripButton.Bounds.Right - pt.X;
        // A pointer within 13 pixels of the right edge is treated as a click on the drop-down
        // arrow, which has its own handler. Only a press on the button body hides the drop-down
        // and opens the config window.
        if (iOffsetToDropDown < 13) // 13 is about the smallest accurate thing I could test with
          return; // In this case, it jumped out the top and it's useless
        this.filterConfigDropDownToolStripButton.HideDropDown();
      }
      catch (Exception) { } // Who cares; the feature will still work

      // The config window is opened even if the check above throws.
      this.filterConfigToolStripMenuItem_Click(sender, e);
    }

    /// <summary>
    /// Handle the dropdown-ability on this toolstrip
    /// </summary>
    private void filterConfigDropDownToolStripButton_DropDownOpening(object sender, EventArgs e)
    {
      try
      {
        // The list is rebuilt on every opening and is left empty unless the arrow was clicked.
        this.filterConfigDropDown.Items.Clear();
        MDIMainForm parent = MdiParent as MDIMainForm;
        if (parent == null)
          return;

        //
        // Only populate the list when the click was on the dropdown arrow
        System.Drawing.Point pt = Control.MousePosition;
        pt = parent.toolStrip.PointToClient(pt);
        int iOffsetToDropDown = this.filterConfigDropDownToolStripButton.Bounds.Right - pt.X;
        if (iOffsetToDropDown < 13)
        {
          //
          // Load the images once, from the filter config dialog's resources
          if (m_imageChecked == null)
          {
            // The checked and unchecked images are loaded from the filter config dialog's
            // resources once, then reused.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FilterConfigDlg));
            m_imageChecked = ((Image)(resources.GetObject("filter_checked.Image")));
            m_imageUnchecked = ((Image)(resources.GetObject("filter_unchecked.Image")));
          }

          //
          // Bug #198 - get the named and ad hoc filters saved in history
          string xmlSavedFilter = this.m_filterStringStack1.CurrentNamedXml;
          string xmlSavedFilterAdHoc = this.m_filterStringStack1.CurrentAdHocXml;

          //
          // Bug #166 allow user to see filters used and optionally apply any of the previous filters
          // contains ILogFilter objects when populated
          bool bShouldAddProjectOnlyMenuItem = false;
          ILogFilterContainer container = null;

          //
          // Check the Named filters list
          container = ILogFilter.create_from_xml(xmlSavedFilter) as ILogFilterContainer;
          if (container != null)
          {
            List<ILogFilter> subs = new List<ILogFilter>();
            container.get_sub_operations(subs);

            for (int i = 0; i < subs.Count; i++)
            {
              ILogFilter sub = subs[i];
              if (sub != null)
              {
                if (sub is ILogFilterContainer)
                {
                  string strLabel = (sub as ILogFilterContainer).label;
                  bool toggle = (sub as ILogFilterContainer).is_enabled();

                  if (!String.IsNullOrEmpty(strLabel))
                  {
                    // The filter's enabled flag is flipped for a moment, so that the XML stored in
                    // the tag below describes the filter after this item toggles it. The flag is
                    // restored right after, so the live filter stays the same.
                    sub.set_enabled((toggle ? false : true));

                    ToolStripMenuItem item = new ToolStripMenuItem(strLabel,
                        (toggle ? m_imageChecked : m_imageUnchecked),
                        new EventHandler(filterApplySavedFilterCommonToolStripMenuItem_Click)); // Bug #198 sharing one instance proc
                    item.Checked = toggle; // Bug #236. cache the 'checked' state for use in the event handler
                    item.ImageTransparentColor = Color.Cyan;
                    // The tag holds the named XML and the ad hoc XML as a pair. The named side
                    // carries the toggled state, and the ad hoc side is the current XML unchanged.
                    item.Tag = new Helpers.StringPair(container.to_xml(), xmlSavedFilterAdHoc);
                    this.filterConfigDropDown.Items.Add(item);
                    bShouldAddProjectOnlyMenuItem = true;

                    sub.set_enabled(toggle); // #236. Need to restore the xml
                  }
                }
                else if (sub is LogFilterOperatorNot)
                {
                  // A negated filter is listed under its inner filter's label, and the toggle is
                  // applied to that inner filter.
                  ILogFilter invert = (sub as LogFilterOperatorNot).sub_operation;
                  if (invert is ILogFilterContainer)
                  {
                    string strLabel = (invert as ILogFilterContainer).label;
                    bool toggle = (invert as ILogFilterContainer).is_enabled();

                    if (!String.IsNullOrEmpty(strLabel))
                    {
                      invert.set_enabled((toggle ? false : true));

                      ToolStripMenuItem item = new ToolStripMenuItem(strLabel,
                          (toggle ? m_imageChecked : m_imageUnchecked),
                          new EventHandler(filterApplySavedFilterCommonToolStripMenuItem_Click)); // Bug #198 sharing one instance proc
                      item.Checked = toggle; // Bug #236. cache the 'checked' state for use in the event handler
                      item.ImageTransparentColor = Color.Cyan;
                      item.Tag = new Helpers.StringPair(container.to_xml(), xmlSavedFilterAdHoc);
                      this.filterConfigDropDown.Items.Add(item);
                      bShouldAddProjectOnlyMenuItem = true;

                      invert.set_enabled(toggle); // #236. Need to restore the xml
                    }
                  }
                }
              }
            }
          }

          //
          // Check the ad hoc filters list
          container = ILogFilter.create_from_xml(xmlSavedFilterAdHoc) as ILogFilterContainer;
          if (container != null)
          {
            List<ILogFilter> subs = new List<ILogFilter>();
            container.get_sub_operations(subs);

            for (int i = 0; i < subs.Count; i++)
            {
              ILogFilter sub = subs[i];
              if (sub != null)
              {
                if (sub is ILogFilterContainer)
                {
                  string strLabel = (sub as ILogFilterContainer).label;
                  bool toggle = (sub as ILogFilterContainer).is_enabled();

                  if (!String.IsNullOrEmpty(strLabel))
                  {
                    sub.set_enabled((toggle ? false : true));

                    ToolStripMenuItem item = new ToolStripMenuItem(strLabel,
                        (toggle ? m_imageChecked : m_imageUnchecked),
                        new EventHandler(filterApplySavedFilterCommonToolStripMenuItem_Click)); // Bug #198 sharing one instance proc
                    item.Checked = toggle; // Bug #236. cache the 'checked' state for use in the event handler
                    item.ImageTransparentColor = Color.Cyan;
                    // For ad hoc entries the pair is reversed: the current named XML is kept, and
                    // the ad hoc side carries the toggled state.
                    item.Tag = new Helpers.StringPair(xmlSavedFilter, container.to_xml());
                    this.filterConfigDropDown.Items.Add(item);
                    bShouldAddProjectOnlyMenuItem = true;

                    sub.set_enabled(toggle); // #236. Need to restore the xml
                  }
                }
                else if (sub is LogFilterOperatorNot)
                {
                  ILogFilter invert = (sub as LogFilterOperatorNot).sub_operation;
                  if (invert is ILogFilterContainer)
                  {
                    string strLabel = (invert as ILogFilterContainer).label;
                    bool toggle = (invert as ILogFilterContainer).is_enabled();

                    if (!String.IsNullOrEmpty(strLabel))
                    {
                      invert.set_enabled((toggle ? false : true));

                      ToolStripMenuItem item = new ToolStripMenuItem(strLabel,
                          (toggle ? m_imageChecked : m_imageUnchecked),
                          new EventHandler(filterApplySavedFilterCommonToolStripMenuItem_Click)); // Bug #198 sharing one instance proc
                      item.Checked = toggle; // Bug #236. cache the 'checked' state for use in the event handler
                      item.ImageTransparentColor = Color.Cyan;
                      item.Tag = new Helpers.StringPair(xmlSavedFilter, container.to_xml());
                      this.filterConfigDropDown.Items.Add(item);
                      bShouldAddProjectOnlyMenuItem = true;

                      invert.set_enabled(toggle); // #236. Need to restore the xml
                    }
                  }
                }
              }
            }
          }


          //
          // Nothing named was found in either list
          if (!bShouldAddProjectOnlyMenuItem)
            this.filterConfigDropDown.Items.Add("(no named filters)");
        }
      }
      catch (Exception)
      {
        // Nothing to do, not worth displaying errors
      }
    }
    #endregion
  }
}
