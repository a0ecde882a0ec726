/*
 * Result set of a batch of delete or undelete operations, one per entry.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class DeleteFlowItemsResults : FlowItemsResults<DeleteOperationResult>
    {
    }
}
