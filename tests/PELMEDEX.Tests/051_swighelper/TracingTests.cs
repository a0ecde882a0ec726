/*
 * Tests the tracing layer: topic registration and levels, the default file sink and its header,
 * message records, exception detail, scopes, boosted tracers, context attributes, encrypted
 * arguments, log folder cleanup and the UTF-8 marshaler. Each test writes through I3Trace or a
 * tracer, then reads the current sink file back and splits it into tab-separated records. M
 * records are looked up by their format string in field 13, and other fields are checked by index,
 * for example the level in field 5 and the arguments in field 14. All tests share one trace
 * directory and set environment variables, so the collection runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace PELMEDEX.Tests.Swighelper
{
    /// <summary>
    /// Parallel runs are turned off because every test sets process-wide environment variables and
    /// sinks and reads the same current sink file.
    /// </summary>
    [CollectionDefinition("Trace", DisableParallelization = true)]
    public class TraceCollection { }

    /// <summary>
    /// A tracer for a named topic; the handle is fetched once in the constructor and returned on
    /// every get_handle call.
    /// </summary>
    class Topic : TopicTracer
    {
        readonly int hdl;
        public Topic(string name) { hdl = I3Trace.initialize_topic(name); }
        public override int get_handle() { return hdl; }
    }

    /// <summary>
    /// A tracer on Swig.Boosted that reports a boost level of 30; the boosted test expects written
    /// levels to be that boost plus the call's level.
    /// </summary>
    class Boosted : BoostedTopicTracer
    {
        readonly int hdl = I3Trace.initialize_topic("Swig.Boosted");
        public override int get_handle() { return hdl; }
        public override int get_boost_level() { return 30; }
    }

    [Collection("Trace")]
    public class TracingTests
    {
        /// <summary>
        /// A new directory under the temp path for each process, so earlier runs' logs and topic
        /// files cannot affect these checks.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "swigtrace_" + Guid.NewGuid().ToString("N"));
        static readonly Topic T = new Topic("Swig.Tests");

        /// <summary>
        /// xUnit builds a new instance for each test, so the sinks are set up again with the trace
        /// directory before every test.
        /// </summary>
        public TracingTests()
        {
            Environment.SetEnvironmentVariable("PELMEDEX_TRACE_DIR", Dir);
            ixvazo_interop.initialize_default_sinks("SwigTests");
        }

        static string[] Lines()
        {
            // FileShare.ReadWrite is needed because the sink still holds the file open for
            // writing.
            using (var s = new FileStream(ixvazo_interop.get_current_sink_filename(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(s).ReadToEnd().Split('\n');
        }

        // The M record whose format message is fmt, split into its fields.
        static string[] Msg(string fmt)
        {
            // Returns null when no record matches, which is how tests show that a message was not
            // written.
            return Lines().Select(l => l.Split('\t')).FirstOrDefault(f => f[0] == "M" && f[13] == fmt);
        }

        [Fact]
        public void RegisterTopicGivesHandleAndLevel()
        {
            int hdl = I3Trace.initialize_topic("Swig.Register");
            Assert.True(hdl > 0);
            // Registering the same name again returns the same handle instead of creating a second
            // topic.
            Assert.Equal(hdl, I3Trace.initialize_topic("Swig.Register"));
            Assert.True(I3Trace.should_trace(hdl, I3Trace.TraceLevel_Status));
            Assert.False(I3Trace.should_trace(hdl, I3Trace.TraceLevel_Note));
            // A topic registered with TraceLevel_All also admits VerboseNote, which the default
            // level does not.
            Assert.True(I3Trace.should_trace(I3Trace.initialize_topic("Swig.RegisterAll", I3Trace.TraceLevel_All), I3Trace.TraceLevel_VerboseNote));
        }

        [Fact]
        public void DefaultSinksWriteLogFileWithHeader()
        {
            I3Trace.header_entry("build", "b42");
            string file = ixvazo_interop.get_current_sink_filename();
            Assert.Equal(ixvazo_interop.get_trace_path_for_today(), Path.GetDirectoryName(file));
            // The log lives in a folder named for today's date under the trace directory, and its
            // file name starts with the subsystem name.
            Assert.StartsWith(Path.Combine(Dir, DateTime.Now.ToString("yyyy-MM-dd"), "SwigTests_"), file);
            Assert.Equal("SwigTests", ixvazo_interop.get_subsystem_name());
            string[] lines = Lines();
            Assert.Equal("I3TRACELOG\t1", lines[0]);
            Assert.Contains("H\tapp\tSwigTests", lines);
            Assert.Contains("H\tbuild\tb42", lines);
        }

        [Fact]
        public void LevelledCallsBelowTopicLevelAreNotWritten()
        {
            T.status("levelled status {}", 5);
            T.verbose("levelled verbose");
            string[] m = Msg("levelled status {}");
            // Field 5 is the level (60 for status), field 6 is 0 for a plain message, and field 8
            // is the calling method.
            Assert.Equal(new[] { "60", "0", "TracingTests.LevelledCallsBelowTopicLevelAreNotWritten" }, new[] { m[5], m[6], m[8] });
            // The argument 5 is written followed by a literal backslash and zero.
            Assert.Equal("5\\0", m[14]);
            Assert.Null(Msg("levelled verbose"));
            // The T record ties the topic id in field 4 to its name and level.
            Assert.Contains("T\t" + m[4] + "\tSwig.Tests\t60", Lines());
        }

        [Fact]
        public void ExceptionWritesInnerExceptions()
        {
            T.exception(new ApplicationException("outer", new InvalidOperationException("inner cause")), "failed {}");
            string[] m = Msg("failed {}");
            // An exception is written at level 20, and its inner exceptions' type and message go
            // into the argument field.
            Assert.Equal("20", m[5]);
            Assert.Contains("Inner Exception 1", m[14]);
            Assert.Contains("Type=System.InvalidOperationException", m[14]);
            Assert.Contains("Message=inner cause", m[14]);
        }

        [Fact]
        public void ScopeWritesEnterAndExitWithCallLevel()
        {
            using (T.scope(I3Trace.TraceLevel_Status, "scoped"))
                T.status("inside scope");
            var scope = Lines().Select(l => l.Split('\t')).Where(f => f[0] == "M" && f[13] == "scoped").ToArray();
            string[] inner = Msg("inside scope");
            // The scope writes an enter record (field 6 is 1) and an exit record (2), both with
            // the same call depth in field 7.
            Assert.Equal(new[] { "1", "2" }, scope.Select(f => f[6]));
            Assert.Equal(scope[0][7], scope[1][7]);
            // A message written inside the scope has a call depth one higher than the scope's
            // records.
            Assert.Equal(int.Parse(scope[0][7]) + 1, int.Parse(inner[7]));
        }

        [Fact]
        public void BoostedTracerUsesBoostPlusLevel()
        {
            var b = new Boosted();
            b.error("boosted error");
            b.verbose("boosted verbose");
            // The error is written at 50, the boost of 30 plus the error level, while verbose
            // stays below the topic's level even with the boost.
            Assert.Equal("50", Msg("boosted error")[5]);
            Assert.Null(Msg("boosted verbose"));
        }

        [Fact]
        public void ContextAttributeTagsLinesWhileActive()
        {
            // The context attribute tags messages only while its value is alive; after disposal,
            // field 11 of a later message is empty.
            using (ContextAttributeValue v = new ContextAttribute_UInt32("CallID", "Call ID", "#{}").create(42u))
                T.status("tagged");
            T.status("untagged");
            Assert.Equal("CallID=#42", Msg("tagged")[11]);
            Assert.Equal("", Msg("untagged")[11]);
        }

        [Fact]
        public void ObfuscatedStatementIsEncryptedWithKeyId()
        {
            Environment.SetEnvironmentVariable("PELMEDEX_TRACE_PASSPHRASE", "s3cret");
            // The sinks are rebuilt so they pick up the passphrase; the finally block clears it
            // and rebuilds them again, so later tests write plain text.
            ixvazo_interop.initialize_default_sinks("SwigTests");
            try
            {
                T.status("card {}", I3Trace.obfuscated(), "4111");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELMEDEX_TRACE_PASSPHRASE", null);
                ixvazo_interop.initialize_default_sinks("SwigTests");
            }
            // Builds the expected key id: the 64-bit FNV-1a hash of the passphrase, written as 16
            // hex digits after "passphrase/".
            ulong h = 14695981039346656037;
            foreach (char c in "s3cret") { h ^= c; h *= 1099511628211; }
            // The encrypted record is the one M record whose key id field is not empty.
            string[] m = Lines().Select(l => l.Split('\t')).First(f => f[0] == "M" && f[12] != "");
            Assert.Equal("passphrase/" + h.ToString("x16"), m[12]);
            // With a passphrase the format field is twice its plain length, and the marked
            // argument does not appear in clear.
            Assert.Equal("card {}".Length * 2, m[13].Length);
            Assert.DoesNotContain("4111", m[14]);
            // With the passphrase cleared, the same marked argument is written in clear.
            T.status("plain {}", I3Trace.obfuscated(), "4111");
            Assert.Equal("4111\\0", Msg("plain {}")[14]);
        }

        [Fact]
        public void CleanupRemovesOldDayFoldersAndPersistsTopics()
        {
            // One folder is much older than today and one is from yesterday; cleanup must remove
            // only the old one, files and all.
            string old = Path.Combine(Dir, "2000-01-01"), recent = Path.Combine(Dir, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
            Directory.CreateDirectory(old);
            File.WriteAllText(Path.Combine(old, "x.ininlog"), "x");
            Directory.CreateDirectory(recent);
            using (NestedErrorInfoList failures = ixvazo_interop.cleanup_log_dirs())
                Assert.Equal(0u, failures.size());
            Assert.False(Directory.Exists(old));
            Assert.True(Directory.Exists(recent));
            ixvazo_interop.persist_topics();
            // persist_topics writes each topic as name=level into a file named after the subsystem
            // in the trace directory.
            Assert.Contains("Swig.Tests=60", File.ReadAllLines(Path.Combine(Dir, "SwigTests.topics")));
        }

        [Fact]
        public void Utf8MarshalerRoundTrips()
        {
            var m = new swighelper.UTF8Marshaler();
            IntPtr p = m.MarshalManagedToNative("Grüße €");
            // The first four native bytes must be the UTF-8 encoding of the string's start, which
            // shows the marshaler writes UTF-8.
            Assert.Equal(new byte[] { 0x47, 0x72, 0xC3, 0xBC }, Enumerable.Range(0, 4).Select(i => Marshal.ReadByte(p, i)));
            Assert.Equal("Grüße €", m.MarshalNativeToManaged(p));
            // The native buffer from MarshalManagedToNative is freed here once the round trip has
            // been checked.
            m.CleanUpNativeData(p);
            using (var e = new ErrorInfo())
            {
                // ErrorInfo's message property must also keep non-ASCII text intact when it is set
                // and read back.
                e.message = "Grüße €";
                Assert.Equal("Grüße €", e.message);
            }
        }
    }
}
