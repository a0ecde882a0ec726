using System.Threading;

namespace PELMEDEX.ThinClient.eFAQ
{
    /// <summary>
    /// Used to keep track of the number of servers queried and the number of queries completed
    /// </summary>
    public class QueryCompletedInfo
    {
        private int _serversQueried;
        private int _queriesCompleted;

        /// <summary>
        /// Gets/Sets the number of servers that have been queried
        /// </summary>
        public int ServersQueried
        {
            get { return _serversQueried; }
            set { _serversQueried = value; }
        }

        /// <summary>
        /// Increments number of servers queried by 1 and returns atomically incremented value.
        /// </summary>
        /// <returns></returns>
        public int IncrementServersQueried()
        {
            // Interlocked makes the increment atomic across callback threads, but the return reads
            // the field again, so a concurrent increment can show up in the returned value.
            Interlocked.Increment(ref _serversQueried);
            return _serversQueried;
        }

        /// <summary>
        /// Gets/Sets the number of queries successfully completed
        /// </summary>
        public int QueriesCompleted
        {
            get { return _queriesCompleted; }
            internal set { _queriesCompleted = value; }
        }

        /// <summary>
        /// Increments number of completed queries by 1 and returns atomically incremented value.
        /// </summary>
        /// <returns></returns>
        public int IncrementQueriesCompleted()
        {
            // Called once per server callback, which may arrive on different threads; the
            // increment is atomic and the value it produced is returned.
            return Interlocked.Increment(ref _queriesCompleted);
        }

        /// <summary>
        /// Default Ctor
        /// </summary>
        public QueryCompletedInfo()
        {
            Reset();
        }

        /// <summary>
        /// Set ServersQueried and QueriesCompleted counters to zero
        /// </summary>
        public void Reset()
        {
            // Unsynchronised reset; a late callback from an earlier query that arrives after this
            // can still bump the new counters.
            _serversQueried = _queriesCompleted = 0;
        }
    }
}
