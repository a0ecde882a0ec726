/*
 * Outcome of one lock operation: the item's id, its status and the item afterwards, or null.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class LockOperationResult : FlowItemOperationResult
    {
        public LockOperationResult(string id, ConfigStatus status, FlowItem item)
            : base(id, status, item)
        {
        }
    }
}
