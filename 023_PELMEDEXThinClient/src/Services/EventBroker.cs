/*
 * Routes named events between publishers and subscribers that hold no reference to each other.
 * Handlers are stored per event name in a case-insensitive dictionary guarded by a reader/writer
 * spin lock. Subscribe and Unsubscribe take the write lock, either for one handler or for every
 * method of an object that carries SubscribesToEventAttribute, found by reflection. Raise holds
 * the read lock only long enough to copy the handler list. Methods whose second parameter is a
 * subclass of EventArgs are wrapped through Forward, and FindHandler treats such wrappers as equal
 * so the same object can later be unsubscribed.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.Reflection;
using PELMEDEX.Threading;

namespace PELMEDEX.ThinClient.Services
{
    public class EventBroker : IEventBroker
    {
        /// <summary>
        /// Maps an event name to its handlers. Names compare ordinally ignoring case, so "Saved"
        /// and "SAVED" share one list, and a list is removed as soon as it becomes empty.
        /// </summary>
        private readonly Dictionary<string, IList<EventHandler<EventArgs>>> _EventList;
        private readonly ReaderWriterSpinLock _EventListLock;

        public EventBroker()
        {
            _EventList = new Dictionary<string, IList<EventHandler<EventArgs>>>(StringComparer.OrdinalIgnoreCase);
            _EventListLock = new ReaderWriterSpinLock();
        }

        #region IEventBroker Members

        public void Subscribe(string eventName, EventHandler<EventArgs> handler)
        {
            Guard.ArgumentNotNullOrEmptyString(eventName, "eventName");
            Guard.ArgumentNotNull(handler, "handler");

            TraceTopics.Core.status("EventBroker Subscribing event handler for event {}, handler {}", eventName, handler);

            // The check-then-add in SubscribeCore runs under the write lock, so two subscribers to
            // a new name cannot each create a separate list.
            using (ReaderWriterSpinLock.WriteLockScope _ = _EventListLock.CreateWriteScope())
            {
                SubscribeCore(eventName, handler);
            }
        }

        public void Subscribe(object target)
        {
            // One write lock covers the whole reflection scan, so a Raise never sees only part of
            // an object's handlers.
            using (ReaderWriterSpinLock.WriteLockScope _ = _EventListLock.CreateWriteScope())
            {
                HandleEventHandlers(target, SubscribeCore);
            }
        }

        /// <summary>
        /// Creates the list on the first handler for a name. A handler that FindHandler already
        /// matches is skipped, so subscribing twice leaves one entry and one call per raise.
        /// </summary>
        private void SubscribeCore(string eventName, EventHandler<EventArgs> handler)
        {
            if (!_EventList.ContainsKey(eventName))
            {
                _EventList[eventName] = new List<EventHandler<EventArgs>>();
            }
            if (FindHandler(_EventList[eventName], handler) == null)
            {
                _EventList[eventName].Add(handler);
            }
        }


        public void Unsubscribe(string eventName, EventHandler<EventArgs> handler)
        {
            Guard.ArgumentNotNullOrEmptyString(eventName, "eventName");
            Guard.ArgumentNotNull(handler, "handler");

            TraceTopics.Core.status("EventBroker Unsubscribing event handler for event {}, handler {}", eventName, handler);

            using (ReaderWriterSpinLock.WriteLockScope _ = _EventListLock.CreateWriteScope())
            {
                UnsubscribeCore(eventName, handler);
            }
        }

        public void Unsubscribe(object target)
        {
            using (ReaderWriterSpinLock.WriteLockScope _ = _EventListLock.CreateWriteScope())
            {
                HandleEventHandlers(target, UnsubscribeCore);
            }
        }

        private void UnsubscribeCore(string eventName, EventHandler<EventArgs> handler)
        {
            if (_EventList.ContainsKey(eventName))
            {
                IList<EventHandler<EventArgs>> handlers = _EventList[eventName];

                // When nothing matches, FindHandler returns null and Remove(null) leaves the list
                // unchanged, so unsubscribing an unknown handler does nothing.
                handlers.Remove(FindHandler(handlers, handler));
                if (handlers.Count == 0)
                {
                    _EventList.Remove(eventName);
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread after the read lock is released.
        /// </summary>
        public void Raise<T>(string eventName, object sender, T args) where T : EventArgs
        {
            Guard.ArgumentNotNullOrEmptyString(eventName, "eventName");

            IList<EventHandler<EventArgs>> list = null;
            ReaderWriterSpinLock.ReadLockScope scope = _EventListLock.CreateReadScope();
            try
            {
                TraceTopics.Core.verbose("EventBroker raising event {}", eventName);
                if (_EventList.ContainsKey(eventName))
                {
                    if (_EventList[eventName] != null)
                    {
                        // Copy the handlers so they can subscribe or unsubscribe once the
                        // read lock is released.
                        list = new List<EventHandler<EventArgs>>(_EventList[eventName]);
                    }
                }
            }
            finally
            {
                // The lock is released in finally, so an exception from tracing or copying cannot
                // leave the read lock held.
                scope.Dispose();
            }
            if (list != null)
            {
                TraceTopics.Core.verbose("EventBroker found subscribers for event {}", eventName);
                // The loop iterates the snapshot, so a handler added or removed during this loop
                // takes effect only on the next Raise.
                foreach (EventHandler<EventArgs> handler in list)
                {
                    EventsHelper.Raise<EventArgs>(handler, sender, args);
                }
            }
        }

        #endregion

        /// <summary>
        /// The stored handler equal to the given one. Handlers made by Forward are equal when they
        /// forward to equal handlers.
        /// </summary>
        private static EventHandler<EventArgs> FindHandler(IList<EventHandler<EventArgs>> handlers, EventHandler<EventArgs> handler)
        {
            // A handler matches by ordinary delegate equality, or as a Forward wrapper with the
            // same Forward instantiation whose targets (the inner delegates) are equal. Each
            // Subscribe(object) call builds a new inner delegate, so wrappers differ as objects
            // yet match when they wrap the same method on the same object.
            foreach (EventHandler<EventArgs> h in handlers)
            {
                if (h.Equals(handler) || (h.Method == handler.Method && h.Target is Delegate && h.Target.Equals(handler.Target)))
                {
                    return h;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls a handler that takes a subclass of EventArgs with the raised arguments.
        /// </summary>
        private static void Forward<T>(EventHandler<T> handler, object sender, EventArgs e) where T : EventArgs
        {
            // If a raise passes arguments that are not a T, this cast throws InvalidCastException.
            // For example, a handler taking SavedEventArgs raised with EventArgs.Empty fails here.
            handler(sender, (T)e);
        }

        /// <summary>
        /// Bound to SubscribeCore or UnsubscribeCore, so one reflection scan serves both
        /// subscribing and unsubscribing.
        /// </summary>
        private delegate void SubscriptionAction(string eventName, EventHandler<EventArgs> handler);

        private static void HandleEventHandlers(object target, SubscriptionAction subscriptionAction)
        {
            // These guards run before the try, so a null target throws instead of being traced.
            Guard.ArgumentNotNull(target, "target");
            Guard.ArgumentNotNull(subscriptionAction, "subscriptionAction");

            try
            {
                Type sourceType = target.GetType();
                Type requiredEventArgsType = typeof (EventArgs);
                Type requiredReturnType = typeof (void);

                // Returns instance and static, public and non-public methods of the runtime type.
                // Private methods declared on base classes are not returned by GetMethods.
                System.Reflection.MethodInfo[] methods = sourceType.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
                                                                   System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static);

                foreach (System.Reflection.MethodInfo methodInfo in methods)
                {
                    SubscribesToEventAttribute attribute = ReflectionUtilities.GetCustomAttribute<SubscribesToEventAttribute>(methodInfo);

                    if (attribute != null)
                    {
                        System.Reflection.ParameterInfo[] parameters = methodInfo.GetParameters();

                        // Only void methods taking (object, EventArgs or a subclass) qualify. A
                        // marked method with any other signature is skipped without a trace.
                        if (methodInfo.ReturnType == requiredReturnType &&
                            parameters != null && parameters.Length == 2 &&
                            parameters[0].ParameterType == typeof (object) &&
                            requiredEventArgsType.IsAssignableFrom(parameters[1].ParameterType))
                        {
                            try
                            {
                                object theTarget = (methodInfo.IsStatic) ? null : target;

                                // The false argument makes CreateDelegate return null instead of
                                // throwing when the method cannot bind to EventHandler<EventArgs>
                                // directly.
                                EventHandler<EventArgs> handler =
                                    Delegate.CreateDelegate(typeof (EventHandler<EventArgs>),
                                                            theTarget,
                                                            methodInfo,
                                                            false) as EventHandler<EventArgs>;

                                // A method taking a subclass of EventArgs cannot bind to the base
                                // handler type, so it binds to its own and is called through Forward.
                                if (handler == null && parameters[1].ParameterType != requiredEventArgsType)
                                {
                                    // The inner delegate is EventHandler<TArgs> over the method.
                                    // The outer delegate closes Forward<TArgs> over that inner
                                    // delegate as its first argument, leaving an (object,
                                    // EventArgs) signature that casts the arguments back.
                                    handler = (EventHandler<EventArgs>)Delegate.CreateDelegate(typeof (EventHandler<EventArgs>),
                                        Delegate.CreateDelegate(typeof (EventHandler<>).MakeGenericType(parameters[1].ParameterType), theTarget, methodInfo),
                                        typeof (EventBroker).GetMethod("Forward", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).MakeGenericMethod(parameters[1].ParameterType));
                                }

                                if (handler != null)
                                {
                                    TraceTopics.Core.status("EventBroker handling dynamically discovered event subscription for event {}, method {}", attribute.Name, methodInfo.Name);
                                    subscriptionAction(attribute.Name, handler);
                                }
                            }
                            catch (Exception e)
                            {
                                // A failure on one method is traced and the scan continues with
                                // the remaining methods.
                                TraceTopics.Core.exception(e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceTopics.Core.exception(e, "Error registering entire object for events. Type: {}", target.GetType().FullName);
            }
        }
    }
}
