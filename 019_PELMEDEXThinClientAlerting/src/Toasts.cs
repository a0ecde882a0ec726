/*
 * Defines event arguments that carry an Interaction, plus an abstract form that shows one
 * interaction as a toast. In its constructor the form subscribes to the singleton queue-removal
 * event, and Dispose unsubscribes it. The first time the form becomes visible it adds its title,
 * an optional monitored-queue banner and an optional client message, then moves up by the height
 * this added. A ToastDissovler gets a close timer whose length comes from the user's
 * alert-duration setting, except while the interaction is alerting or parked. Clicking either
 * label selects the interaction, pops it in the main form and closes the toast.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Actions;  // binds nothing in the tree
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.Windows.Forms;
using System.Media;


namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// EventArgs class for Interactions being related to a system event.
    /// </summary>
    public class InteractionEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Set only by the constructor and exposed through a getter with no setter, so handlers
        /// cannot replace the interaction they receive. Null is stored as given.
        /// </summary>
        private Interaction _Interaction;

        /// <summary>
        /// The interaction being reported with the event.
        /// </summary>
        public Interaction Interaction
        {
            get
            {
                return _Interaction;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public InteractionEventArgs(Interaction interactionArg)
        {
            // Keeps the caller's reference itself, with no null check.
            this._Interaction = interactionArg;
        }
    }

    /// <summary>
    /// EventArgs class for Interactions being related to an system event where the system event may be canceled.
    /// </summary>
    public class InteractionCancelEventArgs : CancelEventArgs
    {
        #region Properties
        /// <summary>
        /// Read-only after construction, like InteractionEventArgs; the Cancel flag comes from
        /// CancelEventArgs.
        /// </summary>
        private Interaction _Interaction;

        /// <summary>
        /// The interaction being reported with the event.
        /// </summary>
        public Interaction Interaction
        {
            get
            {
                return _Interaction;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public InteractionCancelEventArgs(Interaction interactionArg, bool cancel)
            : base(cancel)
        {
            // The cancel value has already been passed to base(cancel), so Cancel starts with
            // whatever the caller chose.
            this._Interaction = interactionArg;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public InteractionCancelEventArgs(Interaction interactionArg)
            : this(interactionArg, false)
        { }

    }

    #region internal classes

    /// <summary>
    /// Base class for toasts which display an interaction from the user
    /// </summary>
    internal abstract class InteractionToastBase : Form
    {
        /// <summary>
        /// Static initialisers run once for the type, so every toast shares these two strings,
        /// loaded on first use of the class.
        /// </summary>
        private static string _strTitle = Localization.LoadString("INTERACTION_TOAST_TITLE");
        /// <summary>
        /// Used with string.Format and one argument, the shortened friendly name of the monitored
        /// queue.
        /// </summary>
        private static string _strMonitoredQueueFormat = Localization.LoadString("INTERACTION_TOAST_MONITOREDQUEUEFORMAT");

        #region private data


        /// <summary>
        /// The toasted interaction. OnInteractionRemoved compares removal events against it, and
        /// ToString and UpdateActions read it.
        /// </summary>
        private Interaction _intc;
        /// <summary>
        /// May be null; AddMonitoredQueueLabel then adds no banner, and SelectInteraction receives
        /// the null.
        /// </summary>
        private MonitoredQueue _MonitoredQueue;
        private System.Windows.Forms.Panel _panelBorder;
        private System.Windows.Forms.Panel _panelInteraction;
        private System.Windows.Forms.PictureBox _pbIntc;
        private System.Windows.Forms.LinkLabel _lbFrom;
        private System.Windows.Forms.LinkLabel _lbNumber;
        /// <summary>
        /// Null means no dissolver has been created or the last one was killed. UpdateDissolver
        /// uses this to decide whether to start one.
        /// </summary>
        private ToastDissovler _toastDissolver;
        private System.ComponentModel.IContainer components;
		private LocalizationControlFixer _localizationControlFixer;
        
        /// <summary>
        /// Makes OnVisibleChanged run InitializeUI only once, on the first transition to visible.
        /// </summary>
        private bool _uiInitialized;

        #endregion

        #region properties

        /// <summary>
        /// The first line of text displayed by the toast
        /// </summary>
        protected string FromText
        {
            set { _lbFrom.Text = value; }
            get { return _lbFrom.Text; }
        }

        /// <summary>
        /// The second line of text displayed by the toast
        /// </summary>
        protected string NumberText
        {
            set { _lbNumber.Text = value; }
            get { return _lbNumber.Text; }
        }

        /// <summary>
        /// The icon displayed by the toast
        /// </summary>
        protected Image InteractionIcon
        {
            set { _pbIntc.Image = value; }
            get { return _pbIntc.Image; }
        }

        /// <summary>
        /// Unlike the other properties this one is public and settable. Replacing the value does
        /// not rerun InitializeUI, but later removal events are matched against the new value.
        /// </summary>
        public Interaction Interaction
        {
            get { return _intc; }
            set { _intc = value; }
        }
        
        #endregion

        #region methods

        public InteractionToastBase(Interaction intc, MonitoredQueue monitoredQueue)
        {
            using (ScopeTrace trace = TraceTopics.Alerting.scope("InteractionToast ctor intc:{}", intc))
            {
                // InitializeComponent must run first, because the text and icon properties write
                // straight into the controls it creates.
                using (ScopeTrace iifTrace = TraceTopics.Alerting.scope("InteractionToast.InitializeComponent"))
                    InitializeComponent();

                _uiInitialized = false;
                _intc = intc;
                _MonitoredQueue = monitoredQueue;

                // The singleton keeps a reference to this toast until Dispose removes the handler.
                // The removal works with a new delegate because delegates with the same target and
                // method compare equal.
                MonitoredQueuesEvents.Instance.OnInteractionRemoved += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionRemoved);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!_uiInitialized && Visible)
            {
                _uiInitialized = true;
                // The old bottom is saved before the adornments grow Height. Example: Bottom 700,
                // InitializeUI adds 40, Bottom becomes 740, and Top moves up 40 so the bottom edge
                // returns to 700.
                int bottom = Bottom;
                InitializeUI();
                Top -= Bottom - bottom; // the toast was placed by its first height: what the adornments add grows it upward
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Called when the form is loaded for the first time
        /// </summary>
        private void InitializeUI()
        {
            // Any failure here is traced and swallowed, so the toast still shows, possibly without
            // its title, banner or message.
            try
            {
                if (Text.Length == 0) Text = _strTitle; // keep a title the creator gave (parked, work item)
                AddMonitoredQueueLabel();
                string msg;
                // The message adornment is added only if the attribute query returns true and the
                // text is non-empty. It docks at the bottom through the one-argument overload.
                if (ConnManager.Interactions.QueryWatchedAttribute(_intc, "Eic_ClientMsg", out msg) && msg.Length > 0)
                {
                     AutoHeightRichTextBox clientMessage = new AutoHeightRichTextBox();
                     clientMessage.Text = msg;
                     AddNewToastAdornment(clientMessage);
                }
                
                // Runs after the adornments are added, so every ToastAction child already in the
                // border panel refreshes once on first display.
                UpdateActions();
            }
            catch (Exception exc) { TraceTopics.Alerting.exception(exc, "InteractionToast.InitializeUI"); }
        }

        public override string ToString()
        {
            // Reads _intc directly, so it depends on the interaction being set.
            return "InteractionToast " + _intc.ToString();
        }

        /// <summary>
        /// Add an extra adornment to the toast
        /// </summary>
        /// <param name="usercontrol"></param>
        protected void AddNewToastAdornment(UserControl usercontrol)
        {
            AddNewToastAdornment(usercontrol, DockStyle.Bottom);
        }

        /// <summary>
        /// Add an extra adornment to the toast with the specified dock style
        /// </summary>
        /// <param name="usercontrol"></param>
        protected void AddNewToastAdornment(UserControl usercontrol, DockStyle dockStyle)
        {
            TraceTopics.Alerting.verbose("Toast New Adornment : {} at {}", usercontrol.GetType().ToString(), dockStyle);
            // Adding a control that is already present is a no-op, so the toast never grows twice
            // for the same adornment.
            if (!_panelBorder.Controls.Contains(usercontrol))
            {
                _panelBorder.Controls.Add(usercontrol);
                // The form grows by the control's height at the moment it is added; later size
                // changes to the control are not reflected.
                Height += usercontrol.Height;

                usercontrol.Dock = dockStyle;
                // The form's colours are copied at add time. Adornments added after
                // AddMonitoredQueueLabel switched to control colours therefore match it.
                usercontrol.BackColor = BackColor;
                usercontrol.ForeColor = ForeColor;
            }
        }

        /// <summary>
        /// Remove an extra adornment to the toast.
        /// </summary>
        protected void RemoveToastAdornment(UserControl userControl)
        {
            // This overload leaves Height unchanged, so the form keeps the room the adornment
            // used.
            RemoveToastAdornment(userControl, false);
        }

        /// <summary>
        /// Remove an extra adornment to the toast.
        /// </summary>
        protected void RemoveToastAdornment(UserControl userControl, bool adjustHeight)
        {
            TraceTopics.Alerting.verbose("Toast Remove Adornment : {}", userControl);
            // Removing a control that is not in the border panel does nothing, including no height
            // change.
            if (_panelBorder.Controls.Contains(userControl))
            {
                _panelBorder.Controls.Remove(userControl);
                if (adjustHeight)
                    Height -= userControl.Height;
            }
        }

        /// <summary>
        /// Add the monitored queue label
        /// </summary>
        private void AddMonitoredQueueLabel()
        {
            // The banner and the colour switch both happen only for a queue whose type is not
            // None.
            if (_MonitoredQueue != null && _MonitoredQueue.QueueType != MonitoredQueueType.None)
            {
                // It may seem odd that we swap the InfoText and Control colors but this produces a nicer looking control
                Color infoBackColor = SystemColors.Info;
                Color infoFore = SystemColors.InfoText;
                Color controlBackColor = SystemColors.Control;
                Color controlFore = SystemColors.ControlText;

                // The form and both panels move to control colours, while the banner label below
                // keeps the info colours.
                BackColor = controlBackColor;
                ForeColor = controlFore;
                _panelBorder.BackColor = controlBackColor;
                _panelBorder.ForeColor = controlFore;
                _panelInteraction.BackColor = controlBackColor;
                _panelInteraction.ForeColor = controlFore;

                // The name is cut to MaxToastLength. An empty friendly name gives no banner,
                // though the colours have already changed.
                string strMonitoredQueue = ShortenString(_MonitoredQueue.FriendlyName);
                if (strMonitoredQueue.Length > 0)
                {
                    string strLabel = string.Format(_strMonitoredQueueFormat, strMonitoredQueue);
                    Label lblMonitoredQueue = new Label();
                    lblMonitoredQueue.Name = "lblMonitoredQueue";
                    lblMonitoredQueue.Dock = DockStyle.Fill;
                    lblMonitoredQueue.TabIndex = 0;
                    lblMonitoredQueue.TabStop = false;
                    lblMonitoredQueue.ForeColor = infoFore;
                    lblMonitoredQueue.BackColor = infoBackColor;
                    lblMonitoredQueue.BorderStyle = BorderStyle.FixedSingle;
                    lblMonitoredQueue.TextAlign = ContentAlignment.MiddleLeft;
                    lblMonitoredQueue.Text = strLabel;

                    Panel panelMonitoredQueue = new Panel();
                    panelMonitoredQueue.Size = new Size(lblMonitoredQueue.Width + panelMonitoredQueue.DockPadding.All * 2, lblMonitoredQueue.Height + panelMonitoredQueue.DockPadding.All * 2);
                    panelMonitoredQueue.Controls.Add(lblMonitoredQueue);
                    panelMonitoredQueue.Dock = DockStyle.Top;
                    panelMonitoredQueue.DockPadding.All = 2;
                    panelMonitoredQueue.Name = "panelMonitoredQueue";
                    panelMonitoredQueue.TabIndex = 5;

                    // Layout is suspended during the add. Growing Height by the panel's height
                    // keeps the existing content from being squeezed by the new top-docked panel.
                    _panelBorder.SuspendLayout();
                    _panelBorder.Controls.Add(panelMonitoredQueue);
                    Height += panelMonitoredQueue.Height;
                    _panelBorder.ResumeLayout(false);
                }
            }
        }

        /// <summary>
        /// Updates widgets when the interaction changes.
        /// </summary>
        protected virtual void UpdateDisplay()
        {
            // Returns early on a disposed form, so updates that arrive after the toast closes
            // touch no controls.
            if (IsDisposed) // Make sure this object is still valid.
                return;

            try
            {
                // A failed icon lookup is traced and the previous image stays.
                _pbIntc.Image = InteractionIcons.GetImage(_intc, eIntcSize.e16);
            }
            catch (Exception exc) { TraceTopics.Alerting.exception(exc, "InteractionToast.UpdateDisplay"); }
        }

        /// <summary>
        /// Sets the label's text from the interaction, shortening it if too long.
        /// </summary>
        /// <param name="label">Label to set text of.</param>
        /// <param name="attr">Attribute to get from _intc.</param>
        /// <returns></returns>
        private string SetLabel(LinkLabel label, string attr)
        {
            // The raw, unshortened value is returned; only the label gets the shortened text.
            string str = string.Empty;
            try
            {
                // The query's boolean result is ignored; an empty or null value clears the label.
                ConnManager.Interactions.QueryWatchedAttribute(_intc, attr, out str);
                if (str == null || str.Length == 0)
                    label.Text = string.Empty;
                else
                    label.Text = ShortenString(str);
            }
            catch (Exception exc) { TraceTopics.Alerting.exception(exc, "InteractionToast.SetLabel {}", attr); }
            return str;
        }

        /// <summary>
        /// Shorten a string if its length exceeds the MaxToastLength setting.
        /// </summary>
        /// <param name="str">The string to shorten.</param>
        /// <returns>The shortened string.</returns>
        private string ShortenString(string str)
        {
            try
            {
                // Defaults to 40. With 40, a 45-character string becomes its first 40 characters
                // plus "...", 43 in all. A setting of 0 or below turns shortening off.
                int maxToastLength = LocalSettings.GetConfigValue("MaxToastLength", 40);
                if (maxToastLength > 0 && str.Length > maxToastLength)
                    return str.Substring(0, maxToastLength) + "...";
            }
            catch (Exception exc) { TraceTopics.Alerting.exception(exc, "InteractionToast.ShortenString"); }
            return str;
        }

        /// <summary>
        /// Update the default buttons
        /// </summary>
        protected void UpdateActions()
        {
            // Without an interaction, no action is refreshed.
            if (_intc == null)
                return;

            // Only direct children of the border panel that are ToastAction controls are
            // refreshed; nested ones are skipped.
            foreach (Control child in _panelBorder.Controls)
            {
                ToastAction action = child as ToastAction;
                if (action != null)
                    action.UpdateAction();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TraceTopics.Alerting.note("InteractionToast.Dispose intc:{}", _intc);

                // The dissolver is disposed before the handler is removed and the components are
                // freed.
                if (_toastDissolver != null)
                    _toastDissolver.Dispose();

                // Matches the subscription made in the constructor, which releases the singleton's
                // reference to this form.
                MonitoredQueuesEvents.Instance.OnInteractionRemoved -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionRemoved);

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InteractionToastBase));
            this._panelBorder = new System.Windows.Forms.Panel();
            this._panelInteraction = new System.Windows.Forms.Panel();
            this._pbIntc = new System.Windows.Forms.PictureBox();
            this._lbNumber = new System.Windows.Forms.LinkLabel();
            this._lbFrom = new System.Windows.Forms.LinkLabel();
            this._localizationControlFixer = new PELMEDEX.Windows.Forms.LocalizationControlFixer();
            this._panelBorder.SuspendLayout();
            this._panelInteraction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbIntc)).BeginInit();
            base.SuspendLayout();
            // 
            // _panelBorder
            // 
            this._panelBorder.BackColor = System.Drawing.SystemColors.Info;
            this._panelBorder.Controls.Add(this._panelInteraction);
            resources.ApplyResources(this._panelBorder, "_panelBorder");
            this._panelBorder.Name = "_panelBorder";
            // 
            // _panelInteraction
            // 
            this._panelInteraction.BackColor = System.Drawing.SystemColors.Info;
            this._panelInteraction.Controls.Add(this._pbIntc);
            this._panelInteraction.Controls.Add(this._lbNumber);
            this._panelInteraction.Controls.Add(this._lbFrom);
            resources.ApplyResources(this._panelInteraction, "_panelInteraction");
            this._panelInteraction.Name = "_panelInteraction";
            // 
            // _pbIntc
            // 
            resources.ApplyResources(this._pbIntc, "_pbIntc");
            this._pbIntc.Name = "_pbIntc";
            this._pbIntc.TabStop = false;
            // 
            // _lbNumber
            // 
            resources.ApplyResources(this._lbNumber, "_lbNumber");
            this._lbNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._lbNumber.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this._lbNumber.Name = "_lbNumber";
            this._lbNumber.UseCompatibleTextRendering = true;
            this._lbNumber.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLabelClicked);
            // 
            // _lbFrom
            // 
            resources.ApplyResources(this._lbFrom, "_lbFrom");
            this._lbFrom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._lbFrom.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this._lbFrom.Name = "_lbFrom";
            this._lbFrom.UseCompatibleTextRendering = true;
            this._lbFrom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLabelClicked);
            // 
            // _localizationControlFixer
            // 
            this._localizationControlFixer.Target = this._panelInteraction;
            // 
            // InteractionToastBase
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Info;
            base.Controls.Add(this._panelBorder);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "InteractionToastBase";
            this.ShowInTaskbar = false;
            this._panelBorder.ResumeLayout(false);
            this._panelInteraction.ResumeLayout(false);
            this._panelInteraction.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbIntc)).EndInit();
            base.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Adjust the size of the toast to automatically fit tge first and second lines of text
        /// </summary>
        /// <param name="adjustPosition">Consider the title bar the anchor for resizing the toast.  
        /// Set to true if the toast is anchored on the right.</param>
        protected void AutoSizeToast(bool adjustPosition)
        {
            int maxX;
            int xDiff;
            // Takes the widest of the client width and both labels' right edges. Example: client
            // width 200 and _lbFrom.Right 230 give xDiff 30, so Width grows 30 and, with
            // adjustPosition, Left moves 30 so the right edge stays put.
            maxX = ClientSize.Width;
            maxX = Math.Max(maxX, _lbFrom.Right);
            maxX = Math.Max(maxX, _lbNumber.Right);
            if (ClientSize.Width < maxX)
            {
                xDiff = maxX - ClientSize.Width;
                Width += xDiff;
                TraceTopics.Alerting.verbose("Toast UpdateDisplay Increasing form width by {}", xDiff);
                if (adjustPosition)
                    Left -= xDiff;
            }
        }

        /// <summary>
        /// Start the dissolver if the interaction is not alerting or parked
        /// </summary>
        protected void UpdateDissolver()
        {
            // When the connection is down the interaction is not queried, so a dissolver is
            // started.
            bool dissolverStopped = false;
            if (ConnManager.Up)
            {
                IntcHelpers intcHelper = new IntcHelpers(ConnManager.Interactions);
                dissolverStopped = intcHelper.IsAlerting(_intc) || intcHelper.IsParked(_intc);
            }

            // The dissolver is disposed and set to null, so a later call can start a fresh one
            // once the interaction stops alerting or parking.
            if (dissolverStopped && _toastDissolver != null)
            {
                _toastDissolver.Dispose();
                _toastDissolver = null;
                TraceTopics.Alerting.note("InteractionToast.UpdateDissolver killing dissolver, interaction is alerting or parked");
            }
            else if (!dissolverStopped && _toastDissolver == null)
            {
                // Runs only when none exists, so repeated calls do not stack timers.
                StartDissolver();
            }
        }

        protected void RestartDissolver()
        {
            // Restarts the countdown, re-reading the duration setting.
            StopDissolver();
            StartDissolver();
        }

        protected void StopDissolver()
        {
            // Only the timer is cancelled; the object stays, so UpdateDissolver still sees a
            // dissolver and will not start another.
            if (_toastDissolver != null)
                _toastDissolver.CancelCloseTimer();
        }

        protected void StartDissolver()
        {
            string strVal;
            ConnManager.UserSettings.UserSettingsGetValue(Permissions.DESKTOP_ALERT_DURATION, out strVal);
            int timeout = 30;
            // A missing or non-numeric setting leaves the default of 30, because the parse
            // exception is swallowed.
            try { timeout = int.Parse(strVal); }
            catch { }
            TraceTopics.Alerting.note("InteractionToast.UpdateDissolver intc:{} dissolve time:{}", _intc, timeout);
            // A value of -1 means the toast never dissolves, and _toastDissolver is left
            // unchanged.
            if (timeout != -1)
            {
                _toastDissolver = new ToastDissovler(this);
                _toastDissolver.StartCloseTimer(timeout);
            }
        }

        /// <summary>
        /// Close the form when the interaction we are toasting is removed
        /// </summary>
        /// <param name="intc"></param>
        /// <param name="e"></param>
        private void OnInteractionRemoved(Interaction intc, EventArgs e)
        {
            // Removal events for all interactions arrive here; only the toasted one, on a live
            // form, is acted on.
            if (intc.Equals(_intc) && !IsDisposed)
            {
                TraceTopics.Alerting.note("InteractionToast.OnInteractionRemoved intc:{}", _intc);
                if (_toastDissolver != null)
                    _toastDissolver.Dispose();
				// The event may arrive off the UI thread, so Close is marshalled with BeginInvoke
				// when needed.
				if (InvokeRequired)
					BeginInvoke(new MethodInvoker(Close));
				else
					Close();
            }
        }

        /// <summary>
        /// The label is clicked, the toast becomes a window
        /// </summary>
        private void OnLabelClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TraceTopics.Alerting.note("Toast OnLabelClicked Closing form id:{}", _intc);
            // Selection and popping happen before Close, while _intc and _MonitoredQueue are still
            // intact.
            MonitoredQueuesEvents.Instance.SelectInteraction(_intc, _MonitoredQueue);

            PrimeForm.Form.Pop(_intc);
            Close();
        }

        #endregion
    }
    #endregion
}
