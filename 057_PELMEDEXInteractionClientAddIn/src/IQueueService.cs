/*
 * Hands add-ins IQueue objects, either for a named queue or for the user's own interactions queue,
 * whose name is MyInteractionsQueueName. Each overload takes the attributes to report changes for,
 * and optionally a second list of supporting attributes.
 */
using System.Collections.Generic;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Gives add-ins watched queues; attributes are those whose changes are reported.</summary>
    public interface IQueueService
    {
        string MyInteractionsQueueName { get; }
        IQueue GetQueue(string name, IEnumerable<string> attributes);
        IQueue GetQueue(string name, IEnumerable<string> attributes, IEnumerable<string> supportingAttributes);
        IQueue GetMyInteractions(IEnumerable<string> attributes);
        IQueue GetMyInteractions(IEnumerable<string> attributes, IEnumerable<string> supportingAttributes);
    }
}
