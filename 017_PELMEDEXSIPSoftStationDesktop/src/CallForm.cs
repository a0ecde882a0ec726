/*
 * Drives one dial-pad call window that places, answers, holds, mutes and hangs up calls through
 * the SoftphoneEngine interop functions. A single shared instance comes from Instance and is
 * rebuilt after disposal; outside code sets LineHandle and StationHandle, then calls Pop,
 * PopIncomingCall, PopExistingCall or Disconnect, which re-queue themselves onto the UI thread
 * when needed. Line and call notifications are subscribed in OnLoad and removed in OnClosing.
 * Because they can arrive off the UI thread, they record the call handle and queue DoAlerting,
 * DoPickup, DoDisconnect or DoDisconnectUpdateUI with BeginInvoke. _CallHandle, zero meaning no
 * call, drives the button states and the one-second duration timer through the alerting, connected
 * and idle states.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Text;
using System.Resources;

// PELMEDEX namespaces
using PELMEDEX.Common.UI.CustomControls.DialPad;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.Windows;
using PELMEDEX.SIPSoftStation.Internal;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;


namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class CallForm : Form
    {
        #region class data members
        /// <summary>
        /// Embedded ringing wave stream, opened in OnLoad and kept for the life of the form.
        /// </summary>
        private System.IO.Stream _SoundFileStream;
        /// <summary>
        /// Set by StartAlerting when a call is popped, and cleared on pickup (StopAlerting) or when
        /// the UI is reset after a disconnect.
        /// </summary>
        private bool _IsAlerting;
        /// <summary>
        /// Last value given to the ReloadInProgress setter; while the form is hidden it is only
        /// stored here.
        /// </summary>
        private bool _ReloadInProgress;
        /// <summary>
        /// While true, the hold and mute CheckedChanged handlers send nothing to the engine, so
        /// code can set the check boxes to match the engine's state without toggling the call.
        /// </summary>
        private bool _SuspendMuteHoldEvents = false;
        /// <summary>
        /// ASCII digits to dial or send as DTMF, kept in step with the display's DialText one
        /// character per key press, so ClearLastDigit can trim both together.
        /// </summary>
        private string _DialText;
        /// <summary>
        /// Line used by MakeCall to create outgoing calls; while it is zero, MakeCall does nothing.
        /// </summary>
        private IntPtr _LineHandle = IntPtr.Zero;
        /// <summary>
        /// Only gates the mute handler: mute commands are sent only when this is non-zero.
        /// </summary>
        private IntPtr _StationHandle = IntPtr.Zero;
        /// <summary>
        /// Engine handle of the current call, or zero when idle. It is set by MakeCall, by the line
        /// notification, by the answer confirmation and by the Pop methods, and cleared only in
        /// DoDisconnectUpdateUI.
        /// </summary>
        private IntPtr _CallHandle = IntPtr.Zero;
        /// <summary>
        /// One-second timer that refreshes the call duration. It starts when a call connects or is
        /// popped and stops on disconnect.
        /// </summary>
        private Timer _Timer;
        /// <summary>
        /// Reference time for SetTime; each tick shows the time elapsed since this moment.
        /// </summary>
        private DateTime _CallStarted;
        /// <summary>
        /// Set by PopIncomingCall before Show, so that the first OnLoad writes the incoming number
        /// to the display. OnLoad then clears it.
        /// </summary>
        private bool _IsIncomingCall;
        /// <summary>
        /// Remote party as a dial string, taken from fromUrl, contact or the caller of
        /// PopIncomingCall/PopExistingCall, and shown by SetCallerIdDisplay.
        /// </summary>
        private string _IncomingNumber;

        /// <summary>
        /// Lock object for creating the shared instance in Instance.
        /// </summary>
        private static readonly Object padlock = new Object();
        /// <summary>
        /// Shared form instance. It is replaced whenever it is null or has been disposed, for
        /// example after the window was closed.
        /// </summary>
        private static CallForm _Instance = null;

        /// <summary>
        /// Win32 FlashWindowEx, which flashes the caption and/or taskbar button as described by a
        /// FLASHWINFO structure passed by reference.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FlashWindowEx")]
        private static extern int FlashWindowEx([System.Runtime.InteropServices.In] ref FLASHWINFO pfwi);
        #endregion 



        #region public properties + methods
        /// <summary>
        /// Protected, so callers obtain the form through Instance. The duration timer is created
        /// here but only started when a call becomes active.
        /// </summary>
        protected CallForm()
        {
            // Builds the controls and wires their events; it must run before the display is
            // touched below.
            this.InitializeComponent();
            _Timer = new Timer();
            // 1000 ms, so the duration text changes once per second.
            _Timer.Interval = 1000;
            _Timer.Tick += new EventHandler(_Timer_Tick);
            _IsIncomingCall = false;
            // Idle text shown until a call is connected.
            _TelephoneDisplay.DestinationCallerIdText = Localization.Instance().GetString("strNotConnected");
            _TelephoneDisplay.RightToLeft = this.RightToLeft;
        }

        /// <summary>
        /// Double-checked locking: the unlocked test skips the lock in the common case, and the
        /// second test inside the lock stops two threads from both building a new form.
        /// </summary>
        public static CallForm Instance
        {
            get
            {
                // A closed form is disposed, so a later call gets a fresh form instead of one that
                // cannot be shown again.
                if ((_Instance == null) || _Instance.IsDisposed)
                {
                    lock (padlock)
                    {
                        if ((_Instance == null) || _Instance.IsDisposed)
                        {
                            _Instance = new CallForm();
                        }
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Digits typed so far in ASCII form, as sent to the engine, not the display's own button
        /// labels.
        /// </summary>
        public string DialText
        {
            get
            {
                return _DialText;
            }
        }

        public IntPtr LineHandle
        {
            get
            {
                return _LineHandle;
            }
            set
            {
                _LineHandle = value;
            }
        }

        public IntPtr StationHandle
        {
            get
            {
                return _StationHandle;
            }
            set
            {
                _StationHandle = value;
            }
        }

        /// <summary>
        /// Disables dialing while a reload runs. When the form is hidden, only the flag is stored
        /// and the controls are left as they are.
        /// </summary>
        public bool ReloadInProgress
        {
            set
            {
                _ReloadInProgress = value;
                if (this.Visible)
                {
                    DoReloadInProgress(_ReloadInProgress);
                }
            }
        }

        /// <summary>
        /// Turns the dial pad, the Dial button and the Clear button off while reloading and shows a
        /// configuration message; false restores them and the not-connected text. Hold, mute,
        /// pickup and disconnect are not touched.
        /// </summary>
        private void DoReloadInProgress(bool bReloadInProgress)
        {
           
            _DialPad.Enabled = !bReloadInProgress;

            _TelephoneDisplay.DestinationCallerIdText = (bReloadInProgress == true) ? 
                            Localization.Instance().GetString("strConfigInProgress") : Localization.Instance().GetString("strNotConnected");

            _ButtonDial.Enabled = !bReloadInProgress;
            _ButtonClear.Enabled = !bReloadInProgress;
            
        }

        private void _Timer_Tick(object sender, EventArgs e)
        {
            SetTime();
        }

        /// <summary>
        /// Shows the elapsed time as hh:mm:ss. For example, a call started 1 h 2 min 5 s ago
        /// displays "01:02:05", since each field is zero-padded to two digits by D2.
        /// </summary>
        private void SetTime()
        {
            TimeSpan ts = DateTime.Now.Subtract(_CallStarted);
            StringBuilder sbDuration = new StringBuilder();
            // ts.Hours holds only the hours part of the span (0 to 23); whole days are not shown.
            sbDuration.Append(String.Format("{0:D2}", ts.Hours)).Append(":").Append(String.Format("{0:D2}", ts.Minutes)).Append(":").Append(String.Format("{0:D2}", ts.Seconds));
            _TelephoneDisplay.CallDurationText =  sbDuration.ToString();
        }

        /// <summary>
        /// Unsubscribes the handlers that OnLoad added, so a closed form no longer gets engine
        /// notifications. A new instance subscribes again in its own OnLoad.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                CallHandler.Instance().CallNotify -= new NotifyDelegate(this.CallForm_CallNotify);
                LineHandler.Instance().LineNotify -= new NotifyDelegate(this.CallForm_LineNotify);

                base.OnClosing(e);
            }
        }
        #endregion // public properties + methods

        #region private properties + methods
        
        /// <summary>
        /// Places an outgoing call in two engine steps: spe_create_call on the line with a fresh
        /// callId, then an "invite" control carrying the dialed address. Only after both succeed
        /// are the in-call buttons enabled and the timer started. Nothing happens without a line
        /// handle.
        /// </summary>
        private void MakeCall()
        {
            if (_LineHandle != IntPtr.Zero)
            {
                List<SpeProperty> lstCallProperties;
                SpeProperty property;
                ReadOnlyCollection<SpeProperty> properties;
                SpeErrorInfo error;
                SpeProperty p;
                StringBuilder stbDialing;
                
                lstCallProperties = new List<SpeProperty>();
                property = new SpeProperty();

                property.Name = "callId";
                // Post-increment of the static counter: the first call gets "1000", the next
                // "1001", and so on, shared by every instance.
                property.Values = new List<string>(new string[] { String.Format("{0:D}", _CallId++) }).AsReadOnly();
                lstCallProperties.Add(property);

                TraceTopics.Application.status("Dialing call to {}", _DialText);
                // The returned handle is stored before the error is checked. The invite below uses
                // it only when creation reported no error.
                _CallHandle = SoftphoneEngine.spe_create_call(_LineHandle, new ReadOnlyCollection<SpeProperty>(lstCallProperties),out properties, out error);
                if (error != null)
                {
                    TraceTopics.Application.error("spe_create_call error: {}", error.ErrorMessage);
                    error = null;
                }
                else
                {
                    // The list is reused for the invite properties, so the callId entry is removed
                    // first.
                    lstCallProperties.Clear();

                    p = new SpeProperty();

                    stbDialing = new StringBuilder();
                    stbDialing.Append(_DialText);
                    p.Name = "address";
                    p.Values = new List<string>(new string[] { stbDialing.ToString() }).AsReadOnly();
                    lstCallProperties.Add(p);
                    // "invite" sends the call to the address built from _DialText.
                    SoftphoneEngine.spe_control_call(_CallHandle, "invite", new ReadOnlyCollection<SpeProperty>(lstCallProperties), out properties, out error);

                    if (error != null)
                    {
                        TraceTopics.Application.error("spe_create_call error: {}", error.ErrorMessage);
                        error = null;
                        return;
                    }
                    else
                    {
                        // Dial is turned off and hold, mute and disconnect on, which puts the
                        // buttons in the connected state.
                        _ButtonDial.Enabled = false;
                        _ButtonHold.Enabled = true;
                        _ButtonDisconnect.Enabled = true;
                        _ButtonMute.Enabled = true;
                        

                        ResourceManager rm = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", System.Reflection.Assembly.GetExecutingAssembly());
                        if (rm != null)
                        {
                            string str = rm.GetString("strConnectedTo");
                            // The caller ID becomes the localized "connected to" text plus the
                            // dialed digits; for example, dialing 5551234 shows that text followed
                            // by " 5551234".
                            _TelephoneDisplay.DestinationCallerIdText = str + " " + stbDialing.ToString();

                            // start timer
                            _CallStarted = DateTime.Now;
                            // The timer starts at invite time, not on answer. DoPickup resets
                            // _CallStarted when the answer confirmation arrives.
                            _Timer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions from MakeCall are logged so a failed dial does not break the UI.
        /// </summary>
        private void _ButtonDial_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    MakeCall();
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex, "Exception while making an outgoing call");
                }
            }
        }

        private void _ButtonDisconnect_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    DoDisconnect();
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Each key press adds the pad's label to the display and its ASCII digit to _DialText.
        /// During a call it also sends that single digit as DTMF right away; before a call, digits
        /// only build up for MakeCall.
        /// </summary>
        private void _DialPad_ButtonPushed(object sender, ButtonPushedEventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    // update the display
                    this._TelephoneDisplay.DialText = this._TelephoneDisplay.DialText + e.ButtonText;
                    // The display may use localized labels, so the engine gets the fixed ASCII
                    // digit from ButtonToEnglishText.
                    string strSendText = ButtonToEnglishText(e.Button);
                    _DialText = _DialText + strSendText;
                    if (_CallHandle != IntPtr.Zero)
                    {
                        Collection<SpeProperty> props;
                        SpeProperty prop;
                        ReadOnlyCollection<SpeProperty> properties;
                        SpeErrorInfo error;

                        // send these bufferd digits
                        props = new Collection<SpeProperty>();
                        prop = new SpeProperty();
                        properties = null;
                        error = null;

                        prop.Name = "digits";
                        prop.Values = new List<string>(new string[] { strSendText }).AsReadOnly();
                        props.Add(prop);

                        TraceTopics.Application.status("Sending DTMF: {}", strSendText);
                        // One "dtmf" control per key press, carrying just the new digit, not the
                        // whole buffer.
                        SoftphoneEngine.spe_control_call(_CallHandle, "dtmf", new ReadOnlyCollection<SpeProperty>(props), out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_control_call error sending DTMF: {}", error.ErrorMessage);
                            error = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Removes one character from both the display and _DialText so they stay in step. For
        /// example, "123" becomes "12" in both. If either string is null or empty, neither changes.
        /// </summary>
        private void ClearLastDigit()
        {
            string display = this._TelephoneDisplay.DialText;
            string strSend = _DialText;
            if ((display != null) && (display.Length >= 1) && (strSend != null) && (strSend.Length >= 1))
            {
                this._TelephoneDisplay.DialText = display.Remove(display.Length - 1);
                _DialText = strSend.Remove(strSend.Length - 1);
            }

        }
        
        private void _ButtonClear_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    ClearLastDigit();
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        private void _TelephoneDisplay_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With KeyPreview on, the form sees keys first. Return dials (only while the Dial button
        /// is enabled, so not during a call or a reload), Escape and Delete clear all digits, and
        /// Backspace removes one. Handled is set only for these keys.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool bHandleIt = false;
            switch (e.KeyCode)
            {
                case Keys.Return:
                    bHandleIt = true;
                    if (_ButtonDial.Enabled == true)
                    {
                        // Called directly rather than through the click handler, so an exception
                        // here is not caught by the dial button's try/catch.
                        MakeCall();
                    }
                    break;
                case Keys.Escape:
                case Keys.Delete:
                    _TelephoneDisplay.DialText = string.Empty;
                    _DialText = string.Empty;
                    bHandleIt = true;
                    break;
                case Keys.Back:
                    ClearLastDigit();
                    bHandleIt = true;
                    break;
            }
            e.Handled = bHandleIt;
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Loads button images from embedded resources, keeps the ringing sound stream, and shows
        /// the caller when the form was first shown for an incoming call. It then subscribes to
        /// engine notifications, which OnClosing removes.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // GetManifestResourceStream returns null for a missing resource name; the button then
            // keeps its image from the resource file.
            System.IO.Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.phone_hold.png");
            if (s != null)
            {
                this._ButtonHold.Image = System.Drawing.Image.FromStream(s);
            }

            s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.phone_hang_up.png");
            if (s != null)
            {
                this._ButtonDisconnect.Image = System.Drawing.Image.FromStream(s);
            }

            s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.phone_call.png");
            if (s != null)
            {
                this._ButtonDial.Image = System.Drawing.Image.FromStream(s);
            }

            s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.eraser.png");
            if (s != null)
            {
                this._ButtonClear.Image = System.Drawing.Image.FromStream(s);
            }

            s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.mute.png");
            if (s != null)
            {
                this._ButtonMute.Image = System.Drawing.Image.FromStream(s);
            }

            s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.phone_pick_up.png");
            if (s != null)
            {
                this._ButtonPickup.Image = System.Drawing.Image.FromStream(s);
            }

            _SoundFileStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.ClientRinging4.wav");

            // PopIncomingCall sets this before Show, and Show raises OnLoad the first time, so the
            // number set there appears here. The flag is cleared so later loads do not repeat it.
            if (_IsIncomingCall == true)
            {
                _IsIncomingCall = false;
                string str = Localization.Instance().GetString("strConnectedTo");
                _TelephoneDisplay.DestinationCallerIdText = str + " " + _IncomingNumber;
            }

            // Subscribed once per form instance; the matching removal is in OnClosing.
            CallHandler.Instance().CallNotify += new NotifyDelegate(this.CallForm_CallNotify);
            LineHandler.Instance().LineNotify += new NotifyDelegate(this.CallForm_LineNotify);
        }

        /// <summary>
        /// Only "SIPInboundIndication" is acted on (compared ignoring case). The caller comes from
        /// the fromUrl property, the engine maps the event to a call handle, and the alerting UI is
        /// queued on the UI thread.
        /// </summary>
        private void CallForm_LineNotify(IntPtr userData, IntPtr handle, string evt, ReadOnlyCollection<SpeProperty> properties)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("CallForm_LineNotify called. Event = {}", evt);

                try
                {
                    if (String.Compare(evt, "SIPInboundIndication", true) == 0)
                    {
                        foreach (SpeProperty prop in properties)
                        {
                            if (String.Compare(prop.Name, "fromUrl", true) == 0)
                            {
                                // Only the first value of fromUrl is used, converted from a SIP
                                // URL to a dial string.
                                _IncomingNumber = SIPSoftstationClient.UrlToDialString(prop.Values[0]);
                                TraceTopics.Application.verbose("Incoming call from {}", _IncomingNumber);

                            }
                        }


                        // let's set the handle to this call
                        ReadOnlyCollection<SpeProperty> joe = null;
                        SpeErrorInfo error = null;
                        IntPtr h = IntPtr.Zero;

                        // Turns the line handle and the event properties into the handle of the
                        // new inbound call.
                        h = SoftphoneEngine.spe_get_call(handle, properties, out joe, out error);

                        if (error == null)
                        {

                            this._CallHandle = h;
                            TraceTopics.Application.verbose(
                                "Setting incoming call handle to '{}'.",
                                this._CallHandle);
                            // Queued with BeginInvoke so the buttons change on the UI thread,
                            // whichever thread raised the event.
                            this.BeginInvoke(new MethodInvoker(DoAlerting));

                        }
                        else
                        {
                            TraceTopics.Application.error(
                                "spe_get_call failed, error: {}.",
                                error.ErrorMessage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Handles four call events. A disconnect indication hangs up and resets, a disconnect
        /// confirmation only resets the UI, an answer indication shows the contact and enters the
        /// connected state, and an answer confirmation adopts the notifying call handle before
        /// doing the same. The disconnect events are ignored unless they name the current call.
        /// </summary>
        private void CallForm_CallNotify(IntPtr userData, IntPtr callHandle, string evt, ReadOnlyCollection<SpeProperty> properties)
        {
            using (TraceTopics.Call.scope())
            {
                TraceTopics.Call.status("CallForm_CallNotify called, Event = {}.",evt);

                try
                {
                    if (String.Compare(evt, "SIPDisconnectIndication", StringComparison.OrdinalIgnoreCase) == 0)
                    {

                        TraceTopics.Call.status("SIPDisconnectIndication, Call Handle = {}", callHandle.ToInt32());

                        // Events for other calls, or arriving after _CallHandle was cleared, are
                        // ignored.
                        if (callHandle == this._CallHandle)
                        {
                            if (this.InvokeRequired == true)
                            {
                                // DoDisconnect also sends "disconnect" to the engine before
                                // resetting the buttons.
                                this.BeginInvoke(new MethodInvoker(DoDisconnect));
                            }
                            else
                            {
                                DoDisconnect();
                            }
                        }
                    }
                    else if (String.Compare(evt, "SIPDisconnectConfirmation", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        TraceTopics.Call.status("SIPDisconnectConfirmation, Call Handle = {}", callHandle.ToInt32());
                        if (callHandle == this._CallHandle)
                        {
                            if (this.InvokeRequired == true)
                            {
                                // The engine has confirmed the hang-up, so only the local state is
                                // reset and no further command is sent.
                                this.BeginInvoke(new MethodInvoker(DoDisconnectUpdateUI));
                            }
                            else
                            {
                                DoDisconnectUpdateUI();
                            }
                        }
                    }
                    else if (String.Compare(evt, "SIPAnswerIndication", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        foreach (SpeProperty prop in properties)
                        {
                            if (String.Compare(prop.Name, "contact", true) == 0)
                            {
                                // Only the first value of the contact property is used; the caller
                                // ID shows this remote party.
                                _IncomingNumber = SIPSoftstationClient.UrlToDialString(prop.Values[0]);
                                TraceTopics.Application.verbose("Incoming call from {}", _IncomingNumber);

                            }
                        }

                        this.BeginInvoke(new MethodInvoker(DoPickup));
                    }
                    else if (String.Compare(evt, "SIPAnswerConfirmation", true) == 0)
                    {
                        // this means the outgoing call was picked up
                        // we need to update the UI
                        TraceTopics.Call.verbose("We have picked up the call, now change the UI to reflect this.");
                        // Stored before DoPickup runs, so later hold, mute and disconnect target
                        // the call that was answered.
                        _CallHandle = callHandle;
                        this.BeginInvoke(new MethodInvoker(DoPickup));
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Call.exception(ex);
                }
            }
        }

        /// <summary>
        /// Returns the form to idle: no call handle, only Dial enabled among the call buttons,
        /// check boxes cleared, timer stopped, and display and digit buffer emptied.
        /// </summary>
        private void DoDisconnectUpdateUI()
        {
            using (TraceTopics.Call.scope())
            {
                // Cleared first: unchecking Hold below raises its CheckedChanged, and with no call
                // handle that handler sends nothing to the engine.
                _CallHandle = IntPtr.Zero;
                _ButtonDisconnect.Enabled = false;
                _ButtonDial.Enabled = true;
                _ButtonHold.Enabled = false;
                _ButtonMute.Enabled = false;
                _ButtonHold.Checked = false;
                _ButtonMute.Checked = false;

                if (_IsAlerting == true)
                {
                    _IsAlerting = false;
                }

                _Timer.Stop();

                _TelephoneDisplay.DestinationCallerIdText = Localization.Instance().GetString("strNotConnected");
                _TelephoneDisplay.CallDurationText = string.Empty;
                _TelephoneDisplay.DialText = string.Empty;

                _DialText = string.Empty;
            }
        }

        /// <summary>
        /// Writes the localized "connected to" text followed by a space and _IncomingNumber.
        /// </summary>
        private void SetCallerIdDisplay()
        {
            ResourceManager rm = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", System.Reflection.Assembly.GetExecutingAssembly());
            if (rm != null)
            {
                string str = Localization.Instance().GetString("strConnectedTo");
                _TelephoneDisplay.DestinationCallerIdText = str + " " + _IncomingNumber;
            }
        }


        /// <summary>
        /// Alerting state for an inbound call: Pickup and Disconnect are on, Dial and Mute off, and
        /// the caller is shown. Hold keeps its current enabled state.
        /// </summary>
        private void DoAlerting()
        {
            _ButtonPickup.Enabled = true;
            _ButtonMute.Enabled = false;
            _ButtonDial.Enabled = false;
            _ButtonDisconnect.Enabled = true;

            SetCallerIdDisplay();
        }

        /// <summary>
        /// Connected state: Pickup and Dial off, Hold, Mute and Disconnect on. The duration counts
        /// from this moment and alerting ends.
        /// </summary>
        private void DoPickup()
        {
            _ButtonPickup.Enabled = false;
            _ButtonDial.Enabled = false;
            _ButtonHold.Enabled = true;
            _ButtonDisconnect.Enabled = true;
            _ButtonMute.Enabled = true;

            SetCallerIdDisplay();

            //start timer
            _CallStarted = DateTime.Now;
            StopAlerting();
            _Timer.Start();
        }

        /// <summary>
        /// Sends "disconnect" for the current call, then resets the UI even if the engine reported
        /// an error, so the form does not stay in a call state. Without a call handle it does
        /// nothing.
        /// </summary>
        private void DoDisconnect()
        {
            using (TraceTopics.Application.scope())
            {

                if (_CallHandle != IntPtr.Zero)
                {
                    SpeErrorInfo error = null;
                    ReadOnlyCollection<SpeProperty> properties;
                    // Null properties: the disconnect command carries no arguments.
                    SoftphoneEngine.spe_control_call(_CallHandle, "disconnect", null, out properties, out error);

                    if (error != null)
                    {
                        TraceTopics.Application.error("spe_control_call error issuing a disconnect command: {}", error.ErrorMessage);
                        error = null;
                    }

                    DoDisconnectUpdateUI();
                }
            }

        }

        /// <summary>
        /// Shows the window and brings it to the foreground; ownerForm is not used in this method.
        /// </summary>
        public void Pop(Form ownerForm)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    this.Show();
                    Win32.SetForegroundWindow(this.Handle);
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Shows a call that is already in progress. It reads the engine's connected, hold and mute
        /// flags, restores the start time and caller, and sets the buttons to match. Called from
        /// another thread, it re-queues itself on the UI thread with the same arguments.
        /// </summary>
        public void PopExistingCall(Form ownerForm, IntPtr callHandle, string incomingCallId, DateTime callStartTime)
        {
            if (this.InvokeRequired == false)
            {
                using (TraceTopics.Application.scope())
                {
                    try
                    {
                        bool connected = false;
                        bool isMuted = false;
                        bool isOnHold = false;
                        ReadOnlyCollection<SpeProperty> properties = null;
                        SpeErrorInfo error = null;

                        // Marks the form as alerting; DoPickup or a disconnect clears it.
                        StartAlerting();

                        // Get the current status of the call.
                        // We need this because our call might be on mute or on hold.
                        SoftphoneEngine.spe_query_call(callHandle, null, out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_query_call error: {}", error.ErrorMessage);
                        }
                        else
                        {
                            foreach (SpeProperty prop in properties)
                            {

                                // Names are matched ignoring case. Values that Boolean.TryParse
                                // cannot read, and properties that are absent, leave the flag
                                // false.
                                if (string.Equals(prop.Name, "connected", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (prop.Values.Count > 0)
                                    {
                                        string str = prop.Values[0];
                                        Boolean.TryParse(str, out connected);
                                    }
                                }
                                else if (string.Equals(prop.Name, "hold", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (prop.Values.Count > 0)
                                    {
                                        string str = prop.Values[0];
                                        Boolean.TryParse(str, out isOnHold);
                                    }
                                }
                                else if (string.Equals(prop.Name, "mute", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (prop.Values.Count > 0)
                                    {
                                        string str = prop.Values[0];
                                        Boolean.TryParse(str, out isMuted);
                                    }
                                }
                            }
                        }

                        // Cleared so that an OnLoad raised by the Show below does not overwrite
                        // the caller ID.
                        _IsIncomingCall = false;
                        _CallHandle = callHandle;
                        _CallStarted = callStartTime;
                        _IncomingNumber = incomingCallId;
                        SetCallerIdDisplay();
                        // Called once now so the restored duration shows at once instead of after
                        // the first one-second tick.
                        SetTime();
                        _Timer.Start();

                        // Show the window
                        this.Show();
                        this.SuspendLayout();
                        // save and restore _SuspendMuteHoldEvents to avoid confusing the mute and hold logic while
                        //  setting the state of our buttons, which we do below.
                        _SuspendMuteHoldEvents = true;
                        _ButtonClear.Enabled = true;
                        _ButtonDial.Enabled = false;
                        _ButtonHold.Enabled = connected;
                        _ButtonHold.Checked = isOnHold;
                        // Pickup is offered only while the call is not yet connected; hold and
                        // mute only once it is.
                        _ButtonPickup.Enabled = !connected;
                        _ButtonMute.Enabled = connected;
                        _ButtonMute.Checked = isMuted;
                        _ButtonDisconnect.Enabled = true;
                        _SuspendMuteHoldEvents = false;
                        this.ResumeLayout(true);

                        this.Visible = true;
                        this.Refresh();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Application.exception(ex);
                    }
                }
            }
            else
            {
                PopExistingCallDelegate popExistingCall = new PopExistingCallDelegate(this.PopExistingCall);
                // Same method and same arguments, run later on the thread that owns the form.
                this.BeginInvoke(popExistingCall, new object[] { ownerForm, callHandle, incomingCallId, callStartTime });
            }
        }
        

        /// <summary>
        /// Shows an inbound call. It reads the engine's connected, hold and mute flags to set the
        /// buttons, stores the caller for OnLoad, and flashes the window. Called from another
        /// thread, it re-queues itself on the UI thread.
        /// </summary>
        public void PopIncomingCall(Form ownerForm, IntPtr callHandle, string strIncomingNumber)
        {
            if (this.InvokeRequired == false)
            {

                using (TraceTopics.Application.scope())
                {
                    try
                    {
                        bool connected = false;
                        bool isMuted = false;
                        bool isOnHold = false;
                        ReadOnlyCollection<SpeProperty> properties = null;
                        SpeErrorInfo error = null;

                        StartAlerting();

                        // Get the current status of the call.
                        // We need this because our call might be on mute or on hold.
                        SoftphoneEngine.spe_query_call(callHandle, null, out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_query_call error: {}", error.ErrorMessage);
                        }
                        else
                        {
                            foreach (SpeProperty prop in properties)
                            {

                                if (string.Equals(prop.Name, "connected", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (prop.Values.Count > 0)
                                    {
                                        string str = prop.Values[0];
                                        Boolean.TryParse(str, out connected);
                                    }
                                }
                                else if (string.Equals(prop.Name, "hold", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (prop.Values.Count > 0)
                                    {
                                        string str = prop.Values[0];
                                        Boolean.TryParse(str, out isOnHold);
                                    }
                                }
                                else if (string.Equals(prop.Name, "mute", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (prop.Values.Count > 0)
                                    {
                                        string str = prop.Values[0];
                                        Boolean.TryParse(str, out isMuted);
                                    }
                                }
                            }
                        }

                        // Set before Show so the first OnLoad shows the incoming number on the
                        // display.
                        _IsIncomingCall = true;
                        _IncomingNumber = strIncomingNumber;
                        _CallHandle = callHandle;

                        // Show the window
                        this.Show();
                        this.SuspendLayout();
                        _ButtonClear.Enabled = true;
                        _ButtonDial.Enabled = false;
                        // Only Enabled is set here, not Checked, so no hold or mute events fire
                        // and no suppression is needed; isOnHold and isMuted are read but not
                        // applied.
                        _ButtonHold.Enabled = connected;
                        _ButtonPickup.Enabled = !connected;
                        _ButtonMute.Enabled = connected;
                        _ButtonDisconnect.Enabled = true;
                        this.ResumeLayout(true);
                        this.Visible = true;
                        this.Refresh();

                        // make the window flash
                        FLASHWINFO fInfo = new FLASHWINFO();

                        fInfo.hwnd = this.Handle;
                        // FlashWindowEx requires cbSize to be the byte size of the structure.
                        fInfo.cbSize = Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(typeof(FLASHWINFO)));
                        fInfo.dwTimeout = 500;
                        // 3 combines the Win32 caption (1) and taskbar (2) flash flags. With
                        // uCount 10 and dwTimeout 500, the window flashes 10 times at 500 ms
                        // intervals.
                        fInfo.dwFlags = 3;
                        fInfo.uCount = 10;

                        // MAKE SURE THE PARAMETER IS DECLARED AS A REF!!!
                        FlashWindowEx(ref fInfo);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Application.exception(ex);
                    }
                }

            }
            else
            {
                PopIncomingCallDelegate popIncomingCall = new PopIncomingCallDelegate(this.PopIncomingCall);
                BeginInvoke(popIncomingCall, new object[] { ownerForm, callHandle, strIncomingNumber });
            }
        }


        /// <summary>
        /// Hangs up from outside the form, re-queuing itself on the UI thread when needed. A hidden
        /// form is left untouched.
        /// </summary>
        public void Disconnect()
        {
            if (this.InvokeRequired == false)
            {
                using (TraceTopics.Application.scope())
                {
                    if (this.Visible == true)
                    {
                        DoDisconnect();
                    }
                }
            }
            else
            {
                this.BeginInvoke(new MethodInvoker(this.Disconnect));
            }
        }

        /// <summary>
        /// Only sets the flag; no sound is started in this method.
        /// </summary>
        private void StartAlerting()
        {
            _IsAlerting = true;
        }

        private void StopAlerting()
        {
            _IsAlerting = false;
        }

        /// <summary>
        /// Sends "answer" for the current call. The UI switches to connected only if the engine
        /// reports no error; with no call handle, nothing happens.
        /// </summary>
        private void _ButtonPickup_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    if (_CallHandle != IntPtr.Zero)
                    {
                        SpeErrorInfo error;
                        ReadOnlyCollection<SpeProperty> properties;

                        TraceTopics.Application.verbose("Issuing a pickup on call handle '{}'.", _CallHandle.ToInt32());
                        SoftphoneEngine.spe_control_call(_CallHandle, "answer", null, out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_control_call error issuing a PICKUP command: {}", error.ErrorMessage);
                            error = null;
                        }
                        else
                        {
                            TraceTopics.Application.status("Pickup call from {}", _IncomingNumber);
                            DoPickup();
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Opens the MakeCallInterface topic of the help file. It uses the path found by
        /// LocateHelpFile, otherwise the bare file name, which Help.ShowHelp resolves itself.
        /// </summary>
        private void ShowHelp()
        {
            StringBuilder path = new StringBuilder();
            if (ApplicationInternals.LocateHelpFile("SIPSoftPhone.chm", out path))
            {
                // found help in BIN dir
                Help.ShowHelp(this, path.ToString(), HelpNavigator.Topic, "MakeCallInterface.htm");
            }
            else
            {
                // look in path, then app dir
                Help.ShowHelp(this, "SIPSoftPhone.chm", HelpNavigator.Topic, "MakeCallInterface.htm");
            }

        }

        /// <summary>
        /// Marks F1 help as handled so it is not passed on to the parent.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
            hevent.Handled = true;
        }

        private void CallForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Toggles hold from the engine's reported state, not the check box. If the engine says
        /// "hold" is "true", the command sends flag "false", and the other way round. A failed
        /// query aborts without sending, and nothing runs while events are suppressed or no call
        /// exists.
        /// </summary>
        private void _ButtonHold_CheckedChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    SpeErrorInfo error;
                    ReadOnlyCollection<SpeProperty> properties;
                    bool isOnHoldNow = false;


                    if ((_SuspendMuteHoldEvents == false) && (_CallHandle != IntPtr.Zero))
                    {
                        // Get the current status of the call.
                        // We need this because our call might be on mute or on hold.
                        SoftphoneEngine.spe_query_call(_CallHandle, null, out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_query_call error getting the hold status of the call: {}", error.ErrorMessage);
                            error = null;
                            return;
                        }
                        if (properties != null)
                        {
                            foreach (SpeProperty prop in properties)
                            {
                                if (prop.Name == "hold")
                                {
                                    // Exact, case-sensitive match on "true"; any other value
                                    // counts as not on hold.
                                    isOnHoldNow = (prop.Values[0] == "true");
                                }
                            }
                        }


                        Collection<SpeProperty> props = new Collection<SpeProperty>();
                        SpeProperty property = new SpeProperty();

                        property.Name = "flag";
                        property.Values = (isOnHoldNow) ? new List<string>(new string[] { "false" }).AsReadOnly() : new List<string>(new string[] { "true" }).AsReadOnly();
                        props.Add(property);
                        SoftphoneEngine.spe_control_call(_CallHandle, "hold", new ReadOnlyCollection<SpeProperty>(props), out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_control_call error: {}", error.ErrorMessage);
                            error = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Toggles mute the same way: it queries the call's "mute" value and sends the opposite
        /// flag. It is gated on the station handle rather than the call handle, and a failed query
        /// is only logged, leaving isMutedNow false so the command asks for mute.
        /// </summary>
        private void _ButtonMute_CheckedChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    if ((_SuspendMuteHoldEvents == false) && (_StationHandle != IntPtr.Zero))
                    {

                        SpeErrorInfo error;
                        ReadOnlyCollection<SpeProperty> properties;
                        Collection<SpeProperty> props = new Collection<SpeProperty>();
                        SpeProperty property = new SpeProperty();
                        bool isMutedNow = false;

                        // Get the current status of the call.
                        // We need this because our call might be on mute or on hold.
                        SoftphoneEngine.spe_query_call(_CallHandle, null, out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_query_call error getting the mute setting of the call: {}", error.ErrorMessage);
                            error = null;
                        }
                        if (properties != null)
                        {
                            foreach (SpeProperty prop in properties)
                            {
                                if (prop.Name == "mute")
                                {
                                    isMutedNow = (prop.Values[0] == "true");
                                    // Stops at the first "mute" property found.
                                    break;
                                }
                            }
                        }


                        property.Name = "flag";
                        property.Values = (isMutedNow) ? new List<string>(new string[] { "false" }).AsReadOnly() :
                                                           new List<string>(new string[] { "true" }).AsReadOnly();
                        props.Add(property);
                        properties = null;
                        SoftphoneEngine.spe_control_call(_CallHandle, "mute", new ReadOnlyCollection<SpeProperty>(props), out properties, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_control_call error issuing mute command: {}", error.ErrorMessage);
                            error = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }


        private void m_ReloadTimer_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Maps a pad button to the ASCII character sent to the engine, for example FiveButton to
        /// "5" and PoundButton to "#". Any other button gives an empty string.
        /// </summary>
        private string ButtonToEnglishText(DialPadButton button)
        {
            string s = string.Empty;

            switch (button)
            {
                case DialPadButton.OneButton:
                    s = "1";
                    break;

                case DialPadButton.TwoButton:
                    s = "2";
                    break;

                case DialPadButton.ThreeButton:
                    s = "3";
                    break;

                case DialPadButton.FourButton:
                    s = "4";
                    break;

                case DialPadButton.FiveButton:
                    s = "5";
                    break;

                case DialPadButton.SixButton:
                    s = "6";
                    break;

                case DialPadButton.SevenButton:
                    s = "7";
                    break;

                case DialPadButton.EightButton:
                    s = "8";
                    break;

                case DialPadButton.NineButton:
                    s = "9";
                    break;

                case DialPadButton.ZeroButton:
                    s = "0";
                    break;

                case DialPadButton.StarButton:
                    s = "*";
                    break;

                case DialPadButton.PoundButton:
                    s = "#";
                    break;
            }

            return s;
        }

        /// <summary>
        /// Clicking the pad gives it keyboard focus.
        /// </summary>
        private void _DialPad_Click(object sender, EventArgs e)
        {
            _DialPad.Focus();
        }
        #endregion // private properties + methods

    } // public class CallForm : Form
} // namespace PELMEDEX.SIPSoftStation.Desktop
