/*
 * Publish or deactivate a flow item; FlowCatalog sends the member name as the server operation.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public enum PublishOperation
    {
        Publish,
        Deactivate
    }
}
