/*
 * Runs a COM browser helper object inside Internet Explorer that watches the page's text selection
 * and shows a popup next to selected text. The file also holds the plug-in's configuration hook,
 * its settings page and its identity. ClientBHO's constructor refuses to run outside IE 6 or 7,
 * creates the popup, and compiles a phone-number regex when a registry flag is set. When the base
 * class reports the browser has changed or been cleared, ClientBHO registers or unregisters with
 * the shared ClientCommunicationManager singleton and follows its connection state, which it
 * copies into the popup. The base class's selection callbacks lead to UpdateUI or ClosePopup, and
 * Cleanup disposes the popup. The settings page binds a checkbox to the same registry value name
 * that the constructor reads.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Globalization;
using SHDocVw;

using Microsoft.Win32;

using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.Integrations.Windows.Base;
using WindowsHelpersConfig = PELMEDEX.Integrations.Windows.Base.WindowsHelpersConfig;


namespace PELMEDEX.Integrations.PlugIn.ClientBHO
{
    /// <summary>
    /// The fixed Guid and ProgId give COM registration a stable identity for the class, and the
    /// ComRegisterFunction and ComUnregisterFunction methods below run during that registration.
    /// All popup work goes through m_popup, so every method except the constructor checks it for
    /// null or catches the failure.
    /// </summary>
    [ComVisible(true)]
    [Guid("1A95D8D8-3162-4d86-B881-6B8F1A66E515")]
    [ProgId("PELMEDEX.ThinClientBHO")]
    public class ClientBHO : SelectedTextBrowserHelperObject
    {
        /// <summary>
        /// Registry value name that the constructor reads and ClientBHOConfigSettingPage writes
        /// through its RegistryBoolValueManager. Both sides use this one constant, so renaming it
        /// changes where both look.
        /// </summary>
        public const string RegistryUseRegularExpressionValue = "CallControl_Plugin_IE_ShouldApplyRegularExpression";

        /// <summary>
        /// Sentinel passed as the default to RegistryKey.GetValue. When the Version value is
        /// missing, GetValue returns this exact string, and IsRunningInSupportedBrowser then treats
        /// the browser as supported rather than parsing it.
        /// </summary>
        private const string DEFAULT_INTERNET_EXPLORER_VERSION = "6.X.X.X";

        #region Private Members

        /// <summary>
        /// Stays null when the registry flag is off, cannot be read, or the pattern fails to
        /// compile. PreProcessSelectedText then leaves the selection unchanged.
        /// </summary>
        private System.Text.RegularExpressions.Regex m_phoneNumberRegEx;
        private string m_defaultPhoneNumberRegEx;
        /// <summary>
        /// Cached copy of the connection state, starting false. The ConnectedToClient setter
        /// compares against it and only pushes real changes into the popup.
        /// </summary>
        private bool m_bConnectedToClient = false;
        /// <summary>
        /// The single popup window for this helper object. It is also returned as the base class's
        /// ISynchronizeInvoke object, and it is null after Cleanup or if construction failed.
        /// </summary>
        private BrowserSelectionPopup m_popup = null;

        #endregion

        #region Resolver

        /// <summary>
        /// A static constructor runs once per AppDomain, before the first ClientBHO is created. So
        /// the AssemblyResolve handler is attached exactly once and stays attached for the life of
        /// the domain.
        /// </summary>
        static ClientBHO()
        {
            // This magic statement will allow us to resolver the remote object client interface dynamically, because the only lib that's
            // marked as a reference which stays in the same output directory will be the interaction_client_base.dll, which is exactly the
            // code we need in order to properly resolve this interface.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(RemoteAssemblyResolver.ResolveAssemblyHandler);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction happens in two stages. First the browser check, whose exception escapes the
        /// constructor, so the object is not created outside a supported browser. Then popup and
        /// regex setup inside a try/catch, where failures are only logged and a half-built object
        /// is still returned.
        /// </summary>
        public ClientBHO()
        {
            using (ContextAttributeTracer ct = this.GetClientBHOContextTracer())
            {
                using (ScopeTrace t = TraceTopics.BHO.scope("ClientBHO ctor"))
                {
                    // This check sits outside the try block so that the thrown exception is not
                    // swallowed by the catch below.
                    if (false == this.IsRunningInSupportedBrowser)
                    {
                        string sErrorMessage = "The browser helper object supplied by the Internet Explorer Integration for the Interaction Client only runs in Internet Explorer ver. 6 or 7";
                        TraceTopics.BHO.status("{}", sErrorMessage);
                        throw new Exception(sErrorMessage);
                    }

                    try
                    {
                        TraceTopics.BHO.status("Creating BrowserSelectionPopup window");
                        // The popup gets a reference back to this helper object.
                        m_popup = new BrowserSelectionPopup(this);
                        // Initialize the popup... A few seconds for the first one is not that big a deal.
                        m_popup.Location = new Point(-2000, -2000);
                        // Making the form visible at an off-screen location forces its window
                        // handle to be created and painted once, before it is hidden again. A
                        // handle is needed for the popup to act as the ISynchronizeInvoke object
                        // handed to the base class.
                        m_popup.Visible = true;
                        m_popup.TopLevel = true;
                        m_popup.TopMost = true;
                        m_popup.Refresh();
                        m_popup.Hide();

                        // Need to setup the frequently referenced registry persistence manager here...
                        bool bUseRegularExpression = false;
                        // LoadValue returns false when the value cannot be read; the else branch
                        // then leaves the regex null. When it returns true, bUseRegularExpression
                        // holds the stored flag, and only a true flag builds the regex.
                        if (RegistryBoolValueManager.LoadValue(WindowsHelpersConfig.INTERACTION_CLIENT_INTEGRATION_REGISTRY_KEY, ClientBHO.RegistryUseRegularExpressionValue, false, out bUseRegularExpression))
                        {
                            TraceTopics.BHO.status("User has {}requested that we use a regular expression to try and identify phone numbers from the selected text.", (bUseRegularExpression ? string.Empty : "not "));

                            if (bUseRegularExpression)
                            {
                                //
                                // If the user enabled the checkbox to use a regex to try and identify the phone number, let's construct one
                                // from the configured phone number recognizer expression.
                                // The syntax for .NET Regex classes is described here
                                // at http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpref/html/frlrfsystemtextregularexpressionsregexclasstopic.asp
                                //
                                m_defaultPhoneNumberRegEx = WindowsHelpersConfig.PhoneNumberRecognizerExpression;
                                TraceTopics.BHO.status("Loaded regular expression of '{}'", m_defaultPhoneNumberRegEx);
                                try
                                {
                                    TraceTopics.BHO.status("Creating Regex object.");
                                    // An invalid or null pattern makes the Regex constructor
                                    // throw. The catch just below keeps m_phoneNumberRegEx null,
                                    // so phone-number matching is disabled while the rest of
                                    // construction still succeeds.
                                    m_phoneNumberRegEx = new System.Text.RegularExpressions.Regex(m_defaultPhoneNumberRegEx);
                                    TraceTopics.BHO.status("Regex object successfully created.");
                                }
                                catch (Exception ex)
                                {
                                    TraceTopics.BHO.exception(ex, "Exception caught creating Regex object for '{}'", m_defaultPhoneNumberRegEx);
                                }
                            }
                        }
                        else
                        {
                            TraceTopics.BHO.warning("RegistryBoolValueManager.LoadValue call returned false when attempting to retrieve the '{}' value under the key of '{}'.  The browser helper addin will not attempt to use a regular expression to isolate phone numbers from the selected text in Internet Explorer.",
                                ClientBHO.RegistryUseRegularExpressionValue,
                                WindowsHelpersConfig.INTERACTION_CLIENT_INTEGRATION_REGISTRY_KEY);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached if popup creation or setup throws. m_popup may then be null,
                        // which the later methods guard against.
                        TraceTopics.BHO.exception(ex, "Exception caught in ClientBHO ctor");
                    }
                }
            }
        }

        #endregion

        #region Common Browser Helper Object Code

        /// <summary>
        /// Passes the popup to the base class as its synchronization object. After Cleanup this
        /// hands back null.
        /// </summary>
        protected override void GetSelectedTextSynchronizationObject(ref System.ComponentModel.ISynchronizeInvoke SyncObj)
        {
            SyncObj = m_popup;
        }

        /// <summary>
        /// Worked results: the process name "iexplore" with Version "7.0.5730.11" gives true,
        /// because StartsWith("7.") matches; Version "8.0.6001.18702" gives false. A missing
        /// Version value yields the sentinel and true. A missing key, an empty string, or an
        /// exception while reading the registry also leaves true, because bRetVal is set before the
        /// version is examined. Any process name other than IEXPLORE gives false.
        /// </summary>
        private bool IsRunningInSupportedBrowser
        {
            get
            {
                bool bRetVal = false;

                // Check the Internet Explorer Version
                using (ContextAttributeTracer ct = this.GetClientBHOContextTracer())
                {
                    using (ScopeTrace t = TraceTopics.BHO.scope("ClientBHO.IsRunningInSupportedBrowser (get)"))
                    {
                        try
                        {
                            String sProcessName = ProcessInfo.GetProcessName();
                            // A null process name skips every check, so the result stays false.
                            if (sProcessName != null)
                            {
                                // The comparison ignores case, so "iexplore" and "IEXPLORE" both
                                // match.
                                if (string.Compare(sProcessName, "IEXPLORE", true, CultureInfo.InvariantCulture) == 0)
                                {
                                    bRetVal = true;

                                    // hosted in iexplore, check the version
                                    try
                                    {
                                        TraceTopics.BHO.status("Running in Internet Explorer.  Opening HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Internet Explorer to see if we can determine the version.");

                                        RegistryKey ieRootKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer", false);
                                        // OpenSubKey returns null when the key does not exist.
                                        // bRetVal has already been set to true, so the browser
                                        // counts as supported.
                                        if (ieRootKey != null)
                                        {
                                            TraceTopics.BHO.status("Getting the Version value.");

                                            // Convert.ToString turns the stored object into a
                                            // string. An empty result skips the version test and
                                            // leaves bRetVal true.
                                            string ieVer = System.Convert.ToString(ieRootKey.GetValue("Version", DEFAULT_INTERNET_EXPLORER_VERSION));
                                            if (ieVer != null && ieVer.Length > 0)
                                            {
                                                // String == compares values, so this matches only
                                                // when GetValue fell back to the sentinel default.
                                                if (DEFAULT_INTERNET_EXPLORER_VERSION == ieVer)
                                                {
                                                    TraceTopics.BHO.status("The version returned was the default version.  We'll assume the user is running a supported version of Internet Explorer which is either 6 or 7.");
                                                }
                                                else
                                                {
                                                    TraceTopics.BHO.status("The Internet Explorer version string obtained was '{}'", ieVer);

                                                    // Our code is supported in IE6 and 7 so we check here for those ...
                                                    bRetVal = ieVer.StartsWith("6.") || ieVer.StartsWith("7.");
                                                    TraceTopics.BHO.status("The Internet Explorer version '{}' is {}supported by the Interaction Client browser helper object.", ieVer, (bRetVal ? "" : "not "));
                                                }
                                            }

                                            ieRootKey.Close();
                                        }
                                        else
                                        {
                                            TraceTopics.BHO.status("Registry.LocalMachine.OpenSubKey('Software\\Microsoft\\Internet Explorer') returned null.");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The exception leaves bRetVal at true, because it was set
                                        // before the registry read began.
                                        TraceTopics.BHO.exception(ex, "Exception caught trying to get Internet Explorer version.  This normally happens when the user can't read from this key in the registry -> HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Internet Explorer");
                                    }
                                }
                                else
                                {
                                    // Not running in IE.
                                    TraceTopics.BHO.status("Not enabling the browser helper object because this is not a supported browser for the client browser helper object.");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.BHO.exception(ex, "Exception caught in ClientBHO.IsRunningInSupportedBrowser (get)");
                        }
                        TraceTopics.BHO.verbose("Return: {}", bRetVal);
                    }
                }
                return bRetVal;
            }
        }

        /// <summary>
        /// Subscribed and unsubscribed in ProcessStartStopMonitoringForBHO. It only forwards the
        /// new state to the ConnectedToClient setter, which ignores repeats of the current value.
        /// </summary>
        private void CommunicationManager_ConnectionStateChanged(bool NewState)
        {
            // Noteworthy Event: this event is fired when client is connected/ disconnected
            using (this.GetClientBHOContextTracer())
            {
                using (TraceTopics.BHO.scope("ClientBHO.CommunicationManager_ConnectionStateChanged"))
                {
                    TraceTopics.BHO.status("New connection state is {}", NewState);
                    ConnectedToClient = NewState;
                }
            }
        }

        /// <summary>
        /// Hit test with a 6-pixel margin around the visible popup. Example: a popup at (100,200)
        /// sized 150x40 accepts X from 94 to 256 and Y from 194 to 246, so a cursor at (255,245)
        /// returns true. Outside that box, the result is whether the popup's context menu is open.
        /// A null or hidden popup returns false.
        /// </summary>
        protected override bool CancelMouseNoLongerOverSelectedText()
        {
            bool bRetVal = false;
            if (m_popup != null)
            {
                if (true == m_popup.Visible)
                {
                    // Need to see if the mouse is over the popup.
                    // If the mouse is over the popup, and the popup is visible, return true so the caller knows there's no need for more code
                    Point ptMouse = Cursor.Position;
                    Point ptPopup = m_popup.Location;
                    if ((ptPopup.X) - 6 <= ptMouse.X && (ptPopup.X + m_popup.Width) + 6 >= ptMouse.X &&
                        (ptPopup.Y) - 6 <= ptMouse.Y && (ptPopup.Y + m_popup.Height) + 6 >= ptMouse.Y)
                    {
                        // Mouse is inside the popup, so return true so the base class knows there's no need to go on... it might hide the popup prematurely.
                        bRetVal = true;
                    }
                    else
                    {
                        bRetVal = m_popup.ContextMenuIsVisible; // Mouse isn't over the popup, let's return whether or not the context menu is showing...
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Registration calls this because of the ComRegisterFunction attribute. The work is left
        /// to the base class's static implementation.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterBrowserHelperObject(Type t)
        {
            using (TraceTopics.BHO.scope("ClientBHO.RegisterBrowserHelperObject"))
            {
                TraceTopics.BHO.always("Calling BrowserHelperObject.RegisterBrowserHelperObjectImpl to register our browser helper object.");
                BrowserHelperObject.RegisterBrowserHelperObjectImpl(t);
            }
        }

        /// <summary>
        /// The counterpart to RegisterBrowserHelperObject, invoked when the type is unregistered
        /// from COM.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterBrowserHelperObject(Type t)
        {
            using (TraceTopics.BHO.scope("ClientBHO.UnregisterBrowserHelperObject"))
            {
                TraceTopics.BHO.always("Calling BrowserHelperObject.UnregisterBrowserHelperObjectImpl to unregister our browser helper object.");
                BrowserHelperObject.UnregisterBrowserHelperObjectImpl(t);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The getter returns the cached flag. The setter does nothing when the value is unchanged;
        /// otherwise it stores the value first and then copies it into the popup, so the cache is
        /// updated even if the popup throws.
        /// </summary>
        public bool ConnectedToClient
        {
            get { return m_bConnectedToClient; }
            set
            {
                using (ContextAttributeTracer ct = this.GetClientBHOContextTracer())
                {
                    using (ScopeTrace t = TraceTopics.BHO.scope("ClientBHO.ConnectedToClient (set)"))
                    {
                        if (value != m_bConnectedToClient)
                        {
                            m_bConnectedToClient = value;
                            try
                            {
                                if (m_popup != null)
                                {
                                    TraceTopics.BHO.status("Setting the connected state to {}", m_bConnectedToClient);
                                    m_popup.ConnectedToClient = m_bConnectedToClient;
                                }
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.BHO.exception(ex, "Exception caught in ClientBHO.ConnectedToClient (set)");
                            }
                        }
                    }
                }
            }
        }

        #endregion Properties

        #region Helpers

        /// <summary>
        /// The base class updates its browser state first, so the IsBrowserValid check in
        /// ProcessStartStopMonitoringForBHO sees the new state.
        /// </summary>
        protected override void BrowserCleared(SHDocVw.WebBrowser OldBrowser)
        {
            using (TraceTopics.BHO.scope("ClientBHO.BrowserCleared"))
            {
                try
                {
                    base.BrowserCleared(OldBrowser);
                    this.ProcessStartStopMonitoringForBHO();
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBHO.BrowserCleared");
                }
            }
        }

        /// <summary>
        /// Same order as BrowserCleared: the base class first, then re-evaluating registration
        /// against the new browser.
        /// </summary>
        protected override void BrowserChanged(SHDocVw.WebBrowser OldBrowser)
        {
            using (TraceTopics.BHO.scope("ClientBHO.BrowserChanged"))
            {
                try
                {
                    base.BrowserChanged(OldBrowser);
                    this.ProcessStartStopMonitoringForBHO();
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBHO.BrowserChanged");
                }
            }
        }

        /// <summary>
        /// With a valid browser: register with the manager, copy its current state, then subscribe
        /// to later changes. Copying first means the popup is correct even if no change event ever
        /// fires. Without a browser, the steps run in reverse, and the state is forced to false.
        /// </summary>
        private void ProcessStartStopMonitoringForBHO()
        {
            using (TraceTopics.BHO.scope("ClientBHO.ProcessStartStopMonitoringForBHO"))
            {
                try
                {
                    // If we have a connection to the browser, cause the popup to be shown, otherwise remove it...
                    if (true == IsBrowserValid)
                    {
                        // Link up the ClientBHO instance pointer to the BrowserSelectionPopup instance...
                        TraceTopics.BHO.status("Browser assigned to BHO.  Calling AddClientBHO.");

                        ClientCommunicationManager.Instance.AddClientBHO(this);
                        this.ConnectedToClient = ClientCommunicationManager.Instance.ConnectedToClient;
                        // Need to watch the connected state for any changes ...
                        TraceTopics.BHO.status("Adding event connected state delegate");
                        ClientCommunicationManager.Instance.ConnectionStateChanged +=
                            new ClientCommunicationManager.ConnectionStateChangedDelegate(
                                CommunicationManager_ConnectionStateChanged);
                    }
                    else
                    {
                        // No browser?! Remove it
                        TraceTopics.BHO.status("No browser assigned to BHO.  Calling RemoveClientBHO.");

                        ClientCommunicationManager.Instance.RemoveClientBHO(this);
                        // No need to keep an eye on the connected state...
                        TraceTopics.BHO.status("Removing event connected state delegate");
                        // Removing with a new delegate instance still detaches the earlier
                        // subscription, because delegate equality compares the target object and
                        // the method.
                        ClientCommunicationManager.Instance.ConnectionStateChanged -=
                            new ClientCommunicationManager.ConnectionStateChangedDelegate(
                                CommunicationManager_ConnectionStateChanged);
                        this.ConnectedToClient = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBHO.ProcessStartStopMonitoringForBHO");
                }
            }
        }

        #endregion

        #region SelectedTextBrowserHelperObject Abstract Member Implementation

        /// <summary>
        /// Called by the base class for a new selection. It lets the base class handle the
        /// selection, then positions or closes the popup through UpdateUI.
        /// </summary>
        protected override void TextSelected(string CurrentSelection, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
            using (TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.TextSelected"))
            {
                try
                {
                    // Only the first 256 characters are traced. For a 300-character selection,
                    // Substring(0, 256) is logged; a 10-character one is logged whole; null or
                    // empty logs an empty string.
                    TraceTopics.BHO.note_at_level(95, "CurrentSelection ( max 256 chars ): '{}'", ((CurrentSelection != null && CurrentSelection.Length > 0) ? CurrentSelection.Substring(0, Math.Min(256, CurrentSelection.Length)) : string.Empty));

                    base.TextSelected(CurrentSelection, TopLeft, BottomRight, MouseOverCurrentSelection);
                    this.UpdateUI(CurrentSelection, TopLeft, BottomRight, MouseOverCurrentSelection);
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBrowserHelperObjectManager.TextSelected");
                }
            }
        }

        /// <summary>
        /// Same flow as TextSelected, with the previous selection also traced and passed to the
        /// base class.
        /// </summary>
        protected override void TextSelectionChanged(string CurrentSelection, string LastCheckSelection, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
            using (TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.TextSelectionChanged"))
            {
                try
                {
                    TraceTopics.BHO.note_at_level(95, "CurrentSelection ( max 256 chars ): '{}', LastCheckSelection ( max 256 chars ): '{}'",
                        ((CurrentSelection != null && CurrentSelection.Length > 0) ? CurrentSelection.Substring(0, Math.Min(256, CurrentSelection.Length)) : string.Empty),
                        ((LastCheckSelection != null && LastCheckSelection.Length > 0) ? LastCheckSelection.Substring(0, Math.Min(256, LastCheckSelection.Length)) : string.Empty));
                    
                    base.TextSelectionChanged(CurrentSelection, LastCheckSelection, TopLeft, BottomRight, MouseOverCurrentSelection);
                    this.UpdateUI(CurrentSelection, TopLeft, BottomRight, MouseOverCurrentSelection);
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBrowserHelperObjectManager.TextSelectionChanged");
                }
            }
        }

        /// <summary>
        /// Unlike the other selection callbacks, this one does not go through UpdateUI; it closes
        /// the popup directly.
        /// </summary>
        protected override void TextSelectionCleared(string LastCheckSelection)
        {
            using (TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.TextSelectionCleared"))
            {
                try
                {
                    TraceTopics.BHO.note_at_level(95, "LastCheckSelection ( max 256 chars ): '{}'",
                        ((LastCheckSelection != null && LastCheckSelection.Length > 0) ? LastCheckSelection.Substring(0, Math.Min(256, LastCheckSelection.Length)) : string.Empty));

                    // We got no selection to check: it's either nothing, scrolling, or too many characters for us to process.
                    // Regardless of the reason, we are just going to clear our selection without raising an event, as the base class does.
                    base.TextSelectionCleared(LastCheckSelection);
                    // make sure the window is closed ...
                    TraceTopics.BHO.note("Clearing the selection popup.");
                    this.ClosePopup();
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBrowserHelperObjectManager.TextSelectionCleared");
                }
            }
        }

        /// <summary>
        /// Same base-then-UpdateUI sequence as TextSelected, but without a trace scope.
        /// </summary>
        protected override void TextStillSelected(string CurrentSelection, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
            try
            {
                base.TextStillSelected(CurrentSelection, TopLeft, BottomRight, MouseOverCurrentSelection);
                this.UpdateUI(CurrentSelection, TopLeft, BottomRight, MouseOverCurrentSelection);
            }
            catch (Exception ex)
            {
                TraceTopics.BHO.exception(ex, "Exception caught in ClientBrowserHelperObjectManager.TextStillSelected");
            }
        }

        /// <summary>
        /// Does nothing when there is no popup or its context menu is open, so an open menu is not
        /// closed under the user. Otherwise the popup stays open only when every condition holds: a
        /// valid browser, ShouldShowUI, the mouse over a non-empty selection, a readable browser
        /// rectangle, and ShowPopupInBrowser accepting the position. Only then is the selected text
        /// stored.
        /// </summary>
        public void UpdateUI(string SelectedText, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
            if (false == (m_popup == null || m_popup.ContextMenuIsVisible))
            {
                bool bDoClose = true;

                PELMEDEX.ThinClient.Common.Win32.RECT rectBrowser = new PELMEDEX.ThinClient.Common.Win32.RECT();

                try
                {
                    if (true == IsBrowserValid && true == ShouldShowUI)
                    {
                        if (true == MouseOverCurrentSelection && SelectedText != null && SelectedText.Length > 0)
                        {
                            if (true == GetBrowserWindowRect(ref rectBrowser))
                            {
                                // The popup is placed relative to the browser rectangle and the
                                // selection's top-left corner; Point.Empty is passed as the third
                                // argument.
                                if (true == m_popup.ShowPopupInBrowser(rectBrowser, TopLeft, Point.Empty))
                                {
                                    m_popup.BrowserSelectedText = SelectedText;
                                    bDoClose = false;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in UpdateUI.  Could be a BHO that's been closed...");
                }

                // Any failed condition or caught exception ends here. The stored text is cleared
                // before the popup is told to go away.
                if (bDoClose)
                {
                    m_popup.BrowserSelectedText = null;
                    this.ClosePopup();
                }
            }
        }

        /// <summary>
        /// Hides the popup through GoAway and tolerates a null popup. Exceptions are only logged,
        /// so callers never see them.
        /// </summary>
        private void ClosePopup()
        {
            using (TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.ClosePopup"))
            {
                try
                {
                    if (null != m_popup)
                    {
                        TraceTopics.BHO.status("Hiding the popup window.");
                        m_popup.GoAway();
                    }
                    else
                    {
                        TraceTopics.BHO.note("Popup window is null.  Nothing to do.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBrowserHelperObjectManager.ClosePopup");
                }
            }
        }

        #endregion

        #region IClientBrowserHelperObject members

        /*
         * IClientBrowserHelperObject implementation
         */

        public bool IsBrowserPopupShowing
        {
            // Reading IsDisposed and Disposing before Visible makes a torn-down form read as not
            // showing, instead of touching a disposed control.
            get
            {
                return (null != m_popup && false == m_popup.IsDisposed && false == m_popup.Disposing && m_popup.Visible);
            }
        }

        /// <summary>
        /// Runs only when a regex was compiled and the text is non-empty. If GetRegExMatchValue
        /// returns a non-empty string, that string replaces the selection through the ref
        /// parameter. A null or empty result leaves the original text untouched.
        /// </summary>
        public override void PreProcessSelectedText(ref String CurrentlySelectedText)
        {
            // If we have a regular expression to use to identify a phone number and it's the single item selected, let's send it
            if (null != m_phoneNumberRegEx && null != CurrentlySelectedText && 0 < CurrentlySelectedText.Length)
            {
                String sPhoneNumber = base.GetRegExMatchValue(m_phoneNumberRegEx, CurrentlySelectedText);
                if (null != sPhoneNumber && 0 < sPhoneNumber.Length)
                {
                    CurrentlySelectedText = sPhoneNumber;
                }
            }
        }

        /// <summary>
        /// Disposes the popup and sets the field to null, so later calls hit the null guards
        /// instead of a disposed form. The finally block makes sure base.Cleanup runs even if
        /// Dispose throws.
        /// </summary>
        public override void Cleanup()
        {
            using (ContextAttributeTracer ct = this.GetClientBHOContextTracer())
            {
                using (ScopeTrace t = TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.Cleanup"))
                {
                    try
                    {
                        if (null != m_popup)
                        {
                            TraceTopics.BHO.status("Clearing Interaction Client popup window.");

                            m_popup.Dispose();
                            m_popup = null; // kill it...
                        }
                        else
                        {
                            TraceTopics.BHO.status("Interaction Client popup window already null.  Nothing to do.");
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.BHO.exception(ex, "Exception caught in ClientBrowserHelperObjectManager.Cleanup");
                    }
                    finally
                    {
                        base.Cleanup();
                    }
                }
            }
        }

        #endregion
    }


    /// <summary>
    /// The configuration plug-in that ClientBHOIdentity maps both config base types to. It
    /// registers the settings page only when RegisterSettingPages is true; RegisterClientPages is
    /// not used.
    /// </summary>
    public class ClientBHOConfig : ConfigPlugIn2
    {
        #region plugin configuration impl

        public override void RegisterPluginConfig(ISettingConfiguration2 ClientConfig, bool RegisterSettingPages, bool RegisterClientPages)
        {
            using (ScopeTrace t = TraceTopics.BHO.scope("CallControlPlugin.RegisterPluginConfig"))
            {
                try
                {
                    if (RegisterSettingPages)
                    {
                        TraceTopics.BHO.status("Registering the Internet Explorer Integration setting page.");

                        ISettingPage newPage = null;
                        // The returned page and SettingResult are only traced; a failed
                        // registration does not stop anything else.
                        SettingResult sr = ClientConfig.RegisterSettingPage(out newPage,
                            ClientBHOConfigSettingPage.PAGE_MODULE_NAME,
                            ClientBHOConfigSettingPage.PAGE_NAME,
                            ClientBHOConfigSettingPage.PageLabel,
                            ClientBHOConfigSettingPage.Icon32,
                            ClientBHOConfigSettingPage.Icon16,
                            null,
                            new ClientBHOConfigSettingPage());
                        TraceTopics.BHO.status("RegisterSettingPage returned {}", sr);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.BHO.exception(ex, "Exception caught in ClientBHOConfig.RegisterPluginConfig.  The Internet Explorer Integration page will probably not be displayed to the user on the config dialog.");
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Settings page holding the single checkbox that sets the regex flag the ClientBHO constructor
    /// reads.
    /// </summary>
    public class ClientBHOConfigSettingPage : AWinFormUserSettingControlPage
    {
        #region Static members

        /// <summary>
        /// Each embedded icon is found by joining this prefix with a file name, so it must match
        /// the assembly's manifest resource names.
        /// </summary>
        public const string RESOURCE_PREFIX = "PELMEDEX.Integrations.PlugIn.ClientBHO.";
        public const string PAGE_MODULE_NAME = "PELMEDEX.Integrations.PlugIn.ClientBHO";
        public const string PAGE_NAME = "ClientBHOSettingPage";

        public static System.Drawing.Icon Icon32
        {
            // Each read builds a new Icon object from the embedded stream; nothing is cached.
            get { return new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_PREFIX + "ClientBHO32.ico")); }
        }

        public static System.Drawing.Icon Icon16
        {
            get { return new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_PREFIX + "ClientBHO16.ico")); }
        }

        public static String PageLabel
        {
            // The label comes from the resource strings, unlike the fixed names above.
            get { return Integrations.PlugIn.ClientBHO.Properties.Strings.BHO_SETTING_PAGE_LABEL; }
        }

        #endregion

        #region Private Members
        // Implementation note: no need to have sense any of the controls, it should be picked up for us automatically on a call from SenseSettings() in the base class.
        private RegistryBoolValueManager m_shouldApplyRegularExpression;
        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because it creates the checkbox whose DefaultValue
        /// (false) seeds the RegistryBoolValueManager.
        /// </summary>
        public ClientBHOConfigSettingPage()
        {
            InitializeComponent();

            // Uses the same value-name constant as ClientBHO, so whatever the page saves is what
            // the helper object's constructor later reads.
            m_shouldApplyRegularExpression = new RegistryBoolValueManager(ClientBHO.RegistryUseRegularExpressionValue, this.useRegularExpressionMatch.DefaultValue);
            this.useRegularExpressionMatch.SetDataManager(m_shouldApplyRegularExpression);
        }

        #endregion

        #region Member Variables
        /// <summary>
        /// Stays null unless components are added to it; Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PELMEDEX.ThinClient.Config.I3SettingCheckBox useRegularExpressionMatch;
        private System.Windows.Forms.GroupBox ieGroupBox;
        private System.Windows.Forms.Label changes;
        #endregion

        #region Methods

        /// <summary>
        /// Disposes components only on an explicit Dispose, not from a finalizer, then always
        /// passes the call to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout is suspended while the three controls are configured and resumed at the end.
        /// ApplyResources loads text, sizes and positions from the form's resources, and the
        /// checkbox is placed inside the group box.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientBHOConfigSettingPage));
            this.useRegularExpressionMatch = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.ieGroupBox = new System.Windows.Forms.GroupBox();
            this.changes = new System.Windows.Forms.Label();
            this.ieGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // useRegularExpressionMatch
            // 
            resources.ApplyResources(this.useRegularExpressionMatch, "useRegularExpressionMatch");
            this.useRegularExpressionMatch.DefaultValue = false;
            this.useRegularExpressionMatch.Name = "useRegularExpressionMatch";
            this.useRegularExpressionMatch.SettingIndex = -1;
            this.useRegularExpressionMatch.SettingName = "HKEY_CURRENT_USER\\Software\\Interactive Intelligence\\InteractionClient_Integration";
            this.useRegularExpressionMatch.SettingStringSourceControl = null;
            this.useRegularExpressionMatch.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringRegistry;
            this.useRegularExpressionMatch.StringSourceCheckedSettingValue = "";
            this.useRegularExpressionMatch.StringSourceUncheckedSettingValue = "";
            this.useRegularExpressionMatch.TraceSettingValues = true;
            this.useRegularExpressionMatch.UseVisualStyleBackColor = true;
            // 
            // ieGroupBox
            // 
            resources.ApplyResources(this.ieGroupBox, "ieGroupBox");
            this.ieGroupBox.Controls.Add(this.useRegularExpressionMatch);
            this.ieGroupBox.Name = "ieGroupBox";
            this.ieGroupBox.TabStop = false;
            // 
            // changes
            // 
            resources.ApplyResources(this.changes, "changes");
            this.changes.Name = "changes";
            // 
            // ClientBHOConfigSettingPage
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingType = PELMEDEX.ThinClient.Config.ControlSettingType.None;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.changes);
            this.Controls.Add(this.ieGroupBox);
            this.Name = "ClientBHOConfigSettingPage";
            this.ieGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Describes the plug-in to the host: a fixed key name, localized descriptions, always
    /// required, no licenses.
    /// </summary>
    public class ClientBHOIdentity : APluginIdentity
    {
        public override string GetKeyName()
        {
            // A fixed literal, unlike the descriptions, so it does not change with the UI
            // language.
            return "Interaction Client Browser Helper Object";
        }

        public override string GetDescription()
        {
            return Integrations.PlugIn.ClientBHO.Properties.Strings.PLUGIN_DESCRIPTION;
        }

        public override string GetLongDescription()
        {
            return Integrations.PlugIn.ClientBHO.Properties.Strings.PLUGIN_LONGDESCRIPTION;
        }

        /// <summary>
        /// Both ConfigPlugIn2 and ConfigPlugIn resolve to ClientBHOConfig. Every other type,
        /// including the dock page factory and transition types checked here, gets null.
        /// </summary>
        public override Type GetImplementedType(Type baseType)
        {
            if (baseType == typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn2))
            {
                return typeof(ClientBHOConfig);
            }

            if (baseType == typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn))
            {
                return typeof(ClientBHOConfig);
            }

            if (baseType == typeof(PELMEDEX.ThinClient.Desktop.ADockPageFactory))
            {
                return null;
            }

            if (baseType == typeof(PELMEDEX.ThinClient.Plugins.APluginTransition))
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Always true; the host receives no condition under which this plug-in is optional.
        /// </summary>
        public override bool ShouldBeRequired()
        {
            return true;
        }

        /// <summary>
        /// Returns null rather than an empty collection.
        /// </summary>
        public override ReadOnlyCollection<string> GetLicenses()
        {
            return null;
        }
    }
}
