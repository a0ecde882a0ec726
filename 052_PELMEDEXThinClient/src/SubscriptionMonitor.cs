/*
 * Tracks the subscription files for a chosen set of event GUIDs and keeps an in-memory list for
 * each event, reporting additions and removals to an ISubscriberEvents listener. The constructor
 * creates each event folder and loads the files already present; only then does it start a
 * FileSystemWatcher over the whole base folder. Changed events reload a file and add it once per
 * subscription ID, while Deleted events parse the IDs from the path and remove the entry.
 * Publishers read the lists through GetCurrentSubscribers and report unreachable listeners through
 * BadSubscriber, which drops both the entry and its file. The static GetSubscribers reads the
 * folder directly, without any monitor.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;


namespace PELMEDEX.ThinClient
{
    public class SubscriptionMonitor : IDisposable
    {
        private static	string	s_EventPath			= EventSubscriber.GetBasePath();
        /// <summary>
        /// Computed once per process. The filter carries this process's session, so a monitor sees
        /// only files from its own session unless that session ID is 0 or less.
        /// </summary>
        private static	string	s_Filter			= EventSubscriber.GetSubscriptionFilter();

        private	Guid[]			m_EventIDs			= null;
        private FileSystemWatcher	m_Watcher			= new FileSystemWatcher();
        private ISubscriberEvents	m_Listener			= null;
        /// <summary>
        /// Keys are event GUID text and are compared case-insensitively. Each key maps to an
        /// ArrayList of EventSubscription, and a list is locked on its own wherever watcher
        /// handlers may run.
        /// </summary>
        private HybridDictionary	m_Subscriptions		= new HybridDictionary(true);

        /// <summary>
        /// Returns null when the file is gone or cannot be opened. ReadWrite sharing lets it open a
        /// file that a subscriber still holds for writing. A record that Load could only partly
        /// read is still returned.
        /// </summary>
        private static EventSubscription LoadSubscription(string Path)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor.LoadSubscription"))
            {
                EventSubscription	t_Sub	= null;

                if(File.Exists(Path))
                {
                    TraceTopics.RemotingEvents.note("File {} Exists", Path);
                    // file exists, try to read it
                    try
                    {
                        using(FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using(StreamReader t_Reader = new StreamReader(fs))
                        {
                            t_Sub = new EventSubscription();
                            t_Sub.Load(t_Reader);
                        }
                    }
                    catch (Exception ex)
                    {
                        t_Sub = null;
                        TraceTopics.RemotingEvents.exception(ex, "SubscriptionMonitor.LoadSubscription");
                    }
                }
                
                return t_Sub;
            }
        }

        /// <summary>
        /// Find all the subscription directories create subscriptions for each file there
        /// </summary>
        public SubscriptionMonitor(ISubscriberEvents Listener, Guid[] EventIDs)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor..ctor"))
            {
                if (Listener == null)
                {
                    throw new ArgumentNullException("Listener");
                }
                if (EventIDs == null)
                {
                    throw new ArgumentNullException("EventIDs");
                }
                if (EventIDs.Length == 0)
                {
                    throw new ArgumentException("Empty", "EventIDs");
                }

                try
                {
                    m_Listener = Listener;
                    // Copied so that later changes to the caller's array do not change what
                    // CatalogCurrentSubscribers scans.
                    m_EventIDs = (Guid[])EventIDs.Clone();
                    foreach (Guid e in EventIDs)
                    {
                        // A duplicate ID makes Add throw; the catch below logs it, and the watcher
                        // is then never started.
                        m_Subscriptions.Add(e.ToString(), new ArrayList());
                        EventSubscriber.GetSubscriptionPath(e);   // made before the watch starts: Mono watches a subdirectory made later only after a delay, and missed a subscriber's first file
                    }
                    // Runs before EnableRaisingEvents, so no watcher thread touches the lists yet
                    // and the catalog needs no locks.
                    CatalogCurrentSubscribers();

                    // monitor the eventsub directory
                    TraceTopics.RemotingEvents.note("EventPath={}, Filter={}", s_EventPath, s_Filter);
                    m_Watcher.Path									= s_EventPath;
                    // Subdirectories are included because each event has its own folder. Folders
                    // of events not in m_EventIDs are watched too, and their files fail in
                    // GetSubscriberList.
                    m_Watcher.IncludeSubdirectories					= true;
                    m_Watcher.Filter								= s_Filter;
                    m_Watcher.NotifyFilter							= NotifyFilters.FileName|NotifyFilters.DirectoryName|NotifyFilters.Attributes|NotifyFilters.Size|NotifyFilters.LastWrite;
                    // Only Changed and Deleted are handled. Writing a new file's content raises
                    // Changed, which is how new subscribers are found, and repeated Changed events
                    // are absorbed by the duplicate check in OnChanged.
                    m_Watcher.Changed								+= new FileSystemEventHandler(OnChanged);
                    m_Watcher.Deleted								+= new FileSystemEventHandler(OnDeleted);
                    m_Watcher.EnableRaisingEvents					= true;
                }
                catch (Exception ex)
                {
                    TraceTopics.RemotingEvents.exception(ex, "SubscriptionMonitor..ctor");
                }
            }
        }
        /// <summary>
        /// Returns the list of subscribers for the specified event
        /// </summary>
        private ArrayList GetSubscriberList(Guid EventID)
        {
            // The lookup uses the same GUID text under which the lists were added. An event that
            // was not passed to the constructor throws ArgumentException.
            ArrayList	t_List		= (ArrayList)m_Subscriptions[EventID.ToString()];
            if (t_List == null)
            {
                throw new ArgumentException("Invalid", "EventID");
            }
            return t_List;
        }
        /// <summary>
        /// Get a list of all the subscribers currently registered on the system
        /// </summary>
        private void CatalogCurrentSubscribers()
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor.CatalogCurrentSubscribers"))
            {
                foreach (Guid e in m_EventIDs)
                {
                    // get the path for this event
                    string		t_EventPath	= Path.Combine(s_EventPath, e.ToString());

                    // does this directory exist
                    if (Directory.Exists(t_EventPath))
                    {
                        // load all the subscription files into a list
                        string[]	t_Files = Directory.GetFiles(t_EventPath, s_Filter);
                        foreach (string f in t_Files)
                        {
                            EventSubscription	t_Sub = LoadSubscription(f);
                            // The EventID check also skips a file that sits in this event's folder
                            // but names another event.
                            if(t_Sub != null && t_Sub.EventID == e)   // a damaged file (no event id) is passed over, not fatal to the monitor
                            {
                                TraceTopics.RemotingEvents.note("Adding Subscription: Name={}, ID={}, EventID={}", t_Sub.SubscriptionName, t_Sub.SubscriptionID, t_Sub.EventID);

                                ArrayList	t_SubList = GetSubscriberList(t_Sub.EventID);
                                t_SubList.Add(t_Sub);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the API this whole class was designed to enable
        /// This method returns all the subscribers to a particular event, regardless
        /// of whether or not the SubscriptionMonitor is being used.
        /// </summary>
        /// <param name="EventID"></param>
        public static EventSubscription[] GetSubscribers(Guid EventID)
        {
            // Unlike the catalog, entries here are not checked against EventID, so a partly loaded
            // record is included. A missing folder gives an empty array.
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor.GetSubscribers"))
            {
                ArrayList	t_List				= new ArrayList();
                
                // get the path for this event
                string 		t_EventPath			= Path.Combine(s_EventPath, EventID.ToString());
                TraceTopics.RemotingEvents.note("Checking for Subscribers in {}\\{}", t_EventPath, s_Filter);
                
                if (Directory.Exists(t_EventPath))
                {
                    // load all the subscription files into a list
                    string[] t_SubFiles	= Directory.GetFiles(t_EventPath, s_Filter);
                    foreach (string f in t_SubFiles)
                    {
                        EventSubscription	t_Sub = LoadSubscription(f);
                        if(t_Sub != null)
                        {
                            t_List.Add(t_Sub);
                        }
                    }
                }

                return (EventSubscription[])t_List.ToArray(typeof(EventSubscription));
            }
        }
        public EventSubscription[] GetCurrentSubscribers(Guid EventID)
        {
            ArrayList	t_List = GetSubscriberList(EventID);
            // Copied under the lock, so callers can enumerate the array while watcher threads
            // change the list.
            lock (t_List)
            {
                return (EventSubscription[])t_List.ToArray(typeof(EventSubscription));
            }
        }
        
        /// <summary>
        /// This method is called if an attempt to contact an event listener fails.
        /// </summary>
        /// <param name="Subscriber"></param>
        /// <param name="ex"></param>
        public void	BadSubscriber(EventSubscription Subscriber, Exception ex)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor.BadSubscriber"))
            {
                TraceTopics.RemotingEvents.warning("Removing Bad Subscriber: Name={}, ID={}, EventID={}\n{}", Subscriber.SubscriptionName, Subscriber.SubscriptionID, Subscriber.EventID, ex.ToString());
                // The entry is removed before the file is deleted. The Deleted event that follows
                // then finds nothing in RemoveSubscriber, so OnSubscriberDeactivated is not called
                // for a subscriber reported bad.
                RemoveSubscriber(Subscriber);

                string s_SubPath		= EventSubscriber.GetSubscriptionPath(Subscriber.EventID);
                string s_SubFilename	= EventSubscriber.GetSubscriptionFileName(Subscriber.SubscriptionID);
                string s_SubFile		= Path.Combine(s_SubPath, s_SubFilename);
                if (File.Exists(s_SubFile))
                {
                    try
                    {
                        TraceTopics.RemotingEvents.status("SubscriptionMonitor.BadSubscriber: Attempting to delete bad SubscriptionFile: {}", s_SubFile);
                        // A failure to delete, for example while the subscriber still holds the
                        // file, is only logged; the entry has already left the list either way.
                        File.Delete(s_SubFile);
                    }
                    catch (Exception ex2)
                    {
                        TraceTopics.RemotingEvents.exception(ex2, "SubscriptionMonitor.BadSubscriber: delete SubscriptionFile");
                    }
                }
            }
        }

        /// <summary>
        /// Remove the subscriber. Returns true if it was removed, false if it wasn't even found
        /// </summary>
        /// <param name="Subscriber"></param>
        /// <returns></returns>
        private bool RemoveSubscriber(EventSubscription Subscriber)
        {
            bool		t_Removed	= false;
            
            // find this entry and remove it
            ArrayList	t_List		= GetSubscriberList(Subscriber.EventID);
            lock (t_List)
            {
            // Matches by SubscriptionID alone, so the key-only objects built in OnDeleted still
            // find the full entry. Only the first match is removed.
            for (int i = 0; i < t_List.Count; i++)
            {
                EventSubscription	t_Sub = (EventSubscription)(t_List[i]);
                if (t_Sub.SubscriptionID == Subscriber.SubscriptionID)
                {
                    t_List.Remove(t_Sub);
                    t_Removed = true;
                    break;
                }
            }
            }

            return t_Removed;
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor.OnChanged"))
            {
                try
                {
                    TraceTopics.RemotingEvents.status("Change '{}' being processed for subscription file is '{}' (full path is '{}')", Enum.GetName(e.ChangeType.GetType(), e.ChangeType), e.Name, e.FullPath);
                    // The file can be caught mid-write. A record loaded without a valid EventID
                    // makes GetSubscriberList throw, which the outer catch logs, and a later
                    // Changed event for the same file is handled afresh.
                    EventSubscription t_Sub = LoadSubscription(e.FullPath);
                    TraceTopics.RemotingEvents.status("The returned event subscription was {}null.", ( t_Sub != null ? "not " : string.Empty ));
                    if(t_Sub != null)
                    {
                        TraceTopics.RemotingEvents.status("Getting the subscriber list for '{}'", t_Sub.EventID);
                        ArrayList t_List = GetSubscriberList(t_Sub.EventID);
                        
                        // add it if it's not already there
                        bool t_IsFound = false;
                        // The search and the add share one lock, so two handler threads cannot
                        // both add the same subscription.
                        lock (t_List)
                        {
                        foreach (object t_TestSub in t_List)
                        {
                            EventSubscription t_TestSubscription = t_TestSub as EventSubscription;
                            if(t_TestSubscription != null)
                            {
                                if (t_TestSubscription.SubscriptionID == t_Sub.SubscriptionID)
                                {
                                    TraceTopics.RemotingEvents.status("Found subscriber with ID '{}', not adding.", t_Sub.SubscriptionID);
                                    t_IsFound = true;
                                    break;
                                }
                            }
                        }
                        if (t_IsFound == false)
                        {
                            t_List.Add(t_Sub);
                        }
                        }
                        // The listener is called after the lock is released, so a slow or failing
                        // listener does not block readers of the list. Its exceptions are logged
                        // and do not undo the add.
                        if (t_IsFound == false)
                        {
                            TraceTopics.RemotingEvents.status("Adding event subscription '{}'.", t_Sub.SubscriptionID);

                            // notify the publisher of the new target
                            try
                            {
                                TraceTopics.RemotingEvents.status("Now calling m_Listener.OnSubscriberActivated");
                                m_Listener.OnSubscriberActivated(t_Sub);
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.RemotingEvents.exception(ex, "SubscriptionMonitor.OnChanged: calling ISubscriberEvents.OnSubscriberActivated");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.RemotingEvents.exception(ex, "SubscriptionMonitor.OnChanged");
                }
            }
        }
        private void OnDeleted(object source, FileSystemEventArgs e)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("SubscriptionMonitor.OnDeleted"))
            {
                try
                {
                    TraceTopics.RemotingEvents.status("The deleted subscription file is '{}', full path is '{}'", e.Name, e.FullPath);
                    Guid	t_EventID;
                    Guid	t_SubID;
                    EventSubscriber.ParseFileName(e.Name, out t_EventID, out t_SubID);
                    // Only the IDs are known for a deleted file, so the listener receives a
                    // subscription with no name or URL.
                    EventSubscription	t_Sub = new EventSubscription(t_SubID, t_EventID);

                    // Returns false when the entry was never loaded or was already removed by
                    // BadSubscriber; no deactivation is reported in that case.
                    if (RemoveSubscriber(t_Sub))
                    {
                        TraceTopics.RemotingEvents.status("RemoveSubscriber returned true.");
                        try
                        {
                            m_Listener.OnSubscriberDeactivated(t_Sub);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.RemotingEvents.exception(ex, "SubscriptionMonitor.OnDeleted: calling ISubscriberEvents.OnSubscriberDeactivated");
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.RemotingEvents.exception(ex, "SubscriptionMonitor.OnDeleted");
                }
            }
        }

        /// <summary>
        /// Stops events before unhooking the handlers. The removal works with new delegate
        /// instances because delegates compare equal by target and method.
        /// </summary>
        public void Dispose()
        {
            m_Watcher.EnableRaisingEvents = false;
            m_Watcher.Changed -= new FileSystemEventHandler(OnChanged);
            m_Watcher.Deleted -= new FileSystemEventHandler(OnDeleted);
        }

    } // END class SubscriptionMonitor
    
} // END namespace PELMEDEX.ThinClient
