namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>One version of a flow item, with its XML (Item.XmlBlob); Item is null when there is no such version.</summary>
    public class VersionedFlowItemResult
    {
        public VersionedFlowItemResult(VersionKey key, ConfigStatus status, FlowItem item)
        {
            Key = key;
            Status = status;
            Item = item;
        }

        public VersionKey Key { get; private set; }
        public ConfigStatus Status { get; private set; }
        public FlowItem Item { get; private set; }
    }
}
