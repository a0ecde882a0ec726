namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Asks the server to delete or undelete flow items.</summary>
    public class DeleteFlowItemsRequest : FlowItemsRequest<DeleteOperation>
    {
    }
}
