/*
 * Contract for starting a work item from an interaction's identifier.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    public interface IWorkItemLauncher
    {
        void Launch(string interactionId);
    }
}
