namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The outcome of an operation on one flow item, and the item as the server holds it afterwards.</summary>
    public class FlowItemOperationResult
    {
        public FlowItemOperationResult(string id, ConfigStatus status, FlowItem item)
        {
            Id = id;
            Status = status;
            Item = item;
        }

        public string Id { get; private set; }
        public ConfigStatus Status { get; private set; }
        public FlowItem Item { get; private set; }
        /// <summary>The item's saved version after the operation (empty when there is no item).</summary>
        public string SavedVersion { get { return Item != null ? Item.SavedVersion : string.Empty; } }
    }
}
