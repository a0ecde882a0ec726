using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class GetVersionedFlowItemsResults
    {
        private readonly List<VersionedFlowItemResult> _results = new List<VersionedFlowItemResult>();

        internal void Add(VersionedFlowItemResult result)
        {
            _results.Add(result);
        }

        /// <summary>The result for the version (a NoItemMatchesVersionKeys result with no item when it was not asked for).</summary>
        public VersionedFlowItemResult GetResult(VersionKey key)
        {
            VersionedFlowItemResult found = _results.Find(r => r.Key.Equals(key));
            return found ?? new VersionedFlowItemResult(key, ConfigStatus.NoItemMatchesVersionKeys, null);
        }
    }
}
