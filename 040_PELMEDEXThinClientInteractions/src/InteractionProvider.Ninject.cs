using System;
using Ninject.Core;
using Ninject.Core.Activation;
using Ninject.Core.Creation;
using Ninject.Core.Parameters;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.Interactions
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
    using Interaction = PELMEDEX.IceLib.Interactions.Interaction;
    /// <summary>
    /// A provider used by Ninject to provide Interaction instances.
    /// </summary>
    public class InteractionProvider : SimpleProvider<Interaction>
    {
        /// <summary>
        /// Returns a valid Interaction instance or null if one cannot be created.
        /// </summary>
        /// <param name="context">Ninject provided context information and parameters are passed in.</param>
        /// <returns>An Interaction object or null.</returns>
        protected override Interaction CreateInstance(IContext context)
        {
            // Every failure path below returns null rather than throwing, so callers of
            // Get<Interaction>() must check for null.
            InteractionsManager interactionsManager = context.Kernel.Get<InteractionsManager>();

            if (interactionsManager == null)
            {
                // The message names PeopleManager, but this branch is reached when the
                // InteractionsManager lookup returns null.
                TraceTopics.Interactions.warning("No PeopleManager found in Ninject kernel. Unexpected.");
                return null;
            }

            // Can't create an interaction unless the client is still connected.
            // No use trying if we never initialized our session these things won't work.
            if (interactionsManager.Session.ConnectionState != ConnectionState.Up)
            {
                TraceTopics.Interactions.status("The connection state is not up, returning null for Interaction");
                return null;
            }

            // The interaction id is passed in as a context variable named "key"; if none is
            // passed, this resolves to null.
            ContextVariableParameter parameter = context.Parameters.GetOne<ContextVariableParameter>("key");

            if (parameter == null)
            {
                TraceTopics.Interactions.status("No context variable provided to create interaction.");
                return null;
            }

            // A value that is not a string turns into null through "as", and the empty check below
            // rejects it.
            string key = parameter.Value as string;

            if (string.IsNullOrEmpty(key))
            {
                TraceTopics.Interactions.status("Context variable exists but does not contain valid data.");
                return null;
            }

            try
            {
                TraceTopics.Interactions.status("Creating interaction for InteractionId {}", key);
                // CreateInteraction runs only after the connection is up and the key is non-empty.
                return interactionsManager.CreateInteraction(new InteractionId(key));
            }
            catch (IceLibException e)
            {
                // IceLib errors and a disposed manager are logged and fall through to a null
                // result; any other exception still propagates.
                TraceTopics.Interactions.exception(e, "Error creating Interaction in Ninject provider.");
            }
            catch (ObjectDisposedException e)
            {
                TraceTopics.Interactions.exception(e, "Error creating Interaction in Ninject provider.");
            }

            return null;
        }
    }
}
