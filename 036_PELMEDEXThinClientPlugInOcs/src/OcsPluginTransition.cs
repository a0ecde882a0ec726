/*
 * Links Office Communicator presence with the user's IC status when the Communicator is installed,
 * the server has the OCS license and the user has an OCS configuration. Initialize checks these
 * conditions in order and creates a shared Communicator wrapper. It then loads custom presence
 * states and starts an IceLibStatusWatcher. IC status changes push the mapped availability to
 * Communicator. Communicator changes to the user's own status are mapped back through the server
 * and sent with SetStatus, unless the current IC status already maps to that availability. Toast
 * handlers keep new toasts clear of Communicator toasts and close Communicator call toasts when an
 * IC interaction alerts. A static exit handler disposes the Communicator under a static lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.Ocs {
    public class OcsPluginTransition : APluginTransition {

        #region class constants

        private static readonly string CommunicatorRingSoundKey = "CommunicatorRingSound";
        /// <summary>
        /// Key looked up in the user's ExternalSystemConfigurations; a non-null entry is what
        /// counts as the user being configured for OCS.
        /// </summary>
        private static readonly string IceLibOCSConfigurationKey = "OCS";

        #endregion


        #region class fields

        /// <summary>
        /// A simple lock for use with .NET <see cref="System.Threading.Monitor"/>
        /// </summary>
        private class OcsPluginTransitionLock {
        }

        /// <summary>
        /// Static, so it is shared by all instances; CleanupCommunicator is its only user.
        /// </summary>
        private static OcsPluginTransitionLock m_Padlock = new OcsPluginTransitionLock();

        #endregion


        #region class methods
		
        /// <summary>
        /// The runtime runs this once for the type, so the exit handler is registered once however
        /// many instances exist.
        /// </summary>
        static OcsPluginTransition() {
            Application.ApplicationExit += new EventHandler(OnApplicationExit);
        }

        private static void OnApplicationExit(object sender, EventArgs e) {
            CleanupCommunicator();
        }

        /// <summary>
        /// Disposes the static Communicator at most once, clearing the reference so a second call
        /// finds null; errors during Dispose are logged and not rethrown.
        /// </summary>
        private static void CleanupCommunicator() {
            TraceTopics.OcsPlugin.verbose("Acquiring lock");
            lock (m_Padlock) {
                try {
                    if (OcsPlugin.Communicator != null) {
                        TraceTopics.OcsPlugin.status("Disposing Communicator object");
                        OcsPlugin.Communicator.Dispose();
                        OcsPlugin.Communicator = null;
                    }
                    TraceTopics.OcsPlugin.note("Communicator object disposed");
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }
        }
        #endregion


        #region instance fields

        private IceLibStatusWatcher m_LocalStatusWatcher;

        private IList<OcsCustomState> m_CustomStates;			

        /// <summary>
        /// Cached result of ServerHasOCSLicense; it stays false if the check fails or never runs,
        /// and Shutdown reads it to decide how far to unwind.
        /// </summary>
        private bool serverHasOcsLicense;
        /// <summary>
        /// Cached result of UserConfiguredForOCS; false by default and on any failure.
        /// </summary>
        private bool userIsConfiguredForOcs;

        #endregion


        #region instance methods

        public override void Initialize() {
            using (TraceTopics.OcsPlugin.scope()) {
                try {
                    if (! CommunicatorHelper.IsCommunicatorInstalled) {
                        TraceTopics.OcsPlugin.always("Office Communicator is not installed, OCS integration disabled");
                        return;
                    }

                    // Subscribed right after the install check and before the license check;
                    // Shutdown removes it after the same install check, so both sides match.
                    Toaster.Instance.NewToast += OnNewToastPopped;

                    if (! ServerHasOCSLicense()) {
                        TraceTopics.OcsPlugin.always("Server does not have the OCS license, OCS integration disabled");
                        return;  
                    }

                    if (! UserConfiguredForOCS()) { 
                        TraceTopics.OcsPlugin.always("The current user is not configured for the OCS integration, OCS integration disabled");
                        return;                        
                    }

                    TraceTopics.OcsPlugin.always("All conditions have been met, the OCS integration is enabled.");
                    // Set before InitializeCommunicator because that method may reset it to false,
                    // and the check just after it reads the result.
                    OcsPlugin.IsOCSIntegrationEnabled = true;

                    InitializeCommunicator();

                    if (! OcsPlugin.IsOCSIntegrationEnabled) { 
                        TraceTopics.OcsPlugin.always("Communicator integration has been disabled, exiting plugin transition");
                        return;
                    }

                    TraceTopics.OcsPlugin.status("Retrieving custom OCS presence states from registry address");
                    // Loaded before the watcher starts, so GetAllLanguageTextsForCustomState has a
                    // list when Communicator status changes arrive.
                    m_CustomStates = OcsCustomStateParser.ParseStatesFromRegistryAddress();
                    TraceTopics.OcsPlugin.status("Retrieved custom OCS presence states from registry address");

                    TraceTopics.OcsPlugin.status("Initializing OCS plugin - disabling Communicator ringing sound");

                    // Subscribed only when every condition passed; Shutdown removes it only when
                    // the license flag is true, and removing a handler that was never added has no
                    // effect.
                    MonitoredQueuesEvents.Instance.OnInteractionAlerting += OnInteractionAlerting;

                    m_LocalStatusWatcher = new IceLibStatusWatcher(ConnManager.IceLibSession, ConnManager.User);
                    // Attached before EnableRaisingEvents is set, so the initial status event
                    // raised when the watch is established reaches OnICStatusChanged.
                    m_LocalStatusWatcher.StatusChanged += OnICStatusChanged;
                    m_LocalStatusWatcher.EnableRaisingEvents = true;
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }
        }

        private bool ServerHasOCSLicense() {
            try {
                TraceTopics.OcsPlugin.note("Checking for I3_FEATURE_OCS license on the server");

                bool[] licenseStatuses;

                // One request gives one result, so index 0 is the OCS license; if the call returns
                // false, the field keeps its earlier value.
                if (ConnManager.Session.RequestLicenses(new LicenseRequest[] { new LicenseRequest("I3_FEATURE_OCS") }, out licenseStatuses)) {
                    TraceTopics.OcsPlugin.status("Successful response from server query for license");
                    serverHasOcsLicense = licenseStatuses[0];
                }
            } catch (Exception e) {
                TraceTopics.OcsPlugin.exception(e);
            }

            TraceTopics.OcsPlugin.status("Checked for OCS license on the server. Result: {}", serverHasOcsLicense);
            return serverHasOcsLicense;
        }

        private bool UserConfiguredForOCS() {
            try {
                // Watches the attribute before reading it; an exception from either step leaves
                // the flag false.
                UserDataSettings ades = new UserDataSettings(PeopleManager.GetInstance(ConnManager.IceLibSession));

                ades.StartWatching(UserDataAttributes.ExternalSystemConfigurations);
                ExternalSystemConfiguration esc = ades.ExternalSystemConfigurations[IceLibOCSConfigurationKey];

                if (esc != null) {
                    TraceTopics.OcsPlugin.status("ExternalSystemConfiguration object retrieved for OCS integration");
                    userIsConfiguredForOcs = true;
                } else {
                    TraceTopics.OcsPlugin.status("No ExternalSystemConfiguration object was retrieved for the OCS integration, the user is not configured for the integration"); 
                }
            } catch (Exception e) {
                TraceTopics.OcsPlugin.exception(e);
            }

            TraceTopics.OcsPlugin.status("Checked if current user is configured for OCS integration. Result: {}", userIsConfiguredForOcs); 
            return userIsConfiguredForOcs;
        }

        /// <summary>
        /// "Initializes" the Communicator object.
        /// </summary>
        private void InitializeCommunicator() {
            // Communicator is static on OcsPlugin, so an object created by an earlier instance is
            // reused as it is.
            if (OcsPlugin.Communicator != null) {
                TraceTopics.OcsPlugin.warning("Communicator object already exists, no initialization needed.");
                return;
            }

            TraceTopics.OcsPlugin.status("Starting communicator manually (if it's not already running) - workaround for a known OCS bug");
            if (!CommunicatorHelper.StartCommunicator()) {
                TraceTopics.OcsPlugin.warning("Communicator was not started, integration will be disabled");
                // Clearing the flag makes Initialize stop at its check right after this call, so
                // no watcher or alerting handler is set up.
                OcsPlugin.IsOCSIntegrationEnabled = false;
                return;
            }

            TraceTopics.OcsPlugin.status("Creating Communicator object");
            OcsPlugin.Communicator = new Wrapper.Communicator();

            // With this flag set the integration is disabled and an error toast is shown; no
            // contact status handler is attached.
            if(OcsPlugin.Communicator.CommunicatorXPSP3Bug) {
                TraceTopics.OcsPlugin.warning("Communicator bug exists - cleaning up Communicator references and disabling integration");

                OcsPlugin.IsOCSIntegrationEnabled = false;
                Toaster.PopErrorMemoToast(Strings.CommunicatorXPSP2toSP3BugExists, -1);

                return;
            }

            // Sign-in errors are logged only; setup continues and the contact status handler is
            // still attached.
            if (OcsPlugin.Communicator.MyStatus == ClientStatus.Offline) {
                try {
                    TraceTopics.OcsPlugin.status("Status is Offline, automatically signing in");
                    OcsPlugin.Communicator.AutoSignin();
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }

            // Attached last, so only a Communicator that passed every check above delivers status
            // changes to this plugin.
            OcsPlugin.Communicator.ContactStatusChange += OnCommunicatorContactStatusChanged;
        }

        /// <summary>
        /// Processes contact status change events for Communicator.
        /// </summary>
        /// <remarks> Calls HandleMyCommunicatorStatusChange only when processing own contact status (otherwise, a no-op) </remarks>
        private void OnCommunicatorContactStatusChanged(Wrapper.Contact contact, ClientStatus status) {
            if (!contact.IsSelf) {
                return;
            }

            TraceTopics.OcsPlugin.status("Processing an OCS status change for myself");

            HandleMyCommunicatorStatusChange();
        }

        /// <summary>
        /// Processes a status change in Communicator, presumably initiated by the end user, and
        /// triggers a reciprocal status change in IC if necessary.
        /// </summary>
        /// <remarks>
        /// This step is necessary because communicator doesn't align 100% with the statuses we have defined in IC.
        /// </remarks>
        private void HandleMyCommunicatorStatusChange() {
            using (TraceTopics.OcsPlugin.scope()) {
                try {
                    if (OcsPlugin.Communicator == null) {
                        TraceTopics.OcsPlugin.warning("Communicator object null, no-op for status change");
                        return;
                    }

                    if (!OcsPlugin.IsOCSIntegrationEnabled) {
                        TraceTopics.OcsPlugin.status("OCS integration is not enabled, no action taken for OCS status change");
                        return;
                    }

                    TraceTopics.OcsPlugin.status("Processing status change for the current user.");

                    // MyStatus is null until the IceLib watch is established, so Communicator
                    // changes reported before then are dropped, not queued.
                    UserStatus currentUserStatus = m_LocalStatusWatcher.MyStatus;
                    if (currentUserStatus == null) {
                        TraceTopics.OcsPlugin.warning("OCS status change can't be handled, we don't have the logged in user's current status yet");
                        return;
                    }

                    string mappedIceLibStatusId;

                    PresenceProperties n = OcsPlugin.Communicator.Myself.PresenceProperties;
                    string customStatus = n.CustomStatus;

                    // Without custom status text only the availability is mapped; with text, the
                    // texts of the matching custom state in every language are sent too.
                    if (string.IsNullOrEmpty(customStatus)) {
                        TraceTopics.OcsPlugin.note("custom status is empty");
                        if (ConnManager.Session.GetICStatusForOcsStatus((int)n.Availability, out mappedIceLibStatusId)) {
                            // Stops the two directions from echoing: if OnICStatusChanged set
                            // Communicator to availability A from IC status X and Communicator
                            // then reports A, this check is true and X is not overwritten.
                            if (!IsICStatusMappedToOcsStatus(currentUserStatus.StatusMessageDetails.Id, n)) {
                                TraceTopics.OcsPlugin.note("User's current status ({}) isn't mapped to the new OCS status ({}), updating to the fetched IC status: {}", currentUserStatus.StatusMessageDetails.Id, n.Availability, mappedIceLibStatusId);
                                m_LocalStatusWatcher.SetStatus(mappedIceLibStatusId);
                            } else {
                                TraceTopics.OcsPlugin.note("The simple IC status we will be switching to ({}) maps back to this OCS status ({}), no action taken", mappedIceLibStatusId, n.Availability);
                            }
                        }
                        // Returns whether or not the server had a mapping; without one, nothing
                        // changes.
                        return;
                    }

                    TraceTopics.OcsPlugin.note("finding a custom status");
                    // Returns an empty array when no configured custom state matches the text.
                    string[] localizedStatuses = GetAllLanguageTextsForCustomState(n.Availability, n.CustomStatus);

                    if (ConnManager.Session.GetICStatusForOcsStatus((int)n.Availability, localizedStatuses, out mappedIceLibStatusId)) {
                        if (!IsICStatusMappedToOcsStatus(currentUserStatus.StatusMessageDetails.Id, n)) {
                            TraceTopics.OcsPlugin.note("User's current status ({}) isn't mapped to the new OCS custom status ({}), updating to the fetched IC status: {}", currentUserStatus.StatusMessageDetails.Id, n.Availability, mappedIceLibStatusId);
                            m_LocalStatusWatcher.SetStatus(mappedIceLibStatusId);
                        } else { 
                            TraceTopics.OcsPlugin.note("The custom IC status we will be switching to ({}) maps back to this OCS status ({}), no action taken", mappedIceLibStatusId, n.Availability);
                        }
                    }
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }
        }

        /// <summary>
        /// Returns true only when the server maps the IC status to the same availability; a failed
        /// lookup or an exception returns false.
        /// </summary>
        private static bool IsICStatusMappedToOcsStatus(string icStatus, PresenceProperties ocsStatus) {
            bool isMapped = false;

            try {
                OcsStatus iceLibStatus;
                if (ConnManager.Session.GetOcsStatusForICStatus(icStatus, out iceLibStatus)) {
                    // The server returns the availability as a number, which is cast to the
                    // Communicator Availability enum before comparing.
                    Availability icStatusAvailability = (Availability) iceLibStatus.Availability;
                    isMapped = (icStatusAvailability == ocsStatus.Availability);
        
                    TraceTopics.OcsPlugin.note("Is IC status {} mapped to OCS status {}? {}", icStatus, ocsStatus.Availability, isMapped);
                } else { 
                    TraceTopics.OcsPlugin.warning("IC -> OCS status mapping not read successfully");
                }
            } catch (Exception e) {                
                TraceTopics.OcsPlugin.exception(e);
            }

            TraceTopics.OcsPlugin.verbose("IC -> OCS status mapping returning: {}", isMapped);
            return isMapped;
        }

        private void OnICStatusChanged(object sender, LocalStatusChangedEventArgs e) {
            using (TraceTopics.OcsPlugin.scope()) {
                try {
                    if (e.NewStatus == null || string.IsNullOrEmpty(e.NewStatus.Id)) {
                        TraceTopics.OcsPlugin.warning("Unexpected condition: status is null or status ID is null or empty: {}", e.NewStatus);
                        return;
                    }

                    if (OcsPlugin.Communicator == null) {
                        TraceTopics.OcsPlugin.warning("Unexpected condition: communicator object is null");
                        return;
                    }

                    if (!OcsPlugin.IsOCSIntegrationEnabled) { 
                        TraceTopics.OcsPlugin.status("The OCS integration is not enabled, no action taken for user IC status change");
                        return;
                    }

                    OcsStatus ocsStatus;
                    // Updates Communicator only when the server knows a mapping; an unmapped IC
                    // status leaves Communicator unchanged.
                    if (ConnManager.Session.GetOcsStatusForICStatus(e.NewStatus.Id, out ocsStatus)) {
                        Availability availability = (Availability) ocsStatus.Availability;

                        TraceTopics.OcsPlugin.status("Updating Communicator availability from {} to {}", OcsPlugin.Communicator.MyAvailability, availability);

                        OcsPlugin.Communicator.MyAvailability = availability;
                    }
                } catch (Exception ex) {
                    TraceTopics.OcsPlugin.exception(ex);
                }
            }
        }

        /// <summary>
        /// Finds the first custom state with an activity whose text matches the input and returns
        /// the texts of all that state's activities. For a state with activities "Lunch" and
        /// "Mittag", the input "lunch" returns both. The availability argument is used only in the
        /// trace.
        /// </summary>
        private string[] GetAllLanguageTextsForCustomState(Availability availability, string customStateTextSingleLocale) {
            using (TraceTopics.OcsPlugin.scope()) {
                TraceTopics.OcsPlugin.note("Availability = {}, locale text = '{}'", availability, customStateTextSingleLocale);

                List<string> statuses = new List<string>();

                foreach (OcsCustomState cs in m_CustomStates) {
                    bool foundMatch = false;

                    foreach (OcsActivity a in cs.Activities) {
                        // Tries a culture-aware case-insensitive compare in the activity's own
                        // culture, then an ordinal case-insensitive compare; either one counts as
                        // a match.
                        if (a.ActivityCulture.CompareInfo.Compare(customStateTextSingleLocale, a.Text, CompareOptions.IgnoreCase) == 0 ||
                            (string.Equals(customStateTextSingleLocale, a.Text, StringComparison.OrdinalIgnoreCase))) {
                            foundMatch = true;
                        }
                        // Every text is added, matching or not, so a matching state returns the
                        // wording in all its languages.
                        statuses.Add(a.Text);
                    }

                    if (foundMatch) {
                        break;
                    } else {
                        // A state with no match is discarded before the next one, so at most one
                        // state's texts are returned.
                        statuses.Clear();
                    }
                }

                TraceTopics.OcsPlugin.note("found {} match(es)", statuses.Count);
                return statuses.ToArray();
            }
        }

        /// <summary>
        /// Provides an implementation of the MonitoredQueuesEvents.OnInteractionAlerting event handler that 
        /// cancels any active Communicator alerts any time the user is alerting on an IC cal.
        /// </summary>
        private void OnInteractionAlerting(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e) {
            // Does nothing when the integration is disabled, including after Shutdown clears the
            // flag.
            if (OcsPlugin.IsOCSIntegrationEnabled) {
                Wrapper.Communicator.CloseToastWindows(ToastWindowType.Call);
            }
        }

        private void OnNewToastPopped(object sender, AvoidRectangleEventArgs e) {
            TraceTopics.OcsPlugin.verbose("Processing a new toast instance");

            // Runs whenever Communicator is installed, even if the integration is disabled,
            // because this handler is subscribed before the license and user checks.
            IList<Wrapper.IWindow> ocsToasts = Wrapper.Communicator.GetToastWindows(ToastWindowType.All);

            TraceTopics.OcsPlugin.note("Enumerating {} OCS toast window instances", ocsToasts.Count);
            foreach (Wrapper.IWindow ocsToastWindow in ocsToasts) {
                // Each Communicator toast's bounds are added to e as an area to avoid, with Top as
                // the preferred alignment, so the new toast is placed clear of them.
                e.Add(ocsToastWindow.Bounds, PreferredAlignment.Top);
            }
        }

        public override void Shutdown() {
            using (TraceTopics.OcsPlugin.scope()) {
                try {

                    // Cleared first, so the status and alerting handlers that are still subscribed
                    // see the flag and do nothing from here on.
                    OcsPlugin.IsOCSIntegrationEnabled = false;

                    if (!CommunicatorHelper.IsCommunicatorInstalled) {
                        TraceTopics.OcsPlugin.note("Communicator is not installed, aborting OCS plugin shutdown (nothing to shut down)");
                        return;
                    }
                    Toaster.Instance.NewToast -= OnNewToastPopped;

                    // Follows the order of Initialize: without the license the alerting handler
                    // was never added, so there is nothing more to remove.
                    if (!serverHasOcsLicense) {
                        TraceTopics.OcsPlugin.note("Server does not have OCS license, aborting OCS plugin shutdown (nothing to shut down)");
                        return;
                    }

                    TraceTopics.OcsPlugin.note("Shutting down OCS Plugin");
                    MonitoredQueuesEvents.Instance.OnInteractionAlerting -= OnInteractionAlerting;
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }
		}

        #endregion
	}
}
