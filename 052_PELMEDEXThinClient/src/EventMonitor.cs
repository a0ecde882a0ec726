/*
 * Makes a listener object reachable through remoting and advertises it in a subscription file, so
 * that processes reading the subscription folders can find its URL. The constructor checks its
 * arguments, marshals the listener, takes the channel URL for its URI, and builds an
 * EventSubscription keyed by the GUID of the event type. It then hands that subscription to an
 * EventSubscriber, which owns the file. Dispose removes the file first and then drops the
 * marshalled reference.
 */
#define TRACE
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Publishes an event listener object over remoting and registers a subscription for it,
    /// so that other processes, also in other sessions, can raise the event on it
    /// </summary>
    public class EventMonitor : IDisposable
    {
        #region Member Variables

        private System.Runtime.Remoting.ObjRef					m_ObjRef			= null;
        private EventSubscription								m_Subscription		= null;
        private EventSubscriber									m_Subscriber		= null;
        /// <summary>
        /// Its GUID becomes the subscription's EventID, so every listener of the same type is filed
        /// under one event folder.
        /// </summary>
        private Type											m_EventType			= null;
        
        #endregion

        #region Constructors / Destructor

        public EventMonitor(TcpChannel Channel, MarshalByRefObject Listener, Type EventType, string SubscriptionName)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("EventMonitor..ctor"))
            {
                if (Channel == null)
                {
                    throw new ArgumentNullException("Channel");
                }
                if (Listener == null)
                {
                    throw new ArgumentNullException("Listener");
                }
                if (EventType == null)
                {
                    throw new ArgumentNullException("EventType");
                }

                // The listener's runtime type must be EventType or must derive from it or
                // implement it; a listener of an unrelated type is rejected before anything is
                // published.
                if (EventType.IsAssignableFrom(Listener.GetType()) == false)
                {
                    throw new ArgumentException("Not Assignable From EventType", "Listener");
                }
                
                // From here on, failures are logged and not rethrown. The caller can therefore get
                // an object whose fields are still null, and Dispose checks each field before
                // using it.
                try
                {
                    // marshal the event listener object and publish it
                    m_ObjRef = RemotingServices.Marshal(Listener);
                    // Asks the channel for the full URLs of the marshalled URI. When there are
                    // several, a warning lists them all and only the first is written into the
                    // subscription.
                    string[] s_URLs	= Channel.GetUrlsForUri(m_ObjRef.URI);
                    if (s_URLs.Length != 1)
                    {
                        TraceTopics.RemotingEvents.warning("URLS.Length != 1\n{}", string.Join("\n", s_URLs));
                    }
                    string	s_Url = s_URLs[0];
                    m_EventType	= EventType;

                    // create a new subscription
                    m_Subscription = EventSubscription.NewEventSubscription(SubscriptionName, m_EventType.GUID, s_Url);

                    // create an object to manage the subscription's lifetime
                    TraceTopics.RemotingEvents.note("Activate: SubscriptionName={}, SubscriptionID={}", m_Subscription.SubscriptionName, m_Subscription.SubscriptionID.ToString());
                    // The subscriber writes the subscription file at once and keeps it until it is
                    // disposed; this step is what makes the listener visible to other processes.
                    m_Subscriber = new EventSubscriber(m_Subscription);
                }
                catch (Exception ex)
                {
                    TraceTopics.RemotingEvents.exception(ex, "Activate");
                }
            }
        }
        /// <summary>
        /// Dispose(false) releases nothing here; the EventSubscriber's own finalizer deletes its
        /// file.
        /// </summary>
        ~EventMonitor()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposible Related Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The subscription file is removed before the marshalled reference is dropped. Each field
        /// is nulled, so a second Dispose does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Subscriber != null)
                {
                    m_Subscriber.Dispose();
                    m_Subscriber = null;
                }

                if (m_ObjRef != null)
                {
                    RemotingServices.Unmarshal(m_ObjRef);
                    m_ObjRef = null;
                }
            }
        }

        #endregion

    } // END class EventMonitor
    
} // END namespace PELMEDEX.ThinClient
