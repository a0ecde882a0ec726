/*
 * Outcome of saving or updating one flow item: its id, its status and the item afterwards, or
 * null.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class SaveOperationResult : FlowItemOperationResult
    {
        public SaveOperationResult(string id, ConfigStatus status, FlowItem item)
            : base(id, status, item)
        {
        }
    }
}
