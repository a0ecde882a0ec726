using System.Collections.Generic;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// The loaded rows of a log window, in log order, grown at either end by the reading thread.
    /// knownBOD/knownEOD hold the first and last message of the data once the reader has seen
    /// them. Messages are matched with LogMessage.equals.
    /// </summary>
    public class MessageCache : List<LogMessage>
    {
        public LogMessage knownBOD;
        public LogMessage knownEOD;

        /// <summary>True when the first message of the data is loaded at the front.</summary>
        public bool IsLoadedBOD { get { return knownBOD != null && Count > 0 && this[0].equals(knownBOD); } }
        /// <summary>True when the last message of the data is loaded at the back.</summary>
        public bool IsLoadedEOD { get { return knownEOD != null && Count > 0 && this[Count - 1].equals(knownEOD); } }

        public int IndexOf(LogMessage msg)
        {
            return msg == null ? -1 : FindIndex(m => m.equals(msg));
        }

        public bool ContainsKey(LogMessage msg)
        {
            return IndexOf(msg) >= 0;
        }

        public bool ContainsKey(BinLogBookmark bookmark)
        {
            return FindIndex(m => m.bookmark().equals(bookmark)) >= 0;
        }

        /// <summary>The loaded message at a bookmark (ContainsKey must be true).</summary>
        public LogMessage this[BinLogBookmark bookmark]
        {
            get { return Find(m => m.bookmark().equals(bookmark)); }
        }

        public LogMessage front() { return this[0]; }
        public LogMessage back() { return this[Count - 1]; }
        public BinLogBookmark bookmark_front() { return front().bookmark(); }
        public BinLogBookmark bookmark_back() { return back().bookmark(); }
        public void add_front(LogMessage msg) { Insert(0, msg); }
        public void add_back(LogMessage msg) { Add(msg); }
        public void remove_front() { RemoveAt(0); }
        public void remove_back() { RemoveAt(Count - 1); }

        /// <summary>Rows from a to b: positive when b comes after a.</summary>
        public int distance(LogMessage a, LogMessage b)
        {
            return IndexOf(b) - IndexOf(a);
        }

        /// <summary>Number of loaded rows from msg to the back, msg included.</summary>
        public int count_above(LogMessage msg)
        {
            int i = IndexOf(msg);
            return i < 0 ? 0 : Count - i;
        }

        /// <summary>Number of loaded rows before msg.</summary>
        public int count_below(LogMessage msg)
        {
            int i = IndexOf(msg);
            return i < 0 ? 0 : i;
        }

        /// <summary>True when msg lies at most maxRows rows after start.</summary>
        public bool find_within_distance(LogMessage start, LogMessage msg, int maxRows)
        {
            int a = IndexOf(start), b = IndexOf(msg);
            return a >= 0 && b >= a && b - a <= maxRows;
        }

        /// <summary>The loaded message whose time is nearest to ts, or null when none is loaded.</summary>
        public LogMessage find_closest(MessageTimestamp ts)
        {
            LogMessage best = null;
            foreach (LogMessage m in this)
            {
                best = m;
                if (!m.timestamp().is_less_than(ts))
                    break;
            }
            return best;
        }

        /// <summary>
        /// Enumerates from msg (which comes first) towards the back (forward) or the front
        /// (backward); empty when msg is not loaded.
        /// </summary>
        public CacheEnumerator GetEnumeratorAt(LogMessage msg, FilteredReader.EScanDirection direction)
        {
            return new CacheEnumerator(this, IndexOf(msg), direction == FilteredReader.EScanDirection.eScanDirection_Forward ? 1 : -1);
        }

        public class CacheEnumerator : IEnumerator<LogMessage>
        {
            private MessageCache m_cache;
            private int m_start, m_step, m_pos;

            internal CacheEnumerator(MessageCache cache, int start, int step)
            {
                m_cache = cache;
                m_start = start;
                m_step = step;
                Reset();
            }

            public LogMessage Current { get { return m_cache[m_pos]; } }
            object System.Collections.IEnumerator.Current { get { return Current; } }

            public bool MoveNext()
            {
                if (m_start < 0)
                    return false;
                m_pos += m_step;
                return m_pos >= 0 && m_pos < m_cache.Count;
            }

            public void Reset() { m_pos = m_start - m_step; }
            public void Dispose() { }
        }
    }
}
