/*
 * Result set of a batch of lock operations, one per entry.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class LockFlowItemsResults : FlowItemsResults<LockOperationResult>
    {
    }
}
