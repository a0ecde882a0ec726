/*
 * The check-in operations a request entry can ask for; FlowCatalog sends the member name as the
 * server operation.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public enum CheckInOperation
    {
        CheckIn
    }
}
