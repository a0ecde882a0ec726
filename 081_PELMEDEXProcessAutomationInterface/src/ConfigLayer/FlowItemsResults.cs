using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The outcomes of a request on several flow items, by flow item id.</summary>
    public class FlowItemsResults<TResult> where TResult : FlowItemOperationResult
    {
        private readonly Dictionary<string, TResult> _results = new Dictionary<string, TResult>();

        internal void Add(TResult result)
        {
            _results[result.Id] = result;
        }

        /// <summary>The outcome for the item, or null when the request did not name it.</summary>
        public TResult GetResultStatus(string id)
        {
            TResult result;
            return _results.TryGetValue(id, out result) ? result : null;
        }

        public int Count { get { return _results.Count; } }
    }
}
