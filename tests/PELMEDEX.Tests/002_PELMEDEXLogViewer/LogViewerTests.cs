using PELMEDEX.LogViewer;
using Xunit;

namespace PELMEDEX.Tests.LogViewer
{
    public class LogViewerTests
    {
        [Fact] // job 1: the recent-files list stores and restores a file with its reader data
        public void RecentFileEntryRoundTrips()
        {
            FileWithData f = FileWithData.from_string(new FileWithData("/logs/a.evt", "System").decorated_filename);
            Assert.Equal("/logs/a.evt", f.filename);
            Assert.Equal("System", f.extraData);
            Assert.Null(FileWithData.from_string("/logs/b.ininlog").extraData);
        }

        [Fact] // job 3: filter undo/redo, a new filter drops the redo states
        public void FilterHistoryUndoRedo()
        {
            LogWindowFilterStack s = new LogWindowFilterStack();
            Assert.True(s.IsUninitialized);
            s.push("n1", "a1", "c1"); s.push("n2", "a2", "c2");
            s.undo();
            Assert.Equal("c1", s.CurrentCombinedXml);
            Assert.True(s.CanRedo);
            s.push("n3", "a3", "c3");
            Assert.False(s.CanRedo);
        }

        [Fact] // job 2: column layout XML keeps unknown columns with their widths
        public void ColumnLayoutKeepsUnavailableColumns()
        {
            ColumnManagement cm = new ColumnManagement();
            cm.load_from_xml("<Columns><Column name='Timestamp' width='120'/><Column name='NoSuch' width='33'/></Columns>", 1);
            cm.initialize_for_log(new System.Collections.Generic.List<BinLogContextAttribute>());
            Assert.Contains("name='NoSuch' width='33'", cm.save_to_xml());
            Assert.Equal(1u, cm.num_visible_cols());
        }

        [Fact] // job 14: a snapshot round-trips as text; other text is refused
        public void SnapshotParsesOnlySnapshots()
        {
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
            string f = System.IO.Path.GetTempFileName();
            NamedLogFilters nf = new NamedLogFilters();
            nf.set_filters(new System.Collections.Generic.List<NamedLogFilter> { new NamedLogFilter("Queue", new LogFilterOnFunctionName("P.Work")), new NamedLogFilter("", new LogFilterOnThreadId(7)) });
            System.IO.File.WriteAllText(f, NamedLogFilters.get_xml_from_filters(nf));
            ILogFilter root = (ILogFilter)typeof(LogWindow).GetMethod("import_saved_filters", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { f });
            System.IO.File.Delete(f);
            System.Collections.Generic.IList<ILogFilter> subs = new System.Collections.Generic.List<ILogFilter>();
            ((LogFilterOperatorAnd)root).get_sub_operations(subs);
            Assert.Equal(new[] { "Queue", "Unnamed Filter" }, System.Linq.Enumerable.Select(subs, s => ((ILogFilterContainer)s).label));
            Assert.All(subs, s => Assert.False(s.is_enabled()));
        }

        [Fact] // job 2: rows of one value share one colour, the empty value stays white
        public void ColumnColouringByValue()
        {
            ValueToColorMapper m = new ValueToColorMapper();
            Assert.Equal(m.get_line_color("a"), m.get_line_color("a"));
            Assert.NotEqual(m.get_line_color("a"), m.get_line_color("b"));
            Assert.Equal(0xFFFFFFu, m.get_line_color(""));
        }
    }
}
