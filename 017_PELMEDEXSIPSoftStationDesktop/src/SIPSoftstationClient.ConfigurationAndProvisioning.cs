/*
 * Manages the soft phone's configuration life cycle on a Windows Forms client: it finds the
 * provisioning server and downloads the station's provisioning XML, picks the network adapters
 * used for SIP and RTP, runs the provisioning wizard, and tears down the softphone engine on exit.
 * The configuration URL and chosen adapters are kept in the HKCU subkey named after _StationId.
 * LoadConfiguration queues CheckForProvisioning on a thread-pool thread and then blocks on a modal
 * progress dialog; the worker reports through the dialog's LoadSuccessful flag and stores the
 * parsed result in _Provision. Methods that touch the UI re-post themselves to the UI thread with
 * BeginInvoke when InvokeRequired is true. LoadAvailableNetworkAdapters must fill
 * _AvailableNetworkAdapters before AssignNetworkAdapters matches saved adapter names against it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using PELMEDEX.SIPSoftStation.Provision;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.Windows;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class SIPSoftstationClient : Form
    {
        #region Public Methods
        /// <summary>
        /// Saves the language and the current configuration URL, detaches the engine event
        /// handlers, and releases engine resources in the order lines, then station, then engine.
        /// Any exception raised inside the try block is traced rather than rethrown, so a failing
        /// step skips every later step but still lets the caller continue closing.
        /// </summary>
        public void Shutdown()
        {
            // The error and output-property variables are shared by every engine call below; each
            // error is set back to null after it is logged so that the next call's check only sees
            // that call's error.
            SpeErrorInfo speErrorInfo = null;
            ReadOnlyCollection<SpeProperty> readOnlyCollection = null;

            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("Shutting down connection to SIP Engine...");
                try
                {
                    Collection<SpeProperty> collection = new Collection<SpeProperty>();
                    SaveLanguage();
                    RegistryKey registryKey = Registry.CurrentUser;
                    string userFile = _StationId;

                    RegistryKey reg = registryKey.OpenSubKey(@"Software\Interactive Intelligence\SIP Soft Phone");

                    if (reg != null)
                    {
                        // Opened writable because ConfigUrl is written back here;
                        // CheckForProvisioning reads this same value on the next start, so this is
                        // how a URL changed by the wizard survives a restart.
                        RegistryKey subKey = reg.OpenSubKey(userFile, true);
                        if (subKey != null){
                            subKey.SetValue("ConfigUrl", _ConfigurationUrl);
                            subKey.Close();
                        }else{
                            TraceTopics.Application.error(@"An error occurred opening the registry key {}", userFile);
                        }
                        reg.Close();
                    }else{
                        TraceTopics.Application.error(@"An error occurred opening the registry key {}", @"Software\Interactive Intelligence\SIP Soft Phone");
                    }

                    // A new delegate built from the same instance method compares equal to the
                    // subscribed one, so -= removes the existing subscription; detaching before
                    // lines are destroyed keeps engine callbacks from reaching handlers during
                    // teardown.
                    CallHandler.Instance().CallNotify -= new NotifyDelegate(HandleCallNotify);
                    LineHandler.Instance().LineNotify -= new NotifyDelegate(HandleLineNotify);
                    LineHandler.Instance().LineError -= new ErrorDelegate(HandleLineError);

                    // Each line handle is destroyed separately and a failure is only logged, so
                    // one bad line does not stop the others from being released.
                    foreach (KeyValuePair<string, IntPtr> items in _Lines)
                    {
                        SoftphoneEngine.spe_destroy_line(items.Value, new ReadOnlyCollection<SpeProperty>(collection), out readOnlyCollection, out speErrorInfo);
                        if (speErrorInfo != null)
                        {
                            TraceTopics.Application.error("An error occurred calling spe_destroy_line. \nError = {} [{}]", speErrorInfo.ErrorCode, speErrorInfo.ErrorMessage);

                            speErrorInfo = null;
                        }
                    }

                    // Both station destruction and spe_shutdown sit inside this check, so when no
                    // station was ever created the engine shutdown call is not made here either.
                    if (this._StationHandle != IntPtr.Zero)
                    {
                        SoftphoneEngine.spe_destroy_station(this._StationHandle, null, out readOnlyCollection, out speErrorInfo);
                        if (speErrorInfo != null)
                        {
                            TraceTopics.Application.error("An error occurred calling spe_destroy_station. \nError = {} [{}]", speErrorInfo.ErrorCode, speErrorInfo.ErrorMessage);
                            speErrorInfo = null;
                        }


                        if (readOnlyCollection != null)
                        {
                            readOnlyCollection = null;
                        }

                        SoftphoneEngine.spe_shutdown(new ReadOnlyCollection<SpeProperty>(collection), out readOnlyCollection, out speErrorInfo);
                        if (speErrorInfo != null)
                        {
                            TraceTopics.Application.error(@"spe_shutdown: Error = {} [{}].", speErrorInfo.ErrorCode, speErrorInfo.ErrorMessage);
                            speErrorInfo = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }

        }

        /// <summary>
        /// Resolves the server name through DNS and returns every address of the host entry;
        /// Dns.GetHostEntry throws a SocketException when the name cannot be resolved, and this
        /// method does not catch it.
        /// </summary>
        private System.Net.IPAddress[] GetProvisioningServerIPAddresses(string server)
        {
            ASCIIEncoding ae = new ASCIIEncoding();
            System.Net.IPHostEntry ipHostEntry = System.Net.Dns.GetHostEntry(server);
            return ipHostEntry.AddressList;
        }

        /// <summary>
        /// Queues the download first and only then shows the dialog, because ShowDialog blocks the
        /// calling thread until the dialog closes; the result is whatever the worker left in
        /// LoadSuccessful at that point, and false if no configuration was accepted.
        /// </summary>
        private bool LoadConfiguration()
        {
            using (TraceTopics.Application.scope())
            {
                LoadConfigurationDialog loadConfigDialog = new LoadConfigurationDialog();
                ThreadPool.QueueUserWorkItem(new WaitCallback(CheckForProvisioning), loadConfigDialog);
                loadConfigDialog.ShowDialog();

                return loadConfigDialog.LoadSuccessful;
            }
        }
        
        /// <summary>
        /// Rebuilds _AvailableNetworkAdapters from scratch, keeping only adapters that are up and
        /// not loopback, with at most one IPv4 address each.
        /// </summary>
        private void LoadAvailableNetworkAdapters()
        {
            using (TraceTopics.Application.scope())
            {
                NetworkAdapterMonitor networkAdapterMonitor = NetworkAdapterMonitor.Instance();

                try
                {
                    // Cleared first so repeated calls do not pile up duplicates; if enumeration
                    // then throws, the list can be left empty or partly filled.
                    _AvailableNetworkAdapters.Clear();
                    foreach (NetworkInterface networkAdapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Each adapter has its own try block, so an adapter whose properties or
                        // driver lookup throws is skipped while the rest are still listed.
                        try
                        {
                            if (NetworkInterfaceType.Loopback != networkAdapter.NetworkInterfaceType &&
                                OperationalStatus.Up == networkAdapter.OperationalStatus)
                            {
                                TraceTopics.Application.verbose("Adapter Id = {}.", networkAdapter.Id);
                                // The break after the first IPv4 match keeps one entry per
                                // adapter; an adapter that has only IPv6 unicast addresses gets no
                                // entry but still goes through the driver check below.
                                foreach (UnicastIPAddressInformation uipi in networkAdapter.GetIPProperties().UnicastAddresses)
                                {
                                    NetworkAdapterInfo networkAdapterInfo = new NetworkAdapterInfo();

                                    if (AddressFamily.InterNetwork == uipi.Address.AddressFamily)
                                    {
                                        networkAdapterInfo.Name = networkAdapter.Name;
                                        networkAdapterInfo.IPAddress = uipi.Address.ToString();
                                        networkAdapterInfo.Identifier = networkAdapter.Id;
                                        networkAdapterInfo.Description = networkAdapter.Description;
                                        _AvailableNetworkAdapters.Add(networkAdapterInfo);
                                        TraceTopics.Application.status("Adding available network adapter {}.", networkAdapterInfo.ToString());
                                        break;
                                    }
                                }

                                // The driver lookup is keyed by the adapter description; the
                                // warning fires only when the description and the first driver's
                                // manufacturer share the same vendor prefix and the driver's
                                // provider name starts with the platform vendor's name.
                                ReadOnlyCollection<SP_DRVINFO_DATA> drivers = networkAdapterMonitor.GetDriversForNeworkAdapter(networkAdapter.Description);
                                if (null != drivers && 0 < drivers.Count &&
                                    networkAdapter.Description.StartsWith("Intel") &&
                                    drivers[0].MfgName.StartsWith("Intel") &&
                                    drivers[0].ProviderName.StartsWith("Microsoft"))
                                {
                                    // An Intel adapter running Microsoft's driver: warn the user.
                                    string warningMessage = Localization.Instance().GetString("strWarnIntelNIC");
                                    TraceTopics.Application.warning(warningMessage);
                                    // Writes the warning both to the trace and to the Windows
                                    // Application event log.
                                    WriteToApplicationEventLog(warningMessage, "SIP Soft Phone", EventLogEntryType.Warning);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TraceTopics.Application.exception(e, "While getting information about this network adapter, continue the enumeration.");
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }

        /// <summary>
        /// Chooses _SIPAdapterInfo and _RTPAdapterInfo by matching the names saved under the
        /// station key against _AvailableNetworkAdapters, and falls back to the first available
        /// adapter for any role that was not matched.
        /// </summary>
        private void AssignNetworkAdapters()
        {
            using (TraceTopics.Application.scope())
            {
                RegistryKey regHKCU = Registry.CurrentUser;

                // Despite their names, these flags record whether a saved adapter name was
                // matched; the finally block uses them to decide which roles still need the
                // fallback.
                bool showSipWarning = false;
                bool showRtpWarning = false;
                try
                {

                    RegistryKey regSubKey = regHKCU.OpenSubKey(@"Software\Interactive Intelligence\SIP Soft Phone", true);
                    if (regSubKey != null)
                    {

                        TraceTopics.Application.verbose(@"Station Key: {}", regSubKey.ToString());
                        RegistryKey registryKey = regSubKey.OpenSubKey(_StationId);
                        if (registryKey != null)
                        {
                            // The value is a multi-string. Element 0 holds the SIP adapter name
                            // and element 1 the RTP adapter name, so fewer than two elements means
                            // nothing is matched and both roles fall back.
                            string[] adapterNames = (string[])registryKey.GetValue("Selected Network Adapters");
                            if (adapterNames != null && adapterNames.Length > 1)
                            {
                                foreach (NetworkAdapterInfo network in _AvailableNetworkAdapters)
                                {
                                    // Names are compared ordinal and case-insensitive, and one
                                    // adapter can fill both roles. For example, a saved value of
                                    // {"Ethernet","Ethernet"} sets both fields to the Ethernet
                                    // entry in a single pass.
                                    if (String.Compare(network.Name, adapterNames[0], StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        showSipWarning = true;
                                        _SIPAdapterInfo = network;
                                        TraceTopics.Application.status("Setting default SIP Network Adapter to {}.", _SIPAdapterInfo.ToString());
                                    }
                                    if (String.Compare(network.Name, adapterNames[1], StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        showRtpWarning = true;
                                        _RTPAdapterInfo = network;
                                        TraceTopics.Application.status("Setting default RTP Network Adapter to {}.", _RTPAdapterInfo.ToString());
                                    }

                                    // Stops scanning once both roles are found; until then a later
                                    // adapter with a matching name replaces an earlier one.
                                    if (showRtpWarning && showSipWarning)
                                        break;
                                }
                            }
                            registryKey.Close();
                        }
                        regSubKey.Close();
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
                finally
                {
                    // Runs even after an exception. Example: saved names {"Ethernet","Wi-Fi"} with
                    // only Ethernet present sets SIP to Ethernet and RTP to
                    // _AvailableNetworkAdapters[0]; with an empty list both fields keep their
                    // previous values.
                    if (!showRtpWarning && _AvailableNetworkAdapters.Count > 0)
                        _RTPAdapterInfo = _AvailableNetworkAdapters[0];
                    if (!showSipWarning && _AvailableNetworkAdapters.Count > 0)
                        _SIPAdapterInfo = _AvailableNetworkAdapters[0];
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It builds a list of candidate server hosts from the saved
        /// configuration URL and their registry-listed switchover partners, then tries each host in
        /// turn until a provisioning document is downloaded. The dialog passed as state is started
        /// first and stopped in finally, so it is stopped even if the search throws or finds
        /// nothing.
        /// </summary>
        private void CheckForProvisioning(Object stateInfo)
        {
            LoadConfigurationDialog loadCompleteDialog = stateInfo as LoadConfigurationDialog;
            if (null != loadCompleteDialog)
                loadCompleteDialog.Start();

            using (TraceTopics.Application.scope())
            {
                try
                {
                    Microsoft.Win32.RegistryKey regHKCU = Microsoft.Win32.Registry.CurrentUser;
                    RegistryKey registryKey = regHKCU.OpenSubKey(@"Software\Interactive Intelligence\SIP Soft Phone", true);
                    if (registryKey != null)
                    {
                        TraceTopics.Application.verbose(@"Station Key: {}", registryKey.ToString());

                        RegistryKey stationKey = registryKey.OpenSubKey(_StationId);
                        if (stationKey != null)
                        {
                            // An unset or empty ConfigUrl skips the whole search, leaves
                            // LoadSuccessful untouched, and so makes LoadConfiguration return
                            // false.
                            string configUrl = (string)stationKey.GetValue("ConfigUrl");
                            if (null != configUrl && string.Empty != configUrl)
                            {
                                TraceTopics.Application.status("The URL of our configuration file is {}.", configUrl);
                                // new Uri throws on a malformed URL; that lands in the outer catch
                                // and ends the search.
                                string serverName = new Uri(configUrl).DnsSafeHost;

                                Collection<string> uriCandidates = new Collection<string>();

                                TraceTopics.Application.status("Resolving {} to its FQDN.", serverName);
                                System.Net.IPHostEntry ipHostEntry = System.Net.Dns.GetHostEntry(serverName);
                                // Only addresses that map to a fully qualified name become
                                // candidates. Primary names are added without a duplicate check,
                                // while partner names are added only if not already listed, so the
                                // try order is each primary host followed by its partners.
                                foreach (IPAddress address in ipHostEntry.AddressList)
                                {
                                    bool hasEntry = false;
                                    string configUriCandidate = PELMEDEX.SIPSoftStation.Internal.Network.IPAddressToFQDN(address, out hasEntry);
                                    if (hasEntry)
                                    {
                                        uriCandidates.Add(configUriCandidate);

                                        string ipAddress = PELMEDEX.SIPSoftStation.Internal.Network.IPAddressToRDN(address, out hasEntry);
                                        TraceTopics.Application.status("Looking in the registry for a switchover pair for ({}).", ipAddress);
                                        if (hasEntry)
                                        {
                                            ReadOnlyCollection<string> values = PELMEDEX.SIPSoftStation.Internal.Network.GetSwitchoverPair(ipAddress);
                                            foreach (string name in values)
                                            {
                                                TraceTopics.Application.verbose("Found ({}) in switchover pair for ({}).", name, ipAddress);
                                                System.Net.IPHostEntry ipHost;
                                                // Only a SocketException from resolving a partner is
                                                // caught here, so one unresolvable partner is
                                                // skipped; any other exception reaches the outer
                                                // catch.
                                                try
                                                {
                                                    ipHost = System.Net.Dns.GetHostEntry(name);
                                                }
                                                catch (SocketException e)
                                                {
                                                    TraceTopics.Application.exception(e, "While resolving this switchover partner, continue with the next one.");
                                                    continue;
                                                }
                                                foreach (IPAddress address2 in ipHost.AddressList)
                                                {
                                                    string candidate = PELMEDEX.SIPSoftStation.Internal.Network.IPAddressToFQDN(address2, out hasEntry);
                                                    if (hasEntry && !uriCandidates.Contains(candidate))
                                                    {
                                                        TraceTopics.Application.verbose(@"The list of available hosts does not contain {}, so let's add it here.", candidate);
                                                        uriCandidates.Add(candidate);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                foreach (string host in uriCandidates)
                                {
                                    Uri uri = new Uri(configUrl);
                                    bool success = false;
                                    StringBuilder errorMessage = new StringBuilder();
                                    // The reachability check on the URL's port comes before any
                                    // HTTP request, so an unreachable host costs no download
                                    // attempts and only logs a warning.
                                    if (PELMEDEX.SIPSoftStation.Internal.Network.IsHostAvailable(host, uri.Port, errorMessage))
                                    {
                                        HttpWebRequest_BeginGetResponse httpWebRequest = new HttpWebRequest_BeginGetResponse();
                                        httpWebRequest.Url = uri.Scheme + @"://" + host + @":" + uri.Port + uri.AbsolutePath;
                                        // Allows two download attempts per host. The certificate
                                        // is set from RequestAndCreateCertificate at the start of
                                        // each attempt, before the synchronous download.
                                        for (int i = 0; i <= 1; i++)
                                        {
                                            TraceTopics.Provision.status("Issuing a request to load {}.", httpWebRequest.Url);
                                            httpWebRequest.Certificate = LoadConfigurationPage.RequestAndCreateCertificate(host);
                                            // Lets be synchronous for simplicity's sake.

                                            StringBuilder content = new StringBuilder();
                                            StringBuilder errorCode = new StringBuilder();
                                            WebException webException = null;
                                            if (httpWebRequest.DownloadSynchronous(content, errorCode, out webException))
                                            {
                                                TraceTopics.Application.verbose(@"Configuration file content: {}", content.ToString());

                                                StringReader stringReader = new StringReader(content.ToString());

                                                XmlSerializer serializer = new XmlSerializer(typeof(PELMEDEX.SIPSoftStation.Provision.Provision));
                                                if (null != stringReader)
                                                {
                                                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                                                    // With DTD processing prohibited and no resolver, a
                                                    // document that contains a DOCTYPE makes the reader
                                                    // throw an XmlException; that, like any other
                                                    // deserialization error, reaches the outer catch and
                                                    // ends the search over all hosts.
                                                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                                                    readerSettings.XmlResolver = null;
                                                    XmlReader xmlReader = XmlReader.Create(stringReader, readerSettings);
                                                    PELMEDEX.SIPSoftStation.Provision.Provision xmlProvision = (PELMEDEX.SIPSoftStation.Provision.Provision)serializer.Deserialize(xmlReader);
                                                    // The document is stored and reported as loaded
                                                    // unless it is flagged as a provisioning file and
                                                    // its SIPAddress contains the literal marker
                                                    // substring.
                                                    if (!xmlProvision.ProvisioningFile || !xmlProvision.SIPAddress.Contains(@"ininprov"))
                                                    {
                                                        loadCompleteDialog.LoadSuccessful = true;
                                                        _Provision = xmlProvision;
                                                    }
                                                    stringReader.Close();
                                                }
                                                // Success is set for any document that deserializes,
                                                // including one the check above rejected, so a
                                                // rejected file still stops the search at this host.
                                                success = true;
                                                break;
                                            }
                                            else
                                            {
                                                // A timeout ends the retries for this host and moves
                                                // on to the next candidate; any other failure falls
                                                // through to the next attempt.
                                                if (null != webException && WebExceptionStatus.Timeout == webException.Status)
                                                {
                                                    TraceTopics.Application.error(@"The request to download {} timed out.", configUrl);
                                                    break;
                                                }
                                                else
                                                {
                                                    if (i < 2)
                                                        httpWebRequest.Certificate = LoadConfigurationPage.RequestCertificate(host);

                                                    TraceTopics.Application.error(@"Failure downloading {}. Error = {}.", configUrl, errorCode.ToString());
                                                }
                                            }
                                        }
                                        if (success)
                                            break;
                                    }
                                    else
                                    {
                                        TraceTopics.Application.warning(@"Host ({}) could not be contacted - {}.", host, errorMessage.ToString());
                                    }
                                }
                                // Set once the candidate loop ends, whatever its outcome, so
                                // Shutdown later writes the same URL back to the registry.
                                _ConfigurationUrl = configUrl;
                            }
                            else
                            {
                                TraceTopics.Application.status("No registry entry for {}", _StationId);
                            }
                            stationKey.Close();
                        }
                        registryKey.Close();
                    }
                    regHKCU.Close();
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
                finally
                {
                    if (loadCompleteDialog != null)
                        loadCompleteDialog.Stop();
                }
            }
        }

        /// <summary>
        /// Rebuilds the station from a fresh download. If called off the UI thread it posts itself
        /// asynchronously and returns at once, so the caller cannot see the outcome.
        /// </summary>
        private void ReloadConfiguration()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ReloadConfiguration));
                return;
            }

            using (TraceTopics.Application.scope())
            {
                // ReloadInProgress on the call form is raised for the duration of the reload and
                // cleared at the end of this block.
                CallForm.Instance.ReloadInProgress = true;
                string balloonTipMessage = Localization.Instance().GetString("strConfigInProgress");
                this._NotifyIcon.Text = balloonTipMessage;

                // The existing station is destroyed before the download starts, so during the
                // reload and after a failed reload there is no station.
                if (IntPtr.Zero != _StationHandle)
                {
                    TraceTopics.Application.status("Destroying our existing station.");
                    DestroyStation();
                }

                TraceTopics.Application.verbose("Attempting to reload the configuration file.");
                if (LoadConfiguration())
                {
                    TraceTopics.Application.status("We successfully loaded our configuration...recreate the station.");
                    // CreateStation has to run before the handle is copied to CallForm, or
                    // CallForm would receive the old or zero handle.
                    CreateStation();

                    string title = Localization.Instance().GetString("strConfigCompleteTitle");
                    string message = Localization.Instance().GetString("strConfigComplete");;
                    CallForm.Instance.StationHandle = this._StationHandle;
                    // The success balloon stays up for 15000 ms; the failure path shows a 3000 ms
                    // balloon through DisplayLoadConfigurationError.
                    this._NotifyIcon.ShowBalloonTip(15000, title, message, ToolTipIcon.Info);
                }
                else
                {
                    this._NotifyIcon.Text = Localization.Instance().GetString("strDisconnected");
                    TraceTopics.Application.status("Station is not provisioned, display a balloon tip to the user.");
                    DisplayLoadConfigurationError();
                }

                CallForm.Instance.ReloadInProgress = false;
            }

        }

        /// <summary>
        /// Shows the reload-failed balloon on the tray icon, posting to the UI thread first when
        /// needed.
        /// </summary>
        private void DisplayLoadConfigurationError()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DisplayLoadConfigurationError));
                return;
            }

            string title = Localization.Instance().GetString("strReloadFailedTitle");
            string message = Localization.Instance().GetString("strReloadFailed");

            this._NotifyIcon.ShowBalloonTip(3000, title, message, ToolTipIcon.Error);
        }

        /// <summary>
        /// Shows a warning toast whose command object receives this form and the wizard-link text,
        /// giving the toast a way back to this client when acted on.
        /// </summary>
        private void DisplayNotProvisionedBalloon()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DisplayNotProvisionedBalloon));
                return;
            }

            // Strings come from the assembly's embedded resource set by base name;
            // ResourceManager.GetString returns null for a key that is not present, so a missing
            // key leaves that toast text empty.
            ResourceManager resourceManager = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", Assembly.GetExecutingAssembly());
            if (resourceManager != null)
            {
                string titleBar = resourceManager.GetString("strStationNotConfiguredTitle");
                string message = resourceManager.GetString("strStationNotConfigured");
                string linkLocation = resourceManager.GetString("strLaunchProvisionWizard");

                PELMEDEX.SIPSoftStation.Desktop.Toast toast = new PELMEDEX.SIPSoftStation.Desktop.Toast();

                toast.MessageText = message;
                toast.Text = titleBar;

                toast.Command = new NotProvisionedToastCommand(this, linkLocation);
                toast.NotificationType = NotificationClass.Warning;

                toast.Show();
            }
        }


        /// <summary>
        /// Shows an information toast with no command attached; the wizard-link string is used as
        /// its title.
        /// </summary>
        private void DisplayAutoProvisionedBalloon()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DisplayAutoProvisionedBalloon));
                return;
            }

            ResourceManager resourceManager = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", Assembly.GetExecutingAssembly());
            if (resourceManager != null)
            {
                string titleBar = resourceManager.GetString("strLaunchProvisionWizard");
                string message = resourceManager.GetString("strOptionsStationProvisioned");

                PELMEDEX.SIPSoftStation.Desktop.Toast toast = new PELMEDEX.SIPSoftStation.Desktop.Toast();

                toast.MessageText = message;
                toast.Text = titleBar;
                toast.NotificationType = NotificationClass.Information;

                toast.Show();
            }
        }
        
        /// <summary>
        /// Handles a click on the not-provisioned balloon and starts auto-provisioning; to respond
        /// to a later click, the handler has to be subscribed again.
        /// </summary>
        private void OnStationNotProvisioned(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                // we only want to respond to the not provisioned event once
                //  concurrent clicks would cause multiple dialogs to appear
                _NotifyIcon.BalloonTipClicked -= OnStationNotProvisioned;
                AutoProvision();
            }
        }
        #endregion Public Methods
        #region Internal Methods
        /// <summary>
        /// Wraps a raw window handle in a NativeWindow so it can serve as the IWin32Window owner of
        /// the wizard dialog.
        /// </summary>
        internal void AutoProvision(IntPtr hwndParent)
        {
            NativeWindow parentWindow = new NativeWindow();
            parentWindow.AssignHandle(hwndParent);

            AutoProvision(parentWindow);
        }

        /// <summary>
        /// Matches the signature of AutoProvision(IWin32Window), so BeginInvoke can post that
        /// method to the UI thread along with its window argument.
        /// </summary>
        private delegate void DisplayAutoProvisionWizardDelegate(IWin32Window parentWindow);
        /// <summary>
        /// Opens the provisioning wizard modally over parentWindow with the current settings and
        /// applies its results only when the user confirms with OK; any exception is traced and
        /// leaves the current station unchanged.
        /// </summary>
        internal void AutoProvision(IWin32Window parentWindow)
        {
            if (InvokeRequired)
            {
                DisplayAutoProvisionWizardDelegate autoProvisionDelegate = new DisplayAutoProvisionWizardDelegate(AutoProvision);
                this.BeginInvoke(autoProvisionDelegate, new object[] { parentWindow });
                return;
            }

            using (TraceTopics.Application.scope())
            {
                try
                {
                    ProvisioningWizardForm provisionDialog = new ProvisioningWizardForm();
                    // Enter our station id
                    if (_StationId == string.Empty)
                    {
                        StringBuilder computerName = new StringBuilder(256);
                        uint computerNameSize = 256;
                        if (false == Win32.GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, computerName, ref computerNameSize))                        
                            TraceTopics.Application.error("Failed to get the computer's fully-qualifed domain name!");
                        
                        TraceTopics.Application.status("Setting our station id to ({}).", computerName.ToString());
                        _StationId = computerName.ToString();
                    }
                    provisionDialog.StartPosition = FormStartPosition.CenterParent;
                    provisionDialog.SIPSoftPhoneId = _StationId;
                    // The wizard starts from the current provision data, adapters, certificates
                    // and audio devices, so reopening it shows the values already in use.
                    provisionDialog.ProvisionData = _Provision;
                    provisionDialog.RTPAdapterInfo = _RTPAdapterInfo;
                    provisionDialog.SIPAdapterInfo = _SIPAdapterInfo;
                    provisionDialog.Certificates = _Certificates;
                    provisionDialog.SelectedSpeakersDevice = _SelectedSpeakers;
                    provisionDialog.SelectedMicrophoneDevice = _SelectedMicrophone;
                    Stream icon = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.configuration.ico");
                    provisionDialog.Icon = new Icon(icon);

                    if (provisionDialog.ShowDialog(parentWindow) == DialogResult.OK)
                    {
                        _Provision = provisionDialog.ProvisionData;
                        _SelectedMicrophone = provisionDialog.SelectedMicrophoneDevice;
                        _SelectedSpeakers = provisionDialog.SelectedSpeakersDevice;
                        _ConfigurationUrl = provisionDialog.ConfigurationUrl;

                        TraceTopics.Application.status("Setting SIP Network Adapter to {}.", provisionDialog.SIPAdapterInfo.ToString());
                        TraceTopics.Application.status("Setting RTP Network Adapter to {}.", provisionDialog.RTPAdapterInfo.ToString());
                        _SIPAdapterInfo = provisionDialog.SIPAdapterInfo;
                        _RTPAdapterInfo = provisionDialog.RTPAdapterInfo;
                        // The adapters are applied before CreateStation so that the new station is
                        // built on the adapters just chosen; on Cancel none of the fields above
                        // change and no station is created.
                        this.SetNetworkAdapters();

                        CreateStation();
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.Application.exception(exc);
                }
            }
        }
        #endregion Internal Methods
    }
}
