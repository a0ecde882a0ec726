namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Asks the server to publish or deactivate flow items.</summary>
    public class PublishFlowItemsRequest : FlowItemsRequest<PublishOperation>
    {
    }
}
