/*
 * Handlers subscribe and unsubscribe by event name, one delegate at a time, or as a whole target
 * object, and Raise publishes by name with a payload that must derive from EventArgs.
 */
using System;
namespace PELMEDEX.ThinClient.Services
{
    public interface IEventBroker
    {
        void Subscribe(string eventName, EventHandler<EventArgs> handler);
        void Subscribe(object target);
        void Unsubscribe(string eventName, EventHandler<EventArgs> handler);
        void Unsubscribe(object target);
        void Raise<T>(string eventName, object sender, T args)
            where T : EventArgs;
    }
}
