/*
 * Drives the log viewer's forms end to end without a user. Each test writes a real trace log into
 * a per-run temp folder and opens it in a shown main form. It then invokes private event handlers
 * and reads private fields by name through reflection. Between steps it pumps the message loop
 * until the rows, which load asynchronously, or the focus reach the expected state. Modal dialogs
 * are answered by a timer armed before the handler that shows them, and the last tests call
 * filter, layout, snapshot and colouring helpers directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.LogViewer;
using Xunit;

namespace PELMEDEX.Tests.LogViewer
{
    /// <summary>
    /// Trace topic behind every test log: get_handle reports the handle that initialize_topic
    /// returned for the topic name when the instance was built.
    /// </summary>
    class ViewerTopic : TopicTracer
    {
        readonly int hdl = I3Trace.initialize_topic("Viewer.Tests");
        public override int get_handle() { return hdl; }
    }

    public class LogViewerTests
    {
        /// <summary>
        /// A fresh GUID per run keeps files from earlier runs out of the folder, which matters when
        /// the viewer looks for the latest log of a series.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "lvtrace_" + Guid.NewGuid().ToString("N"));

        static LogViewerTests() // the viewer's settings file goes to the test folder
        {
            // The variable is set only around the first Configuration.Load and then put back;
            // setting it back to null removes it if it was unset before.
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            Configuration.Load();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
        }

        // Writes a log through 051 (a status, a warning, an error, then more); returns its path.
        static string WriteLog(string app, Action<ViewerTopic> more = null)
        {
            // Set before the sinks are initialised, so every log written here lands under Dir.
            Environment.SetEnvironmentVariable("PELMEDEX_TRACE_DIR", Dir);
            // Each call reinitialises the default sinks for the app name, and the returned path is
            // that sink's file. The three fixed messages give every log the rows status, warning,
            // error in that order, so Rows(w)[0] is "hello 1" and Rows(w)[2] is "broken".
            ixvazo_interop.initialize_default_sinks(app);
            var t = new ViewerTopic();
            t.status("hello {}", 1);
            t.warning("careful");
            t.error("broken");
            // The optional callback writes more messages through the same topic; the growing-log
            // test also keeps the topic to append later.
            more?.Invoke(t);
            return ixvazo_interop.get_current_sink_filename();
        }

        /// <summary>
        /// Includes non-public members, because the handlers and fields the tests drive are
        /// private.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Picks the first method with that name and argument count, so handlers are called as
        /// (sender, EventArgs) with exactly two arguments.
        /// </summary>
        static object Call(object o, string name, params object[] a) =>
            o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == a.Length).Invoke(o, a);
        static object Field(object o, string name) => o.GetType().GetField(name, All).GetValue(o);
        /// <summary>
        /// Reads the window's private list of opened files and keeps only the plain filenames; a
        /// merged window lists each of its files.
        /// </summary>
        static string[] Files(LogWindow w) => ((System.Collections.Generic.List<FileWithData>)Field(w, "m_strFileNamesWithData")).Select(d => d.filename).ToArray();
        /// <summary>
        /// The object itself is passed as the sender.
        /// </summary>
        static void Click(object o, string handler) => Call(o, handler, o, EventArgs.Empty);

        /// <summary>
        /// Runs the message loop in 20 ms steps for at most 15 seconds, then asserts the condition
        /// once more so a state reached at the last moment still passes. The caller's line number,
        /// supplied through CallerLineNumber, names the wait that failed.
        /// </summary>
        static void Pump(Func<bool> done, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            for (DateTime end = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.True(done(), "waited in vain at line " + line);
        }

        /// <summary>
        /// The cache of loaded entries, whose Count grows while the window loads.
        /// </summary>
        static MessageCache Rows(LogWindow w) => (MessageCache)Field(w, "m_LoadedEntries");
        /// <summary>
        /// The focused message's text with its arguments filled in, e.g. "hello 1"; null when
        /// nothing is focused.
        /// </summary>
        static string Focused(LogWindow w) => ((LogMessage)Field(w, "m_focusedMessage"))?.expand_format_message();
        /// <summary>
        /// Sends a key straight to the list's KeyDown handler, the way End or Down would arrive.
        /// </summary>
        static void Key(LogWindow w, Keys k) => Call(w, "ListView_OnKeyDown", new KeyEventArgs(k));

        // Acts on the next dialog of type T once it shows (the code under test shows it modally).
        static void OnDialog<T>(Action<T> act, string typeName = null) where T : Form
        {
            // Polls every 50 ms on the UI thread, which keeps ticking inside the modal dialog's
            // loop. It must be armed before the click that opens the dialog, because that click
            // only returns once the dialog closes.
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // With T = Form the type name narrows the search, e.g. "DialogForm".
                T d = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (typeName == null || x.GetType().Name == typeName));
                // The timer is disposed before the action, so each call acts on one dialog only.
                if (d != null) { t.Dispose(); act(d); }
            };
            t.Start();
        }

        /// <summary>
        /// Drag arguments carrying one path in FileDrop format, the data the main form's DragEnter
        /// and DragDrop handlers receive.
        /// </summary>
        static DragEventArgs DropOf(string log) => new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { log }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
        static LogWindow Drop(MDIMainForm f, string log)
        {
            // The drop handler is invoked directly, then the wait ensures the new window exists
            // and has rows.
            Call(f, "MDIMainForm_DragDrop", f, DropOf(log));
            return Window(f, log);
        }

        static MDIMainForm Viewer(params string[] args)
        {
            // Arguments are handed to the form as its command line; the form is shown so its MDI
            // children and timers work as in normal use.
            var f = new MDIMainForm(args);
            f.Show();
            return f;
        }

        // The viewer's window on the log, with its rows loaded.
        static LogWindow Window(MDIMainForm f, string log)
        {
            LogWindow w = null;
            // Succeeds only once some MDI child lists the log among its files and has at least one
            // loaded row.
            Pump(() => (w = f.MdiChildren.OfType<LogWindow>().FirstOrDefault(x => Files(x).Contains(log))) != null
                && Rows(w).Count > 0);
            return w;
        }

        [Fact] // job 1: a dropped log opens in its own window and joins the recent files, which reopen it; -m merges two logs
        public void OpensDroppedMergedAndRecentLogs()
        {
            // Two separate logs, each written under its own app name.
            string a = WriteLog("DropA"), b = WriteLog("DropB");
            using (MDIMainForm f = Viewer())
            {
                DragEventArgs drop = DropOf(a);
                // DragEnter must accept a file drop with the Copy effect.
                Call(f, "MDIMainForm_DragEnter", f, drop);
                Assert.Equal(DragDropEffects.Copy, drop.Effect);
                // The window is closed at once; the log must still be at the head of the
                // recent-files list.
                Drop(f, a).Close();
                Assert.Equal(a, f.m_config.mainConfig.MRUList[0]);
                // The reopen submenu is filled when it opens, so this must run before item 0 is
                // read.
                Click(f, "reopenToolStripMenuItem_DropDownOpening");
                var recent = (ToolStripMenuItem)((ToolStripMenuItem)Field(f, "reopenToolStripMenuItem")).DropDownItems[0];
                Call(f, "reopenThisLog_Click", recent, EventArgs.Empty);
                Window(f, a);
            }
            // Turns an absolute path into one relative to the working directory and undoes URI
            // escaping, e.g. /tmp/x.ininlog seen from /home/u becomes ../../tmp/x.ininlog.
            Func<string, string> rel = p => Uri.UnescapeDataString(new Uri(Environment.CurrentDirectory + "/").MakeRelativeUri(new Uri(p)).ToString());
            using (MDIMainForm f = Viewer("-m", rel(a), rel(b))) // the parser takes a leading '/' for a switch
                Assert.Equal(new[] { a, b }, Files(Window(f, a)));
        }

        [Fact] // job 1: the recent-files list stores and restores a file with its reader data
        public void RecentFileEntryRoundTrips()
        {
            // decorated_filename packs a filename with its reader data, and from_string splits it
            // back; a plain path decodes with null extra data.
            FileWithData f = FileWithData.from_string(new FileWithData("/logs/a.evt", "System").decorated_filename);
            Assert.Equal("/logs/a.evt", f.filename);
            Assert.Equal("System", f.extraData);
            Assert.Null(FileWithData.from_string("/logs/b.ininlog").extraData);
        }

        [Fact] // job 10: selected rows go to the clipboard as text, RTF, HTML and CSV; export writes the filtered rows through logsnip
        public void CopiesRowsInEachFormat()
        {
            string a = WriteLog("CopyApp");
            using (MDIMainForm f = Viewer())
            {
                LogWindow w = Drop(f, a);
                // Selecting all rows makes every copy include all three messages.
                Click(w, "editSelectAllToolStripMenuItem_Click");
                Click(w, "copyAsSimpleTextToolStripMenuItem_Click");
                Assert.Contains("hello 1", Clipboard.GetText());
                Click(w, "copyAsCsvToolStripMenuItem_Click");
                Assert.Contains("careful", Clipboard.GetText());
                Click(w, "copyAsHtmlToolStripMenuItem_Click");
                // One HTML row must carry this bgColor attribute.
                Assert.Contains("<tr bgColor='#c10000'>", (string)Clipboard.GetData(DataFormats.Html));
                Click(w, "copyAsRichTextToolStripMenuItem_Click");
                Assert.Contains("broken", (string)Clipboard.GetData(DataFormats.Rtf));

                // The export target sits next to the log.
                string export = a.Replace(".ininlog", "_export.ininlog");
                OnDialog<Form>(d =>
                {
                    // The dialog form's owner field holds the FileDialog whose private name box
                    // and Save button are driven. A second watcher then tells the external app
                    // monitor to close on successful exit, so the export click can return.
                    var save = (FileDialog)Field(d, "owner"); // Mono's file dialog: type the name, press Save
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", All).GetValue(save)).Text = export;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", All).GetValue(save)).PerformClick();
                    OnDialog<external_app_monitor>(m => m.AppCloseOnSuccessExit = true);
                }, "DialogForm");
                Click(w, "fileExportToolStripMenuItem_Click");
                // The export is tab-separated, with "broken" as a whole field.
                Assert.Contains("\tbroken\t", File.ReadAllText(export));
            }
        }

        [Fact] // job 5: bookmarks toggle on the selection, step next/previous and are saved beside the log on close
        public void BookmarksToggleStepAndPersist()
        {
            string a = WriteLog("MarkApp");
            using (MDIMainForm f = Viewer())
            {
                LogWindow w = Drop(f, a);
                Click(w, "editSelectAllToolStripMenuItem_Click");
                // Toggling on a three-row selection gives three bookmarks.
                Click(w, "searchToggleBookmarkToolStripMenuItem_Click");
                Assert.Equal(3, ((BookmarkCabinet)Field(w, "m_userBookmarks")).Count);
                // Next steps focus to the second bookmark, "careful", and previous steps back to
                // "hello 1".
                Click(w, "searchNextBookmarkToolStripMenuItem_Click");
                Pump(() => Focused(w) == "careful");
                Click(w, "searchPrevBookmarkToolStripMenuItem_Click");
                Pump(() => Focused(w) == "hello 1");
                // Closing saves the bookmarks beside the log; after reopening, rescan_bookmarks
                // reads them back with the first row first.
                w.Close();
                LogWindow again = Drop(f, a);
                again.rescan_bookmarks();
                Assert.Contains("hello 1", ((BookmarkCabinet)Field(again, "m_userBookmarks"))[0].message);
            }
        }

        [Fact] // job 6: auto refresh follows lines appended at the end; the latest log of the series replaces the window
        public void FollowsGrowingLogAndOpensLatestInSeries()
        {
            ViewerTopic t = null;
            // The topic is kept in t so lines can be appended after the window opens; the log has
            // five rows.
            string a = WriteLog("GrowApp", x => { t = x; x.status("four"); x.status("five"); });
            using (MDIMainForm f = Viewer())
            {
                LogWindow w = Drop(f, a);
                // End is pressed on every poll, since rows may still be loading; focus rests on
                // "five" only once all five are in.
                Pump(() => { Key(w, Keys.End); return Focused(w) == "five"; });
                // Appended after loading, so only a refresh can show it.
                t.status("six");
                ((System.Windows.Forms.Timer)Field(w, "m_autoRefreshLogTimer")).Interval = 100;
                // The timer is cut to 100 ms first so a refresh falls within the wait; the toggle
                // turns auto refresh on and focus follows the new last row.
                Click(w, "autoRefreshLogToolStripButton_Click");
                Pump(() => Focused(w) == "six");
                // A copy with a higher numeric suffix in the same folder counts as the series'
                // latest; replacing opens it and disposes the old window.
                string later = Path.Combine(Path.GetDirectoryName(a), "GrowApp_99999999.ininlog");
                File.Copy(a, later);
                Click(w, "fileReplaceLatestToolStripMenuItem_Click");
                Window(f, later);
                Assert.True(w.IsDisposed);
            }
        }

        [Fact] // job 11: an encrypted message is decrypted with its passphrase, and key management lists the key as known
        public void DecryptsMessageAndListsKnownKey()
        {
            // The passphrase variable is set only while the log is written and removed in finally,
            // so the viewer starts without it.
            Environment.SetEnvironmentVariable("PELMEDEX_TRACE_PASSPHRASE", "s3cret");
            string a;
            // The marked argument is stored encrypted, so the message reads "card 4111" only after
            // decryption.
            try { a = WriteLog("CryptApp", x => x.status("card {}", I3Trace.obfuscated(), "4111")); }
            finally { Environment.SetEnvironmentVariable("PELMEDEX_TRACE_PASSPHRASE", null); }
            using (MDIMainForm f = Viewer())
            {
                LogWindow w = Drop(f, a);
                // End is pressed until the focused last message reports itself encrypted.
                Pump(() => { Key(w, Keys.End); return ((LogMessage)Field(w, "m_focusedMessage")).is_encrypted(); });
                // Typing the passphrase and setting DialogResult to OK closes the modal dialog and
                // lets the click continue.
                OnDialog<enter_passphrase_dialog>(d => { ((TextBox)Field(d, "m_pass")).Text = "s3cret"; d.DialogResult = DialogResult.OK; });
                Click(w, "enterDecryptionPassphraseForFocusedMessage_Click");
                Assert.Equal("card 4111", Focused(w));
                string state = null;
                // The third column of the first key row holds its state.
                OnDialog<key_management_dialog>(d => { state = ((ListView)Field(d, "m_list")).Items[0].SubItems[2].Text; d.Close(); });
                Click(f, "keyManagementToolStripMenuItem_Click");
                Assert.Equal("known", state);
            }
        }

        [Fact] // job 12: the snipper dialog runs logsnip on the open log and opens its output; trace config launches only when present
        public void SnipsLogAndLaunchesTraceConfig()
        {
            string a = WriteLog("SnipApp");
            using (MDIMainForm f = Viewer())
            {
                Drop(f, a);
                // Accepting with the defaults runs logsnip on the open log; its output has the
                // _snip suffix and opens in a window.
                OnDialog<snipper_dialog>(d => d.DialogResult = DialogResult.OK);
                Click(f, "snipperToolStripMenuItem_Click");
                LogWindow snip = Window(f, a.Replace(".ininlog", "_snip.ininlog"));
                Pump(() => Rows(snip).Count > 2);   // (the rows load in steps)
                // The third row of the snip is the error message.
                Assert.Equal("broken", Rows(snip)[2].expand_format_message());
                var menu = (ToolStripMenuItem)Field(f, "traceConfigToolStripMenuItem");
                // Opening the tools menu enables the trace config item only when m_appTraceConfig
                // holds a program: disabled at first, enabled once /bin/true is set.
                Click(f, "toolsMenu_DropDownOpening");
                Assert.False(menu.Enabled);
                f.GetType().GetField("m_appTraceConfig", All).SetValue(f, "/bin/true");
                Click(f, "toolsMenu_DropDownOpening");
                Assert.True(menu.Enabled);
                Click(f, "traceConfigToolStripMenuItem_Click");
                // Launching stores a non-zero process id.
                Assert.NotEqual(0, (int)Field(f, "m_savedTraceConfigProcId"));
            }
        }

        [Fact] // job 14: preferences apply to open windows and are saved; the global time range clamps rows; a pasted snapshot moves a twin window to the same first row
        public void PreferencesTimeRangeAndSnapshot()
        {
            string a = WriteLog("PrefApp");
            using (MDIMainForm f = Viewer())
            {
                LogWindow w = Drop(f, a);
                // Refresh set to 2 shows on the open window as a timer interval of 2000 ms.
                OnDialog<OptionsDialog>(d => { ((NumericUpDown)Field(d, "m_refresh")).Value = 2; d.DialogResult = DialogResult.OK; });
                Click(f, "optionsToolStripMenuItem_Click");
                Assert.Equal(2000, ((System.Windows.Forms.Timer)Field(w, "m_autoRefreshLogTimer")).Interval);

                // All three rows must be in before moving the focus.
                Pump(() => Rows(w).Count == 3);
                // Down moves focus from the first row to "careful".
                Key(w, Keys.Down);
                Assert.Equal("careful", Focused(w));
                // Setting the range begin at the focused row drops the earlier one: three rows
                // become two, led by "careful"; unsetting brings back three.
                Click(w, "buttonGlobalRimeRangeSetBegin_Click");
                Pump(() => Rows(w).Count == 2 && Rows(w)[0].expand_format_message() == "careful");
                Click(w, "buttonGlobalRimeRangeUnset_Click");
                Pump(() => Rows(w).Count == 3);

                // The first button in the settings dialog's first container is pressed before
                // closing it; the snapshot is then pasted into another window.
                OnDialog<LogWindowSnapshotSettings>(d => { d.Controls[0].Controls.OfType<Button>().First().PerformClick(); d.Close(); });
                Click(w, "toolsTakeSnapshot_Click");
                // A new window on the same log; its first visible row starts at "hello 1", and
                // pasting moves it to "careful".
                Click(w, "fileNewWindowToolStripMenuItem_Click");
                LogWindow twin = f.MdiChildren.OfType<LogWindow>().First(x => x != w);
                Func<string> first = () => ((LogMessage)Field(twin, "m_firstVisibleMsg"))?.expand_format_message();
                Pump(() => first() == "hello 1");
                Click(twin, "editPasteToolStripMenuItem_Click");
                Pump(() => first() == "careful");
            }
            // After the form is disposed, a fresh Load reads back the saved interval of 2.
            Assert.Equal(2, Configuration.Load().logWindowConfig.AutoRefreshInterval);
        }

        [Fact] // job 2: the Level column shows the trace level in decimal
        public void LevelColumnShowsTheNumber()
        {
            using (MDIMainForm f = Viewer())
            {
                LogWindow w = Drop(f, WriteLog("LevelApp"));
                // The first row is the status message, and the Level column renders its level as
                // "60".
                Assert.Equal("60", Call(w, "RenderLogColumnTextTraceLevel", Rows(w)[0]));
            }
        }

        [Fact] // job 3: filter undo/redo, a new filter drops the redo states
        public void FilterHistoryUndoRedo()
        {
            // A new stack is uninitialised. After two pushes, undo makes c1 current and allows
            // redo; a new push clears the redo state.
            LogWindowFilterStack s = new LogWindowFilterStack();
            Assert.True(s.IsUninitialized);
            s.push("n1", "a1", "c1"); s.push("n2", "a2", "c2");
            s.undo();
            Assert.Equal("c1", s.CurrentCombinedXml);
            Assert.True(s.CanRedo);
            s.push("n3", "a3", "c3");
            Assert.False(s.CanRedo);
        }

        [Fact] // job 2: column layout XML keeps unknown columns with their widths, and reads back a name with an apostrophe
        public void ColumnLayoutKeepsUnavailableColumns()
        {
            ColumnManagement cm = new ColumnManagement();
            // Layout with a known column, an unknown one, and a name holding an apostrophe written
            // in double quotes.
            cm.load_from_xml("<Columns><Column name='Timestamp' width='120'/><Column name='NoSuch' width='33'/><Column name=\"Caller's Id\" width='44'/></Columns>", 1);
            // Initialised against an empty attribute list, the unknown column is kept in the saved
            // XML with its width.
            cm.initialize_for_log(new System.Collections.Generic.List<BinLogContextAttribute>());
            Assert.Contains("name='NoSuch' width='33'", cm.save_to_xml());
            // After rebuilding the XML and initialising again, the apostrophe name keeps width 44,
            // and only one column counts as visible.
            cm.update_xml_representation();
            cm.initialize_for_log(new System.Collections.Generic.List<BinLogContextAttribute>());
            Assert.Contains("width='44'", cm.save_to_xml());
            Assert.Equal(1u, cm.num_visible_cols());
        }

        [Fact] // job 14: saved preferences read back when the file holds an item with an empty key
        public void PreferencesReadPastAnEmptyKey()
        {
            // The first item has an empty key; reading must go past it, so the dictionary ends
            // with the single entry "cols" holding its value as XML text.
            var d = new SerializableDictionary();
            using (var r = System.Xml.XmlReader.Create(new StringReader("<dictionary><item><key /><value><a/></value></item><item><key>cols</key><value><Columns/></value></item></dictionary>")))
            {
                // Positions the reader on the dictionary element before ReadXml.
                r.MoveToContent();
                d.ReadXml(r);
            }
            Assert.Equal("<Columns />", d["cols"]);
            Assert.Single(d);
        }

        [Fact] // job 3: an AND of two ORs keeps both ORs when the filter is optimized
        public void OptimizingKeepsAnAndOfTwoOrs()
        {
            // (thread 1 OR 2) AND (thread 3 OR 4).
            ILogFilter and = new LogFilterOperatorAnd(new LogFilterOperatorOr(new LogFilterOnThreadId(1), new LogFilterOnThreadId(2)),
                                                      new LogFilterOperatorOr(new LogFilterOnThreadId(3), new LogFilterOnThreadId(4)));
            // filter_optimize is a static method reached by type name in the viewer's assembly.
            ILogFilter opt = (ILogFilter)typeof(LogWindow).Assembly.GetType("PELMEDEX.LogViewer.Helpers").GetMethod("filter_optimize").Invoke(null, new object[] { and });
            System.Collections.Generic.IList<ILogFilter> subs = new System.Collections.Generic.List<ILogFilter>();
            ((LogFilterOperatorAnd)opt).get_sub_operations(subs);
            // The optimised result is still an AND with exactly two OR children.
            Assert.Equal(2, subs.Count);
            Assert.All(subs, s => Assert.IsType<LogFilterOperatorOr>(s));
        }

        [Fact] // job 14: a snapshot round-trips as text; other text is refused
        public void SnapshotParsesOnlySnapshots()
        {
            // A snapshot with one uuid and a named filter must survive ToString and the parsing
            // constructor; plain timestamp text must throw.
            LogWindowSnapshot s = new LogWindowSnapshot { first_visible_timestamp = "2024-01-02 03:04:05.678_1", filter_named = "<x/>" };
            s.uuids.Add("u1");
            LogWindowSnapshot back = new LogWindowSnapshot(s.ToString());
            Assert.Equal("u1", back.uuids[0]);
            Assert.Equal("<x/>", back.filter_named);
            Assert.ThrowsAny<System.Exception>(() => new LogWindowSnapshot("2024-01-02 03:04:05"));
        }

        [Fact] // job 3: imported named filters come back under one AND, each labelled with its name
        public void ImportedFiltersAreLabelledByName()
        {
            // A temp file holds the XML of two named filters, the second with an empty name.
            string f = System.IO.Path.GetTempFileName();
            NamedLogFilters nf = new NamedLogFilters();
            nf.set_filters(new System.Collections.Generic.List<NamedLogFilter> { new NamedLogFilter("Queue", new LogFilterOnFunctionName("P.Work")), new NamedLogFilter("", new LogFilterOnThreadId(7)) });
            System.IO.File.WriteAllText(f, NamedLogFilters.get_xml_from_filters(nf));
            // import_saved_filters is private and static, so it is invoked with a null target.
            ILogFilter root = (ILogFilter)typeof(LogWindow).GetMethod("import_saved_filters", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { f });
            System.IO.File.Delete(f);
            System.Collections.Generic.IList<ILogFilter> subs = new System.Collections.Generic.List<ILogFilter>();
            ((LogFilterOperatorAnd)root).get_sub_operations(subs);
            // The empty name comes back as "Unnamed Filter", and every imported filter starts
            // disabled.
            Assert.Equal(new[] { "Queue", "Unnamed Filter" }, System.Linq.Enumerable.Select(subs, s => ((ILogFilterContainer)s).label));
            Assert.All(subs, s => Assert.False(s.is_enabled()));
        }

        [Fact] // job 2: rows of one value share one colour, the empty value stays white
        public void ColumnColouringByValue()
        {
            // Equal values map to one colour and different values to different ones; the empty
            // value maps to 0xFFFFFF.
            ValueToColorMapper m = new ValueToColorMapper();
            Assert.Equal(m.get_line_color("a"), m.get_line_color("a"));
            Assert.NotEqual(m.get_line_color("a"), m.get_line_color("b"));
            Assert.Equal(0xFFFFFFu, m.get_line_color(""));
        }
    }
}
