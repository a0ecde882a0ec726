/*
 * Opens a work item from its interaction id: the text id is parsed to a number and an asynchronous
 * pickup is started, and the completion callback only logs a failed pickup.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    public class WorkItemLauncher : IWorkItemLauncher
    {
        private readonly IInteractions _Interactions;

        public WorkItemLauncher(IInteractions interactions)
        {
            _Interactions = interactions;
        }

        public void Launch(string interactionId)
        {
            long id;

            // An id that does not parse as a long, including null, is dropped silently, with no
            // pickup and no log entry.
            if (!long.TryParse(interactionId, out id))
            {
                return;
            }

            var interaction = new Interaction(id);
            _Interactions.BeginPickup(interaction, BeginPickupComplete, null);
        }

        private void BeginPickupComplete(System.IAsyncResult ar)
        {
            if (!_Interactions.EndPickup(ar))
            {
                TraceTopics.ProcessAutomation.error("Error picking up work item interaction.");
                return;
            }
        }
    }
}
