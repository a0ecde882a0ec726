using System;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>An interaction whose attributes the add-in watches; raises InteractionChanged when they change.</summary>
    public interface IWatchedInteraction : IInteraction, IDisposable
    {
        event EventHandler InteractionChanged;
    }
}
