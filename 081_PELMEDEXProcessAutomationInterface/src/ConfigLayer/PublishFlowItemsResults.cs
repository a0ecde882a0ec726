/*
 * Result set of a batch of publish or deactivate operations, one per entry.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class PublishFlowItemsResults : FlowItemsResults<PublishOperationResult>
    {
    }
}
