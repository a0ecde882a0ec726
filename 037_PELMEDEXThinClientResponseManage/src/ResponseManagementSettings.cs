using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.ThinClient.Desktop;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    public static class ResponseManagementSettings
    {
        /// <summary>
        /// Object used to lock on for multithreaded operations. Disallows actually 
        /// locking on the statics themselves.
        /// </summary>
        class ResponseManagementSettingsLock { }
        /// <summary>
        /// m_padlock guards reads and changes of both node lists.
        /// </summary>
        private static ResponseManagementSettingsLock m_padlock = new ResponseManagementSettingsLock();
        /// <summary>
        /// Base of the LocalSettings keys; "\\ExpandedNodes" and "\\PinnedNodes" are appended for
        /// each list.
        /// </summary>
        private static string ResponseManagementSettingsKey = "ResponseManagementSettings";       

        class ResponseManagementSettingsEventLock { }
        static ResponseManagementSettingsEventLock m_eventPadlock = new ResponseManagementSettingsEventLock();
        /// <summary>
        /// Object used to lock on privately when writing static settings out to disk
        /// </summary>
        class ResponseManagementSettingsSaveSettingsLock { }
        private static ResponseManagementSettingsSaveSettingsLock m_saveSettingsPadlock = new ResponseManagementSettingsSaveSettingsLock();

        // To be safe, default to true so we don't go out of our way to save these values 
        // if we know they weren't loaded from disk when app started
        private static bool m_expandedSettingsLoaded = true;
        private static bool m_pinnedSettingsLoaded = true;

        /// <summary>
        /// The "= null" field initializers run before this body, so the lists assigned by
        /// LoadSettings are not overwritten. Any field left null afterwards means nothing usable
        /// was stored, and its loaded flag is set to false so SaveSettings skips writing an empty
        /// list.
        /// </summary>
        static ResponseManagementSettings()
        {
            // Must run before the null checks below, which supply defaults only for what this call
            // did not fill.
            LoadSettings();            
            // Default definition incase we didn't load settings
            if (m_expandedNodes == null)
            {
                m_expandedNodes = new BindingList<string>();
                m_expandedSettingsLoaded = false;
            }
            if (m_pinnedNodes == null)
            {
                m_pinnedNodes = new BindingList<string>();
                m_pinnedSettingsLoaded = false;
            }
        }

        public static event EventHandler<ItemPinnedStateChangedEventArgs> ItemPinnedStateChanged;
        private static void OnItemPinnedStateChanged(ItemPinnedStateChangedEventArgs e)
        {
            using (TraceTopics.ResponseManagement.scope())
            {
                try
                {
                    // A separate lock from m_padlock, so listeners are called one at a time
                    // without blocking reads of the lists.
                    lock (m_eventPadlock)
                    {
                        if (ItemPinnedStateChanged != null)
                        {
                            // The sender is null because the event belongs to a static class.
                            // Exceptions from a listener are caught and logged below, so Pin and
                            // UnPin never throw after the list has changed.
                            ItemPinnedStateChanged(null, e);
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Error calling ItemPinnedStateChanged");
                }
            }
        }

        #region Expanded
        public static bool IsExpanded(string nodeId)
        {
            lock (m_padlock)
            {
                var expanded = m_expandedNodes.Contains(nodeId);
                TraceTopics.ResponseManagement.verbose("IsExpanded for node {} is {}", nodeId, expanded);
                return expanded;
            }
        }

        public static void SetExpanded(string nodeHash)
        {
            lock (m_padlock)
            {
                // The Contains check keeps each id at most once, so one SetCollapsed call always
                // removes it fully.
                if (!m_expandedNodes.Contains(nodeHash))
                {
                    TraceTopics.ResponseManagement.verbose("Setting Expanded for node {}", nodeHash);
                    m_expandedNodes.Add(nodeHash);
                }
            }

        }

        public static void SetCollapsed(string nodeHash)
        {
            lock (m_padlock)
            {
                if (m_expandedNodes.Contains(nodeHash))
                {
                    TraceTopics.ResponseManagement.verbose("Setting Collapsed for node {}", nodeHash);
                    m_expandedNodes.Remove(nodeHash);
                }
            }
        }
        #endregion

        private static BindingList<string> m_expandedNodes = null;

        #region Pin
        /// <summary>
        /// This returns the live list and not a copy. Reads and writes through it do not take
        /// m_padlock.
        /// </summary>
        public static BindingList<string> PinnedResponseItemIds
        {
            get
            {
                return m_pinnedNodes;
            }
        }

        public static bool IsPinned(ResponseItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            bool pinned;
            lock (m_padlock)
            {
                // Pinned state is keyed by the item's computed hash, not the item reference, so
                // two items with the same hash count as one pin.
                pinned = m_pinnedNodes.Contains(ResponseItemUtilities.ComputeItemHash(item));
            }
            return pinned;
        }

        public static void Pin(ResponseItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            
            string itemHash = ResponseItemUtilities.ComputeItemHash(item);
            bool changed = false;
            lock (m_padlock)
            {
                if (!m_pinnedNodes.Contains(itemHash))
                {
                    m_pinnedNodes.Add(itemHash);
                    changed = true;
                }
            }

            // The event is raised outside m_padlock, so handlers that call IsPinned or Pin do not
            // run while that lock is held. It is raised only when the list actually changed, so
            // pinning an item that is already pinned is silent.
            if (changed)
            {
                OnItemPinnedStateChanged(new ItemPinnedStateChangedEventArgs(itemHash));
            }
        }

        public static void UnPin(ResponseItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            string itemHash = ResponseItemUtilities.ComputeItemHash(item);
            bool changed = false;
            lock (m_padlock)
            {
                if (m_pinnedNodes.Contains(itemHash))
                {
                    m_pinnedNodes.Remove(itemHash);
                    changed = true;
                }
            }

            // As in Pin, unpinning an item that is not pinned raises no event.
            if (changed)
            {
                OnItemPinnedStateChanged(new ItemPinnedStateChangedEventArgs(itemHash));
            }
        }
        #endregion

        private static BindingList<string> m_pinnedNodes = null;

        /// <summary>
        /// Represents whether or not we got the list of expanded nodes from disk, if true
        /// we can assume that every time a node is expanded, we should save ourselves to 
        /// disk. If we didn't get it from disk then we shouldn't save ourselves to disk
        /// until we believe there is an actual user interaction
        /// </summary>
        public static bool ExpandedSettingsLoaded
        {
            get
            {
                return m_expandedSettingsLoaded;
            }
        }

        /// <summary>
        /// Represents whether or not we got the list of pinned nodes from disk, if true
        /// we can assume that every time a node is pinned/unpinned, we should save ourselves to 
        /// disk. If we didn't get it from disk then we shouldn't save ourselves to disk
        /// until we believe there is an actual user interaction
        /// </summary>
        public static bool PinnedSettingsLoaded
        {
            get
            {
                return m_pinnedSettingsLoaded;
            }
        }

        /// <summary>
        /// Populates our local settings members with potential saved data from disk
        /// </summary>
        private static void LoadSettings()
        {
            using (TraceTopics.ResponseManagement.scope())
            {
                try
                {
                    // Loading from disk only replaces the lists when the stored value parses to at
                    // least one entry. An empty or unreadable value leaves the field null, so the
                    // static constructor falls back to an empty list and clears the matching
                    // loaded flag.
                    string expandedData = LocalSettings.GetValue(ResponseManagementSettingsKey + "\\ExpandedNodes", String.Empty);

                    if (!String.IsNullOrEmpty(expandedData))
                    {
                        TraceTopics.ResponseManagement.verbose("Reading expanded node XML data: {}", expandedData);

                        BindingList<string> data = RetrieveAsStringList(expandedData);
                        if (data.Count > 0)
                        {
                            TraceTopics.ResponseManagement.verbose("Retrieved {} expanded items from settings", data.Count);
                            m_expandedNodes = data;
                        }
                    }
                    string pinnedData = LocalSettings.GetValue(ResponseManagementSettingsKey + "\\PinnedNodes", String.Empty);

                    if (!String.IsNullOrEmpty(pinnedData))
                    {
                        TraceTopics.ResponseManagement.verbose("Reading pinned node XML data: {}", pinnedData);

                        BindingList<string> data = RetrieveAsStringList(pinnedData);
                        if (data.Count > 0)
                        {
                            TraceTopics.ResponseManagement.verbose("Retrieved {} pinned items from settings", data.Count);
                            m_pinnedNodes = data;
                        }
                    }                    
                }
                catch (Exception e)
                {
                    // Load failures are logged and swallowed, so a type initializer exception
                    // never escapes. Any list left null is given its default by the static
                    // constructor.
                    TraceTopics.ResponseManagement.exception(e);
                }
            }
        }

        /// <summary>
        /// Fills the BindingList from the xml. Converts the Guid lists to the new property
        /// style using the base64 encoded strings
        /// </summary>
        /// <returns></returns>
        private static BindingList<string> RetrieveAsStringList(string xml)
        {
            // Deserialize won't accept a null string
            if (!String.IsNullOrEmpty(xml))
            {
                // Try deserializing the string format first. Note that deserializing the 
                // opposite of how something was serialized won't error out, so having
                // different formats just doesn't work that way. This means that we first 
                // try to deserialize as the new format, string's base64 encoded for 
                // serializable XML.
                using (StringReader re = new StringReader(xml))
                {
                    try
                    {
                        TraceTopics.ResponseManagement.verbose("Attempting to deserialize XML as BindingList<string>");
                        // The string format is tried first, and its result is returned whenever
                        // deserialising does not throw. That result may be an empty list, which
                        // the caller treats the same as no data.
                        XmlSerializer stringSerializer = new BindingListOfStringSerializer();

                        return stringSerializer.Deserialize(re) as BindingList<string>;
                    }
                    catch (Exception exc)
                    {
                        // We expect this to fail when the data on disk is still in Guid format
                        TraceTopics.ResponseManagement.exception(exc,
                            "Error deserializing string list, may be expected if XML describes Guids (old format) instead of strings (new format)");
                    }
                }
                // ..Throw away locals and reproduce StringReader; didn't find a more elegant way to "rewind" the stream
                using (StringReader re = new StringReader(xml))
                {
                    try
                    {
                        TraceTopics.ResponseManagement.verbose("Unable to deserialize as string list, attempting to deserialize XML as BindingList<Guid>");
                        XmlSerializer guidSerializer = new BindingListOfGuidSerializer();

                        BindingList<Guid> guidList = guidSerializer.Deserialize(re) as BindingList<Guid>;
                        return ConvertToStringList(guidList);
                    }
                    catch (Exception exc)
                    {
                        // We expect this to fail when the data on disk is in the new Base64 Encoded string format
                        TraceTopics.ResponseManagement.exception(exc, 
                            "Error deserializing Guid list, not expected");
                    }
                }
            }

            // Reached when the input is empty or both formats fail. Callers always get a non-null
            // list.
            return new BindingList<string>();
        }

        /// <summary>
        /// Converts the given BindingList to a string format. Placed here because the Guid overload for DeserializeBindingList was going to disappear.
        /// </summary>
        /// <param name="guids"></param>
        /// <returns></returns>
        private static BindingList<string> ConvertToStringList(BindingList<Guid> guids)
        {
            BindingList<string> stringList = new BindingList<string>();
            // A null Guid list gives an empty string list rather than an exception.
            if (guids != null)
            {
                foreach (Guid guid in guids)
                {
                    stringList.Add(ResponseItemUtilities.GuidToString(guid));
                }
            }
            return stringList;
        }


        /// <summary>
        /// public static function to allow the static settings to be written out to disk when shutting down the app
        /// </summary>
        public static void SaveSettings()
        {
            using (TraceTopics.ResponseManagement.scope())
            {
                try
                {
                    // This lock only serialises concurrent saves. It is not m_padlock, so Pin,
                    // UnPin, SetExpanded and SetCollapsed are not held off while the lists are
                    // written.
                    lock (m_saveSettingsPadlock)
                    {
                        // One serializer handles both lists, since both are written in the string
                        // format that RetrieveAsStringList tries first.
                        XmlSerializer serializer = new BindingListOfStringSerializer();

                        // We want to save off m_expandedNodes if the list has items in it, or if we otherwise know
                        // that changes that were made should be saved on disk
                        if (m_expandedNodes.Count > 0 || m_expandedSettingsLoaded)
                        {
                            TraceTopics.ResponseManagement.verbose("Saving expanded nodes BindingList");
                            StringBuilder expandedNodesXML = new StringBuilder();
                            using (StringWriter stringWriter = new StringWriter(expandedNodesXML))
                            {
                                serializer.Serialize(stringWriter, m_expandedNodes);
                                LocalSettings.SetValue(ResponseManagementSettingsKey + "\\ExpandedNodes", expandedNodesXML.ToString());

                                TraceTopics.ResponseManagement.verbose("Saved expanded nodes as XML: {}", expandedNodesXML.ToString());
                            }
                        }

                        // We want to save off m_pinnedNodes if the list has items in it, or if we otherwise know
                        // that changes that were made should be saved on disk
                        if (m_pinnedNodes.Count > 0 || m_pinnedSettingsLoaded)
                        {
                            TraceTopics.ResponseManagement.verbose("Saving pinned nodes BindingList");
                            StringBuilder pinnedNodesXML = new StringBuilder();
                            using (StringWriter stringWriter = new StringWriter(pinnedNodesXML))
                            {
                                serializer.Serialize(stringWriter, m_pinnedNodes);
                                LocalSettings.SetValue(ResponseManagementSettingsKey + "\\PinnedNodes", pinnedNodesXML.ToString());

                                TraceTopics.ResponseManagement.verbose("Saved pinned nodes as XML: {}", pinnedNodesXML.ToString());
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Save failures are logged only. A failure on the pinned list after the
                    // expanded list was written leaves the expanded value saved.
                    TraceTopics.ResponseManagement.exception(e);
                }
            }
        }                
    }

    public class ItemPinnedStateChangedEventArgs : EventArgs
    {
        private string responseItemHash;

        public string ResponseItemHash
        {
            get { return responseItemHash; }
            set { responseItemHash = value; }
        }

        public ItemPinnedStateChangedEventArgs(string hash)
        {
            responseItemHash = hash;
        }
    }
}
