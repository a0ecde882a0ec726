// Stand-in for Microsoft.Practices.CompositeUI.EventBroker.EventSubscriptionAttribute (Composite UI application block):
// marks a method as a subscriber of the named event topic.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; private set; }
    }
}
