/*
 * Result set of a batch of save or update operations, one per entry.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class SaveFlowItemsResults : FlowItemsResults<SaveOperationResult>
    {
    }
}
