/*
 * Outcome of deleting or undeleting one flow item: its id, its status and the item afterwards, or
 * null.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public class DeleteOperationResult : FlowItemOperationResult
    {
        public DeleteOperationResult(string id, ConfigStatus status, FlowItem item)
            : base(id, status, item)
        {
        }
    }
}
