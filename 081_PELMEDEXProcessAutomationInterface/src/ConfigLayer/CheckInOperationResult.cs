/*
 * Outcome of checking in one flow item: its id, its status and the item afterwards, or null.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class CheckInOperationResult : FlowItemOperationResult
    {
        public CheckInOperationResult(string id, ConfigStatus status, FlowItem item)
            : base(id, status, item)
        {
        }
    }
}
