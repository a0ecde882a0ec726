/*
 * Outcome of publishing or deactivating one flow item: its id, its status and the item afterwards,
 * or null.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class PublishOperationResult : FlowItemOperationResult
    {
        public PublishOperationResult(string id, ConfigStatus status, FlowItem item)
            : base(id, status, item)
        {
        }
    }
}
