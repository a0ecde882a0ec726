/*
 * Extension methods that call an event's delegate only when it is non-null. Because the delegate
 * arrives as an argument, an unsubscribe on another thread cannot make it null between the check
 * and the call.
 */
using System;

namespace PELMEDEX
{
    /// <summary>Raises an event if it has subscribers.</summary>
    public static class EventsHelper
    {
        public static void Raise(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null) handler(sender, e);
        }

        public static void Raise<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            if (handler != null) handler(sender, e);
        }
    }
}
