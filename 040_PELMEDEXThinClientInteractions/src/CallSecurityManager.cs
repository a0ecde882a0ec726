using System;
using System.Text;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Desktop;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// Manages the logic regarding call security.  
    /// </summary>
    public class CallSecurityManager
    {
        // We are using a delegate because the UI form's ShowDialog must always be called on the UI thread,
        // so we won't block the "general" thread upon which all security update decisions are made.
        // Blocking that thread will cause exceptions and lock up the entire application.
        private delegate void ShowAlertDialogDel(string alertText, string securityViolationReason, bool canChange);

        /// <summary>
        /// These images are shared by every instance. Each one stays null if it could not be
        /// loaded, because the loader catches all exceptions.
        /// </summary>
        private static Image _CallSecureImage;
        private static Image _CallSecureDisconnectedImage;
        private static Image _CallUnsecureImage;
        private static Image _CallUnsecureDisconnectedImage;

        /// <summary>
        /// These are loaded once per process by the static constructor and shared by all calls.
        /// </summary>
        public static readonly String ToolTipTitleSecure;
        public static readonly String ToolTipTitleUnsecure;
        public static readonly String ToolTipMessageSecure;

        // Constructors

        static CallSecurityManager()
        {
            // Image loading catches its own exceptions, so a missing resource does not make type
            // initialization fail. The tooltip strings below are still loaded afterwards.
            LoadCallSecurityImages();
            ToolTipTitleSecure = Localization.LoadString("SECURITY_TOOLTIP_TITLE_SECURE");
            ToolTipTitleUnsecure = Localization.LoadString("SECURITY_TOOLTIP_TITLE_UNSECURE");
            ToolTipMessageSecure = Localization.LoadString("SECURITY_TOOLTIP_MESSAGE_SECURE");
        }

        /// <summary>
        /// useAlertForm is fixed for the manager's lifetime. The ListViewItem supplies the control
        /// whose thread the alert dialog runs on.
        /// </summary>
        public CallSecurityManager(ListViewItem listViewItem, Interaction interaction, bool useAlertForm)
        {
            _listViewItem = listViewItem;
            _interaction = interaction;
            _UseAlertForm = useAlertForm;
        }

        // Private vars

        private ListViewItem _listViewItem;
        private Interaction _interaction;
        private bool _isDisconnected;
        private IntcHelpers.InteractionDirection _direction;

        // Security vars
        private Regex _TextWrapper = new Regex("(.{1,80})(\\s+|$\\n?)"); // Must check multiple times, so create this once and keep it in a member var.
        private bool _SecurityViolation;
        private String _SecurityViolationReason;
        private String _SecurityViolationReasonWrapped;
        private CallSecurityAlertForm _CallSecurityAlert;
        private bool _UseAlertForm;
        private bool _IsSecurityIconVisible;
        /// <summary>
        /// This initializer runs after the static constructor, so a new manager starts with the
        /// open padlock. If loading that image failed, it starts as null.
        /// </summary>
        private Image _currentSecurityImage = _CallUnsecureImage;

        // Public methods

        /// <summary>
        /// Updates the security status on the current interaction.  Once it is known that a security violation
        /// exists, it cannot go away.
        /// If this is called with a non-voice interaction, we will not make any updates.
        /// </summary>
        public void Update()
        {
            String actualSecurityLevel = "";
            bool suppressAlert = false;
            try
            {
                // A fresh helper is built on every update, so the direction and disconnect state
                // are re-read each time.
                IntcHelpers clientHelpers = new IntcHelpers(ConnManager.Interactions);
                if (clientHelpers != null)
                {
                    // The direction is cached here for AlertText, which may run later on the UI
                    // thread.
                    _direction = clientHelpers.Direction(_interaction);
                    bool isNewDisconnectedVal = clientHelpers.IsDisconnected(_interaction);
                    if (isNewDisconnectedVal != _isDisconnected)
                    {
                        if (isNewDisconnectedVal)
                        {
                            // Disconnection is only ever recorded in the false-to-true direction,
                            // so once a call is seen as disconnected it stays disconnected for
                            // this manager. The flag is set before UpdateSecurityImage so that the
                            // inactive padlock variant is chosen.
                            _isDisconnected = isNewDisconnectedVal;
                            UpdateSecurityImage();
                            CloseCallSecurityAlertDialog();
                        }
                    }

                    String securityActualValue = String.Empty;
                    if (clientHelpers.IsCall(_interaction))
                    {
                        // Because Desktop initializes an interaction before it has a chance to get any of the initial
                        // attributes (like a call), we must ignore the exception and try to set a security value when 
                        // we can.  When the security violation level comes down, we will update our interal variable
                        // to keep track of it.
                        bool atts = ConnManager.Interactions.QueryWatchedAttribute(_interaction, "Eic_SecurityLevelActual", out actualSecurityLevel)
                            && ConnManager.Interactions.QueryWatchedAttribute(_interaction, "Eic_SecurityLevelViolation", out securityActualValue);

                        // This is assigned before the success check, so the reason and its wrapped
                        // form follow whatever the queries left in securityActualValue, even when
                        // the update stops at the next step.
                        SecurityViolationReason = securityActualValue;

                        if (!atts)
                        {
                            TraceTopics.CallSecurity.warning("Error retrieving required interaction attributes.  Not updating security information!");
                            return;
                        }

                        // A non-empty violation reason takes precedence over the actual level. The
                        // level is only consulted when no violation reason is present.
                        if (!string.IsNullOrEmpty(SecurityViolationReason))
                        {
                            TraceTopics.CallSecurity.status("The security violation attribute is set, so a violation exists for this interaction {}", _interaction);
                            // The icon is shown whenever a violation reason exists, whether the
                            // violation is new or already known.
                            _IsSecurityIconVisible = true;
                            // Check if we already know about this violation - so we can bail out!
                            if (_SecurityViolation)
                            {
                                TraceTopics.CallSecurity.verbose("A security violation exists for interaction {}, but we already know this, so not doing anything more", _interaction);
                            }
                            else // Handle the new violation.
                            {
                                TraceTopics.CallSecurity.status("A security violation exists for interaction {}, and it just occurred.  Alerting user.", _interaction);
                                // The property setter also refreshes the padlock image, so the
                                // open padlock appears before any alert is shown.
                                IsSecurityViolation = true;
                                TraceTopics.CallSecurity.status("Eic_SecurityViolation = {}", SecurityViolationReason);

                                // A violation found after disconnect is still recorded and shown
                                // as an icon, but it never raises an alert.
                                if (!_isDisconnected)
                                {
                                    HandleSecurityViolation(SecurityViolationReason, suppressAlert);
                                }
                            }
                        }
                        // Check if the violation went away - this should not normally happen but there could be issues with the
                        // "scripting-side" of the situation if they have deployed something "incorrectly".
                        else if (!string.IsNullOrEmpty(actualSecurityLevel))
                        {
                            TraceTopics.CallSecurity.note("Security attributes will be considered for this interaction {}", _interaction);

                            // The level attribute arrives as text. A non-integer value ends this
                            // update without changing any state.
                            int actualLevel;
                            if (!Int32.TryParse(actualSecurityLevel, out actualLevel))
                            {
                                TraceTopics.CallSecurity.warning("Error parsing string attribute information into Int32 values, aborting security processing!: securityLevelActual={}", actualSecurityLevel);
                                return;
                            }

                            // Only a positive level clears a known violation. A level of 0 or
                            // below leaves the violation flag, reason and icon visibility as they
                            // were.
                            if (actualLevel > 0)
                            {
                                TraceTopics.CallSecurity.status("A security violation no longer exists for interaction {}.", _interaction);
                                IsSecurityViolation = false;
                                SecurityViolationReason = null;
                                _IsSecurityIconVisible = true;
                            }
                        }
                        else
                        {
                            // When both attributes are empty, the state is reset to no requirement
                            // and the icon is hidden. A later non-empty reason can raise the
                            // violation again.
                            IsSecurityViolation = false;
                            SecurityViolationReason = null;
                            _IsSecurityIconVisible = false;
                            TraceTopics.CallSecurity.warning("CallSecurityManager.UpdateValues failed to get call security attributes (at least one attribute was zero length) {}.  Resetting security requirements for this interaction to: NONE."
                                , _interaction);
                        }
                    }
                    else
                    {
                        TraceTopics.CallSecurity.verbose("CallSecurityManager.UpdateValues:  Object type is not CALL, so security attributes will be ignored.  Interaction: {}"
                            , _interaction);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is swallowed and traced, so an exception never escapes to the
                // thread that drives the updates.
                TraceTopics.CallSecurity.exception(ex, "CallSecurityManager.Update");
            }
        }

        // Properties
        #region Properties

        public bool IsSecurityViolation
        {
            private set
            {
                _SecurityViolation = value;
                UpdateSecurityImage();
            }
            get
            {
                return _SecurityViolation;
            }
        }
        /// <summary>
        /// There are four combinations: connected or disconnected, and secure or violated.
        /// Disconnected calls get the inactive version of the same padlock.
        /// </summary>
        private void UpdateSecurityImage()
        {
            if (_isDisconnected)
            {
                _currentSecurityImage = _SecurityViolation ? _CallUnsecureDisconnectedImage : _CallSecureDisconnectedImage;
            }
            else
            {
                _currentSecurityImage = _SecurityViolation ? _CallUnsecureImage : _CallSecureImage;
            }
        }

        public Image CurrentSecurityImage
        {
            get
            {
                return _currentSecurityImage;
            }
        }
        public String SecurityViolationReason 
        { 
            get
            {
                return _SecurityViolationReason;
            }
            private set
            {
                _SecurityViolationReason = value;
                WrapSecurityViolationReason(_SecurityViolationReason);
            }
        }
        public String SecurityViolationReasonWrapped 
        {
            get
            {
                return _SecurityViolationReasonWrapped;
            }
        }

        /// <summary>
        /// Takes the reason string (which contains no newline characters and may be too long to fit in
        /// a safe UI zone) and adds newline characters where appropriate (at 80 chars) "word wrapping"
        /// the string.  
        /// </summary>
        /// <param name="reason"></param>
        private void WrapSecurityViolationReason(string reason)
        {
            // Cleared first, so a null or empty reason always leaves the wrapped text empty rather
            // than stale.
            _SecurityViolationReasonWrapped = string.Empty;
            if (string.IsNullOrEmpty(reason))
                return;

            // Each match takes up to 80 characters greedily, then the whitespace or line end that
            // follows them. For example, a 120-character reason with a space at position 76 yields
            // a 77-character chunk (76 characters plus the space), then the remaining 44
            // characters. The regex gives up length to end a chunk on whitespace.
            MatchCollection matches = _TextWrapper.Matches(reason);
            if (matches.Count > 0)
            {
                // The capacity is only an initial size. StringBuilder grows as needed when the
                // newlines are added.
                StringBuilder sb = new StringBuilder(reason.Length); // Guaranteed to be at least as big as the amount of Match objects in this collection.
                foreach (Match match in matches)
                {
                    if (match.Success)
                    {
                        // AppendLine adds a newline after every chunk, so the wrapped text always
                        // ends with a newline. Each chunk also keeps the whitespace it matched.
                        sb.AppendLine(match.Value);
                    }
                }
                _SecurityViolationReasonWrapped = sb.ToString();
            }
        }

        public bool IsSecurityIconVisible
        {
            get
            {
                return _IsSecurityIconVisible;
            }
        }

        private bool UseAlertForm 
        { 
            get
            {
                return _UseAlertForm;
            }
        }

        private string AlertText
        {
            get
            {
                try
                {
                    String remoteName;
                    // The return value is not checked, so remoteName holds whatever the query
                    // leaves in it and is formatted as it stands.
                    ConnManager.Interactions.QueryWatchedAttribute(_interaction, "Eic_RemoteName", out remoteName);

                    // Only Outgoing uses the "to" text. Every other direction, including unknown
                    // ones, gets the "from" text.
                    if (_direction == IntcHelpers.InteractionDirection.eOutgoing)
                    {
                        return String.Format(Localization.LoadString("SECURITY_ALERT_MESSAGE_TO"), remoteName);
                    }
                    else
                    {
                        return String.Format(Localization.LoadString("SECURITY_ALERT_MESSAGE_FROM"), remoteName);
                    }
                }
                catch (Exception ex)
                {
                    // The alert is still shown, with empty text, when building the message throws.
                    TraceTopics.CallSecurity.exception(ex, "Error retrieving AlertText - returning empty string");
                    return String.Empty;
                }
            }
        }
        #endregion

        // Private methods

        private void HandleSecurityViolation(string securityViolation, bool supressAlert)
        {
            using (TraceTopics.CallSecurity.scope())
            {
                string userSettingCanChange = "";
                string userSettingAlertOnSecurity = "";

                bool canChange = false;
                bool alertOnSecurity = true;

                ConnManager.UserSettings.UserSettingsGetValue(UserSettings.CALL_PANE_ALLOW_CHANGE, out userSettingCanChange);
                // A missing or unreadable setting counts as false here: the user may not change
                // the call by default.
                canChange = UserSettings.IsValueTrue(userSettingCanChange, false);
                TraceTopics.CallSecurity.verbose("UserSettings.CALL_PANE_ALLOW_CHANGE = {}", canChange);

                ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL, out userSettingAlertOnSecurity);
                // A missing or unreadable setting counts as true here: the alert is shown unless
                // it has been turned off.
                alertOnSecurity = UserSettings.IsValueTrue(userSettingAlertOnSecurity, true);
                TraceTopics.CallSecurity.verbose("UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL = {}", alertOnSecurity);

                if (alertOnSecurity)
                {
                    // Both the per-instance UseAlertForm flag and supressAlert must allow it
                    // before the dialog is shown.
                    if (UseAlertForm && supressAlert == false)
                    {
                        TraceTopics.CallSecurity.note("UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL is true and UseAlertForm is true, so the security alert dialog will be shown.");
                        ShowAlertDialog(AlertText, SecurityViolationReason, canChange);
                    }
                    else
                    {
                        TraceTopics.CallSecurity.note("UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL is true BUT UseAlertForm is false, so the security alert dialog will not be shown.");
                    }
                }
                else
                {
                    TraceTopics.CallSecurity.note("UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL is false, so the security alert dialog will NOT be shown.");
                }
            }
        }

        private void ShowAlertDialog(String alertText, String securityViolationReason, bool canChange)
        {
            // Assert that required UI objects are not null - we cannot create UI elements without them
            if (_listViewItem == null || _listViewItem.ListView == null)
            {
                TraceTopics.CallSecurity.warning("ShowAlertDialog:  ListViewItem or ListViewItem.ListView is null, unable to display any UI items (like forms, etc.)!!");
                return;
            }

            // Handle Invoke
            if (_listViewItem.ListView.InvokeRequired)
            {
                // BeginInvoke queues this same method on the UI thread and returns at once. The
                // calling thread is therefore not held while ShowDialog runs its modal loop.
                _listViewItem.ListView.BeginInvoke(new ShowAlertDialogDel(ShowAlertDialog), new object[] { alertText, securityViolationReason, canChange });
                return; // We need to drop thru the method after the "invoke" because UI objects are being accessed after the Invoke if: block
            }

            // Check if the handle has been created.  If not, we are in bad shape to create UI items and/or access their Handles, so "notify" and bail out.
            if (!_listViewItem.ListView.IsHandleCreated)
            {
                TraceTopics.CallSecurity.warning("ShowAlertDialog:  _listViewItem.ListView's Handle has not been created yet, unable to show any UI items!!");
                return;
            }

            // A global member form is being used to show the alert (modal) for 2 reasons:
            // 1.  Show the most recent status information when the alert form is shown (because calls changes rapidly).  This is different than keeping it as "informational."
            // 2.  To allow us to close the form if the party we are talking to disconnects.  That sort of event wouldn't be taken care of if there was a "per-form-show"
            // style to the alerting.
            if (_CallSecurityAlert == null)
            {
                // One form per manager is reused across alerts. That lets
                // CloseCallSecurityAlertDialog reach the dialog that is currently open when the
                // call disconnects.
                _CallSecurityAlert = new CallSecurityAlertForm();
            }
            _CallSecurityAlert.InitializeData(alertText, securityViolationReason, canChange);
            _CallSecurityAlert.TopMost = true;
            if (_CallSecurityAlert.Visible)
            {
                // The open dialog already shows the refreshed data; its own ShowDialog call handles the result.
                return;
            }
            // ShowDialog blocks this UI-thread call until the user closes the form, or until
            // CloseCallSecurityAlertDialog closes it on disconnect.
            _CallSecurityAlert.ShowDialog();

            // This is checked only after the dialog returns. Writing "No" makes later
            // HandleSecurityViolation calls read alertOnSecurity as false, so no further dialogs
            // are shown.
            if (_CallSecurityAlert.IsDirty)
            {
                TraceTopics.CallSecurity.status("The user requested that the security alert dialog NOT be shown again.  Updating user config setting \"UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL\" to \"No\"");
                ConnManager.UserSettings.UserSettingsSetValue(UserSettings.ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL, "No");
            }
        }
        
        private void CloseCallSecurityAlertDialog()
        {
            // Assert that required UI objects are not null - we cannot create UI elements without them
            if (_listViewItem == null || _listViewItem.ListView == null)
            {
                TraceTopics.CallSecurity.warning("CloseCallSecurityAlertDialog:  ListViewItem or ListViewItem.ListView is null, unable to display any UI items (like forms, etc.)!!");
                return;
            }

            // Handle Invokes
            if (_listViewItem.ListView.InvokeRequired)
            {
                // The close request is marshalled to the UI thread in the same way as the show,
                // because a form may only be closed on the thread that owns it.
                _listViewItem.ListView.BeginInvoke(new MethodInvoker(CloseCallSecurityAlertDialog));
                return; // We need to drop thru the method after the "invoke" because UI objects are being accessed after the Invoke if: block
            }

            // Check if the handle has been created.  If not, we are in bad shape to create UI items and/or access their Handles, so "notify" and bail out.
            if (!_listViewItem.ListView.IsHandleCreated)
            {
                TraceTopics.CallSecurity.warning("CloseCallSecurityAlertDialog:  _listViewItem.ListView's Handle has not been created yet, unable to show any UI items!!");
                return;
            }

            // This is null when no alert has ever been shown for this call, and then there is
            // nothing to close.
            if (_CallSecurityAlert != null)
            {
                _CallSecurityAlert.Close();
            }
        }

        private static void LoadCallSecurityImages()
        {
            using (TraceTopics.CallSecurity.scope())
            {
                TraceTopics.CallSecurity.note("Attempting to load call security images.");

                // Load secure call image
                try
                {
                    Stream imageStream = null;
                    // All four padlocks come from this assembly's embedded resources.
                    Assembly asm = typeof(CallSecurityManager).Assembly;

                    // Manifest resource names combine the default namespace with the folder path,
                    // so renaming or moving the file changes this string.
                    using (imageStream = asm.GetManifestResourceStream("PELMEDEX.ThinClient.Interactions.Res.QueueListIcons.Padlock_Closed.png"))
                    {
                        _CallSecureImage = new Bitmap(Image.FromStream(imageStream));
                        TraceTopics.CallSecurity.verbose("Successfully loaded QueueListIcons.Padlock_Closed.png.");
                    }

                    using (imageStream = asm.GetManifestResourceStream("PELMEDEX.ThinClient.Interactions.Res.QueueListIcons.Padlock_Closed_Inactive.png"))
                    {
                        _CallSecureDisconnectedImage = new Bitmap(Image.FromStream(imageStream));
                        TraceTopics.CallSecurity.verbose("Successfully loaded QueueListIcons.Padlock_Closed_Inactive.png.");
                    }

                    using (imageStream = asm.GetManifestResourceStream("PELMEDEX.ThinClient.Interactions.Res.QueueListIcons.Padlock_Open.png"))
                    {
                        _CallUnsecureImage = new Bitmap(Image.FromStream(imageStream));
                        TraceTopics.CallSecurity.verbose("Successfully loaded QueueListIcons.Padlock_Open.png.");
                    }

                    using (imageStream = asm.GetManifestResourceStream("PELMEDEX.ThinClient.Interactions.Res.QueueListIcons.Padlock_Open_Inactive.png"))
                    {
                        _CallUnsecureDisconnectedImage = new Bitmap(Image.FromStream(imageStream));
                        TraceTopics.CallSecurity.verbose("Successfully loaded QueueListIcons.Padlock_Open_Inactive.png.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.CallSecurity.exception(ex, "An exception was caught while loading the call security images.  Exception Message:  {}"
                        , ex.Message);
                }
            }
        }
    }
}
