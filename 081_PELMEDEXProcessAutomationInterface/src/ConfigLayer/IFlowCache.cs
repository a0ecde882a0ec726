/*
 * Declares the lookups the designer makes on its local copy of the catalog, by name, id, version
 * or category, along with the FlowCatalog behind it.
 */
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The designer's copy of the server's flow catalog.</summary>
    public interface IFlowCache
    {
        FlowCatalog FlowCatalog { get; }
        bool DoesFlowItemExistWithName(FlowItemCategory category, string name);
        /// <summary>
        /// A FlowItem can be passed here directly, because it converts implicitly to a VersionKey.
        /// </summary>
        bool DoesFlowItemExistByVersion(VersionKey versionKey);
        FlowItem GetFlowItemById(FlowItemCategory category, string id);
        FlowItem GetFlowItemByName(FlowItemCategory category, string name);
        ReadOnlyCollection<FlowItem> GetAllFlowItemsByCategory(FlowItemCategory category);
        ReadOnlyCollection<FlowItem> GetPublicallyVisibleFlowItemsByCategory(FlowItemCategory category);
    }
}
