namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Asks the server to check in flow items.</summary>
    public class CheckInFlowItemsRequest : FlowItemsRequest<CheckInOperation>
    {
    }
}
