/*
 * Result set of a batch of check-in operations, one result per entry.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class CheckInFlowItemsResults : FlowItemsResults<CheckInOperationResult>
    {
    }
}
