/*
 * Places outgoing calls for add-ins by resolving the interactions service on every call and asking
 * it to dial the target, optionally on behalf of a workgroup.
 */
using System;
using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.Desktop.AddIn
{
    public class DialService : IDialService
    {
        public void Dial(string target)
        {
            // Passes an empty workgroup when none is given.
            Dial(target, String.Empty);
        }

        public void Dial(string target, string workgroup)
        {
            using (TraceTopics.Desktop.scope())
            {
                var interactions = ServiceLocator.Current.GetInstance<IInteractions>();
                // Throws instead of returning quietly, so the caller learns that no call was
                // placed.
                if (interactions == null)
                {
                    throw new ServiceNotFoundException("IInteractions", "The IInteractions service was unable to be retrieved.");
                }

                TraceTopics.Desktop.status("Making a call to {} for workgroup {}", target, workgroup);
                // Flags the call as user-initiated and without node routing; the created
                // interaction is not used.
                interactions.MakeCall(target, workgroup, MakeCallParams.UserInitiated | MakeCallParams.NoNodeRouting, out var intc);
            }
        }
    }
}
