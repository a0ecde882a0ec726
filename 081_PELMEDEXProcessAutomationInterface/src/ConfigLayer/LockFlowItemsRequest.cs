namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Asks the server to lock, break another user's lock, or unlock flow items.</summary>
    public class LockFlowItemsRequest : FlowItemsRequest<LockOperation>
    {
    }
}
