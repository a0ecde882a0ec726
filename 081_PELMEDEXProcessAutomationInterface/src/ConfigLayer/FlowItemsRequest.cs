using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>A request naming flow items (category and id) and what to do with each.</summary>
    public class FlowItemsRequest<TOperation>
    {
        public class Entry
        {
            public FlowItemCategory Category;
            public string Id;
            public TOperation Operation;
        }

        private readonly List<Entry> _entries = new List<Entry>();

        public void AddFlowItem(FlowItemCategory category, string id, TOperation operation)
        {
            _entries.Add(new Entry { Category = category, Id = id, Operation = operation });
        }

        public IList<Entry> Entries { get { return _entries.AsReadOnly(); } }
    }
}
