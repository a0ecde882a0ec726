/*
 * Tests the trace log reader, its filtered and merged readers, and its filters, bookmarks and
 * decryption. The log they read is a small tab-separated file that each test instance writes
 * itself. The file has header lines, topic lines keyed by a 32-bit hash, and six message lines;
 * the last message is encrypted with a key derived from a passphrase. Each test gets a fresh temp
 * directory, log file and open LogReader. Every reader a test opens shares one LogReaderContext,
 * which holds the decryption keys. Dispose closes the reader and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace PELMEDEX.Tests.Part048
{
    /// <summary>
    /// Reads small trace logs written here in the format of stubs/native/tracelog_format.h.
    /// </summary>
    public class TraceLogReaderTests : IDisposable
    {
        /// <summary>
        /// The passphrase for the encrypted last message. Only DecryptsWithTheRightPassphraseOnly
        /// gives it to the context.
        /// </summary>
        const string Pass = "open sesame";
        /// <summary>
        /// A unique directory per test instance. xUnit creates a new instance for each test, so
        /// logs never collide.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "trlog_" + Guid.NewGuid().ToString("N"));
        readonly string path;
        /// <summary>
        /// Shared by every LogReader a test creates. A key set on it in the decryption test applies
        /// to messages from the main reader.
        /// </summary>
        readonly LogReaderContext ctx = new LogReaderContext();
        readonly LogReader reader;

        /// <summary>
        /// A 32-bit hash over the UTF-8 bytes: XOR each byte into the state, then multiply. T lines
        /// and the topic field of M lines both use it, so topic_for_hash can map a message's hash
        /// back to its topic.
        /// </summary>
        static uint Fnv32(string s) { uint h = 2166136261; foreach (byte c in Encoding.UTF8.GetBytes(s)) { h ^= c; h *= 16777619; } return h; }
        /// <summary>
        /// The same scheme in 64 bits. It hashes the passphrase, and the result is written in hex
        /// into the message's key field and used as the cipher seed.
        /// </summary>
        static ulong Fnv64(string s) { ulong h = 14695981039346656037; foreach (byte c in Encoding.UTF8.GetBytes(s)) { h ^= c; h *= 1099511628211; } return h; }
        /// <summary>
        /// Encrypts one field of message number num. The seed is pass XOR (num times a constant).
        /// For each byte it runs three shift-XOR steps, multiplies, and XORs the top 8 bits into
        /// the data byte. It returns the bytes as lowercase hex, two characters per byte.
        /// </summary>
        static string Encrypt(ulong pass, ulong num, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            ulong x = pass ^ (num * 0x9E3779B97F4A7C15UL);
            var sb = new StringBuilder();
            for (int i = 0; i < b.Length; i++)
            {
                x ^= x >> 12; x ^= x << 25; x ^= x >> 27;
                sb.Append(((byte)(b[i] ^ (byte)((x * 0x2545F4914F6CDD1DUL) >> 56))).ToString("x2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes one M record of tab-separated fields: n, timestamp, thread, topic hash, level,
        /// type, call level, function, "work.cs", line, context, key, format and data. The
        /// timestamp is 1000000 + n*1000, and the reader reports it times 1000, so message 2 reads
        /// as 1002000000.
        /// </summary>
        static string MessageLine(int n, int thread, string topic, int level, int type, int call, string fn, int line, string ctx, string key, string fmt, string data) =>
            string.Join("\t", "M", n, 1000000 + n * 1000, thread, Fnv32(topic), level, type, call, fn, "work.cs", line, ctx, key, fmt, data) + "\n";

        public TraceLogReaderTests()
        {
            Directory.CreateDirectory(dir);
            path = Path.Combine(dir, "App_1.ininlog");
            ulong ph = Fnv64(Pass);
            // The six messages are Main:10, Work:20 (scope enter), Query:30, Work:40, Work:50
            // (scope exit) and Secret:60. Query and Secret run on thread 8, the rest on thread 7.
            // Query has level 40 and reads as a warning; Work:40 has level 20 and reads as an
            // error. Data items end in a written backslash-zero, and the reader splits the data on
            // it.
            File.WriteAllText(path, "I3TRACELOG\t1\nH\tapp\tApp\nH\tTZOFFSET\t0\nT\t" + Fnv32("Net") + "\tNet\t60\nT\t" + Fnv32("Db") + "\tDb\t80\n"
                + MessageLine(0, 7, "Net", 60, 0, 0, "Main", 10, "", "", "Hello {}", "world\\0")
                + MessageLine(1, 7, "Net", 60, 1, 0, "Work", 20, "User=alice;ThisPointer=0x10", "", "Enter", "")
                + MessageLine(2, 8, "Db", 40, 0, 1, "Query", 30, "User=bob", "", "Slow {} ms", "5\\0")
                + MessageLine(3, 7, "Net", 20, 0, 1, "Work", 40, "User=alice", "", "Failed", "")
                + MessageLine(4, 7, "Net", 60, 2, 0, "Work", 50, "", "", "Exit", "")
                + MessageLine(5, 8, "Db", 60, 0, 0, "Secret", 60, "", "passphrase/" + ph.ToString("x16"), Encrypt(ph, 5, "Key {}"), Encrypt(ph, 5, "42\0")));
            reader = new LogReader(ctx);
            // Opened in the constructor, so every test starts with the reader open on the
            // six-message log.
            reader.open_log(path, new LogProperties());
        }

        public void Dispose() { reader.close(); Directory.Delete(dir, true); }

        /// <summary>
        /// Walks any reader, plain, filtered or merged, from seek_first through next until it
        /// returns false. Each message is collected as "function:line", so assertions compare
        /// message order directly.
        /// </summary>
        static List<string> All(ILogReader r)
        {
            var list = new List<string>();
            var msg = new LogMessage();
            for (bool ok = r.seek_first(msg, new ReaderControl()); ok; ok = r.next(msg, new ReaderControl()))
                list.Add(msg.function_name() + ":" + msg.line_number());
            return list;
        }

        /// <summary>
        /// With a null filter, as in the first test, every message passes.
        /// </summary>
        static FilteredReader Filtered(ILogReader source, ILogFilter filter)
        {
            var fr = new FilteredReader();
            fr.source = source;
            fr.filter = filter;
            return fr;
        }

        [Fact] // the viewer's worker reads the next message into a fresh LogMessage after a seek
        public void NextContinuesFromTheReadersPosition()
        {
            FilteredReader fr = Filtered(reader, null);
            var first = new LogMessage();
            Assert.True(fr.seek_bookmark(reader_bookmark_of(2), first, new ReaderControl()));
            var next = new LogMessage();
            Assert.True(fr.next(next, new ReaderControl()));
            Assert.Equal(40u, next.line_number());
        }

        /// <summary>
        /// Moves the shared reader itself: seek_first, then n calls to next. It returns a clone of
        /// the bookmark of the message reached.
        /// </summary>
        BinLogBookmark reader_bookmark_of(int n)
        {
            var m = new LogMessage();
            reader.seek_first(m, new ReaderControl());
            for (int i = 0; i < n; i++) reader.next(m, new ReaderControl());
            return m.bookmark().clone();
        }

        [Fact]
        public void OpensAndClosesLogs_RefusesMissingFile()
        {
            Assert.True(reader.is_open());
            Assert.Equal(path, reader.filename());
            Assert.Contains(LogReader.registered_sources(), s => s.file_extensions().Contains(".ininlog"));
            var other = new LogReader(ctx);
            // Opening a missing file throws FileNotFoundException and leaves that reader closed.
            // The shared reader is not affected.
            Assert.Throws<FileNotFoundException>(() => other.open_log(Path.Combine(dir, "none.ininlog"), null));
            Assert.False(other.is_open());
            reader.close();
            Assert.False(reader.is_open());
        }

        [Fact]
        public void MovesThroughMessages_AndFollowsGrowingLog()
        {
            var msg = new LogMessage();
            Assert.True(reader.seek_last(msg, null));
            Assert.Equal("Secret", msg.function_name());
            Assert.True(reader.prev(msg, null));
            Assert.Equal(50u, msg.line_number());
            // 1002000000 is message 2's file timestamp (1002000) times 1000, so the seek lands on
            // Query:30. The bookmark then returns to it after the reader has moved to the first
            // message.
            Assert.True(reader.seek_timestamp(new MessageTimestamp(1002000000UL), msg, null));
            Assert.Equal(30u, msg.line_number());
            BinLogBookmark bm = msg.bookmark();
            reader.seek_first(msg, null);
            Assert.True(reader.seek_bookmark(bm, msg, null));
            Assert.Equal(30u, msg.line_number());

            // Appends a seventh message to the open file. refresh_log picks it up, so a full walk
            // now ends at Late:70.
            File.AppendAllText(path, MessageLine(6, 7, "Net", 60, 0, 0, "Late", 70, "", "", "late", ""));
            Assert.True(reader.refresh_log());
            Assert.Equal("Late:70", All(reader).Last());
        }

        [Fact]
        public void ReadsMessageFields()
        {
            var msg = new LogMessage();
            reader.seek_first(msg, null);
            // "Hello {}" takes its first data item, "world", in place of {}.
            Assert.Equal("Hello world", msg.expand_format_message());
            reader.next(msg, null);
            Assert.Equal(EUserMsgSubtype.user_msg_type_scope_enter, msg.user_msg_type());
            // The context "User=alice;ThisPointer=0x10" gives its values in written order. The
            // first attribute's id maps back to the name "User".
            Assert.Equal(new[] { "alice", "0x10" }, msg.active_context_attribute_values.Select(v => v.ToString()));
            BinLogContextAttribute user = reader.context_attribute_for_id((byte)msg.active_context_attributes[0].attrib_id());
            Assert.Equal("User", user.name());
            reader.next(msg, null);
            Assert.Equal(8UL, msg.thread_id());
            Assert.Equal(1, msg.call_level());
            Assert.Equal(EUserMsgSubtype.user_msg_type_warning, msg.user_msg_type());
            reader.next(msg, null);
            Assert.Equal(EUserMsgSubtype.user_msg_type_error, msg.user_msg_type());
        }

        [Fact] // the viewer's "next/previous same thread" search starts beside the focused message
        public void SearchFromBookmarkSkipsTheStartMessage()
        {
            var msg = new LogMessage();
            reader.seek_first(msg, new ReaderControl());
            var fr = Filtered(reader, new LogFilterOnThreadId(7));
            // The start message Main:10 is itself on thread 7 but is skipped. The forward search
            // finds Work:20, the backward search from there finds Main:10, and the search before
            // Main:10 finds nothing.
            Assert.True(fr.search_bookmark(msg.bookmark(), msg, FilteredReader.EScanDirection.eScanDirection_Forward, new ReaderControl()));
            Assert.Equal("Work:20", msg.function_name() + ":" + msg.line_number());
            Assert.True(fr.search_bookmark(msg.bookmark(), msg, FilteredReader.EScanDirection.eScanDirection_Backward, new ReaderControl()));
            Assert.Equal("Main:10", msg.function_name() + ":" + msg.line_number());
            Assert.False(fr.search_bookmark(msg.bookmark(), msg, FilteredReader.EScanDirection.eScanDirection_Backward, new ReaderControl()));
        }

        [Fact]
        public void FiltersAndCombinesFilters()
        {
            // Thread 8 has Query and Secret. Removing the text "slow" case-insensitively drops
            // Query, whose format is "Slow {} ms".
            Assert.Equal(new[] { "Query:30", "Secret:60" }, All(Filtered(reader, new LogFilterOnThreadId(8))));
            var notSlow = new LogFilterOperatorNot(new LogFilterOnString("slow", LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive));
            Assert.Equal(new[] { "Secret:60" }, All(Filtered(reader, new LogFilterOperatorAnd(new LogFilterOnThreadId(8), notSlow))));
            // One message on each side of the Query match gives Work:20, Query:30 and Work:40.
            Assert.Equal(new[] { "Work:20", "Query:30", "Work:40" }, All(Filtered(reader, new LogFilterOnSurroundingContext(new LogFilterOnFunctionName("Query"), 1, 1))));
            // Returns the scope enter at work.cs:20 and the thread-7 message inside it. Query:30
            // on thread 8 and the exit Work:50 are not returned.
            Assert.Equal(new[] { "Work:20", "Work:40" }, All(Filtered(reader, new LogFilterOnWithinScope("work.cs", 20))));
            Assert.Equal(new[] { "Work:20", "Work:40" }, All(Filtered(reader, new LogFilterOnStringContextAttribute("User", "alice"))));
            var disabled = new LogFilterOnThreadId(99);
            disabled.set_enabled(false);
            // Only Work:40 has level 20. The disabled thread filter adds nothing to the OR.
            Assert.Equal(new[] { "Work:40" }, All(Filtered(reader, new LogFilterOperatorOr(new LogFilterOnTraceLevel(20), disabled))));
        }

        [Fact] // the viewer names topics "Subsystem:Topic"; its topic dialog offers '*' for the subsystem
        public void TopicFiltersTakeTheViewersNames()
        {
            // The subsystem part "App" comes from the log's "H app App" header line. "*" matches
            // any subsystem.
            Assert.Equal(new[] { "Query:30", "Secret:60" }, All(Filtered(reader, new LogFilterOnTopicName(new StringVector_t { "App:Db" }))));
            Assert.Equal(new[] { "Query:30", "Secret:60" }, All(Filtered(reader, new LogFilterOnTopicName(new StringVector_t { "*:Db" }))));
        }

        [Fact] // a merged view names a topic after the first log that has it: the row's topic in the viewer's menu selects the row, in both logs
        public void MergedTopicNameSelectsTheTopicInEveryLog()
        {
            string other = Path.Combine(dir, "Other_2.ininlog");
            File.WriteAllText(other, "I3TRACELOG\t1\nH\tapp\tOther\nT\t" + Fnv32("Db") + "\tDb\t80\n" + MessageLine(0, 9, "Db", 60, 0, 0, "Store", 70, "", "", "Saved", ""));
            var second = new LogReader(ctx);
            second.open_log(other, new LogProperties());
            // The merged reader walks both logs in timestamp order. Store:70 (1000000) comes
            // before Query:30 (1002000).
            var merged = new MergingLogReader { sources = new ILogReaderVector_t { reader, second } };
            var topic = new TraceTopic();
            // The merged topic takes the first log's subsystem, "App". Filtering on "App:Db" still
            // selects the Db rows of the second log, whose own subsystem is "Other".
            Assert.True(merged.topic_for_hash(Fnv32("Db"), topic));
            Assert.Equal(new[] { "Store:70", "Query:30", "Secret:60" }, All(Filtered(merged, new LogFilterOnTopicName(new StringVector_t { topic.subsystem_name() + ":" + topic.topic_name() }))));
            second.close();
        }

        [Fact] // a new filter is seeked to the selected row's time: a match above it is found when none lies below
        public void SeekTimestampFallsBackToTheLastMatchBefore()
        {
            var msg = new LogMessage();
            // The only level-20 message, Work:40, is at 1003000000, before the seek time of
            // 1005000000. With no match at or after that time, the seek falls back to it.
            Assert.True(Filtered(reader, new LogFilterOnTraceLevel(20)).seek_timestamp(new MessageTimestamp(1005000000UL), msg, new ReaderControl()));
            Assert.Equal(40u, msg.line_number());
        }

        [Fact] // exception(e) writes its text as a data item with no place; {0} places take the item by number
        public void ExpandsNumberedPlacesAndUnplacedData()
        {
            // The data holds "b", "a" and a written "\n" followed by "Top Exception". {1} and {0}
            // take "a" and "b". The third item has no place, so it is appended after a space with
            // the escape turned into a real newline.
            File.AppendAllText(path, MessageLine(6, 7, "Net", 20, 0, 0, "Fail", 70, "", "", "{1} before {0}", "b\\0a\\0\\nTop Exception\\0"));
            reader.refresh_log();
            var msg = new LogMessage();
            reader.seek_last(msg, null);
            Assert.Equal("a before b \nTop Exception", msg.expand_format_message());
        }

        [Fact]
        public void SavesAndLoadsFiltersAsXml()
        {
            // Db messages are Query (call level 1) and Secret (call level 0). Excluding call level
            // 1 leaves Secret:60, both before and after the XML round trip.
            var and = new LogFilterOperatorAnd(new LogFilterOnTopicName("", "Db"), new LogFilterOperatorNot(new LogFilterOnCallLevel(1)));
            and.label = "db top level";
            ILogFilter loaded = ILogFilter.create_from_xml(and.to_xml());
            var typed = Assert.IsType<LogFilterOperatorAnd>(loaded);
            Assert.Equal("db top level", typed.label);
            var subs = new List<ILogFilter>();
            typed.get_sub_operations(subs);
            Assert.IsType<LogFilterOnTopicName>(subs[0]);
            Assert.IsType<LogFilterOnCallLevel>(((LogFilterOperatorNot)subs[1]).sub_operation);
            Assert.Equal(new[] { "Secret:60" }, All(Filtered(reader, loaded)));

            // The named-filter list and its "version" property are saved to XML and read back into
            // a separate object.
            var named = new NamedLogFilters();
            named.set_filters(new List<NamedLogFilter> { new NamedLogFilter("Errors", new LogFilterOnTraceLevel(20)) });
            named.set_property("version", "1");
            var back = new NamedLogFilters();
            NamedLogFilters.get_filters_from_xml(NamedLogFilters.get_xml_from_filters(named), back);
            Assert.Equal("1", back.get_property("version"));
            Assert.Equal("Errors", back.get_filters()[0].name());
            Assert.Equal((byte)20, ((LogFilterOnTraceLevel)back.get_filters()[0].get_filter()).trace_level);
        }

        [Fact]
        public void KeepsPersistedBookmarksBesideTheLog()
        {
            var msg = new LogMessage();
            reader.seek_first(msg, null);
            reader.next(msg, null);
            PersistedBookmark pb = msg.persistable_bookmark();
            pb.message = "first work";
            reader.add_persisted_bookmark(pb);
            // The bookmarks are saved to a file named after the log plus ".bookmarks". A second
            // reader opened on the same log loads them with refresh_persisted_bookmarks.
            reader.save_persisted_bookmarks();
            Assert.True(File.Exists(path + ".bookmarks"));

            var again = new LogReader(ctx);
            again.open_log(path, null);
            Assert.True(again.refresh_persisted_bookmarks());
            Assert.Equal(1u, again.persisted_bookmark_count());
            Assert.Equal("first work", again.persisted_bookmark_at_idx(0).message);
            // The bookmark filter passes only the bookmarked message, Work:20. Removing the
            // bookmark drops the count to zero.
            Assert.Equal(new[] { "Work:20" }, All(Filtered(again, new LogFilterOnBookmarks())));
            Assert.True(again.remove_persisted_bookmark(again.persisted_bookmark_at_idx(0)));
            Assert.Equal(0u, again.persisted_bookmark_count());
        }

        [Fact]
        public void DecryptsWithTheRightPassphraseOnly()
        {
            var msg = new LogMessage();
            reader.seek_last(msg, null);
            Assert.True(msg.is_encrypted());
            // Before any key is set on the shared context, decryption fails.
            Assert.False(msg.decrypt());
            CryptoKeyId id = reader.crypto_key_id_at_idx(0);
            // The key id comes from the key field's "passphrase/" prefix. A wrong passphrase is
            // rejected by set_crypto_key.
            Assert.Equal("passphrase", id.category());
            Assert.False(ctx.set_crypto_key(id, new CryptoKey("wrong")));
            Assert.True(ctx.set_crypto_key(msg.crypto_key_id(), new CryptoKey(Pass)));
            Assert.Single(ctx.get_keyed_crypto_key_ids());
            // With the right passphrase set, the message decrypts and its format and data expand
            // to "Key 42".
            Assert.True(msg.decrypt());
            Assert.Equal("Key 42", msg.expand_format_message());
        }

        [Fact]
        public void ReportsMetadata()
        {
            var topic = new TraceTopic();
            Assert.True(reader.topic_for_hash(Fnv32("Db"), topic));
            Assert.Equal("Db", topic.topic_name());
            // Topic Db takes its subsystem name from the "H app App" header line.
            Assert.Equal("App", topic.subsystem_name());
            BinLogHeader header = reader.nested_log_header_at_idx(0);
            Assert.Contains(Enumerable.Range(0, (int)header.num_header_entries()).Select(i => header.header_entry_at((uint)i)), e => e.name() == "TZOFFSET");
            var msg = new LogMessage();
            reader.log_time_offset = RelativeTime.milliseconds(1500);
            reader.seek_first(msg, null);
            // Offsets are applied when messages are read. 1500 ms adds 1500000000 to message 0's
            // timestamp of 1000000000.
            Assert.Equal(1000000000UL + 1500000000UL, msg.timestamp().m_time.m_TimeValue);
            Assert.Equal(1500, reader.log_time_offset.as_msec());
            var props = new LogProperties();
            props.set_property(new Property("evt-type", "System"));
            Assert.Equal("System", props.get_property("evt-type").value());
        }
    }
}
