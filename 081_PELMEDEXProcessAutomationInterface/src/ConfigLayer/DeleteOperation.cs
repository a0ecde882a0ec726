/*
 * Delete or undelete a flow item; FlowCatalog sends the member name as the server operation.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public enum DeleteOperation
    {
        Delete,
        Undelete
    }
}
