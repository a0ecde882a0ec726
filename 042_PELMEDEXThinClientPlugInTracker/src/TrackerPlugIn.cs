/*
 * Acts as the Tracker plug-in for the thin client, with all its state held in static fields that
 * the plug-in instance and the static helpers share. Initialize, guarded by a lock and a flag,
 * registers the contact-properties and contact-resolution menu providers and creates the admin,
 * user and search service objects on the client's IceLib session. It then checks the Tracker
 * license and, if one is granted, starts a background load of user rights, the signed-in user's
 * individual record and the attribute type lists. Most lookup-list properties fetch from the
 * Tracker server on first access while the connection is up and keep the result for later calls;
 * the attribute type lists are filled only by that background load. Name/id helpers search those
 * caches, and the organization-properties helpers chain asynchronous detail requests that end in a
 * modal dialog. Initialize must run before any fetch, because the service objects stay null until
 * it does.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Directory;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.IceLib.People;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    #region class TrackerPlugIn

    /// <summary>
    /// Keeps every cache and service object in static fields, so all instances and all callers in
    /// the process share one set of Tracker data and one set of service objects.
    /// </summary>
    public class TrackerPlugIn : APluginTransition
    {
        #region Constructor(s)

        #endregion

        #region Member Variables

        internal const string TrackerDirectoryPageCategory = "Directory";
        internal const string TrackerDirectoryPageCategoryEx = "eDirectoryCategoryTracker";

        /// <summary>
        /// Read and written only inside the lock on _SyncRoot in Initialize. It is set after every
        /// setup step has finished, so an exception thrown before that point leaves it false, and
        /// the next Initialize call repeats the whole setup, including provider registration.
        /// </summary>
        private static bool _Initialized = false;

        private static readonly object _SyncRoot = new object();
        /// <summary>
        /// Each of these locks is taken only around the assignment of its matching attribute type
        /// field in InitAttributeTypes; the getters for those fields read them without taking any
        /// lock.
        /// </summary>
        private static readonly object _AllAttributesLock = new object();
        private static readonly object _IndividualAttributesLock = new object();
        private static readonly object _OrganizationAttributesLock = new object();
        private static readonly object _LocationAttributesLock = new object();
        private static readonly object _InteractionAttributesLock = new object();

        /// <summary>
        /// For these caches, null means "not fetched yet", and the matching getter fetches on its
        /// next access. A non-null value, even an empty collection left by a failed fetch, is
        /// returned as-is without another request.
        /// </summary>
        private static Collection<OrganizationView> _Organizations;
        private static Collection<IndividualType> _IndividualTypes;
        private static Collection<AddressType> _AddressTypes;
        private static Collection<InteractionAddressType> _InteractionAddressTypes;
        private static Collection<InteractionAddressSubtype> _InteractionAddressSubtypes;
        /// <summary>
        /// These attribute type caches are filled only by InitAttributeTypes on the background
        /// initialization thread. Until it sets them, their getters hand out a new empty collection
        /// instead.
        /// </summary>
        private static Collection<TrackerAttributeType> _AttributeTypes;
        private static Collection<TrackerAttributeType> _OrganizationAttributeTypes;
        private static Collection<TrackerAttributeType> _LocationAttributeTypes;
        private static Collection<TrackerAttributeType> _IndividualAttributeTypes;
        private static Collection<TrackerAttributeType> _InteractionAttributeTypes;
        private static Collection<OrganizationType> _OrganizationTypes;
        private static Collection<Title> _Titles;

        /// <summary>
        /// Created in Initialize and null before it runs. Every lazy getter and lookup helper below
        /// reaches the server through one of these three objects.
        /// </summary>
        private static TrackerAdmin _TrackerAdmin;
        private static TrackerUser _TrackerUser;
        private static TrackerSearch _TrackerSearch;

        private static TrackerContactProperties _TrackerContactProperties;
        private static TrackerContactResolutionToolStripMenuContent _TrackerContactResolutionToolStripMenuContent;

        /// <summary>
        /// Three states: null means the license has not been checked yet or the last check threw,
        /// and true or false is the cached answer. False is also cached when the connection was
        /// down during the check, so later calls return false without asking again.
        /// </summary>
        private static System.Nullable<bool> _HasTrackerLicense = null;

        /// <summary>
        /// Built when the type is first used. Its items are added in Initialize, whether or not the
        /// license check passed.
        /// </summary>
        private static TrackerMainMenu _TrackerMenu = new TrackerMainMenu();
        
        /// <summary>
        /// Both fields are set by InitializeTrackerData on the background thread and stay null
        /// until that finishes, or indefinitely if the license check failed or the connection was
        /// down.
        /// </summary>
        private static UserTrackerRightsSettings _TrackerRights;
        private static ICUserIndividualInformation _ICUserInfo;

        private static TrackerInteractionMenuItemActionWatcher _TrackerInteractionMenuItemActionWatcher;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null before Initialize has run. The lazy getters below call through this
        /// property and so depend on that order.
        /// </summary>
        public static TrackerAdmin TrackerAdmin
        {
            get { return _TrackerAdmin; }
        }

        public static TrackerUser TrackerUser
        {
            get { return _TrackerUser; }
        }

        public static TrackerSearch TrackerSearch
        {
            get { return _TrackerSearch; }
        }

        /// <summary>
        /// Null until the background initialization has called InitializeUserTrackerRights.
        /// </summary>
        public static UserTrackerRightsSettings TrackerRights
        { 
            get { return _TrackerRights; }
        }

        public static ICUserIndividualInformation ICUserInfo
        { 
            get { return _ICUserInfo; }
        }

		/// <summary>
		/// Builds a new collection on every access. It first looks for the organization type whose
		/// name matches the localized prospect name, ignoring case, then for the customer name, and
		/// keeps the first match of each. For example, types {Customer, Vendor, Prospect} give
		/// [Prospect, Customer] in that order. If either name has no match, the count is below two
		/// and the full OrganizationTypes list is returned instead.
		/// </summary>
		public static System.Collections.ObjectModel.Collection<OrganizationType> SalesForceOrganizationTypes
		{
			get
			{
				Collection<OrganizationType> salesForceTypes = new Collection<OrganizationType>();

				// Read once into a local so both loops scan the same collection and the lazy
				// getter is entered only once for them.
				Collection<OrganizationType> ptypes = OrganizationTypes;

				// search for "Prospect"
				foreach (OrganizationType org in ptypes)
				{
					// The localized name is loaded again on each loop pass. The comparison ignores
					// case, so "prospect" and "PROSPECT" both match.
					if (string.Equals(org.Name, Localization.LoadString("SALESFORCE_ORGTYPE_PROSPECT"), StringComparison.OrdinalIgnoreCase))
					{
						salesForceTypes.Add(org);
						break;
					}
				}
				// search for "Customer"
				foreach (OrganizationType org in ptypes)
				{
					if (string.Equals(org.Name, Localization.LoadString("SALESFORCE_ORGTYPE_CUSTOMER"), StringComparison.OrdinalIgnoreCase))
					{
						salesForceTypes.Add(org);
						break;
					}
				}

				// If the count !=2, return the complete set of organization types.
				// Otherwise, return the matched pairs

				if (salesForceTypes.Count == 2)
				{
					return salesForceTypes;
				}

				// Reads the getter again rather than reusing ptypes. Once the first read has
				// cached the list, this returns the same cached collection.
				return OrganizationTypes;
			}
		}

		/// <summary>
		/// Scans the address types for the first name equal to the localized business string,
		/// ignoring case, and returns its id. It returns -1 when nothing matches, so callers must
		/// treat -1 as "not found" rather than as an id.
		/// </summary>
		public static long BusinessAddressTypeId
		{
			get
			{
				foreach (AddressType addressType in AddressTypes)
				{
					if (string.Equals(addressType.Name, Localization.LoadString("STANDARD_ADDRESSTYPE_BUSINESS"), StringComparison.OrdinalIgnoreCase))
					{
						// Id is a nullable value, and .Value is read only after a name match.
						return (long) addressType.Id.Value;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Matches interaction address subtypes against the same localized business string that
		/// BusinessAddressTypeId uses, and returns -1 when no subtype has that name.
		/// </summary>
		public static long BusinessInteractionAddressSubtypeId
		{
			get
			{
				foreach (InteractionAddressSubtype iasType in InteractionAddressSubtypes)
				{
					if (string.Equals(iasType.Name, Localization.LoadString("STANDARD_ADDRESSTYPE_BUSINESS"), StringComparison.OrdinalIgnoreCase))
					{
						return iasType.Id.Value;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Same first-match, case-insensitive scan as the business lookups, over interaction
		/// address types and the localized phone name; -1 means no match.
		/// </summary>
		public static long PhoneInteractionAddressTypeId
		{
			get
			{
				foreach (InteractionAddressType iaType in InteractionAddressTypes)
				{
					if (string.Equals(iaType.Name, Localization.LoadString("STANDARD_INTERACTIONADDRESSTYPE_PHONE"), StringComparison.OrdinalIgnoreCase))
					{
						return iaType.Id.Value;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Fax counterpart of PhoneInteractionAddressTypeId, with the same -1 result when no name
		/// matches.
		/// </summary>
		public static long FaxInteractionAddressTypeId
		{
			get
			{
				foreach (InteractionAddressType iaType in InteractionAddressTypes)
				{
					if (string.Equals(iaType.Name, Localization.LoadString("STANDARD_INTERACTIONADDRESSTYPE_FAX"), StringComparison.OrdinalIgnoreCase))
					{
						return iaType.Id.Value;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Email counterpart of PhoneInteractionAddressTypeId, with the same -1 result when no name
		/// matches.
		/// </summary>
		public static long EmailInteractionAddressTypeId
		{
			get
			{
				foreach (InteractionAddressType iaType in InteractionAddressTypes)
				{
					if (string.Equals(iaType.Name, Localization.LoadString("STANDARD_INTERACTIONADDRESSTYPE_EMAIL"), StringComparison.OrdinalIgnoreCase))
					{
						return iaType.Id.Value;
					}
				}
				return -1;
			}
		}

        /// <summary>
        /// Returns the first address type whose nullable Id equals the argument, comparing through
        /// lifted equality so an entry with a null Id never matches. It returns null when no entry
        /// has the id. Reaching AddressTypes may trigger the server fetch.
        /// </summary>
        public static AddressType GetAddressType(long addressTypeId)
        {
            foreach (AddressType addressType in AddressTypes)
            {
                if (addressType.Id == addressTypeId)
                {
                    return addressType;
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match search over interaction address types; returns null when the id is
        /// absent.
        /// </summary>
        public static InteractionAddressType GetInteractionAddressType(long interactionAddressTypeId)
        {
            foreach (InteractionAddressType iaType in InteractionAddressTypes)
            {
                if (iaType.Id == interactionAddressTypeId)
                {
                    return iaType;
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match search over interaction address subtypes; returns null when the id is
        /// absent.
        /// </summary>
        public static InteractionAddressSubtype GetInteractionAddressSubtype(long interactionAddressSubtypeId)
        {
            foreach (InteractionAddressSubtype iaSubType in InteractionAddressSubtypes)
            {
                if (iaSubType.Id == interactionAddressSubtypeId)
                {
                    return iaSubType;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs when the BeginInvoke started in Initialize finishes. EndInvoke completes that
        /// asynchronous delegate call and rethrows any exception that escaped
        /// InitializeTrackerData, so such a failure is logged here instead of disappearing with the
        /// worker.
        /// </summary>
        private void InitializeTrackerDataCallback(IAsyncResult ar)
        {
            // The state object is the delegate itself, passed as the second argument to
            // BeginInvoke in Initialize, which lets this callback call EndInvoke on the right
            // instance.
            InitializeTrackerDataDelegate func = ar.AsyncState as InitializeTrackerDataDelegate;
            try
            {
                // this is really all we need to do...
                func.EndInvoke(ar);
            }
            catch (Exception err)
            {
                TraceTopics.TrackerPlugin.exception(err);
            }
        }

        /// <summary>
        /// Exists so Initialize can start InitializeTrackerData through the delegate's BeginInvoke
        /// and not block on the server calls it makes.
        /// </summary>
        private delegate void InitializeTrackerDataDelegate();

        /// <summary>
        /// Runs on a background thread after a successful license check. In order, it sets the
        /// admin client's user id, starts watching rights, loads the signed-in user's individual
        /// information, and then loads the attribute types, which happens even when the individual
        /// lookup returned null. If the connection is down, nothing is loaded, and this class never
        /// starts the load again.
        /// </summary>
        private static void InitializeTrackerData()
        {
            using (TraceTopics.TrackerPlugin.scope("InitializeTrackerData"))
            {
                if (ConnManager.Up)
                {
					// Replaces the user id that Initialize set on the admin client with the
					// session's user id; the user and search clients keep the value set in
					// Initialize.
					_TrackerAdmin.TransactionClient.TransactionSettingsGlobalScope.UserId = ConnManager.Session.UserId;

					InitializeUserTrackerRights();

                    TraceTopics.TrackerPlugin.status("Initializing ICUserInfo.");
                    // A null result leaves _ICUserInfo null, and AddRelatedInteractionsTab then
                    // returns null without adding a tab.
                    _ICUserInfo = _TrackerUser.GetICUserIndividualInformation(ConnManager.Session.UserId);
                    if (_ICUserInfo != null)
                    {
                        TraceTopics.TrackerPlugin.status("ICUserInfo is:  IndivId: {}, LocId: {}, OrgId: {}", _ICUserInfo.IndividualId, _ICUserInfo.OrganizationId, _ICUserInfo.LocationId);
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Could not initialize ICUserInfo.");
                    }
                    InitAttributeTypes();
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be initializing Tracker data at this time.");
                }
            }
        }

        /// <summary>
        /// On first access with the connection up, stores an empty collection and starts an
        /// asynchronous search, so this call returns that empty placeholder.
        /// SearchOrganizationsCompleted later replaces the field with the results, and only
        /// accesses after that see them. For example, a first call returns 0 items, and a call
        /// after completion returns the found organizations.
        /// </summary>
        public static Collection<OrganizationView> Organizations
        {
            get
            {
                if (_Organizations == null)
                {
                    if (ConnManager.Up)
                    {
                        TraceTopics.TrackerPlugin.status("Retrieving Organations from the Tracker database synchronously");
                        // Setting a non-null placeholder before the search starts gives callers a
                        // collection to enumerate, and it stops a second search from starting
                        // while the first is pending. Any failure puts the field back to null so
                        // the next access searches again.
                        _Organizations = new Collection<OrganizationView>();
                        GetOrganizations();
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving Organations at this time.");
                    }
                }

                return _Organizations;
            }
        }

        /// <summary>
        /// Assigns an empty collection before the request, so an IceLibException leaves that empty
        /// collection cached, and later accesses return it without retrying. When the connection is
        /// down the field stays null, null is returned, and the next access tries again.
        /// </summary>
        public static Collection<AddressType> AddressTypes
        {
            get
            {
                if (_AddressTypes == null)
                {
                    if (ConnManager.Up)
                    {
                        _AddressTypes = new Collection<AddressType>();
                        TraceTopics.TrackerPlugin.note("Retrieving AddressTypes from Tracker database");
                        try
                        {
                            _AddressTypes = TrackerAdmin.GetAddressTypes();
                        }
                        catch (IceLibException err)
                        {
                            TraceTopics.TrackerPlugin.error("Caught exception during GetAddressTypes().  Message:  {}", err.Message);

                            foreach (AddressType type in _AddressTypes)
                            {
                                TraceTopics.TrackerPlugin.note("Retrieved GetAddressTypes: {}", type.Name);
                            }
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "Caught exception during GetInteractionAddressTypes().  Message:  {}", exc.Message);
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving AddressTypes at this time.");
                    }
                }
                return _AddressTypes;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as AddressTypes. An IceLibException leaves the empty
        /// placeholder cached; other exceptions are logged and rethrown.
        /// </summary>
        public static Collection<InteractionAddressType> InteractionAddressTypes
        {
            get
            {
                if (_InteractionAddressTypes == null)
                {
                    if (ConnManager.Up)
                    {
                        _InteractionAddressTypes = new Collection<InteractionAddressType>();
                        TraceTopics.TrackerPlugin.note("Retrieving InteractionAddressTypes from Tracker database");
                        try
                        {
                            _InteractionAddressTypes = TrackerAdmin.GetInteractionAddressTypes();

                            // Lets ensure we did get a result from the server.
                            foreach (InteractionAddressType type in _InteractionAddressTypes)
                            {
                                TraceTopics.TrackerPlugin.note("Retrieved InteractionAddressType: {}", type.Name);
                            }
                        }
                        catch (IceLibException err)
                        {
                            TraceTopics.TrackerPlugin.error("Caught exception during GetInteractionAddressTypes().  Message:  {}", err.Message);
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "Caught exception during GetInteractionAddressTypes().  Message:  {}", exc.Message);
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving InteractionAddressTypes at this time.");
                    }
                }
                return _InteractionAddressTypes;
            }
        }

        /// <summary>
        /// Follows the same lazy fetch-once pattern for interaction address subtypes, with the same
        /// placeholder and rethrow behavior.
        /// </summary>
        public static Collection<InteractionAddressSubtype> InteractionAddressSubtypes
        {
            get
            {
                if (_InteractionAddressSubtypes == null)
                {
                    if (ConnManager.Up)
                    {
                        _InteractionAddressSubtypes = new Collection<InteractionAddressSubtype>();
                        TraceTopics.TrackerPlugin.note("Retrieving InteractionAddressSubtypes from Tracker database");
                        try
                        {
                            _InteractionAddressSubtypes = TrackerAdmin.GetInteractionAddressSubtypes();

                            // Lets ensure we did get a result from the server.
                            foreach (InteractionAddressSubtype type in _InteractionAddressSubtypes)
                            {
                                TraceTopics.TrackerPlugin.note("Retrieved InteractionAddressSubtype: {}", type.Name);
                            }
                        }
                        catch (IceLibException err)
                        {
                            TraceTopics.TrackerPlugin.error("Caught exception during GetInteractionAddressSubtypes().  Message:  {}", err.Message);
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "Caught exception while retrieving GetInteractionAddressSubtypes from Tracker database");
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving InteractionAddressSubtypes at this time.");
                    }
                }
                return _InteractionAddressSubtypes;
            }
        }

        /// <summary>
        /// Follows the same lazy fetch-once pattern for individual types. IceLib failures are
        /// logged together with the admin client's last transaction error.
        /// </summary>
        public static Collection<IndividualType> IndividualTypes
        {
            get
            {
                if (_IndividualTypes == null)
                {
                    if (ConnManager.Up)
                    {
                        _IndividualTypes = new Collection<IndividualType>();
                        TraceTopics.TrackerPlugin.note("Retrieving IndividualTypes from Tracker database");
                        try
                        {
                            _IndividualTypes = TrackerAdmin.GetIndividualTypes();

                            // Lets ensure we did get a result from the server.
                            foreach (IndividualType type in _IndividualTypes)
                            {
                                TraceTopics.TrackerPlugin.note("Retrieved IndividualType: {}", type.Name);
                            }
                        }
                        catch (IceLibException err)
                        {
                            // LastError comes from the admin's transaction client, which made the
                            // failed request.
                            TraceTopics.TrackerPlugin.exception(err, "Caught IceLib Exception while retrieving individualTypes.  TransactionBuilder error was: {}", TrackerAdmin.TransactionClient.LastError);
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "Caught exception while retrieving IndividualTypes from Tracker database");
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving IndividualTypes at this time.");
                    }
                }

                return _IndividualTypes;
            }
        }

        /// <summary>
        /// Until InitAttributeTypes has run, each access returns a new empty collection. Anything
        /// added to that collection is lost, and callers get no signal that loading is still
        /// pending.
        /// </summary>
        public static Collection<TrackerAttributeType> IndividualAttributeTypes
        {
            get
            {
                if (_IndividualAttributeTypes == null)
                {
                    return new Collection<TrackerAttributeType>();
                }
                return _IndividualAttributeTypes;
            }
        }

        public static Collection<TrackerAttributeType> OrganizationAttributeTypes
        {
            get
            {
                if (_OrganizationAttributeTypes == null)
                {
                    return new Collection<TrackerAttributeType>();
                }
                return _OrganizationAttributeTypes;
            }
        }

        public static Collection<TrackerAttributeType> LocationAttributeTypes
        {
            get
            {
                if (_LocationAttributeTypes == null)
                {
                    return new Collection<TrackerAttributeType>();
                }
                return _LocationAttributeTypes;
            }
        }

        public static Collection<TrackerAttributeType> InteractionAttributeTypes
        {
            get
            {
                if (_InteractionAttributeTypes == null)
                {
                    return new Collection<TrackerAttributeType>();
                }
                return _InteractionAttributeTypes;
            }
        }

        /// <summary>
        /// Returns the list fetched with AppliesToTypes.All. InitAttributeTypes sets this field to
        /// an empty placeholder before that fetch, so during loading, or after a failed fetch, this
        /// returns the empty placeholder.
        /// </summary>
        public static Collection<TrackerAttributeType> AllAttributeTypes
        {
            get
            {
                if (_AttributeTypes == null)
                {
                    return new Collection<TrackerAttributeType>();
                }
                return _AttributeTypes;
            }
        }

        /// <summary>
        /// Follows the same lazy fetch-once pattern for organization types;
        /// SalesForceOrganizationTypes and OrganizationTypeAsString both read through it.
        /// </summary>
        public static Collection<OrganizationType> OrganizationTypes
        {
            get
            {
                if (_OrganizationTypes == null)
                {
                    if (ConnManager.Up)
                    {
                        _OrganizationTypes = new Collection<OrganizationType>();
                        TraceTopics.TrackerPlugin.note("Retrieving OrganizationTypes from Tracker database");
                        try
                        {
                            _OrganizationTypes = TrackerAdmin.GetOrganizationTypes();

                            // Lets ensure we did get a result from the server.
                            foreach (OrganizationType type in _OrganizationTypes)
                            {
                                TraceTopics.TrackerPlugin.note("Retrieved OrganizationTypes: {}", type.Name);
                            }
                        }
                        catch (IceLibException err)
                        {
                            TraceTopics.TrackerPlugin.exception(err, "Caught IceLib Exception while retrieving OrganizationTypes.  TransactionBuilder error was: {}", TrackerAdmin.TransactionClient.LastError);
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "Caught exception while retrieving OrganizationTypes from Tracker database");
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving IndividualTypes at this time.");
                    }
                }

                return _OrganizationTypes;
            }
        }

        /// <summary>
        /// Sets a row limit of 10000 on the admin client's transaction-scope settings, then asks
        /// the search client for active organizations asynchronously, with
        /// SearchOrganizationsCompleted as the completion handler. A failure while starting the
        /// search resets _Organizations to null so the next Organizations access retries.
        /// </summary>
        private static void GetOrganizations()
        {
            _TrackerAdmin.TransactionClient.TransactionSettingsTransactionScope.RowLimit = 10000;
            if (ConnManager.Up)
            {
                try
                {
                    SearchOrganizationsFilter filter = new SearchOrganizationsFilter();
                    filter.Active = ActiveType.Active;
                    _TrackerSearch.SearchOrganizationsAsync(
						filter,
                        new EventHandler<QueryCollectionResultCompletedEventArgs<OrganizationView>>(SearchOrganizationsCompleted),
                        null
                    );
                }
                catch (IceLibException err)
                {
                    TraceTopics.TrackerPlugin.error("Caught IceLibException during BeginSearchOrganizations.  Message: {}", err.Message);
                    _Organizations = null;
                }
                catch (Exception err)
                {
                    TraceTopics.TrackerPlugin.error("Caught Exception during BeginSearchOrganizations.  Message: {}", err.Message);
                    _Organizations = null;
                }
            }
            else
            {
                TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving Organations at this time.");
            }
        }

        /// <summary>
        /// Fetches the attribute types for All, Individuals, Organizations, Locations and
        /// Interactions, in that order. An exception stops the remaining fetches and is logged
        /// without being rethrown, so fields not yet reached keep their earlier value and their
        /// getters keep returning empty collections.
        /// </summary>
        private static void InitAttributeTypes()
        {
            if (ConnManager.Up)
            {
                // The empty placeholder is what AllAttributeTypes and the name lookups see until
                // the first fetch below returns.
                _AttributeTypes = new Collection<TrackerAttributeType>();
                TraceTopics.TrackerPlugin.note("Retrieving all AttributeTypes from Tracker database");
                try
                {
                    lock (_AllAttributesLock)
                    {
                        _AttributeTypes = _TrackerAdmin.GetTrackerAttributeTypes(AppliesToTypes.All);
                    }

                    foreach (TrackerAttributeType type in _AttributeTypes)
                    {
                        TraceTopics.TrackerPlugin.status("Retrieved AppliesTo.All Tracker AttributeType: {}", type.Name);
                    }

                    lock (_IndividualAttributesLock)
                    {
                        _IndividualAttributeTypes = _TrackerAdmin.GetTrackerAttributeTypes(AppliesToTypes.Individuals);
                    }

                    foreach (TrackerAttributeType type in _IndividualAttributeTypes)
                    {
                        TraceTopics.TrackerPlugin.status("Retrieved AppliesTo.Individuals Tracker AttributeType: {}", type.Name);
                    }

                    lock (_OrganizationAttributesLock)
                    {
                        _OrganizationAttributeTypes = _TrackerAdmin.GetTrackerAttributeTypes(AppliesToTypes.Organizations);
                    }

                    foreach (TrackerAttributeType type in _OrganizationAttributeTypes)
                    {
                        TraceTopics.TrackerPlugin.status("Retrieved AppliesTo.Organizations Tracker AttributeType: {}", type.Name);
                    }

                    lock (_LocationAttributesLock)
                    {
                        _LocationAttributeTypes = _TrackerAdmin.GetTrackerAttributeTypes(AppliesToTypes.Locations);
                    }

                    foreach (TrackerAttributeType type in _LocationAttributeTypes)
                    {
                        TraceTopics.TrackerPlugin.status("Retrieved AppliesTo.Locations Tracker AttributeType: {}", type.Name);
                    }

                    lock (_InteractionAttributesLock)
                    {
                        _InteractionAttributeTypes = _TrackerAdmin.GetTrackerAttributeTypes(AppliesToTypes.Interactions);
                    }

                    foreach (TrackerAttributeType type in _InteractionAttributeTypes)
                    {
                        TraceTopics.TrackerPlugin.status("Retrieved AppliesTo.Interactions Tracker AttributeType: {}", type.Name);
                    }
                }
                catch (IceLibException err)
                {
                    TraceTopics.TrackerPlugin.exception(err, "Caught IceLib Exception while retrieving Tracker AttributeTypes.  TransactionBuilder error was: {}", _TrackerAdmin.TransactionClient.LastError);
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerPlugin.exception(exc, "Caught exception while retrieving Tracker AttributeTypes from Tracker database");
                }
            }
            else
            {
                TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving organization Tracker AttributeTypes at this time.");
            }
        }

        /// <summary>
        /// Follows the same lazy fetch-once pattern for titles, calling the admin field directly
        /// rather than through the property.
        /// </summary>
        public static Collection<Title> Titles
        {
            get
            {
                if (_Titles == null)
                {
                    if (ConnManager.Up)
                    {
                        _Titles = new Collection<Title>();
                        TraceTopics.TrackerPlugin.note("Retrieving Titles from Tracker database");
                        try
                        {
                            _Titles = _TrackerAdmin.GetTitles();

                            // Lets ensure we did get a result from the server.
                            foreach (Title title in _Titles)
                            {
                                TraceTopics.TrackerPlugin.note("Retrieved Titles: {}", title.Name);
                            }
                        }
                        catch (IceLibException err)
                        {
                            TraceTopics.TrackerPlugin.exception(err, "Caught IceLib Exception while retrieving Titles.  TransactionBuilder error was: {}", _TrackerAdmin.TransactionClient.LastError);
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "Caught exception while retrieving Titles from Tracker database");
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving Titles at this time.");
                    }
                }
                return _Titles;
            }
        }

        /// <summary>
        /// Handles the asynchronous organization search. An IceLib error is logged with the search
        /// client's last error, a localized message box is shown, and the cache is reset so the
        /// next access searches again. Any other error also resets the cache and is rethrown from
        /// this handler. On success, the field is replaced, so collections handed out earlier as
        /// placeholders stay empty.
        /// </summary>
        private static void SearchOrganizationsCompleted(object sender, QueryCollectionResultCompletedEventArgs<OrganizationView> e)
        {
            using (TraceTopics.TrackerPlugin.scope("SearchOrganizationsCompleted"))
            {
                if (e.Error != null)
                {
                    if (e.Error is IceLibException)
                    {
                        TraceTopics.TrackerPlugin.error("The organizations could not be retrieved from the Tracker Server. The failure occurred during the SearchOrganizationsAsync() operation.  The error returned from TransactionServer was:  {}", _TrackerSearch.TransactionClient.LastError);
                        LocalizedMessageBox.Show(Localization.LoadString("ERROR_RETRIEVING_ORGANIZATIONS"));
                        _Organizations = null;
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.error("The organizations could not be retrieved from the Tracker Server. The failure occurred during the SearchOrganizationsAsync() operation. The error was:  {}", e.Error.Message);
                        _Organizations = null;
                        // Rethrows on whatever thread raised the completion event, after the cache
                        // has already been reset to null.
                        throw e.Error;
                    }
                }
                else
                {
                    _Organizations = e.Result;
                    // Logs the count of the stored result, so a null result would throw at this
                    // point.
                    TraceTopics.TrackerPlugin.note("Found {} organizations in the Tracker database", _Organizations.Count);
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous individual-type fetch; GetIndividualTypesCompleted then
        /// overwrites _IndividualTypes, whatever the lazy getter had cached.
        /// </summary>
        private static void GetIndividualTypes()
        {
            using (TraceTopics.TrackerPlugin.scope("GetIndividualTypes"))
            {
                if (ConnManager.Up)
                {
                    try
                    {
                        TrackerAdmin.GetIndividualTypesAsync(new EventHandler<QueryCollectionResultCompletedEventArgs<IndividualType>>(GetIndividualTypesCompleted), null);
                    }
                    catch (IceLibException err)
                    {
                        TraceTopics.TrackerPlugin.error("Caught exception during GetIndividualTypes.  Message: {}", err.Message);
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving IndividualTypes at this time.");
                }
            }
        }

        /// <summary>
        /// Stores the result in the cache. Only an IceLibException raised while reading the result
        /// is caught and logged.
        /// </summary>
        private static void GetIndividualTypesCompleted(object sender, QueryCollectionResultCompletedEventArgs<IndividualType> e)
        {
            using (TraceTopics.TrackerPlugin.scope("GetIndividualTypesCompleted"))
            {
                try
                {
                    _IndividualTypes = e.Result;
                }
                catch (IceLibException err)
                {
                    TraceTopics.TrackerPlugin.error("Caught exception during GetIndividualTypesCompleted.  Message: {}", err.Message);
                }
            }
        }

        /// <summary>
        /// Fetches address types synchronously and overwrites the cache even when it already holds
        /// a value, unlike the lazy getter. An IceLibException leaves the earlier value in place.
        /// </summary>
        private static void GetAddressTypes()
        {
            using (TraceTopics.TrackerPlugin.scope("GetAddressTypes"))
            {
                if (ConnManager.Up)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.note("Retrieving AddressTypes from Tracker database");
                        _AddressTypes = TrackerAdmin.GetAddressTypes();

                        // Lets ensure we did get a result from the server.
                        foreach (AddressType type in _AddressTypes)
                        {
                            TraceTopics.TrackerPlugin.note("Retrieved AddressTypes: {}", type.Name);
                        }
                    }
                    catch (IceLibException err)
                    {
                        TraceTopics.TrackerPlugin.error("Caught exception during BeginGetAddressTypes.  Message: {}", err.Message);
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be retrieving AddressTypes at this time.");
                }
            }
        }

        /// <summary>
        /// Returns the name of the address type with the given id, or an empty string when the list
        /// is unavailable or holds no such id. The loop has no break, so with duplicate ids the
        /// last match wins. For example, id 3 over {1: Home, 3: Business} gives "Business". The
        /// null check goes through the lazy getter and can therefore trigger the fetch.
        /// </summary>
        public static string AddressTypeAsString(long addressTypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPlugIn.AddressTypeAsString"))
            {
                string returnString = string.Empty;
                if (AddressTypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("AddressTypes is null.");
                    return returnString;
                }
                foreach (AddressType addressType in AddressTypes)
                {
                    if (addressType.Id == addressTypeId)
                    {
                        returnString = addressType.Name;
                    }
                }
                return returnString;
            }
        }

        /// <summary>
        /// Same last-match, empty-when-missing lookup over interaction address types.
        /// </summary>
        public static string InteractionAddressTypeAsString(long interactionAddressTypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPlugIn.InteractionAddressTypeAsString"))
            {
                string returnString = string.Empty;
                if (InteractionAddressTypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("InteractionAddressTypes is null.");
                    return returnString;
                }
                foreach (InteractionAddressType addressType in InteractionAddressTypes)
                {
                    if (addressType.Id == interactionAddressTypeId)
                    {
                        returnString = addressType.Name;
                    }
                }
                return returnString;
            }
        }

        /// <summary>
        /// Same last-match, empty-when-missing lookup over interaction address subtypes.
        /// </summary>
        public static string InteractionAddressSubtypeAsString(long interactionAddressSubtypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPlugIn.InteractionAddressSubtypeAsString"))
            {
                string returnString = string.Empty;
                if (InteractionAddressSubtypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("InteractionAddressSubtypes is null.");
                    return returnString;
                }
                foreach (InteractionAddressSubtype addressType in InteractionAddressSubtypes)
                {
                    if (addressType.Id == interactionAddressSubtypeId)
                    {
                        returnString = addressType.Name;
                    }
                }
                return returnString;
            }
        }

        /// <summary>
        /// Reads _AttributeTypes directly, so it never triggers a fetch. It returns an empty string
        /// until InitAttributeTypes has loaded the All list, and returns the last match for
        /// duplicate ids.
        /// </summary>
        public static string InteractionAttributeTypeAsString(long attributeTypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPlugIn.InteractionAttributeTypeAsString"))
            {
                string returnString = string.Empty;
                if (_AttributeTypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("AttributeTypes is null.");
                    return returnString;
                }
                foreach (TrackerAttributeType attributeType in _AttributeTypes)
                {
                    if (attributeType.Id == attributeTypeId)
                    {
                        returnString = attributeType.Name;
                    }
                }
                return returnString;
            }
        }

        /// <summary>
        /// Returns the id of the first individual type whose name equals the argument under
        /// string.CompareTo, a case-sensitive comparison using the current culture. Unlike the -1
        /// and empty-string lookups above, a missing name throws ArgumentOutOfRangeException.
        /// </summary>
        public static long IndividualTypeIdFromName(string individualType)
        {
            foreach (IndividualType indivType in IndividualTypes)
            {
                if (indivType.Name.CompareTo(individualType) == 0)
                {
                    return indivType.Id.Value;
                }
            }
            throw new ArgumentOutOfRangeException("individualType", "No IndividualTypeId exists for the given value.");
        }

        /// <summary>
        /// Same last-match, empty-when-missing lookup over organization types, going through the
        /// lazy getter.
        /// </summary>
        public static string OrganizationTypeAsString(long organizationTypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPlugIn.OrganizationTypeAsString"))
            {
                string returnString = string.Empty;
                if (OrganizationTypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("OrganizationTypes is null.");
                    return returnString;
                }
                foreach (OrganizationType organizationType in OrganizationTypes)
                {
                    if (organizationType.Id == organizationTypeId)
                    {
                        returnString = organizationType.Name;
                    }
                }
                return returnString;
            }
        }

        /// <summary>
        /// Same last-match, empty-when-missing lookup over individual types, going through the lazy
        /// getter.
        /// </summary>
        public static string IndividualTypeAsString(long individualTypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPlugIn.IndividualTypeAsString"))
            {
                string returnString = string.Empty;
                if (IndividualTypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("IndividualTypes is null.");
                    return returnString;
                }
                foreach (IndividualType individualType in IndividualTypes)
                {
                    if (individualType.Id == individualTypeId)
                    {
                        returnString = individualType.Name;
                    }
                }
                return returnString;
            }
        }

        /// <summary>
        /// Works the same way as InteractionAttributeTypeAsString: it searches the All attribute
        /// list without fetching and returns an empty string while that list is unloaded.
        /// </summary>
        public static string AttributeTypeNameFromId(long attributeTypeId)
        {
            using (TraceTopics.TrackerPlugin.scope("AttributeTypeNameFromId"))
            {
                string returnValue = string.Empty;
                if (_AttributeTypes == null)
                {
                    TraceTopics.TrackerPlugin.warning("AttributeTypes is null.");
                    return returnValue;
                }
                foreach (TrackerAttributeType attributeType in _AttributeTypes)
                {
                    if (attributeType.Id == attributeTypeId)
                    {
                        returnValue = attributeType.Name;
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Checks the license once and caches the answer. With the connection up, it requests a
        /// single license and stores the first response. A false return from the request, or an
        /// empty response array, is stored as false, and a down connection also stores false. An
        /// exception resets the cache to null and is rethrown, so the next call checks again. The
        /// cached value is passed to TrackerMenuItemActionManager on every call.
        /// </summary>
        public static bool HasTrackerLicense()
        {
            using (TraceTopics.TrackerPlugin.scope("HasTrackerLicense"))
            {
                if (_HasTrackerLicense == null)
                {
                    TraceTopics.TrackerPlugin.verbose("Tracker license check has not been performed.  Doing it now.");
                    if (ConnManager.Up)
                    {
                        try
                        {
                            LicenseRequest[] requests = new LicenseRequest[1];
                            // Only one license is requested, so responses[0] is the answer for it.
                            requests[0] = new LicenseRequest("I3_ACCESS_TRACKER");

                            bool[] responses;
                            if (ConnManager.Session.RequestLicenses(requests, out responses))
                            {
                                if (responses.Length > 0)
                                {
                                    bool licenseCheck = responses[0];
                                    TraceTopics.TrackerPlugin.verbose("Tracker license check returned {}", licenseCheck);
                                    _HasTrackerLicense = licenseCheck;
                                }
                                else
                                {
                                    TraceTopics.TrackerPlugin.error("TrackerPlugin.HasTrackerLicense failed.  License request response returned 0 entries.");
                                    _HasTrackerLicense = false;
                                }
                            }
                            else
                            {
                                TraceTopics.TrackerPlugin.error("TrackerPlugin.HasTrackerLicense failed.  ConnManager.Session.RequestLicenses(requests, out responses) returned false.");
                                _HasTrackerLicense = false;
                            }
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.TrackerPlugin.exception(exc, "TrackerPlugin.HasTrackerLicense()");
                            _HasTrackerLicense = null;
                            throw exc;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be performing a Tracker license check at this time.");
                        _HasTrackerLicense = false;
                    }

                }
                else
                {
                    TraceTopics.TrackerPlugin.verbose("Tracker license check has already been performed.  Skipping it now.");
                }
                // Every path above either stores true or false or rethrows, so the value is
                // present here and .Value below does not throw.
                if (_HasTrackerLicense.HasValue)
                {
                    TrackerMenuItemActionManager.HasTrackerLicense = _HasTrackerLicense.Value;
                }
                return _HasTrackerLicense.Value;
            }

        }
        /// <summary>
        /// Checks FirstName and LastName for null and then empty, and IndividualTypeId, IsActive
        /// and IsPrivate for null, throwing on the first field that fails. It then defaults SiteId
        /// and, if the connection is up, adds the individual and writes the returned id into the
        /// same object. The argument itself is returned in every non-throwing case, including after
        /// a logged IceLibException or with the connection down.
        /// </summary>
        public static Individual AddTrackerContact(Individual individual)
        {
            if (individual.FirstName == null)
            {
                throw new ArgumentNullException("individual.FirstName", string.Format(Localization.LoadString("ERROR_PARAM_CANNOT_BE_NULL"), "FirstName"));
            }

            if (individual.FirstName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("individual.FirstName", string.Format(Localization.LoadString("ERROR_PARAM_MUST_CONTAIN_A_VALUE"), "FirstName"));
            }

            if (individual.LastName == null)
            {
                throw new ArgumentNullException("individual.LastName", string.Format(Localization.LoadString("ERROR_PARAM_CANNOT_BE_NULL"), "LastName"));
            }

            if (individual.LastName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("individual.LastName", string.Format(Localization.LoadString("ERROR_PARAM_MUST_CONTAIN_A_VALUE"), "LastName"));
            }

            if (individual.IndividualTypeId == null)
            {
                throw new ArgumentNullException("individual.IndividualTypeId", string.Format(Localization.LoadString("ERROR_PARAM_CANNOT_BE_NULL"), "IndividualTypeId"));
            }
            if (individual.IsActive == null)
            {
                throw new ArgumentNullException("individual.IsActive", string.Format(Localization.LoadString("ERROR_PARAM_CANNOT_BE_NULL"), "IsActive"));
            }

            if (individual.IsPrivate == null)
            {
                throw new ArgumentNullException("individual.IsPrivate", string.Format(Localization.LoadString("ERROR_PARAM_CANNOT_BE_NULL"), "IsPrivate"));
            }

            // A null SiteId becomes 0, and an existing value is kept.
            individual.SiteId = (long)((individual.SiteId != null) ? individual.SiteId : 0);

            if (ConnManager.Up)
            {
                try
                {
                    // Only this IceLib call's exception is caught, and when it is, IndividualId
                    // keeps whatever value it had before the call.
                    individual.IndividualId = _TrackerUser.AddIndividual(individual);
                }
                catch (IceLibException err)
                {
                    TraceTopics.TrackerPlugin.exception(err, "Caught an IceLibException while trying during AddIndividual.  Message:  {}", err.Message);
                }
            }
            else
            {
                TraceTopics.TrackerPlugin.warning("Connection is NOT up.  Will NOT be adding an Individual at this time.");
            }
            return individual;
        }

        /// <summary>
        /// Runs a synchronous search through the search client, whether or not the connection is
        /// up. An IceLibException is logged and gives an empty collection; any other exception is
        /// logged and rethrown.
        /// </summary>
        public static Collection<IndividualView> FindTrackerContact(SearchIndividualsFilter filter)
        {
            using (TraceTopics.TrackerPlugin.scope("FindTrackerContact"))
            {
                Collection<IndividualView> individuals = new Collection<IndividualView>();
                try
                {
                    TraceTopics.TrackerPlugin.status("Initiating search for a Contact");

                    // The filter's string form is used only for the verbose trace.
                    string filterAsString = filter.ToString();
                    
                    TraceTopics.TrackerPlugin.verbose("Search filter used is: {}", filterAsString);
                    individuals = TrackerSearch.SearchIndividuals(filter);
                }
                catch (IceLibException err)
                {
                    TraceTopics.TrackerPlugin.exception(err, "Caught IceLibException while attempting to SearchIndividuals().  Message:  {}", err.Message);
                    individuals = new Collection<IndividualView>();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerPlugin.exception(exc, "Caught Exception while attempting to SearchIndividuals().  Message:  {}", exc.Message);
                    throw exc;
                }
                return individuals;
            }
        }

        /// <summary>
        /// Does the setup once per process while holding _SyncRoot. It registers the
        /// contact-properties and contact-resolution providers, creates the three service objects
        /// with the connection's user, checks the license, starts InitializeTrackerData in the
        /// background if licensed, adds the menu items whatever the result, creates the interaction
        /// menu watcher, and finally marks initialization done.
        /// </summary>
        public override void Initialize()
        {
            using (TraceTopics.TrackerPlugin.scope("Initialize"))
            {
                lock (_SyncRoot)
                {
                    if (!_Initialized)
                    {
                        TraceTopics.TrackerPlugin.status("Initializing Tracker plug-in.");

						_TrackerContactProperties = new TrackerContactProperties();
						TraceTopics.TrackerPlugin.status("Registering _TrackerContactProperties with PropertiesDialog as a provider of ContactProperties");
						PELMEDEX.ThinClient.Directory.PropertiesDialog.RegisterContactPropertiesCallback(_TrackerContactProperties);

						_TrackerContactResolutionToolStripMenuContent = new TrackerContactResolutionToolStripMenuContent();
						TraceTopics.TrackerPlugin.status("Registering _TrackerContactResolutionToolStripMenuItems with ContactResulutionToolStrip as a provider of ContactResolutionToolStripMenuItems");
                        PELMEDEX.ThinClient.Interactions.ContactResolutionToolStrip.RegisterContactResolutionToolStripMenuContentCallback(_TrackerContactResolutionToolStripMenuContent);


                        TraceTopics.TrackerPlugin.verbose("Creating PELMEDEX.IceLib.Tracker.TrackerAdmin object, using ConnManager.IceLibSession");
                        // All three service objects share ConnManager.IceLibSession, and each gets
                        // ConnManager.User as its global user id.
                        _TrackerAdmin = new TrackerAdmin(ConnManager.IceLibSession);
						_TrackerAdmin.TransactionClient.TransactionSettingsGlobalScope.UserId = ConnManager.User;

                        TraceTopics.TrackerPlugin.verbose("Creating PELMEDEX.IceLib.Tracker.TrackerUser object, using ConnManager.IceLibSession");
                        _TrackerUser = new TrackerUser(ConnManager.IceLibSession);
                        _TrackerUser.TransactionClient.TransactionSettingsGlobalScope.UserId = ConnManager.User;

                        TraceTopics.TrackerPlugin.verbose("Creating PELMEDEX.IceLib.Tracker.TrackerSearch object, using ConnManager.IceLibSession");
                        _TrackerSearch = new TrackerSearch(ConnManager.IceLibSession);
                        _TrackerSearch.TransactionClient.TransactionSettingsGlobalScope.UserId = ConnManager.User;

                        if (_TrackerAdmin == null)
                        {
                            TraceTopics.TrackerPlugin.warning("Could not create _TrackerAdmin (PELMEDEX.IceLib.Tracker.TrackerAdmin).  Will NOT initialize TrackerAdmin data at this time.");
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.status("Successfully created _TrackerAdmin (PELMEDEX.IceLib.Tracker.TrackerAdmin).  Will attempt to initialize Tracker data now.");

                            TraceTopics.TrackerPlugin.status("Checking Tracker license.");
                            // The license check runs synchronously while the lock is held, so
                            // Initialize waits for that server round trip. If the connection is
                            // down here, false is cached and the background data load is never
                            // started.
                            if (HasTrackerLicense())
                            {
                                TraceTopics.TrackerPlugin.status("User {} has a Tracker license.", ConnManager.User);

                                TraceTopics.TrackerPlugin.status("Initializing Tracker data...");
                                InitializeTrackerDataDelegate func = new InitializeTrackerDataDelegate(TrackerPlugIn.InitializeTrackerData);
                                // The delegate is passed as the state object so the callback can
                                // call EndInvoke on it; the returned IAsyncResult is not used.
                                IAsyncResult result = func.BeginInvoke(new AsyncCallback(InitializeTrackerDataCallback), func);
                            }
                            else
                            {
                                TraceTopics.TrackerPlugin.status("User {} does not have a Tracker license.", ConnManager.User);
                            }
                        }

						// Should always be allowed to add Tracker menu items - menu items will ask if user has license
						// before displaying themselves...

						_TrackerMenu.AddMenuItems();

						_TrackerInteractionMenuItemActionWatcher = new TrackerInteractionMenuItemActionWatcher();

                        // Set last so that only a setup that reached this point counts as done.
                        _Initialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new rights settings object bound to the session's PeopleManager and begins
        /// watching ten rights attributes. Only the first name in the list is checked with
        /// IsWatching, and when it is not being watched the whole list is passed to StartWatching.
        /// </summary>
        private static void InitializeUserTrackerRights()
        {
			_TrackerRights = new UserTrackerRightsSettings(PeopleManager.GetInstance(ConnManager.IceLibSession));
			string[] settings = {
									UserTrackerRightsAttributes.CanAddIndividuals,
									UserTrackerRightsAttributes.CanAddOrganizations,
									UserTrackerRightsAttributes.CanDeleteIndividuals,
									UserTrackerRightsAttributes.CanDeleteOrganizations,
									UserTrackerRightsAttributes.CanUpdateIndividuals,
									UserTrackerRightsAttributes.CanUpdateOrganizations,
									UserTrackerRightsAttributes.CanViewNonParticipantInteractions,
									UserTrackerRightsAttributes.CanUpdateInteractions,
									UserTrackerRightsAttributes.CanAddPrivateIndividuals,
									UserTrackerRightsAttributes.CanPerformTrackerAdministration
								};

			if(!_TrackerRights.IsWatching(settings[0]))
			{
				_TrackerRights.StartWatching(settings);
			}
        }

        /// <summary>
        /// Gets the collection of current status types.
        /// </summary>
        /// <value>
        /// A collection of current status types.
        /// </value>
        public static Collection<CurrentStatusType> CurrentStatusTypes
        {
            // Builds a new collection on each access with three fixed entries, values 0, 1 and 2
            // in that order, so a caller can change its copy without affecting other callers.
            get
            {
                Collection<CurrentStatusType> types = new Collection<CurrentStatusType>();

                CurrentStatusType ft = new CurrentStatusType("Forecast", 0);
                CurrentStatusType ut = new CurrentStatusType("Upside", 1);
                CurrentStatusType pt = new CurrentStatusType("Pipeline", 2);

                types.Add(ft);
                types.Add(ut);
                types.Add(pt);

                return types;
            }
        }


        /// <summary>
        /// Adds an Interactions tab with the related-interactions panel (001) to a contact's or organization's
        /// properties; its organization links open that organization's properties. Null without Tracker rights.
        /// </summary>
        internal static PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions.RelatedInteractionsControl AddRelatedInteractionsTab(TabControl tabs)
        {
            // Both values come from the background initialization, so a call made before it
            // finishes also returns null, and nothing is added to the tab control.
            if (TrackerRights == null || ICUserInfo == null)
                return null;
            var control = new PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions.RelatedInteractionsControl(TrackerRights, ICUserInfo.IndividualId);
            control.Dock = DockStyle.Fill;
            // The event data is passed on as the organization id, which starts the asynchronous
            // details fetch and then the properties dialog.
            control.OrganizationLinkClicked += (sender, e) => ShowOrganizationProperties(e.Data);
            TabPage page = new TabPage("Interactions");
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
            return control;
        }

        /// <summary>
        /// Shows a wait cursor and requests the organization's details asynchronously;
        /// GetOrganizationDetailsCompleted restores the cursor and opens the dialog. If starting
        /// the request throws, the exception is logged and the cursor is restored at once.
        /// </summary>
        public static void ShowOrganizationProperties(string organizationId)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _TrackerUser.GetOrganizationDetailsAsync(organizationId, new EventHandler<GetOrganizationDetailsCompletedEventArgs>(GetOrganizationDetailsCompleted), null);
            }
            catch (IceLibException ex)
            {
                TraceTopics.TrackerPlugin.exception(ex);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerPlugin.exception(ex);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Restores the default cursor whether or not the request failed. With an error, nothing is
        /// shown and the error is not logged here.
        /// </summary>
        private static void GetOrganizationDetailsCompleted(object sender, GetOrganizationDetailsCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            if (e.Error == null)
            {
                OrganizationPropertiesForm organizationPropertiesForm = new OrganizationPropertiesForm(e.OrganizationDetails);
                organizationPropertiesForm.StartPosition = FormStartPosition.CenterParent;
                // With no owner argument, ShowDialog uses the currently active window as owner,
                // which CenterParent centers the form over; the call blocks until the form is
                // closed.
                organizationPropertiesForm.ShowDialog();
            }
        }

        #endregion
        #region Organization properties helpers

        /// <summary>
        /// Starts a two-step chain: fetch the individual's details, then fetch the details of that
        /// individual's organization, and show them through GetOrganizationDetailsCompleted. Unlike
        /// ShowOrganizationProperties, no wait cursor is set here.
        /// </summary>
        public static void ShowOrganizationPropertiesForIndividual(string individualId)
        {
            try
            {
                _TrackerUser.GetIndividualDetailsAsync(individualId, new EventHandler<GetIndividualDetailsCompletedEventArgs>(GetIndivForOrgPropertiesCompleted), null);
            }
            catch (IceLibException ex)
            {
                TraceTopics.TrackerPlugin.exception(ex);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerPlugin.exception(ex);
            }
        }
        /// <summary>
        /// If the individual-details request failed, the chain stops here and the error is neither
        /// logged nor shown.
        /// </summary>
        private static void GetIndivForOrgPropertiesCompleted(object sender, GetIndividualDetailsCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                try
                {
                    // Reuses the same completion handler as ShowOrganizationProperties, so both
                    // paths end in the same modal organization dialog.
                    _TrackerUser.GetOrganizationDetailsAsync(e.IndividualDetails.Individual.OrganizationId, new EventHandler<GetOrganizationDetailsCompletedEventArgs>(GetOrganizationDetailsCompleted), null);
                }
                catch (IceLibException ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        #endregion
    }

    #endregion
}
