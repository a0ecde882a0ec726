/*
 * Holds one catalog listing and hands out read-only subsets of it by category.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The server's catalog: its flow items by category.</summary>
    public class GetFlowItemListResults
    {
        private readonly List<FlowItem> _items;

        public GetFlowItemListResults(List<FlowItem> items)
        {
            _items = items;
        }

        /// <summary>
        /// Filters on every call, keeping list order; a category with no items gives an empty
        /// collection.
        /// </summary>
        public ReadOnlyCollection<FlowItem> GetFlowItems(FlowItemCategory category)
        {
            return _items.FindAll(i => i.Category == category).AsReadOnly();
        }
    }
}
