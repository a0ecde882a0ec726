/*
 * Shows a source file in a read-only text box and jumps to a requested line, fetching the file
 * from a Perforce depot or local disk when needed. A caller asks for a file, revision and line
 * through LoadNewFile, which records the request under a lock. Depot paths and the empty name are
 * handed to a worker thread through a manual-reset event. Other names are searched for on disk on
 * the calling thread. Every result returns to the UI thread through BeginInvoke and the same
 * file-available handler, which drops any answer for a request that has since been replaced.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace PELMEDEX.LogViewer
{
  /// <summary>
  /// Hosts a title label and a multiline text box, and owns the worker thread that is started in
  /// the constructor and told to stop in Dispose.
  /// </summary>
  public class source_view : System.Windows.Forms.Control
  {
    /// <summary>
    /// Static, so every source view shares one settings object; the worker takes a ThreadSafeClone
    /// of it per request so that a request sees one consistent set of values.
    /// </summary>
    public static SharedPerforceSettings s_PerforceSettings = new SharedPerforceSettings();

    /// <summary>
    /// Lock object guarding the current file, version, line and state and the resetting of
    /// m_fileLoaderEvent; it is a string built at run time, so it is not the shared interned
    /// literal.
    /// </summary>
    private string m_fileFetchMutexObject = new string('m', 5);

    /// <summary>
    /// Raised only through BeginInvoke, so source_view_PerforceFileAvailable always runs on the UI
    /// thread, whichever thread found the file.
    /// </summary>
    private event PerforceFileAvailableHandler m_PerforceFileAvailable;
    /// <summary>
    /// Lets the worker thread show a message box on the UI thread, which it does only when it is
    /// about to exit after an exception.
    /// </summary>
    private event SourceViewDisplayStringHandler m_SourceViewDisplayString;
    /// <summary>
    /// Runs PerforceWorkerThread, which leaves its loop only when it sees FileLoadStateAbortThread
    /// or when an exception escapes.
    /// </summary>
    private Thread m_WorkThread;

    /// <summary>
    /// State of the current request; the worker acts only on FetchingFile and AbortThread, and it
    /// waits again for the other states.
    /// </summary>
    private enum FileLoadState
    {
      FileLoadStateFetchingFile = 0,
      FileLoadStateFileLoaded,
      FileLoadStateLoadError,
      /// <summary>
      /// Starting state, in which nothing has been requested yet.
      /// </summary>
      FileLoadStateNoop,
      /// <summary>
      /// Set only by Dispose to make the worker thread break out of its loop.
      /// </summary>
      FileLoadStateAbortThread,
    }
    
    /// <summary>
    /// The empty name together with version -1 means no file; this is also the value Dispose
    /// writes, so late results no longer match.
    /// </summary>
    private string m_currentFile = "";
    private int m_currentVersion = -1;
    /// <summary>
    /// Line to select once the file arrives; it can change while a fetch is under way, and the
    /// file-available handler reads it only when the load completes.
    /// </summary>
    private uint m_currentLine;
    private FileLoadState m_currentState = FileLoadState.FileLoadStateNoop;
    /// <summary>
    /// Set to wake the worker; the worker resets it under the lock before it reads the request, so
    /// a Set that comes later while it is busy is not lost.
    /// </summary>
    private ManualResetEvent m_fileLoaderEvent = new ManualResetEvent(false);
    
    /// <summary>
    /// Decides whether the title bar shows the caret line; it is true only while real file text,
    /// not an error message, is in the box.
    /// </summary>
    private bool m_controlShowingRealSourceFile;
    
    #region Designer Generated Code

    //Windows Form Designer support
    public source_view()
    {
      //This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // Both key and mouse release update the "Ln" shown in the title bar, so it follows the
      // caret.
      this.textSource.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textSource_KeyUp);
      this.textSource.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textSource_MouseUp);
      this.m_PerforceFileAvailable += new PerforceFileAvailableHandler(source_view_PerforceFileAvailable);
      this.m_SourceViewDisplayString += new SourceViewDisplayStringHandler(source_view_DisplayString);

      // The searcher works directly on textSource, so searches run over whatever text is loaded,
      // including error messages.
      m_simpleSearcher = new SimpleTextSearcher(this.textSource);

      // START PERFORCE THREAD
      m_WorkThread = new Thread(new ThreadStart(this.PerforceWorkerThread));
      // The thread starts before the control has a window handle; the posts it makes later with
      // BeginInvoke depend on the handle existing by then.
      m_WorkThread.Start();
      // This is a CPU-bound thread.  Give the scheduler a big hint to schedule this other guy:
      Thread.Sleep(0);
    }

    #endregion

    #region API
    /// <summary>
    /// Entry point for a request. When the same file and version are asked for again, only the line
    /// is updated; a new file or version replaces the request and starts a load. Exceptions are
    /// reported through a dialog, not thrown.
    /// </summary>
    public void LoadNewFile(string filename, int version, uint lineNumber)
    {
      try
      {
      
        lock (m_fileFetchMutexObject)
        {
          // Repeating the current request never fetches again. If the file is loaded, it jumps
          // now. If a fetch is under way, the new line is stored for when it lands. After a load
          // error nothing happens, so the error text stays.
          if (filename == m_currentFile && version == m_currentVersion)
          {
            // Only in the loaded state is the text box known to hold this file, so jumping is safe
            // only here.
            if (m_currentState == FileLoadState.FileLoadStateFileLoaded)
            {
              m_currentLine = lineNumber; // in case the caller wants a different line than last time.
              JumpToLineNumber(m_currentLine);
            }
            else if (m_currentState == FileLoadState.FileLoadStateFetchingFile)
            {
              // The pending fetch's handler reads m_currentLine when the file arrives, so storing
              // it is enough.
              m_currentLine = lineNumber;
            }
            else if (m_currentState == FileLoadState.FileLoadStateLoadError)
            {
            }
          }
          else
          {
            m_currentFile = filename;
            m_currentVersion = version;
            m_currentLine = lineNumber;
            // A new request goes to the fetching state before dispatch, so any result still in
            // flight for the old file fails the match in the handler. Names that are empty or look
            // like depot paths wake the worker; any other name is searched for on disk right here,
            // and the event is reset because the worker has nothing to do.
            m_currentState = FileLoadState.FileLoadStateFetchingFile;
            // A bit of strange logic here.  If we have a file name which is not a perforce file,
            // that indicates the user has clicked on a line which doesn't have source info.  Since 
            // we don't want to keep displaying the last file we've seen, we trigger the worker event 
            // anyway.  Since no files are available (as denoted by the empty string) the 
            // source_view_PerforceFileAvailable command will switch to not-loaded state.
            if (m_currentFile == String.Empty || LooksLikePerforceFormat(m_currentFile))
            {
              // An empty name also goes to the worker, which posts an empty result, and the
              // handler then blanks the view instead of leaving the previous file on screen.
              m_fileLoaderEvent.Set();
            }
            else
            {
              // Find the file out on disk ourself!  No need to use the worker thread and this circuitous mechanism for this, just do it here and post the message:
              FindRawFileOnDiskAndPostResult(filename, version);
              // also reset the manual event since the worker thread doesn't need to do anything:
              m_fileLoaderEvent.Reset(); 
            }
          }
        }
      }
      catch (System.Exception exc)
      {
        LogWindow.ShowStandardException(exc, "An error was caught while loading the source file");
      }
    }
    /// <summary>
    /// Accepts a combined "file#rev" string. For example "//depot/a/b.cpp#7" becomes
    /// "//depot/a/b.cpp" at version 7; a string with no "#digits" is passed on whole with version
    /// -1.
    /// </summary>
    public void LoadNewFile(string filename_plus_version, uint lineNumber)
    {
      try
      {
        
        // The pattern is not anchored, so text before "//depot/" is ignored, and everything after
        // "#digits" is dropped.
        Match m = fileSpecRegex.Match(filename_plus_version);
        if (m.Success)
        {
          // Group 1 excludes the "//depot/" prefix, so the prefix is added back here; the result
          // always carries a lowercase "//depot/" even when the input used another case.
          string strFileName = "//depot/" + m.Result("$1");
          // A revision too large for an int makes Convert.ToInt32 throw, and the catch below
          // reports it.
          int nVersion = Convert.ToInt32(m.Result("$2"));
          LoadNewFile(strFileName, nVersion, lineNumber);
        }
        else
        {
          // Well, maybe we were passed in a file which already includes the //depot/ and #1 directives
          LoadNewFile(filename_plus_version, -1, lineNumber);
        }
      } 
      catch (System.Exception exc)
      {
        LogWindow.ShowStandardException(exc, "An error was caught while loading the source file");
      }
    }
    /// <summary>
    /// Copies the current selection, which after a jump is the selected source line.
    /// </summary>
    public void CopyToClipboard()
    {
      this.textSource.Copy();
    }
    public void SelectAll()
    {
      this.textSource.SelectAll();
    }
    #endregion

    #region Search support
    // SEARCHING is now handled by a delegate object
    //  First these callbacks translate the menu-select into delegate calls
    //
    internal void searchForwardToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      // The four menu handlers differ only in direction and in starting a new search or repeating
      // the last one; all of them route through the two wrappers below.
      searchCommonToolStripMenuItem(FilteredReader.EScanDirection.eScanDirection_Forward);
    }
    internal void searchBackwardToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      searchCommonToolStripMenuItem(FilteredReader.EScanDirection.eScanDirection_Backward);
    }
    internal void searchForwardAgainToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      searchCommonAgainToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
    }
    internal void searchBackwardAgainToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      searchCommonAgainToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
    }
    /// <summary>
    /// Starts a new search in the given direction; any failure is shown in a dialog so that a menu
    /// click never throws.
    /// </summary>
    private void searchCommonToolStripMenuItem(FilteredReader.EScanDirection direction)
    {
      try
      {
        m_simpleSearcher.search(direction);
      }
      catch (System.Exception exc)
      {
        LogWindow.ShowStandardException(exc, "Catching exception while searching in the source view window.");
      }
    }
    /// <summary>
    /// Repeats the searcher's last search in the given direction, with the same error handling.
    /// </summary>
    private void searchCommonAgainToolStripMenuItem_Click(FilteredReader.EScanDirection direction)
    {
      try
      {
        m_simpleSearcher.search_again(direction);
      } 
      catch (System.Exception exc)
      {
        LogWindow.ShowStandardException(exc, "Catching exception while searching in the source view window.");
      }
    }
    #endregion

    #region helpers
    /// <summary>
    /// True when "//depot/" appears anywhere in the name with at least one character after it that
    /// is not "#". For example "//depot/a/b.cpp" gives true, "C:\src\a.cpp" gives false, and
    /// "//depot/" alone gives false.
    /// </summary>
    private bool LooksLikePerforceFormat(string fileName)
    {
      bool bTestResult = false;
      try
      {
        // The pattern is case-insensitive and unanchored, so "//DEPOT/x" and "x//depot/y" both
        // count as depot paths.
        Match m = fileSpecNoVersionRegex.Match(fileName);
        if (m.Success)
        {
          bTestResult = true;
        }
      }
      catch(System.Exception)
      {
        // nop
      }
      return bTestResult;
    }
    /// <summary>
    /// Resolves a non-depot name on the calling thread. It tries the name as given first, then each
    /// legacy search path of the owning main form with the drive and leading separator removed.
    /// Exactly one result, found or failed, is posted through BeginInvoke, so the handler runs
    /// after LoadNewFile has returned.
    /// </summary>
    private void FindRawFileOnDiskAndPostResult(string filename, int versionToFetch)
    {
      // Stays empty on the two found paths, which return early; any non-empty value means an error
      // result must be posted at the end.
      string strError = String.Empty;
      try
      {
        // try to locate file on disk:
        if (File.Exists(filename))
        {
          // Posting to a disposed control would fail, so the result is dropped instead.
          if (this.m_PerforceFileAvailable != null && false == this.IsDisposed)
          {
            // On success the name requested and the local file name are the same string, and the
            // error is empty.
            this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, filename, versionToFetch, filename, String.Empty });
          }
          return;
        }
        // Find the owning main form
        System.Windows.Forms.Control ctrlToCheckForMainFormForConfigInfo = this.Parent;
        // Walks up the parent chain to the first MDIMainForm, whose configuration holds the legacy
        // search paths; with no such ancestor, the search goes straight to "not found".
        while (ctrlToCheckForMainFormForConfigInfo != null && !(ctrlToCheckForMainFormForConfigInfo is MDIMainForm))
        {
          ctrlToCheckForMainFormForConfigInfo = ctrlToCheckForMainFormForConfigInfo.Parent;
        }
        MDIMainForm configOwner = ctrlToCheckForMainFormForConfigInfo as MDIMainForm;
        // check for a match in each of the paths in semicolon delimited list:
        if (configOwner != null)
        {
          // normalize the string, try the 'minus C:' app first:
          string modifiedFilename = filename;
          // Removes a drive prefix so the path can be re-rooted. For example "C:\build\a.cpp"
          // becomes "\build\a.cpp" here and then "build\a.cpp" below.
          if (filename.Length >= 2)
          {
            if (filename[1] == ':')
            {
              if ((filename[0] >= 'a' && filename[0] <= 'z') ||
                (filename[0] >= 'A' && filename[0] <= 'Z'))
              {
                modifiedFilename = filename.Substring(2);
              }
            }
          }
          // Without removing the leading separator, Path.Combine would treat the name as rooted
          // and ignore the search path.
          if (modifiedFilename.Length > 0)
          {
            if (modifiedFilename[0] == '\\' || modifiedFilename[0] == '/')
            {
              modifiedFilename = modifiedFilename.Substring(1);
            }
          }
          // Paths are tried in configuration order and the first existing file wins. For example,
          // the legacy path "D:\old" with "build\a.cpp" checks "D:\old\build\a.cpp".
          foreach (string relativeSourceCheckout in configOwner.m_config.perforceConfig.legacySearchPaths)
          {
            string strPathToCheck = relativeSourceCheckout;
            if (strPathToCheck.Length > 0)
            {
              if (strPathToCheck[strPathToCheck.Length - 1] != '\\' && strPathToCheck[strPathToCheck.Length - 1] != '/')
              {
                strPathToCheck = strPathToCheck + System.IO.Path.DirectorySeparatorChar;
              }
            }
            // The posted result keeps the originally requested name, so the handler's match
            // against m_currentFile still succeeds although the file came from elsewhere.
            string strFullFileName = Path.Combine(strPathToCheck, modifiedFilename);
            if (File.Exists(strFullFileName))
            {
              if (this.m_PerforceFileAvailable != null && false == this.IsDisposed)
              {
                this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, filename, versionToFetch, strFullFileName, String.Empty });
              }
              return;
            }
          }
        }
        // Not found. we sure can't post a file name.
        strError = String.Format("File '{0}' not found.", filename);
      }
      catch(System.Exception exc)
      {
        strError = "An internal error occurred;" + System.Environment.NewLine + exc.Message;
      }
      // Reached on "not found" and after an exception; the local file name is empty, so the
      // handler shows the error text.
      if (strError != String.Empty && this.m_PerforceFileAvailable != null && false == this.IsDisposed)
      {
        this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, filename, versionToFetch, String.Empty /* local file */, strError /* error detail */ });
      }
    }
    #endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The request is cleared under the lock, so the worker's IsStillInterested checks fail and
      // any results already posted no longer match in the handler.
      if (disposing)
      {
        // let the thread know we no longer need the data:
        lock (m_fileFetchMutexObject)
        {
          m_currentFile = String.Empty;
          m_currentVersion = -1;
          // The worker tests for this state right after it wakes, then breaks out of its loop,
          // which ends the thread.
          m_currentState = FileLoadState.FileLoadStateAbortThread;
          m_fileLoaderEvent.Set();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    // ---------------------
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    { 
      this.labelTitleBar = new System.Windows.Forms.Label();
      this.textSource = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // labelTitleBar
      // 
      this.labelTitleBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.labelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelTitleBar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.labelTitleBar.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.labelTitleBar.Location = new System.Drawing.Point(0, 0);
      this.labelTitleBar.Name = "labelTitleBar";
      this.labelTitleBar.Size = new System.Drawing.Size(292, 16);
      this.labelTitleBar.TabIndex = 0;
      this.labelTitleBar.Text = "Source View";
      // 
      // textSource
      // 
      this.textSource.BackColor = System.Drawing.SystemColors.Window;
      this.textSource.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textSource.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.textSource.HideSelection = false;
      this.textSource.Location = new System.Drawing.Point(0, 17);
      this.textSource.Multiline = true;
      this.textSource.Name = "textSource";
      this.textSource.ReadOnly = true;
      this.textSource.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.textSource.Size = new System.Drawing.Size(292, 254);
      this.textSource.TabIndex = 1;
      this.textSource.WordWrap = false;
      // 
      // source_view
      // 
      this.Controls.Add(this.textSource);
      this.Controls.Add(this.labelTitleBar);
      this.Size = new System.Drawing.Size(292, 271);
      this.Text = "source_view";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// Shows a worker-supplied message owned by this control on the UI thread; if the control is
    /// already disposed, the message is silently skipped.
    /// </summary>
    private void source_view_DisplayString(object sender,
                                           string message,
                                           System.Windows.Forms.MessageBoxIcon icon,
                                           System.Windows.Forms.MessageBoxButtons buttons)
    {
      try
      {
        if (!this.IsDisposed)
        {
          MessageBox.Show(this, message, "PELMEDEX Log Viewer", buttons, icon);
        }
      }
      catch (System.Exception exc)
      {
        LogWindow.ShowStandardException(exc, String.Format("The source view window wanted to display a string, but an error was caught.  The string is \n{0}", message));
      }
    }
    /// <summary>
    /// Receives every load result on the UI thread. A result counts only if its file and version
    /// match the current request; otherwise it is stale and ignored. An error string shows the
    /// error text; otherwise the local file is loaded and the stored line is selected.
    /// </summary>
    private void source_view_PerforceFileAvailable(object sender,
                                                   string fileName,
                                                   int version,
                                                   string localFileName,
                                                   string strErrorString)
    {
      try
      {
        bool bFileChanged = false;
      
        lock (m_fileFetchMutexObject)
        {
          // Version takes part in the match, so a late result for another revision of the same
          // file is discarded too.
          if (fileName == m_currentFile && version == m_currentVersion)
          {
            // simple 
            if (strErrorString != String.Empty)
            {
              // The error state makes a repeat LoadNewFile of this file a no-op, so the user keeps
              // seeing the error rather than starting a new fetch.
              m_currentState = FileLoadState.FileLoadStateLoadError;
              this.textSource.Text = strErrorString;
              this.m_controlShowingRealSourceFile = false;
              this.labelTitleBar.Text = "Source View";
              // and leave
            }
            else
            {
              // The state changes under the lock, but the text box is filled after the lock is
              // released, below.
              m_currentState = FileLoadState.FileLoadStateFileLoaded;
              bFileChanged = true;
            }
          }
          else
          {
            // what happens here is this method is invoked for something we're not
            // really interested in anymore- so don't do anything
            return;
          }
        }
        // An empty requested name means there is no source for the line the user clicked, so the
        // view is cleared rather than loaded.
        if (bFileChanged)
        {
          if (fileName == null || fileName == String.Empty)
          {
            this.textSource.Text = String.Empty;
            this.m_controlShowingRealSourceFile = false;
            this.labelTitleBar.Text = "Source View";
          }
          else
          {
            // Loading comes before the jump because line positions depend on the text;
            // LoadFileIntoSourceWindow leaves the old text in place if localFileName does not
            // exist.
            LoadFileIntoSourceWindow(localFileName);
            this.JumpToLineNumber(this.m_currentLine);
            this.m_controlShowingRealSourceFile = true;
            this.UpdateTitleBarCursorPosition();
          }
        }
      }
      catch (System.Exception exc)
      {
        // The message is put in the text box, not a dialog; the state stays loaded, so a repeat
        // request only moves the caret within this message.
        this.textSource.Text = "An error occurred while loading the source file.  Details are:" + System.Environment.NewLine + exc.Message;
        this.m_controlShowingRealSourceFile = false;
        this.labelTitleBar.Text = "Source View";
      }
    }

    /// <summary>
    /// Handler exceptions are swallowed so that a title update can never disturb mouse input.
    /// </summary>
    private void textSource_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      try
      {
        this.UpdateTitleBarCursorPosition();
      }
      catch (System.Exception)
      {
        // nop
      }
    }

    private void textSource_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      try
      {
        this.UpdateTitleBarCursorPosition();
      }
      catch (System.Exception)
      {
        // nop
      }
    }
    /// <summary>
    /// Rebuilds the title text. GetLineFromCharIndex is zero-based, so a caret on the first line
    /// shows "Ln 1".
    /// </summary>
    private void UpdateTitleBarCursorPosition()
    {
      if (this.m_controlShowingRealSourceFile)
      {
        int lineNumber = this.textSource.GetLineFromCharIndex(this.textSource.SelectionStart);
        this.labelTitleBar.Text = String.Format("Source View (Ln {0})", lineNumber + 1);
      }
      else
      {
        this.labelTitleBar.Text = "Source View";
      }
    }
    /// <summary>
    /// Background loop for depot requests. Each pass waits for the event, copies the request under
    /// the lock, and then resolves it in order: check the configuration, use a mapped client file,
    /// use the cache, and only then download. Between slow steps it checks IsStillInterested, so
    /// work for a replaced request posts nothing. An exception that escapes ends the thread for
    /// good.
    /// </summary>
    private void PerforceWorkerThread()
    {
      try
      {
        // Marks depot paths under some team-area folders. For example "//depot/team/proj/x.cpp"
        // and "//depot/user/u1/proj/x.cpp" both give "proj" as group 3; group 2 is the nested
        // alternative, so the folder name is $3.
        Regex specialTestRegex = new Regex(@"//depot/((systest|qa|ga|team)|user/\w+)/(\w+)/",
          RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        // This thread loops indefinitely, looking for a new file to work on:
        for (;;)
        {
          // Wait for the requested event to arrive:
          bool bGotEvent = m_fileLoaderEvent.WaitOne();
          // WaitOne with no timeout returns only when the event is set, so this branch is a guard
          // that ends the thread through the outer catch.
          if (!bGotEvent)
          {
            throw new System.Exception("Failed to wait on the file loaded event");
          }
          // Get the file info and reset the event:
          string strFileToFetch = "";
          int versionToFetch = -1;
          lock (m_fileFetchMutexObject)
          {
            // The reset happens under the same lock that LoadNewFile uses to set the event, so a
            // request and its signal are seen together.
            m_fileLoaderEvent.Reset();
            // Abort is checked first, so disposal wins over any pending fetch.
            if (m_currentState == FileLoadState.FileLoadStateAbortThread)
            {
              break;
            }
            // Only the fetching state copies a request; a continue inside the lock releases it
            // before waiting again.
            if (m_currentState == FileLoadState.FileLoadStateFetchingFile)
            {
              strFileToFetch = m_currentFile;
              versionToFetch = m_currentVersion;
            }
            else if (m_currentState == FileLoadState.FileLoadStateFileLoaded)
            {
              continue;
            }
            else if (m_currentState == FileLoadState.FileLoadStateLoadError)
            {
              continue;
            }
            else if (m_currentState == FileLoadState.FileLoadStateNoop)
            {
              continue;
            }
          }
          // An empty name posts an empty result, which the handler turns into a blank view.
          if (strFileToFetch == null || strFileToFetch == String.Empty)
          {
            // there's nothing to fetch, since the user clicked on an empty source area:
            if (this.m_PerforceFileAvailable != null)
            {
              if (!IsDisposed)
              {
                this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, String.Empty, String.Empty });
              }
            }
            continue;
          }
          // see if this is a special perforce source:
          bool bUsingSpecialServer = false;
          // The worker checks the format again because the empty name and depot paths are the only
          // ones LoadNewFile sends here.
          Match m = fileSpecNoVersionRegex.Match(strFileToFetch);
          if (!m.Success)
          {
            // not a perforce file!
            if (this.m_PerforceFileAvailable != null)
            {
              if (!this.IsDisposed)
              {
                this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, String.Empty, "The filename is not in a perforce format" });
              }
            }
            continue;
          }
          // Later settings reads in this pass use the clone, so a change made in the options
          // dialog does not affect a fetch already under way.
          SharedPerforceSettings localPerforceSettings = s_PerforceSettings.ThreadSafeClone();
          // When no special tiers are configured, the default server is always used.
          if (s_PerforceSettings.s_Perforce_Special_TIERS != null && s_PerforceSettings.s_Perforce_Special_TIERS.Length > 0)
          {
            m = specialTestRegex.Match(strFileToFetch);
            if (m.Success)
            {
              // Tier names are matched case-insensitively after trimming. For example the setting
              // "proj; other" gives "proj" and "other", so "//depot/team/PROJ/x.cpp" uses the
              // special server.
              string strExtractedTierName = m.Result("$3");
              // see if that tier name is in the list of peekable tiers:
              string[] tiers = localPerforceSettings.s_Perforce_Special_TIERS.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
              foreach (string tier in tiers)
              {
                if (String.Equals(tier.Trim(), strExtractedTierName, StringComparison.InvariantCultureIgnoreCase))
                {
                  // this is a tier name that can be explored in the special p4port:
                  bUsingSpecialServer = true;
                  break;
                }
              }
            }
          }
          // if we're still interested, and haven't already loaded, e.g., 3 files, then 
          // check if perforce is not disabled completely
          if (IsStillInterested(strFileToFetch, versionToFetch))
          {
            // The command-line client takes priority over the web option; if neither is enabled,
            // both checks are skipped and only an existing cached copy can be shown, because the
            // HTTP fetch returns a "disabled" error.
            if (localPerforceSettings.s_Perforce_UsePerforce)
            {
              // && binds tighter than ||, so this reads (special and a special value missing) or
              // (default and a default value missing); only the port and user for the chosen
              // server are required.
              if (bUsingSpecialServer && (String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Special_P4PORT) || String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Special_P4USER)) ||
                  !bUsingSpecialServer && (String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Default_P4PORT) || String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Default_P4USER)))
              {
                if (this.m_PerforceFileAvailable != null)
                {
                  if (!this.IsDisposed)
                  {
                    this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, String.Empty, "Set perforce variables under 'Tools | Options' menu" });
                  }
                }
                continue;
              }
            }
            else if (localPerforceSettings.s_Perforce_UsePerforceWeb)
            {
              // With web access, only the base address for the chosen server is required.
              if ((bUsingSpecialServer && String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Special_WEB)) ||
                  (!bUsingSpecialServer && String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Default_WEB)))
              {
                if (this.m_PerforceFileAvailable != null)
                {
                  if (!this.IsDisposed)
                  {
                    this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, String.Empty, "Set perforce variables under 'Tools | Options' menu" });
                  }
                }
                continue;
              }
            }
            // A file in a configured client workspace at exactly the requested revision is used
            // first; this lookup returns empty whenever the client or Perforce use is not
            // configured.
            string strCacheFileName = FindFileMappedLocally(strFileToFetch, versionToFetch, bUsingSpecialServer, localPerforceSettings);
            // The fstat call can take up to 45 seconds, so the request is checked again before
            // anything is posted.
            if (IsStillInterested(strFileToFetch, versionToFetch))
            {
              if (strCacheFileName != String.Empty)
              {
                // The workspace copy is converted into the cache, and the original path is kept if
                // that fails.
                strCacheFileName = ReformatLocallyMappedFile(strFileToFetch, versionToFetch, strCacheFileName);
                if (this.m_PerforceFileAvailable != null)
                {
                  if (!this.IsDisposed)
                  {
                    this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, strCacheFileName, String.Empty });
                  }
                }
              }
              else
              {
                // A copy fetched earlier is reused without contacting the server.
                strCacheFileName = FindFileFullyCached(strFileToFetch, versionToFetch);
                if (strCacheFileName != String.Empty)
                {
                  if (this.m_PerforceFileAvailable != null)
                  {
                    if (!this.IsDisposed)
                    {
                      this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, strCacheFileName, String.Empty });
                    }
                  }
                }
                else
                {
                  // last chance for this to fail- if they gave us a lazy config we have to check to make sure they want to do this:
                  if (IsStillInterested(strFileToFetch, versionToFetch))
                  {
                    String strError;
                    // The choice of transport repeats the priority used in the configuration check
                    // above.
                    if (localPerforceSettings.s_Perforce_UsePerforce)
                    {
                      strError = FetchThisFileToLocalCacheWithP4(strFileToFetch, versionToFetch, bUsingSpecialServer, localPerforceSettings);
                    }
                    else
                    {
                      strError = FetchThisFileToLocalCacheWithHttp(strFileToFetch, versionToFetch, bUsingSpecialServer, localPerforceSettings);
                    }
                    // After a download that may have been slow, a replaced request posts nothing,
                    // although the file stays cached for later.
                    if (IsStillInterested(strFileToFetch, versionToFetch))
                    {
                      if (strError == String.Empty)
                      {
                        // On failure strCacheFileName keeps the empty value from
                        // FindFileFullyCached, so the handler receives an empty local name
                        // together with the error.
                        strCacheFileName = GetCachedFileName(strFileToFetch, versionToFetch);
                      }
                      if (this.m_PerforceFileAvailable != null)
                      {
                        if (!this.IsDisposed)
                        {
                          this.BeginInvoke(this.m_PerforceFileAvailable, new object[] { this, strFileToFetch, versionToFetch, strCacheFileName, strError });
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (System.Exception exc)
      {
        // The catch is outside the loop, so after this message no more files load in this view;
        // without a window handle the message is dropped.
        if (!this.IsDisposed && this.IsHandleCreated)
        {
          string strWarning = "The source file loading thread caught an exception. Source file loading might be disabled.  The specific error was \n" + exc.Message;
          this.BeginInvoke(this.m_SourceViewDisplayString, new object[] { this, strWarning, MessageBoxIcon.Exclamation, MessageBoxButtons.OK });
        }
      }
    }

    /// <summary>
    /// Scrolls the textBox window (if needed) So that the text at lineNumber is visible.
    /// It turns out that moving the caret seems to be the most effective way to accomplish this.
    /// This function also updates the title bar cursor position.
    /// </summary>
    /// <param name="lineNumber">zero origin relative to the entire file. 
    /// (i.e., that very first line is line 0, regardless of the start and stop line numbers that this object might
    /// know about.)</param>
    private void JumpToLineNumber(uint lineNumber)
    {
      // The selection runs from the start of TextBox line lineNumber-1 to the start of line
      // lineNumber. For example, lineNumber 5 selects the fifth line (index 4).
      // GetFirstCharIndexFromLine returns -1 past the end, which Math.Max clamps to 0.
      int indexOfPrecedingCharacter = Math.Max(this.textSource.GetFirstCharIndexFromLine(Math.Max((int)(lineNumber) - 1, 0)), 0);
      int indexOfNextCharacter = Math.Max(this.textSource.GetFirstCharIndexFromLine(Math.Max((int)(lineNumber), 0)), 0);
      // A negative length, possible when only the second index falls off the end, is clamped to 0,
      // which places the caret without a selection.
      this.textSource.Select(indexOfPrecedingCharacter, Math.Max(indexOfNextCharacter - indexOfPrecedingCharacter, 0));
      // Scrolling follows the caret, which Select has just moved, so the selected line becomes
      // visible.
      this.textSource.ScrollToCaret();
      this.UpdateTitleBarCursorPosition();
    }

    // If this file / version combo is not loaded return empty, otherwise the name of the local file.
    private string FindFileFullyCached(string strFileToFetch, int versionToFetch)
    {
      // If a file is in the perforce cache, it must be a full path + filename 
      string strCachedFile;
      try
      {
        // GetCachedFileName throws ArgumentException for names that leave the cache root; this
        // also covers path methods that reject invalid characters with the same exception.
        strCachedFile = GetCachedFileName(strFileToFetch, versionToFetch);
      }
      catch (System.ArgumentException)
      {
        return String.Empty;
      }
      if (File.Exists(strCachedFile))
      {
        return strCachedFile;
      }
      else
      {
        return String.Empty;
      }
    }

    /// <summary>
    /// True only while the worker's request is still the current one and is still being fetched;
    /// disposal, a newer request or a completed load all make it false.
    /// </summary>
    private bool IsStillInterested(string strFileToFetch, int versionToFetch)
    {
      bool bResult = false;
      lock (m_fileFetchMutexObject)
      {
        if (m_currentState == FileLoadState.FileLoadStateFetchingFile && strFileToFetch == m_currentFile && versionToFetch == m_currentVersion)
        {
          bResult = true;
        }
      }
      return bResult;
    }

    /// <summary>
    /// Runs "p4 print" into a temporary file and then converts that file into the cache, returning
    /// an empty string on success or the error text. The temporary file is removed on every path
    /// through the method that reaches the cleanup step.
    /// </summary>
    private string FetchThisFileToLocalCacheWithP4(string strFileToFetch, int versionToFetch, bool bUseSpecialServer, SharedPerforceSettings localPerforceSettings)
    {
      // Until proven otherwise there is an error while loading the file:
      string strError = "Unknown exception while loading file";
      string strFileCreateFlag = String.Empty;
      try
      {
        if (!localPerforceSettings.s_Perforce_UsePerforce)
        {
          strError = "(Perforce usage is disabled.)";
          return strError;
        }
        // Work in current user's temp folder instead of c:\temp\ because of security issues
        strFileCreateFlag = GetTempPerforceDownloadFileName();
        // Output is redirected and no window is created, so the client runs hidden and its error
        // output can be read back.
        System.Diagnostics.Process p4Process = new System.Diagnostics.Process();
        p4Process.StartInfo.UseShellExecute = false;
        p4Process.StartInfo.RedirectStandardOutput = true;
        p4Process.StartInfo.RedirectStandardError = true;
        p4Process.StartInfo.CreateNoWindow = true;
        p4Process.StartInfo.FileName = PERFORCE_EXECUTABLE_NAME;
        // Quotes are removed from the depot path so that it stays a single quoted argument. For
        // example "//depot/a.cpp" at 7 becomes print -q -o "<temp>" "//depot/a.cpp#7".
        p4Process.StartInfo.Arguments = String.Format(" print -q -o \"{0}\" \"{1}#{2}\"", strFileCreateFlag, strFileToFetch.Replace("\"", String.Empty), versionToFetch);
        System.Console.WriteLine(String.Format("P4 command is 'p4 {0}'", p4Process.StartInfo.Arguments));
        // Connection values are set only in the child's environment, and UpdateEnvironmentVariable
        // replaces any inherited value.
        UpdateEnvironmentVariable(p4Process.StartInfo.EnvironmentVariables, "P4PORT", bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4PORT : localPerforceSettings.s_Perforce_Default_P4PORT);
        UpdateEnvironmentVariable(p4Process.StartInfo.EnvironmentVariables, "P4USER", bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4USER : localPerforceSettings.s_Perforce_Default_P4USER);
        // enforce isolation across perforce servers:
        sg_PerforceOutputStringBuilder = new StringBuilder();
        // Fresh builders per call keep one command's output out of the next; both p4 calls run one
        // after another on the worker thread.
        sg_PerforceErrorStringBuilder = new StringBuilder();
        // Asynchronous line reads keep the child from blocking on a full pipe while this thread
        // waits for it to exit.
        p4Process.OutputDataReceived += new DataReceivedEventHandler(PerforceOutputDataReceived);
        p4Process.ErrorDataReceived += new DataReceivedEventHandler(PerforceErrorDataReceived);
        p4Process.Start();
        p4Process.BeginOutputReadLine();
        p4Process.BeginErrorReadLine();
        // Waits at most 45 seconds; the outcome is judged by HasExited and by whether the output
        // file exists, not by the exit code.
        p4Process.WaitForExit(45000);
        bool bSuccess = false;
        if (p4Process.HasExited)
        {
          // Success means the print produced the file; otherwise the captured error output and the
          // connection values form the message.
          if (File.Exists(strFileCreateFlag))
          {
            bSuccess = true;
          }
          else
          {
            string error = sg_PerforceErrorStringBuilder.ToString();
            strError = String.Format("Error loading file. The extended error information is :{1}{0}{1}{2}", error, System.Environment.NewLine, GetPerforceVariables(bUseSpecialServer, localPerforceSettings));
          }
        }
        else
        {
          strError = String.Format("The timeout expired before the file could be loaded.{0}{1}", System.Environment.NewLine, GetPerforceVariables(bUseSpecialServer, localPerforceSettings));
        }
        // Close releases the Process object; on the timeout path the child may still be running.
        p4Process.Close();
        if (bSuccess)
        {
          try
          {
            // The cache path can throw for names outside the cache root, and the catch below turns
            // that into a disk error message.
            string strCachedFile = GetCachedFileName(strFileToFetch, versionToFetch);
            string strDirectoryOnly = strCachedFile.Substring(0, strCachedFile.LastIndexOfAny(new char[] { '\\', '/' }));
            if (!System.IO.Directory.Exists(strDirectoryOnly))
            {
              System.IO.Directory.CreateDirectory(strDirectoryOnly);
            }
            // Converts the temporary file into the cache file; the error is cleared only after
            // this step succeeds.
            Helpers.unix_to_dos(strFileCreateFlag, strCachedFile, true);
            // clear flag to proceed
            strError = String.Empty;
          }
          catch (System.Exception exc)
          {
            strError = "A local disk error was caught. " + exc.Message;
          }
        }
      }
      catch(System.Exception exc)
      {
        strError = String.Format("Exception caught while loading file. The extended error information is :{1}{0}{1}{2}", exc.ToString(), System.Environment.NewLine, GetPerforceVariables(bUseSpecialServer, localPerforceSettings));
      }
      // Remove the temp file if it exists:
      try
      {
        // A read-only attribute would make File.Delete fail, so it is cleared first; cleanup
        // failures are ignored because the result is already decided.
        if (File.Exists(strFileCreateFlag))
        {
          FileAttributes attr = File.GetAttributes(strFileCreateFlag);
          // Bit test for the ReadOnly flag within the combined attribute value.
          if (((uint)attr & (uint)FileAttributes.ReadOnly) > 0)
          {
            File.SetAttributes(strFileCreateFlag, attr & (~FileAttributes.ReadOnly));
          }
          File.Delete(strFileCreateFlag);
        }
      }
      catch (System.Exception)
      {
        // swallow this exception
      }
      return strError;
    }

    /// <summary>
    /// Web counterpart of the p4 fetch: downloads the revision to a temporary file, converts it
    /// into the cache, and removes the temporary file, with the same return convention.
    /// </summary>
    private string FetchThisFileToLocalCacheWithHttp(string strFileToFetch, int versionToFetch, bool bUseSpecialServer, SharedPerforceSettings localPerforceSettings)
    {
      // Until proven otherwise there is an error while loading the file:
      string strError = "Unknown exception while loading file";
      string strFileCreateFlag = String.Empty;
      try
      {
        if (!localPerforceSettings.s_Perforce_UsePerforceWeb)
        {
          strError = "(Perforce usage is disabled.)";
          return strError;
        }

        // Work in current user's temp folder instead of c:\temp\ because of security issues
        strFileCreateFlag = GetTempPerforceDownloadFileName();
        // DownloadFile does not create folders, so the cache root is created first; the temporary
        // name always lies directly inside it.
        string strDirectoryOnly = strFileCreateFlag.Substring(0, strFileCreateFlag.LastIndexOfAny(new char[] { '\\', '/' }));
        if (!System.IO.Directory.Exists(strDirectoryOnly))
        {
          System.IO.Directory.CreateDirectory(strDirectoryOnly);		
        }

        // clean up the WEB address:
        string strURI = bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_WEB : localPerforceSettings.s_Perforce_Default_WEB;
        // A trailing slash is ensured on the configured base, and the depot path is then appended
        // as it stands.
        if (!strURI.EndsWith("/"))
        {
          strURI = strURI + "/";
        }
        strURI = strURI + strFileToFetch;
        // make the connection:
        WebClient myClient = new WebClient();
        // The revision goes in the query string as "rev1".
        myClient.QueryString = new NameValueCollection();
        myClient.QueryString.Add("rev1", versionToFetch.ToString());
        // The current Windows credentials are sent with the request.
        myClient.UseDefaultCredentials = true;
        // A null proxy means the request goes directly to the server rather than through a system
        // proxy.
        myClient.Proxy = null;
        // Any HTTP failure throws, which the outer catch turns into an error including the
        // connection values.
        myClient.DownloadFile(strURI, strFileCreateFlag);
        try
        {
          // Same conversion into the cache as in the p4 path.
          string strCachedFile = GetCachedFileName(strFileToFetch, versionToFetch);
          strDirectoryOnly = strCachedFile.Substring(0, strCachedFile.LastIndexOfAny(new char[] { '\\', '/' }));
          if (!System.IO.Directory.Exists(strDirectoryOnly))
          {
            System.IO.Directory.CreateDirectory(strDirectoryOnly);
          }
          Helpers.unix_to_dos(strFileCreateFlag, strCachedFile, true);
          // clear flag to proceed
          strError = String.Empty;
        }
        catch (System.Exception exc)
        {
          strError = "A local disk error was caught. " + exc.Message;
        }
      }
      catch(System.Exception exc)
      {
        strError = String.Format("Exception caught while loading file. The extended error information is :{1}{0}{1}{2}", exc.ToString(), System.Environment.NewLine, GetPerforceVariables(bUseSpecialServer, localPerforceSettings));
      }
      // Remove the temp file if it exists:
      try
      {
        if (File.Exists(strFileCreateFlag))
        {
          FileAttributes attr = File.GetAttributes(strFileCreateFlag);
          if (((uint)attr & (uint)FileAttributes.ReadOnly) > 0)
          {
            File.SetAttributes(strFileCreateFlag, attr & (~FileAttributes.ReadOnly));
          }
          File.Delete(strFileCreateFlag);
        }
      }
      catch (System.Exception)
      {
        // swallow this exception
      }
      return strError;
    }
    /// <summary>
    /// Returns a cache copy of a workspace file, rebuilding it only when the workspace file is
    /// newer. For example, a cache file written after the workspace file was last changed is
    /// returned unchanged. On any failure the workspace path itself is returned, so the view can
    /// still load it.
    /// </summary>
    private string ReformatLocallyMappedFile(string strFileToFetch, int versionToFetch, string localMappedFile)
    {
      try
      {
        // A missing workspace file is passed back unchanged, and the handler will then show
        // nothing new.
        if (!File.Exists(localMappedFile))
        {
          // just get out of here!
          return localMappedFile;
        }
        // Now, see if we've already fetched from perforce...so, see if the mapped file exists:
        string strCachedFile = GetCachedFileName(strFileToFetch, versionToFetch);
        // crop off the final filename
        string dirName = strCachedFile.Substring(0, strCachedFile.LastIndexOfAny(new char[] { '\\', '/' }));
        // The cache folder tree mirrors the depot path, so nested folders may need creating.
        if (!System.IO.Directory.Exists(dirName))
        {
          System.IO.Directory.CreateDirectory(dirName);
        }
        // See if the cached file we created was created later than the local file...
        if (File.Exists(strCachedFile) && File.GetLastWriteTime(strCachedFile) >= File.GetLastWriteTime(localMappedFile))
        {
          // no need to rebuild the file!
          return strCachedFile;
        }
        // if we're here then we need to re-format this file- or because it doesn't exists
        // or because it's not new enough
        if (File.Exists(strCachedFile))
        {
          // A stale read-only cache file is made writable and deleted so that it can be rewritten.
          FileAttributes attr = File.GetAttributes(strCachedFile);
          if (((uint)attr & (uint)FileAttributes.ReadOnly) > 0)
          {
            File.SetAttributes(strCachedFile, attr & (~FileAttributes.ReadOnly));
          }
          File.Delete(strCachedFile);
        }
        // copy the file out:
        Helpers.unix_to_dos(localMappedFile, strCachedFile, true);
        return strCachedFile;
      }
      catch (System.Exception)
      {
      }
      // Reached only after an exception, which the empty catch above swallows.
      return localMappedFile; // cannot do anything!
    }
    /// <summary>
    /// StringDictionary.Add throws on an existing key, so any inherited value is removed before the
    /// new one is added.
    /// </summary>
    private void UpdateEnvironmentVariable(StringDictionary stringDictionary, string name, string value)
    {
      if (stringDictionary.ContainsKey(name))
      {
        stringDictionary.Remove(name);
      }
      stringDictionary.Add(name, value);
    }

    // the getting back and forth to see if the version matches what we asked for, plus the wildly 
    // unreliable apparent inability to determine if a file is p4 mapped without a client, argues the 
    // addition of a special parameter to the source view created here for maximizing interriorty to the user.  
    private string FindFileMappedLocally(string depotFile, int version, bool bUseSpecialServer, SharedPerforceSettings localPerforceSettings)
    {
      String result = String.Empty;
      try
      {
        // Both the client name for the chosen server and the command-line mode are required; if
        // either is missing, the workspace lookup is skipped.
        if (!localPerforceSettings.s_Perforce_UsePerforce)
        {
          return String.Empty;
        }
        if (bUseSpecialServer && String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Special_P4CLIENT) ||
          !bUseSpecialServer && String.IsNullOrEmpty(localPerforceSettings.s_Perforce_Default_P4CLIENT))
        {
          return String.Empty;
        }
        // if we're here then we're allowed to fetch
        System.Diagnostics.Process p4Process = new System.Diagnostics.Process();
        p4Process.StartInfo.UseShellExecute = false;
        p4Process.StartInfo.RedirectStandardOutput = true;
        p4Process.StartInfo.RedirectStandardError = true;
        p4Process.StartInfo.CreateNoWindow = true;
        p4Process.StartInfo.FileName = PERFORCE_EXECUTABLE_NAME;
        // "-ztag fstat" prints tagged fields such as "... isMapped", "... haveRev 7" and "...
        // clientFile C:\ws\a.cpp", which are parsed below.
        p4Process.StartInfo.Arguments = String.Format(" -ztag fstat \"{0}\"", depotFile.Replace("\"", String.Empty));
        UpdateEnvironmentVariable(p4Process.StartInfo.EnvironmentVariables, "P4PORT", bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4PORT : localPerforceSettings.s_Perforce_Default_P4PORT);
        UpdateEnvironmentVariable(p4Process.StartInfo.EnvironmentVariables, "P4USER", bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4USER : localPerforceSettings.s_Perforce_Default_P4USER);
        // P4CLIENT is set only here, because the workspace mapping depends on it, while print does
        // not.
        UpdateEnvironmentVariable(p4Process.StartInfo.EnvironmentVariables, "P4CLIENT", bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4CLIENT : localPerforceSettings.s_Perforce_Default_P4CLIENT);
        // enforce isolation across perforce servers:
        sg_PerforceOutputStringBuilder = new StringBuilder();
        sg_PerforceErrorStringBuilder = new StringBuilder();
        p4Process.OutputDataReceived += new DataReceivedEventHandler(PerforceOutputDataReceived);
        p4Process.ErrorDataReceived += new DataReceivedEventHandler(PerforceErrorDataReceived);
        p4Process.Start();
        p4Process.BeginOutputReadLine();
        p4Process.BeginErrorReadLine();
        // Any text on the error stream, or no exit within 45 seconds, leaves the result empty.
        p4Process.WaitForExit(45000);
        if (p4Process.HasExited)
        {
          // Any error output at all, such as for a file that is not in the depot, counts as not
          // mapped.
          string strError = sg_PerforceErrorStringBuilder.ToString().Trim();
          if (strError == String.Empty)
          {
            string strClientFile = String.Empty;
            bool bIsMapped = false;
            bool bIsAtCorrectVersion = false;
            // The builders end each line with Environment.NewLine, so splitting on '\n' leaves a
            // trailing '\r', which the integer parse tolerates and the final Trim removes.
            string[] lines = sg_PerforceOutputStringBuilder.ToString().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
              // A 12-character prefix test; the presence of the tag alone marks the file as
              // mapped.
              if (line.Length >= 12 && line.Substring(0, 12) == "... isMapped")
              {
                bIsMapped = true;
              }
              else if (line.Length > 11 && line.Substring(0, 11) == "... haveRev")
              {
                try
                {
                  // "... haveRev " is 12 characters, so the number starts at index 12. For example
                  // "... haveRev 7" gives 7. A version of -1, used for names without a revision,
                  // never matches.
                  int nHaveRev = Convert.ToInt32(line.Substring(12));
                  if (nHaveRev == version)
                  {
                    bIsAtCorrectVersion = true;
                  }
                }
                catch (System.Exception)
                {
                  // nop
                }
              }
              else if (line.Length > 14 && line.Substring(0, 14) == "... clientFile")
              {
                // "... clientFile " is 15 characters including its space, so the local path starts
                // at index 15.
                strClientFile = line.Substring(15);
              }
            }
            // All three conditions must hold: the file is mapped, it is synced to exactly the
            // requested revision, and a client path was reported.
            if (bIsMapped)
            {
              if (bIsAtCorrectVersion)
              {
                if (strClientFile.Length > 0)
                {
                  result = strClientFile.Trim(new char[] { '\r', ' ', '\t' });
                }
              }
            }
          }
        }
        p4Process.Close();
      }
      catch (System.Exception)
      {
        // swallow ALL exceptions in attempting this fetch
      }
      return result;
    }
    /// <summary>
    /// Collects stdout lines on a pool thread; at end of stream e.Data is null, which appends
    /// nothing but one more line break.
    /// </summary>
    private void PerforceOutputDataReceived(object sender, DataReceivedEventArgs e)
    {
      // Appends to whichever builder the current command created.
      sg_PerforceOutputStringBuilder.Append(e.Data);
      sg_PerforceOutputStringBuilder.Append(System.Environment.NewLine);
    }
    private void PerforceErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
      sg_PerforceErrorStringBuilder.Append(e.Data);
      sg_PerforceErrorStringBuilder.Append(System.Environment.NewLine);
    }

    /// <summary>
    /// Case-insensitive. For example "//DEPOT/a/b.cpp" gives "a/b.cpp"; other names come back
    /// unchanged and are then combined under the cache root as they are.
    /// </summary>
    private static string WithoutDepot(string strDepotFile)
    {
      if (strDepotFile.StartsWith("//depot/", StringComparison.OrdinalIgnoreCase))
      {
        return strDepotFile.Substring(8);
      }
      else
      {
        return strDepotFile;
      }
    }
    /// <summary>
    /// Cache path example: "//depot/a/b.cpp" at revision 7 becomes
    /// &lt;trace_path&gt;\PelmedexTraceViewerPerforceFileCache\a\b.cpp.rev7. A name whose full path
    /// falls outside the cache root, such as one using "..", throws ArgumentException.
    /// </summary>
    private static string GetCachedFileName(string strFileToFetch, int versionToFetch)
    {
      // The cache lives beside the trace files, under a fixed folder name.
      string strCacheRoot = Path.Combine(i3trace_dotnet_reader_interop.trace_path, "PelmedexTraceViewerPerforceFileCache");
      // The revision suffix keeps each revision in its own file; version -1 gives ".rev-1".
      string strCachedFile = Helpers.to_native_path_separators(Path.Combine(strCacheRoot, WithoutDepot(strFileToFetch))) + ".rev" + versionToFetch;
      // The trailing separator stops a sibling folder from passing the prefix test. For example
      // "...\PelmedexTraceViewerPerforceFileCacheX\a" does not start with
      // "...\PelmedexTraceViewerPerforceFileCache\".
      string strFullRoot = Path.GetFullPath(strCacheRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      string strFullCachedFile = Path.GetFullPath(strCachedFile);
      // GetFullPath resolves ".." before the comparison, so a depot name that climbs out of the
      // cache is rejected.
      if (!strFullCachedFile.StartsWith(strFullRoot, StringComparison.OrdinalIgnoreCase))
      {
        throw new System.ArgumentException(String.Format("The file '{0}' does not map into the local file cache.", strFileToFetch));
      }
      return strCachedFile;
    }
    /// <summary>
    /// Temporary downloads go into the cache root, under a name built from the current time down to
    /// the millisecond.
    /// </summary>
    private static string GetTempPerforceDownloadFileName()
    {
      return Helpers.to_native_path_separators(Path.Combine(Path.Combine(i3trace_dotnet_reader_interop.trace_path, "PelmedexTraceViewerPerforceFileCache"), "tmp" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".tmp"));
    }
    /// <summary>
    /// Lists the port, user and client for the chosen server as lines of the form "$P4PORT=value",
    /// appended to error text so the user can check the settings.
    /// </summary>
    private string GetPerforceVariables(bool bUseSpecialServer, SharedPerforceSettings localPerforceSettings)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("$P4PORT=");
      sb.Append(bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4PORT : localPerforceSettings.s_Perforce_Default_P4PORT);
      sb.Append(System.Environment.NewLine);
      sb.Append("$P4USER=");
      sb.Append(bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4USER : localPerforceSettings.s_Perforce_Default_P4USER);
      sb.Append(System.Environment.NewLine);
      sb.Append("$P4CLIENT=");
      sb.Append(bUseSpecialServer ? localPerforceSettings.s_Perforce_Special_P4CLIENT : localPerforceSettings.s_Perforce_Default_P4CLIENT);
      sb.Append(System.Environment.NewLine);
      return sb.ToString();
    }

    /// <summary>
    /// Replaces the text box contents with the whole file; a missing file leaves the current text
    /// as it is.
    /// </summary>
    private void LoadFileIntoSourceWindow(string strCacheFileName)
    {
      if (File.Exists(strCacheFileName))
      {
        // FileShare.Read lets other readers open the file while it is being loaded.
        FileStream stream = new FileStream(strCacheFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        System.IO.TextReader reader = new StreamReader(stream);
        this.textSource.Text = reader.ReadToEnd();
        stream.Close();
      }
    }

    /// <summary>
    /// Run by bare name, so it is resolved through the normal executable search path.
    /// </summary>
    private const string PERFORCE_EXECUTABLE_NAME = @"p4.exe";
    /// <summary>
    /// Replaced before every p4 command and filled by the output handler.
    /// </summary>
    private StringBuilder sg_PerforceOutputStringBuilder = null;
    private StringBuilder sg_PerforceErrorStringBuilder = null;

    // We have to break on a slash- which either direction is allowed
    private static Regex fileSpecRegex = new Regex(@"//depot/([^#]+)#(\d+)",
      RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    /// <summary>
    /// Same prefix as fileSpecRegex above but without a revision; used both to route requests and
    /// to reject non-depot names in the worker.
    /// </summary>
    private static Regex fileSpecNoVersionRegex = new Regex(@"//depot/([^#]+)",
      RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>
    /// Created in the constructor over textSource and holds the last search for the "again"
    /// commands.
    /// </summary>
    private SimpleTextSearcher m_simpleSearcher; // a simple text searcher
    #region Controls
    private System.Windows.Forms.Label labelTitleBar;
    /// <summary>
    /// Read-only, no word wrap, fixed-width font, so line numbers map directly to the file's lines.
    /// </summary>
    private System.Windows.Forms.TextBox textSource;
    #endregion

    #region delegate defs
    /// <summary>
    /// Result signature: an empty localFileName with an empty strErrorString means "clear the
    /// view", a non-empty strErrorString means "show the error", and otherwise localFileName is
    /// loaded.
    /// </summary>
    private delegate void PerforceFileAvailableHandler(
      object sender,
      string fileName,
      int version,
      string localFileName,
      string strErrorString);
    /// <summary>
    /// Arguments are passed straight to MessageBox.Show by source_view_DisplayString.
    /// </summary>
    private delegate void SourceViewDisplayStringHandler(
      object sender,
      string message,
      System.Windows.Forms.MessageBoxIcon icon,
      System.Windows.Forms.MessageBoxButtons buttons);
    #endregion
  }
}
