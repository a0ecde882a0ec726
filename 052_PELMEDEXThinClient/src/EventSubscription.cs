/*
 * Holds the four values that identify a subscriber: a display name, the subscription GUID, the
 * event GUID and the URL of its remoted listener. It writes and reads them as four text lines.
 * NewEventSubscription validates its input and assigns a fresh subscription GUID. Store and Load
 * must keep the same line order, because a file written by one is parsed by the other.
 */
using System;
using System.IO;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Contains information about an event subscriber
    /// </summary>
    public class EventSubscription
    {
        public			string		SubscriptionName	= null;
        public			Guid		SubscriptionID		= Guid.Empty;
        public			Guid		EventID				= Guid.Empty;
        public			string		ObjectURL			= null;

        /// <summary>
        /// Only the subscription ID decides emptiness. An object from the two-argument constructor
        /// with a real ID counts as filled even without a name or URL.
        /// </summary>
        public			bool		IsEmpty				{ get { return SubscriptionID == Guid.Empty; } }

        
        public EventSubscription()
        {
        }
        public EventSubscription(Guid p_SubscriptionID, Guid p_EventID)
        {
            SubscriptionID = p_SubscriptionID;
            EventID = p_EventID;
        }
        
        /// <summary>
        /// A null name defaults to the text of the new ID, while an empty name is kept as given.
        /// </summary>
        public static EventSubscription NewEventSubscription(string p_SubscriptionName, Guid p_EventID, string p_ObjectURL)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("EventSubscription.NewEventSubscription"))
            {
                EventSubscription t_Sub = new EventSubscription();

                if (p_EventID == Guid.Empty)
                {
                    throw new ArgumentException("Empty EventID");
                }
                if (p_ObjectURL == null || p_ObjectURL.Length == 0)
                {
                    throw new ArgumentException("Empty ObjectURL");
                }
                t_Sub.SubscriptionID = Guid.NewGuid();
                if (p_SubscriptionName == null)
                {
                    t_Sub.SubscriptionName = t_Sub.SubscriptionID.ToString();
                }
                else
                {
                    t_Sub.SubscriptionName = p_SubscriptionName;
                }
                t_Sub.EventID = p_EventID;
                t_Sub.ObjectURL = p_ObjectURL;

                TraceTopics.RemotingEvents.note("NewEventSubscription: Name={}, ID={}, EventID={}", t_Sub.SubscriptionName, t_Sub.SubscriptionID, t_Sub.EventID);

                return t_Sub;
            }
        }

        public override string ToString()
        {
            return SubscriptionID.ToString();
        }
        public override int GetHashCode()
        {
            return SubscriptionID.GetHashCode();
        }

        /// <summary>
        /// Write errors are logged and not rethrown.
        /// </summary>
        public void Store(StreamWriter p_Writer)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("EventSubscription.Store"))
            {
                try
                {
                    p_Writer.WriteLine(this.SubscriptionName);
                    p_Writer.WriteLine(this.SubscriptionID.ToString());
                    p_Writer.WriteLine(this.EventID.ToString());
                    p_Writer.WriteLine(this.ObjectURL);
                }
                catch (Exception ex)
                {
                    TraceTopics.RemotingEvents.exception(ex, "EventSubscription.Store");
                }
            }
        }
        /// <summary>
        /// Reads the lines in Store's order. On a failure, such as a line that is not a GUID or the
        /// end of the stream (ReadLine then returns null), the error is logged. The object keeps
        /// whatever was read so far, for example a name with both IDs still empty.
        /// </summary>
        public void Load(StreamReader p_Reader)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("EventSubscription.Load"))
            {
                try
                {
                    this.SubscriptionName	= p_Reader.ReadLine();
                    this.SubscriptionID		= new Guid(p_Reader.ReadLine());
                    this.EventID			= new Guid(p_Reader.ReadLine());
                    this.ObjectURL			= p_Reader.ReadLine();
                }
                catch (Exception ex)
                {
                    TraceTopics.RemotingEvents.exception(ex, "EventSubscription.Load");
                }
            }
        }

    } // END class EventSubscription

} // END namespace PELMEDEX.ThinClient
