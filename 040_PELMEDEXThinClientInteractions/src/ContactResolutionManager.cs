using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.IO;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.Client.Common;
using PELMEDEX.IceLib; using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;
using System.Xml.Serialization;
using PELMEDEX.IceLib.Internal;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Interactions
{
    public class ContactResolutionManager
    {
        /// <summary>
        /// Event fired when an interaction is resolved.
        /// </summary>
        public static event EventHandler<ContactResolutionChangedEventArgs> ContactResolutionChanged;

        /// <summary>
        /// Serializer used to read the reverse whitepages result sets.
        /// </summary>
        private static XmlSerializer serializer;

        /// <summary>
        /// Each cache has its own lock, so public and private updates do not block each other.
        /// </summary>
        private Object _RwpInfoCachePrivateLock = new Object();
        private Object _RwpInfoCachePublicLock = new Object();

        /// <summary>
        /// Member variable to store the disconnected state.
        /// </summary>
        private bool _isDisconnected;

        /// <summary>
        /// Member variable to store the direction of the interaction.
        /// </summary>
        private IntcHelpers.InteractionDirection _direction;

        /// <summary>
        /// Member variable to store the interaction.
        /// </summary>
        private Interaction _interaction;

        /// <summary>
        /// Dictionary used to cache private results
        /// </summary>
        private Dictionary<string, ReverseWhitepagesInfo> _RwpInfoCachePrivate;

        /// <summary>
        /// Dictionary used to cache public results
        /// </summary>
        private Dictionary<string, ReverseWhitepagesInfo> _RwpInfoCachePublic;

        /// <summary>
        /// Search variable that is passed into the contact resolution
        /// </summary>
        private TrackerSearch _TrackerSearch;

        /// <summary>
        /// Store the current state of resolution
        /// </summary>
        private bool _isResolved;

        /// <summary>
        /// A single serializer instance is shared by every manager. Its unknown-node and
        /// unknown-attribute handlers only write trace notes, so unexpected XML content does not
        /// stop deserialization.
        /// </summary>
        static ContactResolutionManager()
        {
            serializer = new RWPResultSetSerializer();
            serializer.UnknownNode += RWPResultsXml_UnknownNode;
            serializer.UnknownAttribute += RWPResultsXml_UnknownAttribute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactResolutionManager"/> class.
        /// </summary>
        /// <param name="interaction">THe interaction to manage.</param>
        public ContactResolutionManager(Interaction interaction)
        {
            _interaction = interaction;
            IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
            _direction = helper.Direction(_interaction);
            _isDisconnected = helper.IsDisconnected(_interaction);
            _RwpInfoCachePrivate = new Dictionary<string, ReverseWhitepagesInfo>();
            _RwpInfoCachePublic = new Dictionary<string, ReverseWhitepagesInfo>();
            // New managers start as resolved. Because the backing field is already false, this
            // call raises IsResolvedChanged, though nothing can be subscribed yet.
            EnableResolution(false);
        }

        /// <summary>
        /// Creates a tracker search object if it was not initialized in during the connection lib initialization.
        /// </summary>
        private void InitializeTrackerSearch()
        {
            if (_TrackerSearch == null)
            {
                try
                {
                    // ArgumentNullException and IceLibException are the only exceptions caught
                    // here, so any other exception from the constructor propagates to the caller.
                    _TrackerSearch = new TrackerSearch(ConnManager.IceLibSession);
                }
                catch (ArgumentNullException argNullException)
                {
                    TraceTopics.ContactResolution.exception(argNullException, "Could not initialize Tracker. Resolution will not be available");
                }
                catch (IceLibException iceLibException)
                {
                    TraceTopics.ContactResolution.exception(iceLibException, "Could not initialize Tracker. Resolution will not be available");
                }
            }
        }

        #region IsResolved Members

        /// <summary>
        /// Gets a value indicating whether this interaction is resolved.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is resolved; otherwise, <c>false</c>.
        /// </value>
        public bool IsResolved
        {
            get { return _isResolved; }
            private set
            {
                // The change event fires only on an actual transition, not on repeated sets to the
                // same value.
                if (_isResolved != value)
                {
                    _isResolved = value;
                    OnIsResolvedChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indentifies an event that is triggered when the state of the Is RResolved property is changed.
        /// </summary>
        public event EventHandler IsResolvedChanged;

        /// <summary>
        /// Invokes the listeners for this event method so that they are notified of changes in the value of IsResolved.
        /// </summary>
        /// <param name="e">EventArgs to send to the definition method.</param>
        protected void OnIsResolvedChanged(EventArgs e)
        {
            // Listener exceptions are traced as warnings and swallowed, so a failing subscriber
            // cannot interrupt resolution.
            try
            {
                // Perform a null check
                if (IsResolvedChanged != null)
                {

                    IsResolvedChanged(this, e);

                }

            }
            catch (Exception ex)
            {
                TraceTopics.ContactResolution.warning("Error received from IsResolvedChanged event: {}", ex.Message);
            }
        }

        #endregion

        #region ContactsAdded Event

        /// <summary>
        /// An event handler that is raised when contacts are added to the lookup.
        /// </summary>
        public event EventHandler ContactsAdded;

        /// <summary>
        /// Invokes the listeners for this event method so that they are notified that contacts have been added.
        /// </summary>
        /// <param name="e">EventArgs to send to the definition method.</param>
        protected void OnContactsAdded(EventArgs e)
        {
            // As with IsResolvedChanged, an exception thrown by a handler is logged and does not
            // reach the caller.
            try
            {
                // Perform a null check
                if (ContactsAdded != null)
                {

                    ContactsAdded(this, e);

                }

            }
            catch (Exception ex)
            {
                TraceTopics.ContactResolution.warning("Error received from ContactsAdded event: {}", ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Enables or disables contact resolution.
        /// </summary>
        /// <param name="enable">A value indicating whether the interaction's attribute is being resolved.</param>
        private void EnableResolution(bool enable)
        {
            // IsResolved is the inverse of "resolution enabled". It is true while no agent choice
            // is pending.
            IsResolved = !enable;  // We are "resolved" if not currently resolving
        }

        /// <summary>
        /// Gets the interaction managed by this instance.
        /// </summary>
        /// <value>The interaction that this instance manages.</value>
        public Interaction Interaction
        {
            get { return _interaction; }
        }

        /// <summary>
        /// How many private results are known about
        /// </summary>
        public int PrivateCount
        {
            get
            {
                int count;
                // The lock guards only this read. The count can change before the caller uses it.
                lock (_RwpInfoCachePrivateLock)
                {
                    count = _RwpInfoCachePrivate.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// How many public results are known about
        /// </summary>
        public int PublicCount
        {
            get
            {
                int count;
                lock (_RwpInfoCachePublicLock)
                {
                    count = _RwpInfoCachePublic.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Get the list of private results that are known about for this interaction.  
        /// </summary>
        public ReadOnlyCollection<ReverseWhitepagesInfo> PrivateRwpInfo
        {
            // The getter returns a snapshot copy taken under the lock. Later cache changes do not
            // appear in a collection already returned.
            get
            {
                ReadOnlyCollection<ReverseWhitepagesInfo> tempCollection = null;
                    lock (_RwpInfoCachePrivateLock)
                    {
                        List<ReverseWhitepagesInfo> todoCollection = new List<ReverseWhitepagesInfo>(_RwpInfoCachePrivate.Values);
                        tempCollection = new ReadOnlyCollection<ReverseWhitepagesInfo>(todoCollection);
                    }
                return tempCollection;
            }
        }

        /// <summary>
        /// Get the list of public results that are known about for this interaction.  
        /// </summary>
        public ReadOnlyCollection<ReverseWhitepagesInfo> PublicRwpInfo
        {
            get
            {
                ReadOnlyCollection<ReverseWhitepagesInfo> tempCollection = null;
                lock (_RwpInfoCachePublicLock)
                {
                    List<ReverseWhitepagesInfo> todoCollection = new List<ReverseWhitepagesInfo>(_RwpInfoCachePublic.Values);
                    tempCollection = new ReadOnlyCollection<ReverseWhitepagesInfo>(todoCollection);
                }
                return tempCollection;
            }
        }

        #region Resolution Methods


        /// <summary>
        /// Update the Interaction managed by this instance.  This method is called when watched atttributes are changed.
        /// </summary>
        /// <param name="attributeNames">An array of strings that identify the attributes that were updated.</param>
        public void UpdateInteraction(string[] attributeNames)
        {
            IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);

            _direction = helper.Direction(_interaction);
            _isDisconnected = helper.IsDisconnected(_interaction);

            // This is called by interaction inspectors for different types of interactions.
            if (_direction != IntcHelpers.InteractionDirection.eIncoming)  // If this is not an incoming call, then we are not interested.
            {
                TraceTopics.ContactResolution.note("ContactResolutionManager managing incoming call, no actions taken");
                return;
            }

            bool updatePrivate = false;
            bool updatePublic = false;

            if (attributeNames != null)
            {
                // The switch only records which attributes changed. The loop stops early once both
                // public and private have been flagged, since nothing more can change.
                foreach (string attributeName in attributeNames)
                {
                    switch (attributeName)
                    {
                        case "Eic_TrackerRWPInfo":  // public
                            updatePublic = true;
                            break;
                        case "Eic_TrackerRWPPrivateInfo":  // private
                            updatePrivate = true;
                            break;
                    }
                    if (updatePrivate)
                    {
                        if (updatePublic)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // A null name list means a full refresh, so both attributes are re-read.
                updatePrivate = true;
                updatePublic = true;
            }

            if (updatePublic)
            {
                // Handle public REverse WhitePages
                string rwpInfoXML;
                if ((ConnManager.Interactions.QueryWatchedAttribute(_interaction, "Eic_TrackerRWPInfo", out rwpInfoXML) && !string.IsNullOrEmpty(rwpInfoXML)))
                {
                    ReadOnlyCollection<ReverseWhitepagesInfo> infoCollection = GetPublicReverseWhitepages(rwpInfoXML);

                    // A definitive entry is resolved directly and the rest of the batch is not
                    // cached. Without a definitive entry, the whole batch is cached and the cache
                    // decides whether auto-resolution happens.
                    ReverseWhitepagesInfo def = FindDefinitiveResolutionCandidate(infoCollection);

                    if (def != null)               // We found a candidate
                    {
                        Resolve(def);
                    }
                    else                           // Either this is the initial insertion or a follow on update
                    {
                        AddPublicContacts(infoCollection);      // Keep track of all the possibilities
                        OnContactsAdded(EventArgs.Empty);       // Raise the event for other modules that are interested in the RWPInfo
                    }
                }
            }

            if (updatePrivate)
            {
                // Handle private Reverse WhitePages
                string rwpInfoXMLPrivate;
                if ((ConnManager.Interactions.QueryWatchedAttribute(_interaction, "Eic_TrackerRWPPrivateInfo", out rwpInfoXMLPrivate) && !string.IsNullOrEmpty(rwpInfoXMLPrivate)))
                {
                    ReadOnlyCollection<ReverseWhitepagesInfo> infoCollection = GetPrivateReverseWhitepages(rwpInfoXMLPrivate);

                    ReverseWhitepagesInfo def = FindDefinitiveResolutionCandidate(infoCollection);

                    if (def != null)               // We found a candidate
                    {
                        Resolve(def);
                    }
                    else
                    {
                        AddPrivateContacts(infoCollection);     // Keep track of all the possibilities
                        OnContactsAdded(EventArgs.Empty);       // Raise the event for other modules that are interested in the RWPInfo
                    }
                }
            }

        }

        /// <summary>
        /// Add contacts to the cache that we use to resolve from
        /// </summary>
        /// <param name="rwpInfo">The collection of private entries for the calling number</param>
        public void AddPrivateContacts(ReadOnlyCollection<ReverseWhitepagesInfo> rwpInfo)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                if (rwpInfo == null)
                {
                    TraceTopics.ContactResolution.verbose("Parameter \"rwpInfo\" was null, returning");
                    return;
                }

                bool added = false;

                foreach (ReverseWhitepagesInfo reverseWhitepagesInfo in rwpInfo)
                {
                    lock (_RwpInfoCachePrivateLock)
                    {
                        // The cache key is IndividualId when present, otherwise DisplayName. An
                        // entry keyed by name and a later entry for the same contact keyed by id
                        // are stored as two separate candidates.
                        if (!String.IsNullOrEmpty(reverseWhitepagesInfo.IndividualInfo.IndividualId))
                        {
                            if (!_RwpInfoCachePrivate.ContainsKey(reverseWhitepagesInfo.IndividualInfo.IndividualId))
                            {
                                TraceTopics.ContactResolution.verbose("Adding Contact to private cache.  {}", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                                _RwpInfoCachePrivate.Add(reverseWhitepagesInfo.IndividualInfo.IndividualId, reverseWhitepagesInfo);
                                added = true;
                            }
                            else
                            {
                                TraceTopics.ContactResolution.verbose("Contact {} already in private cache.  Not adding.", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                            }
                        }
                        else if (!String.IsNullOrEmpty(reverseWhitepagesInfo.GeneralInfo.DisplayName))
                        {
                            if (!_RwpInfoCachePrivate.ContainsKey(reverseWhitepagesInfo.GeneralInfo.DisplayName))
                            {
                                TraceTopics.ContactResolution.verbose("Adding Contact to private cache.  {}", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                                _RwpInfoCachePrivate.Add(reverseWhitepagesInfo.GeneralInfo.DisplayName, reverseWhitepagesInfo);
                                added = true;
                            }
                            else
                            {
                                TraceTopics.ContactResolution.verbose("Contact {} already in private cache.  Not adding.", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                                // A display-name duplicate still counts as added in the private
                                // cache, so the resolution state is recomputed anyway. The public
                                // cache does not do this, so a repeated public display-name entry
                                // triggers no recomputation.
                                added = true; // Still want to raise events and log.
                            }
                        }
                        else
                        {
                            TraceTopics.ContactResolution.warning("Contact has no IndividualId and no Display Name.  Not adding to private cache.  Contact details: {}", reverseWhitepagesInfo.ToString());
                        }
                    }
                }

                if (added)
                {

                    UpdateResolutionState();
                }
            }
        }

        /// <summary>
        /// Add public contacts to the cache that we use to resolve from
        /// </summary>
        /// <param name="rwpInfo">The collection of public entries for the calling number</param>
        public void AddPublicContacts(ReadOnlyCollection<ReverseWhitepagesInfo> rwpInfo)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                if (rwpInfo == null)
                {
                    TraceTopics.ContactResolution.verbose("Parameter \"rwpInfo\" was null, returning");
                    return;
                }

                bool added = false;

                foreach (ReverseWhitepagesInfo reverseWhitepagesInfo in rwpInfo)
                {
                    lock (_RwpInfoCachePublicLock)
                    {
                        // The keying rule matches the private cache: IndividualId first, then
                        // DisplayName. Entries with neither are logged and dropped.
                        if (!String.IsNullOrEmpty(reverseWhitepagesInfo.IndividualInfo.IndividualId))
                        {
                            if (!_RwpInfoCachePublic.ContainsKey(reverseWhitepagesInfo.IndividualInfo.IndividualId))
                            {
                                TraceTopics.ContactResolution.verbose("Adding Contact to public cache.  {}", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                                _RwpInfoCachePublic.Add(reverseWhitepagesInfo.IndividualInfo.IndividualId, reverseWhitepagesInfo);
                                added = true;
                            }
                            else
                            {
                                TraceTopics.ContactResolution.verbose("Contact {} already in public cache.  Not adding.", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                            }
                        }
                        else if (!String.IsNullOrEmpty(reverseWhitepagesInfo.GeneralInfo.DisplayName))
                        {
                            if (!_RwpInfoCachePublic.ContainsKey(reverseWhitepagesInfo.GeneralInfo.DisplayName))
                            {
                                TraceTopics.ContactResolution.verbose("Adding Contact to public cache.  {}", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                                _RwpInfoCachePublic.Add(reverseWhitepagesInfo.GeneralInfo.DisplayName, reverseWhitepagesInfo);
                                added = true;
                            }
                            else
                            {
                                TraceTopics.ContactResolution.verbose("Contact {} already in public cache.  Not adding.", reverseWhitepagesInfo.GeneralInfo.DisplayName);
                            }
                        }
                        else
                        {
                            TraceTopics.ContactResolution.warning("Contact has no IndividualId and no Display Name.  Not adding to public cache.  Contact details: {}", reverseWhitepagesInfo.ToString());
                        }
                    }
                }
                if (added)
                {
                    UpdateResolutionState();
                }
            }
        }

        /// <summary>
        /// Finds the first definitive ReverseWhitepagesInfo match in the collection
        /// </summary>
        /// <returns>Returns first ReverseWhitepagesInfo whose IsDefinitive result is true. null if there are none.</returns>
        private ReverseWhitepagesInfo FindDefinitiveResolutionCandidate(ReadOnlyCollection<ReverseWhitepagesInfo> infoCollection)
        {
            // Search entries for a definitive entry
            foreach (ReverseWhitepagesInfo entry in infoCollection)
            {
                // A null IsDefinitiveResult is treated as not definitive. Only an explicit true
                // selects an entry, and the first such entry in collection order wins.
                if (entry.GeneralInfo.IsDefinitiveResult != null)
                {
                    if (entry.GeneralInfo.IsDefinitiveResult.Value == true)
                    {
                        return entry;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Do any EnableResolution actions and log correctly.
        /// </summary>
        private void UpdateResolutionState()
        {
            // Auto-resolution is skipped only when there are at least two cached candidates and
            // the private count is not exactly one. A single private match always wins, even if
            // public matches exist. For example, 1 private and 3 public entries resolve to the
            // private contact, while 2 private and 0 public entries wait for the agent to choose.
            if ((PrivateCount + PublicCount) > 1 && PrivateCount != 1)   // Prefer public resolution over multiple private matches
            {
                EnableResolution(true);  // more than one choice, allow selection
            }
            else    // Only one possibility - use it regardless
            {
                EnableResolution(false);  // will resolve automatically below

                // This branch is reached with a total of zero or one entries, or with exactly one
                // private entry. With zero entries neither branch fires, IsResolved becomes true,
                // and no resolution event is raised.
                if (PrivateCount == 1)
                {
                    TraceTopics.ContactResolution.status("Resolving to private contact.");
                    List<ReverseWhitepagesInfo> cacheList;
                    // The private values are copied here while the private lock is held, the same
                    // lock that adding private contacts takes.
                    lock (_RwpInfoCachePrivateLock)
                    {
                        cacheList = new List<ReverseWhitepagesInfo>(_RwpInfoCachePrivate.Values);
                        if (cacheList.Count > 0)
                        {
                            OnContactResolutionChanged(this.Interaction.ID, cacheList[0].IndividualInfo.IndividualId, cacheList[0].OrganizationInfo.OrganizationId, cacheList[0].LocationInfo.LocationId);
                        }
                    }
                }
                else if (PublicCount > 0)
                {

                    TraceTopics.ContactResolution.status("Resolving to public contact.");
                    List<ReverseWhitepagesInfo> cacheList;
                    // When there is a single public entry, the first value of the copied list is
                    // reported. Dictionary value order is not guaranteed, so "first" is only
                    // meaningful when the count is one.
                    lock (_RwpInfoCachePublicLock)
                    {
                        cacheList = new List<ReverseWhitepagesInfo>(_RwpInfoCachePublic.Values);
                        if (cacheList.Count > 0)
                        {
                            OnContactResolutionChanged(this.Interaction.ID, cacheList[0].IndividualInfo.IndividualId, cacheList[0].OrganizationInfo.OrganizationId, cacheList[0].LocationInfo.LocationId);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Raises the contact resolution event
        /// </summary>
        /// <param name="interactionId">The ID of the affected interaction.</param>
        /// <param name="individualId">The id of the individual to whom the interaction was resolved, possibly null.</param>
        /// <param name="organizationId">The id of the organization to which the interaction was resolved, possibly null.</param>
        /// <param name="locationId">The id of the location to which the interaction was resolved, possibly null.</param>
        private void OnContactResolutionChanged(long interactionId, string individualId, string organizationId, string locationId)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                // Copy to a temporary variable to be thread-safe. 
                EventHandler<ContactResolutionChangedEventArgs> resolutionChanged = ContactResolutionChanged;
                TraceTopics.ContactResolution.note("OnContactResolutionChanged called with InteractionId: {}, IndivId: {}, OrgId {}, LocId {}.", interactionId, individualId, organizationId, locationId);

                if (resolutionChanged != null)
                {
                    // This is a static event, so every subscriber receives resolutions for all
                    // interactions and must filter by interactionId.
                    resolutionChanged(this, new ContactResolutionChangedEventArgs(interactionId, individualId, organizationId, locationId));
                }
            }
        }

        /// <summary>
        /// Attempt to resolve the specified rwp info with the tracker.  It will notify the tracker to make a determination that the current number is the best customer.
        /// </summary>
        /// <param name="rwpInfo">Rwp info to resolve.</param>
        public void Resolve(ReverseWhitepagesInfo rwpInfo)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                // Unlike the Individual overload, a null argument here throws instead of
                // returning.
                if (rwpInfo == null)
                {
                    TraceTopics.ContactResolution.verbose("Parameter \"rwpInfo\" was null.  Throwing ArgumentNullException.");
                    throw new ArgumentNullException("rwpInfo");
                }

                TraceTopics.ContactResolution.status("Attempting to resolve interaction {} to {}.", _interaction.ID, rwpInfo.GeneralInfo.DisplayName);

                // Need to check to see if ConnMgr.Up to ensure that we have a connection.
                InitializeTrackerSearch();
                if (_TrackerSearch != null)
                {
                    // When the connection is down, the method returns silently with no trace and
                    // no message box. This differs from the uninitialized-tracker case below.
                    if (ConnManager.Up)
                    {
                        try
                        {
                            // Replicate is cleared on the caller's object before the async
                            // resolve. The same instance comes back as UserState in the completion
                            // handler.
                            rwpInfo.GeneralInfo.Replicate = false;
                            // Completion runs in ResolveInteractionCompleted. That handler sets
                            // the remote name and raises the resolution event only when no error
                            // is reported.
                            _TrackerSearch.ResolveInteractionAsync(new InteractionId(_interaction.ID), rwpInfo, true, ResolveInteractionCompleted, rwpInfo);
                        }
                        catch (IceLibException iceLibException)
                        {
                            TraceTopics.ContactResolution.exception(iceLibException, "Could not resolve interaction {} because an IceLibException was thrown.  Message:  {}.", this.Interaction, iceLibException.Message);
                            LocalizedMessageBox.Show(Localization.LoadString("TRACKER_RWP_ERROR_RESOLVING_CONTACT"));
                        }
                    }
                }
                else
                {
                    TraceTopics.ContactResolution.error("Could not resolve interaction.  The Tracker resolve component was not initialized.");
                    LocalizedMessageBox.Show(Localization.LoadString("TRACKER_RWP_ERROR_RESOLVING_CONTACT"));
                }
            }
        }

        /// <summary>
        /// Resolve to a specific individual that was not selected through resolution.
        /// </summary>
        /// <param name="individual">The individual to resolve to.</param>
        public void Resolve(Individual individual)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                if (individual == null)
                {
                    TraceTopics.ContactResolution.status("Parameter \"individual\" was null");
                    return;
                }
                ReverseWhitepagesInfo rwpInfo = new ReverseWhitepagesInfo();
                rwpInfo.IndividualInfo.IndividualId = individual.IndividualId;
                // A missing individual type is stored as -1.
                rwpInfo.IndividualInfo.IndividualTypeId = individual.IndividualTypeId != null ? individual.IndividualTypeId.Value : -1L;
                rwpInfo.IndividualInfo.FirstName = individual.FirstName;
                rwpInfo.IndividualInfo.MiddleName = individual.MiddleName;
                rwpInfo.IndividualInfo.LastName = individual.LastName;
                rwpInfo.GeneralInfo.IsPrivate = individual.IsPrivate;
                // The display name is built by joining the three name parts with single spaces. A
                // null or empty middle name therefore leaves two adjacent spaces, for example "Ann
                // Lee".
                rwpInfo.GeneralInfo.DisplayName = individual.FirstName + " " + individual.MiddleName + " " + individual.LastName;

                // The entry goes to the private cache only when IsPrivate is explicitly true. Null
                // or false sends it to the public cache. An existing entry with the same id is
                // kept, not replaced.
                if (rwpInfo.GeneralInfo.IsPrivate != null && rwpInfo.GeneralInfo.IsPrivate.Value)
                {
                    lock (_RwpInfoCachePrivateLock)
                    {
                        // If IndividualId is null, Dictionary throws ArgumentNullException here.
                        if (!_RwpInfoCachePrivate.ContainsKey(rwpInfo.IndividualInfo.IndividualId))
                        {
                            _RwpInfoCachePrivate.Add(rwpInfo.IndividualInfo.IndividualId, rwpInfo);
                        }
                    }
                }
                else
                {
                    lock (_RwpInfoCachePublicLock)
                    {
                        if (!_RwpInfoCachePublic.ContainsKey(rwpInfo.IndividualInfo.IndividualId))
                        {
                            _RwpInfoCachePublic.Add(rwpInfo.IndividualInfo.IndividualId, rwpInfo);
                        }
                    }
                }

                if (rwpInfo != null)
                {
                    Resolve(rwpInfo);
                }
                else
                {
                    TraceTopics.ContactResolution.error("rwpinfo was null.  Unable to resolve");
                }
            }
        }

        #endregion

        #region Async Control Methods

        /// <summary>
        /// Handles the ResolveInteractionCompleted event of the ResolveInteractionCompleted control.  This method will check for an error in the completed event.  If no error was found, it will set the remote name attribute for the interaction.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments passed through the event.  This argument will contain the RWPInfo object for the selected conact.</param>
        private void ResolveInteractionCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On failure the agent sees a message box and the interaction's resolution state is
            // left unchanged.
            if (e.Error != null)
            {
                LocalizedMessageBox.Show(Localization.LoadString("TRACKER_RWP_ERROR_RESOLVING_CONTACT"));

                TraceTopics.ContactResolution.error("Could not complete contact resolution.  Error was: {}", e.Error.Message);
                return;
            }
            // UserState carries the rwpInfo passed into ResolveInteractionAsync. Any other type
            // leaves the remote name unchanged.
            ReverseWhitepagesInfo rwpInfo = e.UserState as ReverseWhitepagesInfo;

            if (rwpInfo != null)
            {
                ConnManager.Interactions.SetAttribute(this.Interaction, "Eic_RemoteName", rwpInfo.GeneralInfo.DisplayName);
                // A successful resolve marks the interaction resolved before listeners are told,
                // so handlers see IsResolved as true.
                EnableResolution(false);
                OnContactResolutionChanged(this.Interaction.ID, rwpInfo.IndividualInfo.IndividualId, rwpInfo.OrganizationInfo.OrganizationId, rwpInfo.LocationInfo.LocationId);
                TraceTopics.ContactResolution.verbose("Interaction with ID {} was successfully resolved to {}.", this.Interaction, rwpInfo.GeneralInfo.DisplayName);
            }
            else
            {
                TraceTopics.ContactResolution.warning("RWPInfo was not passed back from the async call to ReverseWhitepagesLookup.  RemoteName attribute will not be updated.");
            }
        }

        /// <summary>
        /// Gets the private reverse whitepages results.
        /// </summary>
        /// <param name="xmlResultRows">String containing xml result rows.</param>
        /// <returns>Collection of private reverse whitepages results.</returns>
        private ReadOnlyCollection<ReverseWhitepagesInfo> GetPrivateReverseWhitepages(string xmlResultRows)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                var rwpResults = new Collection<ReverseWhitepagesInfo>();
                try
                {
                    // Leading '0' and '1' characters are stripped before parsing. If the remainder
                    // is empty, an empty collection comes back and nothing is deserialized.
                    xmlResultRows = xmlResultRows.TrimStart('0', '1'); // Remove unwanted characters at the beginning of the string. To get an XmlSerializer deserialized to work, you need to have perfectly valid XML in the string.
                    if (string.IsNullOrEmpty(xmlResultRows))
                    {
                        TraceTopics.ContactResolution.verbose("Empty or null xml string.  Nothing to parse.");
                        return new ReadOnlyCollection<ReverseWhitepagesInfo>(rwpResults);
                    }

                    using (var stringReader = new StringReader(xmlResultRows))
                    {
                        try
                        {
                            // Any parse failure is logged and swallowed, and the collection
                            // returned holds only the rows read before the failure.
                            var rwpResultSet = (RWPResultSet)serializer.Deserialize(stringReader);
                            if (rwpResultSet != null && rwpResultSet.Results != null)
                            {
                                foreach (var rwpResultXml in rwpResultSet.Results)
                                {
                                    TraceTopics.ContactResolution.verbose("Adding rwpResultXML to rwpResults:  {}", rwpResultXml);
                                    rwpResults.Add(new ReverseWhitepagesInfo(rwpResultXml));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.ContactResolution.exception(ex, "Deserializing XML");
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactResolution.exception(ex, "Deserializing");
                }

                return new ReadOnlyCollection<ReverseWhitepagesInfo>(rwpResults);
            }
        }

        /// <summary>
        /// Gets the public reverse whitepages results.
        /// </summary>
        /// <param name="xmlResultRows">String containing xml result rows.</param>
        /// <returns>Collection of public reverse whitepages results.</returns>
        private ReadOnlyCollection<ReverseWhitepagesInfo> GetPublicReverseWhitepages(string xmlResultRows)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                var rwpResults = new Collection<ReverseWhitepagesInfo>();
                try
                {
                    // This has the same leading-character trim as the private path. Any prefix
                    // character other than '0' or '1' stays in the string, and the serializer then
                    // fails on it; that failure is logged inside this method, which still returns
                    // whatever was collected before it.
                    xmlResultRows = xmlResultRows.TrimStart('0', '1'); // Remove unwanted characters at the beginning of the string. To get an XmlSerializer deserialized to work, you need to have perfectly valid XML in the string.
                    if (string.IsNullOrEmpty(xmlResultRows))
                    {
                        TraceTopics.ContactResolution.verbose("Empty or null xml string.  Nothing to parse.");
                        return new ReadOnlyCollection<ReverseWhitepagesInfo>(rwpResults);
                    }

                    using (var stringReader = new StringReader(xmlResultRows))
                    {
                        try
                        {
                            var rwpResultSet = (RWPResultSet)serializer.Deserialize(stringReader);
                            if (rwpResultSet != null && rwpResultSet.Results != null)
                            {
                                foreach (var rwpResultXml in rwpResultSet.Results)
                                {
                                    TraceTopics.ContactResolution.verbose("Adding rwpResultXML to rwpResults:  {}", rwpResultXml);
                                    rwpResults.Add(new ReverseWhitepagesInfo(rwpResultXml));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.ContactResolution.exception(ex, "Deserializing XML");
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactResolution.exception(ex, "Deserializing");
                }

                return new ReadOnlyCollection<ReverseWhitepagesInfo>(rwpResults);
            }
        }

        /// <summary>
        /// An unknown node is discovered in the xml.  Log a message to trace.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments passed through the event.</param>
        private static void RWPResultsXml_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            TraceTopics.ContactResolution.note("Found unknown node in xml:  Name = {}, Text = {}", e.Name, e.Text);
        }

        /// <summary>
        /// An unknown attribute is discovered in the xml.  Log a message to trace.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments passed through the event.</param>
        private static void RWPResultsXml_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            TraceTopics.ContactResolution.note("Found unknown attribute in xml:  Name = {}, Value = {}", e.Attr.Name, e.Attr.Value);
        }

        #endregion

    }
}
