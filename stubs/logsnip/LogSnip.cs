// Stand-in for the external log snipper (logsnip.exe) that the log viewer (002) launches for Snip/Merge and Export.
// Reads one or more trace logs through part 048 (merged in time order) and writes the messages that pass the
// named filter and the time range to a new log in the same format (stubs/native/tracelog_format.h); the
// records are copied as written, so encrypted messages stay decryptable.
// logsnip --out F --log L [--log L2 ...] [--from "yyyy-MM-dd HH:mm:ss"] [--to T] [--filter NAME --filter_file X]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Copies selected records out of one or more trace logs into a new log, writing each record's
/// original line text rather than re-encoding the message.
/// </summary>
static class LogSnip
{
    /// <summary>
    /// Options come in name/value pairs. Exit codes are 0 on success, 1 when Snip throws (message
    /// on stderr), and 2 for bad arguments.
    /// </summary>
    static int Main(string[] args)
    {
        string outFile = null, from = null, to = null, filterName = null, filterFile = null;
        List<string> logs = new List<string>();
        // Stepping by two skips a trailing name with no value, so the odd-length check below is
        // what rejects it.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string v = args[i + 1];
            switch (args[i])
            {
                case "--out": outFile = v; break;
                // Only the text before the first '|' is kept, so "a.log|extra" opens "a.log".
                case "--log": logs.Add(v.Split('|')[0]); break;
                case "--from": from = v; break;
                case "--to": to = v; break;
                case "--filter": filterName = v; break;
                case "--filter_file": filterFile = v; break;
                default: return Usage("unknown option " + args[i]);
            }
        }
        if (outFile == null || logs.Count == 0 || args.Length % 2 != 0)
            return Usage("--out and --log are required");
        try
        {
            // A missing bound becomes 0 or ulong.MaxValue, and Snip treats that pair as no time
            // filter at all.
            int n = Snip(outFile, logs, Time(from, 0), Time(to, ulong.MaxValue), filterName, filterFile);
            Console.WriteLine("{0} messages written to {1}", n, outFile);
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("logsnip: " + e.Message);
            return 1;
        }
    }

    static int Usage(string why)
    {
        Console.Error.WriteLine("logsnip: " + why + "\nusage: logsnip --out F --log L [--log L2] [--from T] [--to T] [--filter NAME --filter_file X]");
        return 2;
    }

    // Local time text to ns since 1970 UTC.
    static ulong Time(string s, ulong none)
    {
        // The text is read as local time and converted to UTC. Its ticks since the epoch are
        // multiplied by 100 to give nanoseconds, so one second (10,000,000 ticks) becomes
        // 1,000,000,000.
        if (string.IsNullOrEmpty(s)) return none;
        DateTime t = DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal);
        return (ulong)(t - new DateTime(1970, 1, 1)).Ticks * 100;
    }

    /// <summary>
    /// Each log is also read as text and indexed by byte offset, so every message the reader
    /// returns can be found by its source id and location_in_file and written out unchanged.
    /// </summary>
    static int Snip(string outFile, List<string> logs, ulong lo, ulong hi, string filterName, string filterFile)
    {
        LogReaderContext ctx = new LogReaderContext();
        LogMessage m = new LogMessage();
        ReaderControl ctl = new ReaderControl();
        ILogReaderVector_t readers = new ILogReaderVector_t();
        Dictionary<int, Dictionary<uint, string>> lines = new Dictionary<int, Dictionary<uint, string>>();
        List<string> head = new List<string>(), topics = new List<string>();
        foreach (string log in logs)
        {
            LogReader r = new LogReader(ctx);
            r.open_log(log, new LogProperties());
            readers.Add(r);
            Dictionary<uint, string> byOffset = new Dictionary<uint, string>();
            uint off = 0;
            foreach (string line in File.ReadAllText(log, Encoding.UTF8).Split('\n'))
            {
                byOffset[off] = line;
                // The extra 1 counts the '\n' that Split removed. After "ab", for example, the
                // next line starts at offset 3.
                off += (uint)Encoding.UTF8.GetByteCount(line) + 1;
                // Topic lines are gathered from every log without duplicates. Header lines come
                // only from the first log, since readers.Count is 1 only while that log is read.
                if (line.StartsWith("T\t") && !topics.Contains(line)) topics.Add(line);
                else if (line.StartsWith("H\t") && readers.Count == 1) head.Add(line);
            }
            // A log whose seek_first finds no message gets no entry, and it yields nothing to the
            // copy loop.
            if (r.seek_first(m, ctl)) lines[m.log_source_id()] = byOffset;
        }
        ILogReader src = readers[0];
        if (readers.Count > 1)
            src = new MergingLogReader { sources = readers };
        ILogFilter filter = null;
        if (filterName != null)
        {
            NamedLogFilters named = new NamedLogFilters();
            NamedLogFilters.get_filters_from_xml(File.ReadAllText(filterFile), named);
            NamedLogFilter nf = named.get_filters().FirstOrDefault(f => f.name() == filterName);
            // The filter name must match exactly. The exception ends up as exit code 1 in Main.
            if (nf == null) throw new ArgumentException("no filter named " + filterName + " in " + filterFile);
            filter = nf.get_filter();
        }
        if (lo > 0 || hi < ulong.MaxValue)
        {
            // The second field runs from 0 at the start to uint.MaxValue at the end, so both
            // boundary nanoseconds are fully included.
            ILogFilter range = new LogFilterOnTimeRange(new MessageTimestamp(lo, 0), new MessageTimestamp(hi, uint.MaxValue));
            filter = filter == null ? range : new LogFilterOperatorAnd(filter, range);
        }
        FilteredReader reader = new FilteredReader();
        reader.source = src;
        if (filter != null) reader.filter = filter;
        int count = 0;
        using (StreamWriter w = new StreamWriter(outFile, false, new UTF8Encoding(false)))
        {
            w.Write("I3TRACELOG\t1\n");
            // FILENAME is rewritten to the output's full path and UUID to a new GUID. All other
            // headers are copied as they are.
            foreach (string h in head)
                w.Write(h.StartsWith("H\tFILENAME\t") ? "H\tFILENAME\t" + Path.GetFullPath(outFile) + "\n"
                    : h.StartsWith("H\tUUID\t") ? "H\tUUID\t" + Guid.NewGuid() + "\n" : h + "\n");
            foreach (string t in topics) w.Write(t + "\n");
            // count grows in the increment clause, so it counts exactly the messages written.
            for (bool ok = reader.seek_first(m, ctl); ok; ok = reader.next(m, ctl), count++)
                w.Write(lines[m.log_source_id()][m.location_in_file()] + "\n");
        }
        return count;
    }
}
