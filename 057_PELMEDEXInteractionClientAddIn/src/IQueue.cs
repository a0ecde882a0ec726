using System;
using System.Collections.Generic;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>A watched queue: its interactions and their arrival, change and departure.</summary>
    public interface IQueue : IDisposable
    {
        string Name { get; }
        ICollection<IInteraction> Interactions { get; }
        event EventHandler<InteractionEventArgs> InteractionAdded;
        event EventHandler<InteractionEventArgs> InteractionChanged;
        event EventHandler<InteractionEventArgs> InteractionRemoved;
    }
}
