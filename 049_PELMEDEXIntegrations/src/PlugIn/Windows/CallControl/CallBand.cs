/*
 * Hosts a COM-registered desk band: a toolbar of call-control buttons, a dial box with its button,
 * and a caller-info label. The constructor builds the controls, collects every ClientActionButton
 * into a list, creates one CallControlBase handler given this band, and wires the events. The
 * ICallControlImpl members are how login state, caller ID, button state and visibility reach the
 * band; each one called from another thread re-posts itself with BeginInvoke and returns. User
 * input goes the other way: clicks become command strings run through CallAction, and dials are
 * deferred with BeginInvoke, deduplicated within 350 ms, then run through MakeCallAction. CloseDW
 * disposes the handler and clears the field.
 */
using PELMEDEX.Integrations.Windows.Base;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PELMEDEX.ThinClient.ClientLib;
using Microsoft.Win32;
using System.Reflection;

namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
    /// <summary>
    /// Register receives this type, so the band's COM registration is keyed by this GUID and
    /// ProgId.
    /// </summary>
    [Guid("EAFD0769-638C-4cde-B621-E1E5C4C7B6ED")]
    [ComVisible(true)]
    [ProgId("PELMEDEX.InteractionClientWindowsCallBar")]
    public class CallBand : DeskBandWithToolStrip, IPersistStream, ICallControlImpl
    {
        #region Resolve Assembly at Runtime

        /// <summary>
        /// Add another delegate to handle the AssemblyResolve Event to
        /// this class for our Remoting dll
        /// </summary>
        static CallBand()
        {
            // The static constructor runs once, before the first instance is built, so the
            // resolver is in place before any instance code loads the remoting assembly; instances
            // add no further resolver.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(RemoteAssemblyResolver.ResolveAssemblyHandler);
        }

        #endregion

        #region Instance Members

        /// <summary>
        /// Handles the Calldata for call control and uses it to invoke actions
        /// </summary>
        private CallControlBase m_callControl = null;

        /// <summary>
        /// Store the login info locally so we can dial based on it.
        /// </summary>
        private bool m_bConnectedToClient = false;

        /// <summary>
        /// Set by UpdateLoginInfo (and SetSession) and read by QueueToDialFrom; it stays null until
        /// a login update supplies a session.
        /// </summary>
        private Session m_session = null;

        /// <summary>
        /// Collection we add every clickable button to.  Why?  Because that's easier to work with later.
        /// </summary>
        private List<ClientActionButton> m_clientActionButtons = new List<ClientActionButton>();

        /// <summary>
        /// Set to true if we've called the PerformDial method from the toolbar so we don't invoke it too early.
        /// 
        /// There was a specific case in testing where the toolbar goober hung on the remote connection to IC on
        /// the remote server if an early dial was performed.  This was likely due to the fact that the connection
        /// had to be up for the AttachSession call to work correctly.
        /// </summary>
        private bool _performDialCalled = false;

        /// <summary>
        /// The last string the PerformDial method was called with.
        /// </summary>
        private string _lastStringDialed;

        /// <summary>
        /// The last date/time the PerformDial method was called with.
        /// </summary>
        private DateTime _lastDateTimePerformDialCalled;

        #endregion

        #region Designer Members

        /// <summary>
        /// Disposed in Dispose only when it is non-null and disposal comes from code rather than
        /// the finalizer.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip callControlStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripTextBox numToDial;
        private System.Windows.Forms.ToolStripButton dial;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel callerInfo;
        /// <summary>
        /// Each ClientActionButton carries an ActionType, which callControlStrip_ItemClicked maps
        /// to a command, and a Capability set by the designer.
        /// </summary>
        private ClientActionButton actionPickup;
        private ClientActionButton actionHold;
        private ClientActionButton actionMute;
        private ClientActionButton actionTransfer;
        private ClientActionButton actionPark;
        private ClientActionButton actionVoicemail;
        private ClientActionButton actionDisconnect;
        private ClientActionButton actionListen;
        private ClientActionButton actionPause;
        private ClientActionButton actionPrivate;
        private ClientActionButton actionAssistance;
        private ClientActionButton actionRecord;

        #endregion

        #region Construction

        /// <summary>
        /// The whole setup sits in one try block, so an exception is logged and swallowed and the
        /// band is still created, possibly without handlers. InitializeComponent must come first
        /// because the loop below reads callControlStrip.Items. m_callControl is created before any
        /// event is wired, so the first click or key press already has a handler to use.
        /// </summary>
        public CallBand()
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("BasicCallBar ctor"))
            {
                // Each instance adds its own subscription; the handler only traces the exception
                // and cannot stop the process from terminating.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );

                try
                {
                    InitializeComponent();

                    FixDeskBandUIForToolstrip(callControlStrip);

                    if (DesignMode == false)
                    {
                        TraceTopics.WindowsCallControlPlugin.status("Adding buttons to client action button array");
                        // The `as` cast skips the separators, text box, dial button and label, so
                        // with the designer layout the list holds the 12 action buttons in toolbar
                        // order. The list is not changed after this, and UpdateButtonState and
                        // UpdateButtonVisibility both walk it.
                        foreach (ToolStripItem toolStripItem in callControlStrip.Items)
                        {
                            // see if this is a button
                            ClientActionButton button = toolStripItem as ClientActionButton;

                            // if so, add it to the collection so we can do work later
                            if (button != null)
                            {
                                m_clientActionButtons.Add(button);
                            }
                        }

                        TraceTopics.WindowsCallControlPlugin.status("There are {} button(s) in the array.", m_clientActionButtons.Count);

                        TraceTopics.WindowsCallControlPlugin.status("Creating call control handler.");
                        // The handler is given this band, so it can reach the ICallControlImpl
                        // members implemented here; every CallAction and MakeCallAction below
                        // shares this one instance.
                        m_callControl = new CallControlBase(this);

                        callControlStrip.ItemClicked +=new ToolStripItemClickedEventHandler(callControlStrip_ItemClicked);
                        numToDial.TextChanged += new EventHandler(numToDial_TextChanged);
                        // KeyDown starts the dial on Enter, and KeyPress also marks the '\r'
                        // character handled, so the text box does no processing of its own for
                        // that key.
                        numToDial.KeyDown += new KeyEventHandler(numToDial_KeyDown);
                        numToDial.KeyPress += new KeyPressEventHandler(numToDial_KeyPress);

                        DeskBandToolStrip = callControlStrip;

                        this.SizeChanged += new EventHandler(CallBand_SizeChanged);
                        // SizeChanged fires only on later size changes, so the handler is called
                        // once directly to apply the layout for the starting size.
                        CallBand_SizeChanged(null, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.WindowsCallControlPlugin.exception(ex, "Eating exception in BasicCallBar");
                }
            }
        }

        /// <summary>
        /// Runs on every resize and re-picks the strip layout from the base class; any exception is
        /// ignored, so a failed layout change leaves the previous style in place.
        /// </summary>
        void CallBand_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                callControlStrip.LayoutStyle = this.GetToolStripLayoutForDeskBand();
            }
            catch { }
        }

        #endregion

        #region Events

        /// <summary>
        /// Only the carriage return is marked handled; every other character reaches the text box
        /// unchanged.
        /// </summary>
        private void numToDial_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '\r':
                    e.Handled = true;
                    break;
            }
        }

        private void numToDial_KeyDown(object sender, KeyEventArgs e)
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("numToDial_KeyDown"))
            {
                try
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        TraceTopics.WindowsCallControlPlugin.status("User pressed Enter in num to dial field.  We'll process this one and then begin the dial if it's applicable.");

                        // BeginInvoke queues PerformDial on this control's message queue, so the
                        // dial runs after this key handler has returned rather than inside it.
                        e.Handled = true;

                        // We don't want to call ClientLib on this same thread as that can lock up the Explorer process.
                        // To get around that, we'll only invoke it on a new thread/handle 
                        BeginInvoke(new MethodInvoker(PerformDial));
                    }
                }
                catch( Exception ex )
                {
                    TraceTopics.WindowsCallControlPlugin.exception(ex, "Exception caught processing numToDial keydown.");
                }
            }
        }

        /// <summary>
        /// The typed text is not examined here; the handler only re-applies the enabled state
        /// derived from m_bConnectedToClient.
        /// </summary>
        private void numToDial_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("numToDial_TextChanged"))
            {
                UpdateNumToDialControls();
            }
        }

        #endregion

        #region Registration

        /// <summary>
        /// Runs during COM registration of the assembly. The icon DLL path is built from the
        /// directory this assembly was loaded from, so the resource DLL must sit next to it. A null
        /// type registers nothing.
        /// </summary>
        [ComRegisterFunction]
        public static void Register(Type BandType)
        {
            if (null != BandType)
            {
                string iconFilename = "PELMEDEX.Integrations.PlugIn.Windows.CallControl.ResourcesU.dll";

                DeskBand.RegisterBand(BandType,
                    "Interaction Client Toolbar",
                    Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), iconFilename ),
                    100);
            }
        }

        /// <summary>
        /// A null type is ignored, mirroring Register.
        /// </summary>
        [ComUnregisterFunction]
        public static void Unregister(Type BandType)
        {
            if (null != BandType)
            {
                DeskBand.UnregisterBand(BandType);
            }
        }

        #endregion

        #region ICallControlImpl Members

        /// <summary>
        /// The application name reported is the name of the process the band is loaded into, not a
        /// fixed string.
        /// </summary>
        public string GetAppName()
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("GetAppName"))
            {
                string returnValue = ProcessInfo.GetProcessName();

                TraceTopics.WindowsCallControlPlugin.verbose("Return: {}", returnValue);

                return returnValue;
            }
        }

        /// <summary>
        /// An empty array means no interaction attributes are requested.
        /// </summary>
        public string[] GetWatchedAttributes()
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("GetWatchedAttributes"))
            {
                TraceTopics.WindowsCallControlPlugin.status("Returning a zero element string array for watched attributes.");

                return new string[0];
            }
        }

        public void PerformCustomAction(string p_Command, Session p_Session)
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("PerformCustomAction"))
            {
            }
        }

        /// <summary>
        /// Every interaction gets false back from this band.
        /// </summary>
        public bool PopInteraction(Session p_Session, Interaction p_Interaction)
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("PopInteraction"))
            {
                return false;
            }

        }

        /// <summary>
        /// When called off the UI thread, the same parameters are re-posted asynchronously and the
        /// method returns at once, so the caller never waits for the buttons to change. On the UI
        /// thread, each collected button applies the parameters itself; the band holds no button
        /// state of its own.
        /// </summary>
        public void UpdateButtonState(ButtonStateParams p_Params)
        {
            if (InvokeRequired)
            {
                TraceTopics.WindowsCallControlPlugin.status("UpdateButtonState (invoker)");

                UpdateButtonStateDelegate dlg = new UpdateButtonStateDelegate(UpdateButtonState);
                BeginInvoke(dlg, p_Params);
                return;
            }

            using (TraceTopics.WindowsCallControlPlugin.scope("UpdateButtonState"))
            {
                TraceTopics.WindowsCallControlPlugin.status("Updating {} button(s).", m_clientActionButtons.Count);

                foreach (ClientActionButton actionButton in m_clientActionButtons)
                {
                    TraceTopics.WindowsCallControlPlugin.status("Updating button {}", actionButton.Name);

                    actionButton.UpdateButtonState(p_Params);
                }
            }
        }

        /// <summary>
        /// Same re-post pattern as UpdateButtonState. Every button receives the same capability
        /// value, and each one decides its own visibility from it.
        /// </summary>
        public void UpdateButtonVisibility(int p_Capabilities)
        {
            if (InvokeRequired)
            {
                TraceTopics.WindowsCallControlPlugin.status("UpdateButtonVisibility (invoke)");

                UpdateButtonVisibilityDelegate dlg = new UpdateButtonVisibilityDelegate(UpdateButtonVisibility);
                BeginInvoke(dlg, p_Capabilities);
                return;
            }

            using (TraceTopics.WindowsCallControlPlugin.scope("UpdateButtonVisibility"))
            {
                foreach (ClientActionButton actionButton in m_clientActionButtons)
                {
                    actionButton.UpdateButtonVisibility(p_Capabilities);
                }
            }
        }

        /// <summary>
        /// Re-posts itself when called off the UI thread; otherwise it formats the caller label.
        /// </summary>
        public void UpdateCallerID(string p_RemoteID, string p_RemoteName)
        {
            if (InvokeRequired)
            {
                TraceTopics.WindowsCallControlPlugin.status("UpdateCallerID (invoke)");

                UpdateCallerIDDelegate dlg = new UpdateCallerIDDelegate(UpdateCallerID);
                BeginInvoke(dlg, p_RemoteID, p_RemoteName);
                return;
            }

            using (TraceTopics.WindowsCallControlPlugin.scope("UpdateCallerID"))
            {
                string stringToUse;
                bool bControlEnabled = false;

                // Three cases. If both are empty, the label shows NO_CALLER and is disabled. If
                // exactly one is empty, the two strings are concatenated, so ID "5551234" with an
                // empty name shows "5551234". If both are set, they are joined with " - ", giving
                // "5551234 - Front Desk". Both arguments must be non-null, because .Length is read
                // before any other check. A disabled label raises no Click, so callerInfo_Click
                // can only pop the client while a caller is shown.
                if (p_RemoteID.Length == 0 && p_RemoteName.Length == 0)
                {
                    stringToUse = Properties.Strings.NO_CALLER;
                    bControlEnabled = false;
                }
                else if (p_RemoteID.Length == 0 || p_RemoteName.Length == 0)
                {
                    stringToUse = string.Format("{0}{1}", p_RemoteID, p_RemoteName);
                    bControlEnabled = true;
                }
                else
                {
                    stringToUse = string.Format("{0} - {1}", p_RemoteID, p_RemoteName);
                    bControlEnabled = true;
                }

                callerInfo.Text = stringToUse;
                callerInfo.Enabled = bControlEnabled;
            }
        }

        /// <summary>
        /// Stores the connection flag and the session together, then refreshes the dial controls,
        /// so dialing is enabled exactly when the last login update reported a connection.
        /// </summary>
        public void UpdateLoginInfo(bool p_Connected, Session p_Session)
        {
            if (InvokeRequired)
            {
                // The delegate/handle trick prevents the thread from hanging due to the recursive
                // way we're calling ClientLib from the toolstrip
                TraceTopics.WindowsCallControlPlugin.status("UpdateLoginInfo (invoke)");

                UpdateLoginInfoDelegate dlg = new UpdateLoginInfoDelegate(UpdateLoginInfo);
                BeginInvoke(dlg, p_Connected, p_Session);
                return;
            }

            using (TraceTopics.WindowsCallControlPlugin.scope("UpdateLoginInfo"))
            {
                TraceTopics.WindowsCallControlPlugin.status("Setting ConnectedToClient to {}", p_Connected);

                m_bConnectedToClient = p_Connected;
                m_session = p_Session;

                UpdateNumToDialControls();
            }
        }
        #endregion

        #region Instance Methods

        /// <summary>
        /// Processes and stores a session.  That way we can do
        /// work later once we're sure a session's actually been handed to us
        /// </summary>
        private void SetSession(Session s)
        {
            // Only the session is replaced; unlike UpdateLoginInfo, neither the connected flag nor
            // the dial controls are touched. A null session is accepted and traced.
            using (TraceTopics.WindowsCallControlPlugin.scope("SetSession"))
            {
                // set the session member
                m_session = s;

                // trace out session information
                if (s != null)
                {
                    TraceTopics.WindowsCallControlPlugin.status("Session is not null.  UserId='{}', IC Server='{}', SessionManager='{}",
                        s.UserId, s.ICServer, s.SessionManagerName);
                }
                else
                {
                    TraceTopics.WindowsCallControlPlugin.status("Session is null.");
                }
            }
        }

        /// <summary>
        /// Private helper to calculate queue name to perform dials from
        /// </summary>
        private string QueueToDialFrom
        {
            get
            {
                using (TraceTopics.WindowsCallControlPlugin.scope("QueueToDialFrom (get)"))
                {
                    // The queue name is derived from the session user, so UserId "agent1" yields
                    // "System Queue:agent1"; with no session the result is null.
                    if (m_session != null)
                    {
                        return string.Format("System Queue:{0}", m_session.UserId);
                    }
                    return null;
                }
            }
        }

        private void UpdateNumToDialControls()
        {
            // UpdateLoginInfo can call this off the UI thread, so it re-posts itself before
            // touching controls. The text box and the dial button always share one enabled state.
            if (InvokeRequired)
            {
                TraceTopics.WindowsCallControlPlugin.status("UpdateNumToDialControls (invoke)");

                BeginInvoke(new MethodInvoker(UpdateNumToDialControls));
            }
            else
            {
                using (TraceTopics.WindowsCallControlPlugin.scope("UpdateNumToDialControls"))
                {
                    TraceTopics.WindowsCallControlPlugin.status("Updating dial controls for connected state of {}", m_bConnectedToClient);

                    numToDial.Enabled = m_bConnectedToClient;
                    dial.Enabled = m_bConnectedToClient;
                }
            }
        }

        private void callControlStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("callControlStrip_ItemClicked"))
            {
                // see if this is a button
                ClientActionButton button = e.ClickedItem as ClientActionButton;

                // if so, do work
                if (button != null)
                {
                    TraceTopics.WindowsCallControlPlugin.status("User clicked on ClientActionButton control in toolbar.");

                    // Find command based on item
                    string command = null;

                    // Park has its own case but assigns no command, so a Park click ends at "No
                    // action to perform", as does any action type not listed, which is also logged
                    // as an error.
                    switch (button.ActionType)
                    {
                        case eActnType.ePickup:
                            command = CallControlBase.CommandPickup;
                            break;
                        case eActnType.eHold:
                            command = CallControlBase.CommandHold;
                            break;
                        case eActnType.eMute:
                            command = CallControlBase.CommandMute;
                            break;
                        case eActnType.eTransfer:
                            command = CallControlBase.CommandTransfer;
                            break;
                        case eActnType.eVoicemail:
                            command = CallControlBase.CommandVoicemail;
                            break;
                        case eActnType.eDisconnect:
                            command = CallControlBase.CommandDisconnect;
                            break;
                        case eActnType.eListen:
                            command = CallControlBase.CommandListen;
                            break;
                        case eActnType.ePause:
                            command = CallControlBase.CommandPause;
                            break;
                        case eActnType.ePrivate:
                            command = CallControlBase.CommandPrivate;
                            break;
                        case eActnType.eRecord:
                            command = CallControlBase.CommandRecord;
                            break;
                        case eActnType.eAssistance:
                            command = CallControlBase.CommandAssistance;
                            break;
                        case eActnType.ePark:
                            break;
                        default:
                            TraceTopics.WindowsCallControlPlugin.error("Unsupported ActionType of {} assigned to client access button.", button.ActionType);
                            break;
                    }

                    // If the command is not null and it has characters in it...
                    if (command != null && command.Length > 0)
                    {
                        TraceTopics.WindowsCallControlPlugin.status("Performing '{}' action.", command);

                        // Create the action and execute it
                        CallAction action = new CallAction(m_callControl, command);
                        action.PerformAction();
                    }
                    else
                    {
                        TraceTopics.WindowsCallControlPlugin.status("No action to perform.");
                    }
                }
                else
                {
                    TraceTopics.WindowsCallControlPlugin.status("User clicked on tool strip item that was not a ClientActionButton.");
                }
            }
        }

        /// <summary>
        /// Deferred with BeginInvoke for the same reason as the Enter key: the dial must run after
        /// this click handler has returned.
        /// </summary>
        private void dial_Click(object sender, EventArgs e)
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("dial_Click"))
            {
                // We don't want to call ClientLib on this same thread as that can lock up the Explorer process.
                // To get around that, we'll only invoke it on a new thread/handle 
                BeginInvoke(new MethodInvoker(PerformDial));
            }

        }

        private void PerformDial()
        {
            // Re-posts itself when reached off the UI thread, so the text box and message box are
            // only touched on the control's own thread.
            if (InvokeRequired)
            {
                TraceTopics.WindowsCallControlPlugin.status("PerformDial (invoke)");
                BeginInvoke(new MethodInvoker(PerformDial));
            }
            else
            {
                using (TraceTopics.WindowsCallControlPlugin.scope("PerformDial"))
                {
                    try
                    {
                        string stringToDial = numToDial.Text.Trim();
                        TraceTopics.WindowsCallControlPlugin.status("Trimmed string to dial is '{}'", stringToDial);

                        // Check to see if we haven't ever called the method before.
                        // The big hang bug - only happened the first time.
                        if (!_performDialCalled)
                        {
                            // First time, so we set the boolean value to true and continue with the rest of this method
                            TraceTopics.WindowsCallControlPlugin.status("First time PerformDial has been called for this toolbar instance.");
                            // The first call is never suppressed; it only arms the duplicate check
                            // used by later calls.
                            _performDialCalled = true;
                        }
                        else
                        {
                            // The method has been called before we take additional actions now.

                            // There's a weird case happening in here, and it's driven by some ActiveX methods in the portlet.
                            // This causes dups to happen in two cases, one in which a populated portlet gets added to a column later,
                            // and another where the portlet is initialized.
                            //
                            // The case in which a populated portlet gets added later is easier to close.  The populated one is 
                            // pulled up right away, and no types happen.  In the case where the portlet is initialized prior to placing
                            // it in a column, the portlet doesn't realize its populated at the first attempt.  It then populates itself
                            // within a few milliseconds.
                            bool isTimeToDial = (DateTime.Now.AddMilliseconds(- 350) < _lastDateTimePerformDialCalled);
                            // isTimeToDial above is true when the previous recorded call was under
                            // 350 ms ago. A later call is suppressed only when both checks hold,
                            // and the string match is ordinal, so it is case-sensitive. Example:
                            // "1234" is dialed at t=0, then again at t=200 ms; now-350 ms is
                            // before the t=0 stamp, so the second call is suppressed.
                            bool isSameStringToDial = string.Equals(stringToDial, _lastStringDialed, StringComparison.Ordinal);

                            // See if this is the same string as we dialed the last time it's dialed
                            if (isSameStringToDial)
                            {
                                // See if it's less than a second for the two consecutive calls.  Modify this number to suit the 
                                // desires of the admin.
                                if (isTimeToDial)
                                {
                                    // In this case, we'll suppress the dial request
                                    TraceTopics.WindowsCallControlPlugin.status("Suppressing dial request to '{}' since it was for the same number dialed last time from this toolbar and this new dial request was less than 350 milliseconds later from the last request.", stringToDial);
                                    // Returning here skips the timestamp update below, so the 350
                                    // ms window is counted from the last call that got through. In
                                    // the example above, a third "1234" at t=400 ms is dialed.
                                    return;
                                }
                            }
                        }

                        // Pretend the method just got called before we go through with the rest of the logic.
                        _lastDateTimePerformDialCalled = DateTime.Now;
                        // The time and string are recorded before the blank check, so blank
                        // attempts count as well. A second blank attempt within 350 ms is
                        // suppressed and shows no message box.
                        _lastStringDialed = stringToDial;

                        // If the string isn't empty we'll try to do the dial.
                        if (!string.IsNullOrEmpty(stringToDial))
                        {
                            TraceTopics.WindowsCallControlPlugin.status("Dial string is not blank.  Creating action to do dial.");

                            // Create a MakeCallAction object to do the dial
                            MakeCallAction makeCall = new MakeCallAction(m_callControl);

                            // The trimmed text is dialed as-is; the dial string gets no other
                            // validation here.
                            makeCall.NumberToDial = stringToDial;

                            makeCall.PerformAction();
                        }
                        else
                        {
                            TraceTopics.WindowsCallControlPlugin.status("Trimmed dial string in call control toolbar is blank.  Nothing to dial.");

                            try
                            {
                                // Focus is best-effort; a failure is ignored so the message box
                                // below still appears.
                                numToDial.Focus();
                            }
                            catch { }

                            // MessageBox.Show is modal and blocks this UI thread until the user
                            // dismisses it.
                            MessageBox.Show(Properties.Strings.ENTER_NUMBER_TO_DIAL, Properties.Strings.PLUGIN_SHORT_NAME);
                        }
                    }
                    catch ( Exception ex )
                    {
                        // Any exception from building or running the dial action is logged and
                        // swallowed, so the band stays loaded.
                        TraceTopics.WindowsCallControlPlugin.exception(ex, "Exception caught in PerformDial.");
                    }
                }
            }
        }

        #region IPersistStream Members

        /// <summary>
        /// Nothing is read from the stream; only this side's COM reference to it is released.
        /// </summary>
        public void Load(System.Runtime.InteropServices.ComTypes.IStream pstm)
        {
            Marshal.ReleaseComObject(pstm);
        }

        /// <summary>
        /// Nothing is written, so the band persists no state between sessions; only the stream
        /// reference is released.
        /// </summary>
        public void Save(System.Runtime.InteropServices.ComTypes.IStream pstm, int fClearDirty)
        {
            Marshal.ReleaseComObject(pstm);
        }

        /// <summary>
        /// The remaining IPersistStream members are explicit implementations that forward to the
        /// base class.
        /// </summary>
        void IPersistStream.GetClassID(ref Guid pClassID)
        {
            base.GetClassID(ref pClassID);
        }

        void IPersistStream.IsDirty()
        {
            base.IsDirty();
        }

        void IPersistStream.GetSizeMax(ref ulong pcbSize)
        {
            base.GetSizeMax(ref pcbSize);
        }
        #endregion

        #endregion

        /// <summary>
        /// Sends the PopClient command through the shared handler. Because a disabled label raises
        /// no Click, this only runs while UpdateCallerID has a caller to show.
        /// </summary>
        private void callerInfo_Click(object sender, EventArgs e)
        {
            using( TraceTopics.WindowsCallControlPlugin.scope("callerInfo_Click") )
            {
                TraceTopics.WindowsCallControlPlugin.note("Creating action to pop the Interaction Client.");
                CallAction action = new CallAction(m_callControl, CallControlBase.CommandPopClient);
                action.PerformAction();
            }


        }
        #region DeskBand members

        /// <summary>
        /// Called when the band is being closed and we can do any cleanup
        /// </summary>
        public override void CloseDW(uint dwReserved)
        {
            // The null check means a repeated CloseDW skips the dispose. From here on
            // m_callControl is null, so actions created after closing are given a null handler.
            if (m_callControl != null)
            {
                // Clean up
                m_callControl.Dispose();

                // And set the object to null, so that its methods
                // can no longer be called
                m_callControl = null;
            }

            // And call the base
            base.CloseDW(dwReserved);
        }
        #endregion

        /// <summary>
        /// Only logs: the exception text and IsTerminating when the object is an Exception, a plain
        /// error otherwise. Any exception thrown while logging is caught and traced, so the handler
        /// itself never throws.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            using( TraceTopics.WindowsCallControlPlugin.scope("CurrentDomain_UnhandledException") )
            {
                try
                {
                    TraceTopics.WindowsCallControlPlugin.error("Processing unhandled exception.");

                    if (e.ExceptionObject != null)
                    {
                        if (e.ExceptionObject is Exception)
                        {
                            TraceTopics.WindowsCallControlPlugin.exception(e.ExceptionObject as Exception,
                                "Unhandled exception!    UnhandledExceptionEventArgs.IsTerminating={} ( this indicates if the CLR is terminating )",
                                e.IsTerminating);
                        }
                        else
                        {
                            TraceTopics.WindowsCallControlPlugin.error("Exception is not of type System.Exception.");
                        }
                    }
                    else
                    {
                        TraceTopics.WindowsCallControlPlugin.error("Exception in UnhandledExceptionEventArgs is null!");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.WindowsCallControlPlugin.exception(ex, "This just isn't our day.  While trying to write out information about an unhandled exception, we got an exception!");
                }
            }
        }
        /// <summary>
        /// Owned components are released only when called from Dispose(), not from the finalizer;
        /// the base class then releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Item order in AddRange sets both the on-screen order and the order of
        /// m_clientActionButtons. ApplyResources loads the per-control text and images from the
        /// resources file. AllowItemReorder lets the user drag items at run time, which changes
        /// neither the list nor the command mapping.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallBand));
            this.callControlStrip = new System.Windows.Forms.ToolStrip();
            this.actionPickup = new ClientActionButton();
            this.actionHold = new ClientActionButton();
            this.actionMute = new ClientActionButton();
            this.actionTransfer = new ClientActionButton();
            this.actionPark = new ClientActionButton();
            this.actionVoicemail = new ClientActionButton();
            this.actionDisconnect = new ClientActionButton();
            this.actionListen = new ClientActionButton();
            this.actionRecord = new ClientActionButton();
            this.actionPause = new ClientActionButton();
            this.actionPrivate = new ClientActionButton();
            this.actionAssistance = new ClientActionButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.numToDial = new System.Windows.Forms.ToolStripTextBox();
            this.dial = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.callerInfo = new System.Windows.Forms.ToolStripLabel();
            this.callControlStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // callControlStrip
            // 
            this.callControlStrip.AllowItemReorder = true;
            resources.ApplyResources(this.callControlStrip, "callControlStrip");
            this.callControlStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.callControlStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.actionPickup,
            this.actionHold,
            this.actionMute,
            this.actionTransfer,
            this.actionPark,
            this.actionVoicemail,
            this.actionDisconnect,
            this.actionListen,
            this.actionRecord,
            this.actionPause,
            this.actionPrivate,
            this.actionAssistance,
            this.toolStripSeparator1,
            this.numToDial,
            this.dial,
            this.toolStripSeparator2,
            this.callerInfo});
            this.callControlStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.callControlStrip.Name = "callControlStrip";
            // 
            // actionPickup
            // 
            this.actionPickup.ActionType = eActnType.ePickup;
            this.actionPickup.Capability = ClientActionButton.ClientCapability.CAPABILITY_PICKUP;
            this.actionPickup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionPickup, "actionPickup");
            this.actionPickup.Name = "actionPickup";
            // 
            // actionHold
            // 
            this.actionHold.ActionType = eActnType.eHold;
            this.actionHold.Capability = ClientActionButton.ClientCapability.CAPABILITY_HOLD;
            this.actionHold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionHold, "actionHold");
            this.actionHold.Name = "actionHold";
            // 
            // actionMute
            // 
            this.actionMute.ActionType = eActnType.eMute;
            this.actionMute.Capability = ClientActionButton.ClientCapability.CAPABILITY_MUTE;
            this.actionMute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionMute, "actionMute");
            this.actionMute.Name = "actionMute";
            // 
            // actionTransfer
            // 
            this.actionTransfer.ActionType = eActnType.eTransfer;
            this.actionTransfer.Capability = ClientActionButton.ClientCapability.CAPABILITY_TRANSFER;
            this.actionTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionTransfer, "actionTransfer");
            this.actionTransfer.Name = "actionTransfer";
            // 
            // actionPark
            // 
            this.actionPark.ActionType = eActnType.ePark;
            this.actionPark.Capability = ClientActionButton.ClientCapability.CAPABILITY_PARK;
            this.actionPark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionPark, "actionPark");
            this.actionPark.Name = "actionPark";
            // 
            // actionVoicemail
            // 
            this.actionVoicemail.ActionType = eActnType.eVoicemail;
            this.actionVoicemail.Capability = ClientActionButton.ClientCapability.CAPABILITY_MESSAGING;
            this.actionVoicemail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionVoicemail, "actionVoicemail");
            this.actionVoicemail.Name = "actionVoicemail";
            // 
            // actionDisconnect
            // 
            this.actionDisconnect.ActionType = eActnType.eDisconnect;
            this.actionDisconnect.Capability = ClientActionButton.ClientCapability.CAPABILITY_DISCONNECT;
            this.actionDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionDisconnect, "actionDisconnect");
            this.actionDisconnect.Name = "actionDisconnect";
            // 
            // actionListen
            // 
            this.actionListen.ActionType = eActnType.eListen;
            this.actionListen.Capability = ClientActionButton.ClientCapability.CAPABILITY_LISTEN;
            this.actionListen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionListen, "actionListen");
            this.actionListen.Name = "actionListen";
            // 
            // actionRecord
            // 
            this.actionRecord.ActionType = eActnType.eRecord;
            this.actionRecord.Capability = ClientActionButton.ClientCapability.CAPABILITY_RECORD;
            this.actionRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionRecord, "actionRecord");
            this.actionRecord.Name = "actionRecord";
            // 
            // actionPause
            // 
            this.actionPause.ActionType = eActnType.ePause;
            this.actionPause.Capability = ClientActionButton.ClientCapability.CAPABILITY_PAUSE;
            this.actionPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionPause, "actionPause");
            this.actionPause.Name = "actionPause";
            // 
            // actionPrivate
            // 
            this.actionPrivate.ActionType = eActnType.ePrivate;
            this.actionPrivate.Capability = ClientActionButton.ClientCapability.CAPABILITY_PRIVATE;
            this.actionPrivate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionPrivate, "actionPrivate");
            this.actionPrivate.Name = "actionPrivate";
            // 
            // actionAssistance
            // 
            this.actionAssistance.ActionType = eActnType.eAssistance;
            this.actionAssistance.Capability = ClientActionButton.ClientCapability.CAPABILITY_COACHING;
            this.actionAssistance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.actionAssistance, "actionAssistance");
            this.actionAssistance.Name = "actionAssistance";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // numToDial
            // 
            resources.ApplyResources(this.numToDial, "numToDial");
            this.numToDial.Name = "numToDial";
            // 
            // dial
            // 
            this.dial.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.dial, "dial");
            this.dial.Name = "dial";
            this.dial.Click += new System.EventHandler(this.dial_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // callerInfo
            // 
            this.callerInfo.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.callerInfo, "callerInfo");
            this.callerInfo.Name = "callerInfo";
            this.callerInfo.Click += new System.EventHandler(this.callerInfo_Click);
            // 
            // CallBand
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BandMinSize = new System.Drawing.Size(510, 28);
            this.Controls.Add(this.callControlStrip);
            this.Name = "CallBand";
            this.Title = "Interaction Client Toolbar";
            this.callControlStrip.ResumeLayout(false);
            this.callControlStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Instance Delegates
        /// <summary>
        /// Each delegate matches the signature of the method that re-posts itself through
        /// BeginInvoke, so the arguments are passed through unchanged.
        /// </summary>
        private delegate void UpdateCallerIDDelegate(string p_RemoteID, string p_RemoteName);
        private delegate void UpdateLoginInfoDelegate(bool p_Connected, Session p_Session);
        private delegate void UpdateButtonStateDelegate(ButtonStateParams p_Params);
        private delegate void UpdateButtonVisibilityDelegate(int p_Capabilities);
        #endregion
    }
}
