using System;
using System.Collections.Generic;

using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.Interactions.AddIn
{
    public class QueueService : IQueueService
    {
        /// <summary>
        /// The My Interactions queue name is this prefix followed by the user id.
        /// </summary>
        internal const string MyInteractionsPrefix = "System Queue:";
        private readonly Session _Session;

        /// <summary>
        /// Construct a new QueueService object.
        /// </summary>
        /// <param name="session">
        /// The session to use when requesting interactions from the IC server.
        /// </param>
        public QueueService(Session session)
        {
            Guard.ArgumentNotNull(session, "session");
            _Session = session;
        }

        /// <summary>
        /// Gets the queue name for My Interactions.
        /// </summary>
        public string MyInteractionsQueueName
        {
            get
            {
                // Empty when no user id is known, so GetQueue then accepts only an empty name.
                return _Session != null && !string.IsNullOrEmpty(_Session.UserId) ? MyInteractionsPrefix + _Session.UserId : "";
            }
        }

        /// <summary>
        /// Creates an IQueue object which wraps a ThinClient queue with the given name and attributes.
        /// </summary>
        /// <param name="name">The name of the queue to retrieve from the server and monitor.</param>
        /// <param name="attributes">The attributes to watch on all the interactions in the queue.</param>
        /// <returns>An IQueue object wrapping the ThinClient queue.</returns>
        /// <exception cref="NotSupportedException">
        /// A "pull" from a queue other than "My Interactions" was attempted.
        /// </exception>
        public PELMEDEX.InteractionClient.AddIn.IQueue GetQueue(string name, IEnumerable<string> attributes)
        {
            return GetQueue(name, attributes, null);
        }

        public PELMEDEX.InteractionClient.AddIn.IQueue GetQueue(string name, IEnumerable<string> attributes, IEnumerable<string> supportingAttributes)
        {
            // Only an empty name or the current My Interactions name is allowed, compared
            // case-insensitively; every other queue throws.
            if (!string.Equals(name, MyInteractionsQueueName, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(name))
            {
                throw new NotSupportedException(Localization.LoadString("QUEUE_NOT_SUPPORTED"));                
            }
            
            return GetMyInteractions(attributes, supportingAttributes);
        }

        /// <summary>
        /// Creates an IQueue object which wraps a ThinClient queue corresponding
        /// to "My Interactions", a virtual queue composed of all interactions
        /// submitted to this user (all queues).
        /// </summary>
        /// <param name="attributes">The attributes to watch on all the interactions in the queue.</param>
        /// <returns>An IQueue object wrapping the ThinClient queue.</returns>
        public PELMEDEX.InteractionClient.AddIn.IQueue GetMyInteractions(IEnumerable<string> attributes)
        {
            return GetMyInteractions(attributes, new string[0]);
        }

        /// <summary>
        /// Creates an IQueue object which wraps a ThinClient queue corresponding
        /// to "My Interactions", a virtual queue composed of all interactions
        /// submitted to this user (all queues).
        /// </summary>
        /// <param name="attributes">The attributes to watch on all the interactions in the queue.</param>
        /// <param name="supportingAttributes">Additional attributes to watch on all the interactions in the queue.</param>
        /// <returns>An IQueue object wrapping the ThinClient queue.</returns>
        public PELMEDEX.InteractionClient.AddIn.IQueue GetMyInteractions(IEnumerable<string> attributes, IEnumerable<string> supportingAttributes)
        {
            var overriddenParameters = new Dictionary<string, object>();
            // An empty name makes Queue treat this as My Interactions and fill in the real name
            // itself.
            overriddenParameters.Add("name", "");
            overriddenParameters.Add("attributes", attributes ?? new string[0]);
            overriddenParameters.Add("supportingAttributes", supportingAttributes ?? new string[0]);

            return ServiceLocator.Current.GetInstance<PELMEDEX.InteractionClient.AddIn.IQueue>(overriddenParameters);
        }
    }
}
