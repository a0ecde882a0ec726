/*
 * Shows a small always-on-top window that manages a consult call for an existing caller
 * interaction, and lets the agent switch between speaking with the caller and speaking with the
 * consult party before completing or abandoning a transfer. The static entry points resolve or
 * receive an IceLib interaction and keep a map from caller interaction to open form, so a second
 * request for the same caller reuses the window instead of opening another. Each form owns a
 * TransferActions object that places the consult call on Load, switches parties from the radio
 * buttons, and transfers or disconnects when the window closes. Enabled states of the buttons are
 * recomputed from connection state and interaction capabilities, and UI updates are marshalled
 * back onto the form's thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.ResponseManagement;
// using PELMEDEX.ThinClient.Resources.Graphics;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using Directory = PELMEDEX.ThinClient.ClientHelpers.Directory;
using Point = System.Drawing.Point;

namespace PELMEDEX.ThinClient.Interactions
{
    public class ConsultCallForm : Form
    {
        #region Maps

        /// <summary>
        /// Shared by every form instance and keyed by the caller interaction passed to
        /// ShowCommonConsultCallForm; guarded by _consultCallFormsSyncRoot when adding, looking up
        /// or removing.
        /// </summary>
        private static readonly Dictionary<IceLib.Interactions.Interaction, ConsultCallForm> _consultCallForms = new Dictionary<IceLib.Interactions.Interaction, ConsultCallForm>();
        private static readonly object _consultCallFormsSyncRoot = new object();
        /// <summary>
        /// Set only while InitCallControls sets the initial radio button, so the click handlers can
        /// ignore that first change instead of issuing a speak command.
        /// </summary>
        private bool _initializingCallState;
        private string _callerName;
        private string _consultName;
        /// <summary>
        /// Created by ShowCommonConsultCallForm for one caller interaction and disposed in
        /// OnDisposed; every call action on this form goes through it.
        /// </summary>
        private readonly TransferActions _transferActions;

        #endregion

        #region Constructors, Events, and Properties

        /// <summary>
        /// Raised after TransferNow has been requested and before the form closes.
        /// </summary>
        public event EventHandler ConsultCallTransferred;

        /// <summary>
        /// Raised from the FormClosed handler whenever the form closes without DialogResult.OK.
        /// </summary>
        public event EventHandler ConsultCallCanceled;

        /// <summary>
        /// Write-only; the value is the consult target dialled on Load when no transfer entry is
        /// set, shown in the status label and required to be non-blank for the transfer button.
        /// </summary>
        public string ConsultName
        {
            set
            {
                if (_consultName != value)
                {
                    _consultName = value;
                }
            }
        }

        /// <summary>
        /// Write-only; shown in the status label while speaking to the caller, with a generic
        /// localized text used when it is empty.
        /// </summary>
        public string CallerName
        {
            set
            {
                if (_callerName != value)
                {
                    _callerName = value;
                }
            }
        }

        #endregion

        #region Strings

        /// <summary>
        /// Loaded once per form instance when the form is constructed, and used as fallbacks in
        /// SetConsultCallStatusText.
        /// </summary>
        private readonly string SPEAKINGWITH_CALLER = Localization.LoadString("CONSULT_CALL_SPEAKINGWITHCALLER");
        private readonly string SPEAKINGWITH_CONSULT = Localization.LoadString("CONSULT_CALL_SPEAKINGWITHCONSULT");
        private readonly string CONSULTCALL_DISCONNECTED = Localization.LoadString("CONSULT_CALL_DISCONNECTED");

        #endregion

        #region Delegates and callbacks

        /// <summary>
        /// Same parameter list as ShowCommonConsultCallForm, so BeginInvoke can re-enter that
        /// method on the parent's UI thread.
        /// </summary>
        private delegate void ShowCommonConsultCallFormDelegate(Form parent, IceLib.Interactions.Interaction intcCaller, string consultNumber,
                                                                string scopedQueueName);

        #endregion

        #region PublicMethods

        /// <summary>
        /// Wires up the designer controls, then selects the radio button that matches the current
        /// consult state, and hooks Disposed so the map entry and the transfer actions are released
        /// with the form.
        /// </summary>
        public ConsultCallForm(TransferActions transferActions)
        {
            Guard.ArgumentNotNull(transferActions, "transferActions");
            _transferActions = transferActions;
            InitializeComponent();
            InitCallControls();
            Disposed += OnDisposed;
        }

        /// <summary>
        /// Entry point for opening or re-showing the consult window for a caller; a null caller is
        /// ignored, and any exception is traced instead of being thrown to the caller.
        /// </summary>
        public static void ShowCommonConsultCallForm(Form parent, IceLib.Interactions.Interaction callerInteraction, string consultNumber,
                                                     string scopedQueueName)
        {
            if (callerInteraction == null)
                return;

            try
            {
                // When called off the parent's thread, queue the same call onto that thread and
                // return at once; the form is then created or updated asynchronously.
                if (parent != null && parent.InvokeRequired)
                {
                    ShowCommonConsultCallFormDelegate showConsultCallFormDelegate = ShowCommonConsultCallForm;
                    parent.BeginInvoke(showConsultCallFormDelegate,
                                       new object[] {parent, callerInteraction, consultNumber, scopedQueueName});
                    return;
                }

                // The lookup and insert happen under one lock so two requests for the same caller
                // cannot both create a form.
                lock (_consultCallFormsSyncRoot)
                {
                    ConsultCallForm cf;
                    _consultCallForms.TryGetValue(callerInteraction, out cf);

                    // A disposed form left in the map is treated like a missing one and replaced
                    // by a new form under the same key.
                    if (cf != null && !cf.IsDisposed)
                    {
                        cf.CallerName = callerInteraction.RemoteDisplay;
                        cf.ConsultName = consultNumber;
                        cf.Activate();
                        cf.Show();
                    }
                    else
                    {
                        // A new TransferActions is created for each new form; Load then uses it to
                        // place the consult call once the form is shown.
                        var transferActions = new TransferActions(callerInteraction, scopedQueueName);
                        var newcf = new ConsultCallForm(transferActions);
                        _consultCallForms[callerInteraction] = newcf;

                        newcf.Owner = parent;
                        newcf.CallerName = callerInteraction.RemoteDisplay;
                        newcf.ConsultName = consultNumber;
                        newcf.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ConsultCallForm.CreateCommonConsultCallForm");
            }
        }

        /// <summary>
        /// Closes the form registered for this caller, which runs the FormClosed handler and so
        /// disconnects the consult call unless a transfer already set DialogResult.OK; an
        /// unregistered caller makes the dictionary indexer throw, and that exception is traced.
        /// </summary>
        public static void CloseConsultCallForm(IceLib.Interactions.Interaction callerInteraction)
        {
            try
            {
                if (callerInteraction != null)
                {
                    ConsultCallForm consultCallFormToCancel = _consultCallForms[callerInteraction];
                    if (consultCallFormToCancel != null && !consultCallFormToCancel.IsDisposed)
                    {
                        consultCallFormToCancel.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ConsultCallForm.CloseConsultCallForm");
            }
        }

        /// <summary>
        /// Raises ConsultCallTransferred on the calling thread; an exception from a subscriber is
        /// traced, not rethrown.
        /// </summary>
        protected virtual void OnConsultCallTransferred()
        {
            try
            {
                if (ConsultCallTransferred != null)
                {
                    TraceTopics.Alerting.note("OnConsultCallTransferred");
                    ConsultCallTransferred(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ConsultCallForm.OnConsultCallTransferred");
            }
        }

        /// <summary>
        /// Raises ConsultCallCanceled; an exception from a subscriber is traced, not rethrown.
        /// </summary>
        protected virtual void OnConsultCallCanceled()
        {
            try
            {
                if (ConsultCallCanceled != null)
                {
                    TraceTopics.Alerting.note("OnConsultCallCanceled");
                    ConsultCallCanceled(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ConsultCallForm.OnConsultCallCanceled");
            }
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Removes the entry keyed by the consult interaction under the map lock, and does nothing
        /// while no consult interaction exists.
        /// </summary>
        private void RemoveConsultCallFormFromMap()
        {
            if (_transferActions.ConsultInteraction == null)
                return;

            try
            {
                lock (_consultCallFormsSyncRoot)
                {
                    _consultCallForms.Remove(_transferActions.ConsultInteraction);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ConsultCallForm.RemoveConsultCallForm");
            }
        }

        #endregion

        #region EventsHandlers

        //Clean up from the form.Dispose() method
        protected void OnDisposed(object sender, EventArgs e)
        {
            try
            {
                // The map entry is removed before the transfer actions are disposed, because the
                // key is read from the transfer actions.
                RemoveConsultCallFormFromMap();
                // Dispose the transfer actions object.
                _transferActions.Dispose();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.OnDisposed");
            }
        }

        /// <summary>
        /// Places the consult call when the window first loads: the transfer entry's extension is
        /// dialled if one is set, otherwise the consult name set by ShowCommonConsultCallForm. The
        /// label and buttons are then refreshed, and the window is centred over its owner.
        /// </summary>
        private void ConsultCallForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (_transferActions != null)
                {
                    if (_transferActions.TransferToEntry != null)
                    {
                        _transferActions.MakeConsultCall(_transferActions.TransferToEntry.Extension);
                    }
                    else
                    {
                        _transferActions.MakeConsultCall(_consultName);
                    }
                }

                SetConsultCallStatusText();
                UpdateCallerActions();
                UpdateUI();

                CenterToParent();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.ConsultCallForm_Load");
            }
        }

        // Stuff below here set the state of the form based on the consult call state
        private void InitCallControls()
        {
            try
            {
                // The flag is cleared straight after the switch; if neither case matches, no
                // button is checked.
                _initializingCallState = true;
                switch (_transferActions.ConsultState)
                {
                    case ConsultCallState.SpeakingToCaller:
                        _rbSpeakCaller.Checked = true;
                        break;
                    case ConsultCallState.SpeakingToConsult:
                        _rbSpeakConsultCall.Checked = true;
                        break;
                }
                _initializingCallState = false;
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.InitCallControls");
            }
        }

        // Updates the user interface - should be called when the conn state changes
        protected void UpdateUI()
        {
            // Called from other threads as well; the call is re-posted to the form's thread and
            // this invocation returns without changing anything.
            if (InvokeRequired)
            {
                TraceTopics.Interactions.always("ConsultCallForm.UpdateUI - InvokeRequired");
                var updateUI = new MethodInvoker(UpdateUI);
                BeginInvoke(updateUI);
                return;
            }

            // A post queued by BeginInvoke can run after the form is gone, so nothing is touched
            // once it is disposed.
            if (IsDisposed)
            {
                return;
            }

            UpdateConsultActions();
            UpdateCallerActions();

            // The transfer button is enabled only when the connection is up, the caller is still
            // connected and has the TransferConsult capability, and the consult name is not blank;
            // every other case, including an exception, leaves it disabled.
            bool transferNowEnabled = false;

            try
            {
                // Either conn is up and interactions are valid
                if (ConnManager.Up)
                {
                    if (_transferActions != null)
                    {
                        if (_transferActions.CallerInteraction != null
                            && !_transferActions.CallerInteraction.IsDisconnected
                            && _transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.TransferConsult))
                        {
                            // Enable transfer button if the call format is legit
                            transferNowEnabled = _consultName.Trim().Length > 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.UpdateUI intc:{}",
                                                   _transferActions.CallerInteraction);
                transferNowEnabled = false;
            }

            _btTransferNow.Enabled = transferNowEnabled;
        }

        // Updates the user interface - should be called when the consult state changes
        protected void UpdateConsultActions()
        {
            // The consult radio button is enabled only while the connection is up, the caller is
            // connected, a consult interaction exists and it allows Speak; an exception leaves it
            // disabled.
            bool makeConsultCall = false;

            try
            {
                // Either conn is up and interactions are valid
                if (ConnManager.Up)
                {
                    if (_transferActions != null)
                    {
                        if (_transferActions.CallerInteraction != null
                            && !_transferActions.CallerInteraction.IsDisconnected
                            && _transferActions.ConsultInteraction != null)
                        {
                            // Update the consult controls
                            makeConsultCall =
                                _transferActions.ConsultInteraction.IsValidCapability(InteractionCapabilities.Speak);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.UpdateConsultActions intc:{}",
                                                   _transferActions.ConsultInteraction);
            }

            _rbSpeakConsultCall.Enabled = makeConsultCall;
        }

        // Updates the user interface - should be called when the caller state changes
        protected void UpdateCallerActions()
        {
            // The caller radio button is enabled when the caller is connected and allows either
            // Speak or Listen; a disconnected caller, a down connection or an exception disables
            // it.
            bool speakToCaller = false;
            try
            {
                if (ConnManager.Up)
                {
                    if (_transferActions != null)
                    {
                        if (_transferActions.CallerInteraction != null && !_transferActions.CallerInteraction.IsDisconnected)
                        {
                            if (_transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Speak) ||
                                _transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Listen))
                            {
                                speakToCaller = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.UpdateCallerActions intc:{}",
                                                   _transferActions.CallerInteraction);
            }
            _rbSpeakCaller.Enabled = speakToCaller;
        }

        private void rbSpeakConsultCall_Click(object sender, EventArgs e)
        {
            try
            {
                // Do nothing if we're only setting the radio button state on start up
                if (_initializingCallState)
                {
                    // Clearing the flag here means only the first click after initialisation is
                    // skipped.
                    _initializingCallState = false;
                    return;
                }

                // The Hourglass is disposed when the block exits, including when SpeakToConsult
                // throws.
                using (new Hourglass(this))
                {
                    TraceTopics.Interactions.note("ConsultCallForm.rbSpeakConsultCall_Click - consult call switching to SpeakToConsult");
                    
                    if (_transferActions != null)
                    {
                        _transferActions.SpeakToConsult();
                    }
                    // The label is refreshed from the consult state after the switch request, so
                    // it shows whatever state TransferActions reports at that moment.
                    SetConsultCallStatusText();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.rbSpeakConsultCall_Click");
            }
        }

        private void rbSpeakCaller_Click(object sender, EventArgs e)
        {
            try
            {
                // Do nothing if we're only setting the radio button state on start up
                if (_initializingCallState)
                {
                    // Same start-up guard as the consult button; the shared flag is cleared by
                    // whichever handler sees it first.
                    _initializingCallState = false;
                    return;
                }

                using (new Hourglass(this))
                {
                    TraceTopics.Interactions.note("ConsultCallForm.rbSpeakCaller_Click - consult call switching to SpeakToCaller");
                    
                    if (_transferActions != null)
                    {
                        _transferActions.SpeakToCaller();
                    }
                    SetConsultCallStatusText();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.rbSpeakCaller_Click");
            }
        }

        /// <summary>
        /// Resolves the interaction's ID to an IceLib interaction in the current session,
        /// normalises the dialled number through the directory helper, and hands both to
        /// ShowCommonConsultCallForm; failures are traced with the interaction and number.
        /// </summary>
        public static void StartConsultCall(Form parent, Interaction intc, string consultNumber, string scopedQueueName)
        {
            TraceTopics.Interactions.note("ConsultCallForm.StartConsultCall starting consult to intc:{} to:{}", intc,
                                          consultNumber);
            try
            {
                IceLib.Interactions.Interaction ilintc = GetIceLibInteractionFromId(intc.ID);

                ShowCommonConsultCallForm(parent, ilintc, Directory.GetNormalizedPhoneNumber(consultNumber),
                                          scopedQueueName);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.StartConsultCall intc:{} consult:{}", intc,
                                                   consultNumber);
            }
        }

        /// <summary>
        /// Builds an IceLib interaction object for the given ID from the session's
        /// InteractionsManager.
        /// </summary>
        private static IceLib.Interactions.Interaction GetIceLibInteractionFromId(long id)
        {
            var interactionId = new InteractionId(id);
            InteractionsManager intm = InteractionsManager.GetInstance(ConnManager.IceLibSession);
            return intm.CreateInteraction(interactionId);
        }

        /// <summary>
        /// Sets the "speaking with" label from the consult state: the caller or consult name
        /// formatted into a localized template when the name is non-empty, a generic localized text
        /// otherwise, a disconnected text, or an empty string for any other state.
        /// </summary>
        private void SetConsultCallStatusText()
        {
            try
            {
                // Marshals to the form's thread in the same way as UpdateUI, because the label may
                // only be changed there.
                if (InvokeRequired)
                {
                    TraceTopics.Interactions.always("ConsultCallForm.SetConsultCallStatusText - InvokeRequired");
                    var updateMetrics = new MethodInvoker(SetConsultCallStatusText);
                    BeginInvoke(updateMetrics);
                    return;
                }

                switch (_transferActions.ConsultState)
                {
                    case ConsultCallState.SpeakingToCaller:
                        if (_callerName.Length > 0)
                        {
                            _lbSpeakingWith.Text = string.Format(Localization.LoadString("CONSULT_CALL_SPEAKINGWITH"),
                                                                 _callerName);
                        }
                        else
                        {
                            _lbSpeakingWith.Text = SPEAKINGWITH_CALLER;
                        }
                        break;
                    case ConsultCallState.SpeakingToConsult:
                        if (_consultName.Length > 0)
                        {
                            _lbSpeakingWith.Text = string.Format(Localization.LoadString("CONSULT_CALL_SPEAKINGWITH"),
                                                                 _consultName);
                        }
                        else
                        {
                            _lbSpeakingWith.Text = SPEAKINGWITH_CONSULT;
                        }
                        break;
                    case ConsultCallState.Disconnected:
                        _lbSpeakingWith.Text = CONSULTCALL_DISCONNECTED;
                        break;
                    default:
                        _lbSpeakingWith.Text = "";
                        break;
                }

                // Forces an immediate repaint so the new text shows even while a long call action
                // keeps the message loop busy.
                _lbSpeakingWith.Update();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.SetConsultCallStatusText");
            }
        }

        /// <summary>
        /// Setting DialogResult to Cancel makes the FormClosed handler disconnect the consult call
        /// and raise ConsultCallCanceled.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            try
            {
                TraceTopics.Interactions.verbose("ConsultCallForm.btCancel_Click");
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.btCancel_Click");
            }
        }

        private void btTransferNow_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set to OK before the transfer so that the FormClosed handler
                // does not disconnect the consult call afterwards.
                DialogResult = DialogResult.OK;
                
                using (new Hourglass(this))
                {
                    TraceTopics.Interactions.verbose("ConsultCallForm.bTransferNow_Click - transferring call...");
                    if (_transferActions != null)
                    {
                        _transferActions.TransferNow();
                    }
                    OnConsultCallTransferred();
                }
                
                // Close runs only after TransferNow and the event have returned without an
                // exception; on an exception the form stays open and the error is traced.
                Close();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.btTransferNow_Click");
            }
        }

        /// <summary>
        /// Every close that is not a completed transfer, including closes from CloseConsultCallForm
        /// or the window frame, counts as a cancel: the consult call is disconnected when the
        /// connection is up, and ConsultCallCanceled is raised either way.
        /// </summary>
        private void ConsultCall_Closed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (DialogResult != DialogResult.OK)
                {
                    using (new Hourglass(this))
                    {
                        TraceTopics.Interactions.verbose("ConsultCallForm.ConsultCall_Closed - disconnecting consult call... ");
                        if (ConnManager.Up && _transferActions != null)
                        {
                            _transferActions.DisconnectConsultCall();
                        }
                        OnConsultCallCanceled();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "ConsultCallForm.ConsultCall_Closed");
            }
        }

        #endregion

        #region CodeGeneratedByForm

        /// <summary>
        /// Disposes the designer component container; the map entry and transfer actions are
        /// released by the Disposed handler hooked in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (ConsultCallForm));
            _imaglistConsult = new ImageList(components);
            button1 = new Button();
            _groupBoxSeparator = new GroupBox();
            _btTransferNow = new Button();
            _rbSpeakCaller = new RadioButton();
            _rbSpeakConsultCall = new RadioButton();
            _lbSpeakingWith = new Label();
            SuspendLayout();
            
            _imaglistConsult.ImageStream = ((ImageListStreamer)(resources.GetObject("_imaglistConsult.ImageStream")));
            _imaglistConsult.TransparentColor = Color.Magenta;
            _imaglistConsult.Images.SetKeyName(0, "Consult24nm.bmp");
            
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += btCancel_Click;
            
            resources.ApplyResources(_groupBoxSeparator, "_groupBoxSeparator");
            _groupBoxSeparator.FlatStyle = FlatStyle.Flat;
            _groupBoxSeparator.Name = "_groupBoxSeparator";
            _groupBoxSeparator.TabStop = false;
            
            resources.ApplyResources(_btTransferNow, "_btTransferNow");
            _btTransferNow.Name = "_btTransferNow";
            _btTransferNow.UseVisualStyleBackColor = true;
            _btTransferNow.Click += btTransferNow_Click;
            
            resources.ApplyResources(_rbSpeakCaller, "_rbSpeakCaller");
            _rbSpeakCaller.ImageList = _imaglistConsult;
            _rbSpeakCaller.Name = "_rbSpeakCaller";
            _rbSpeakCaller.TabStop = true;
            _rbSpeakCaller.UseVisualStyleBackColor = true;
            _rbSpeakCaller.Click += rbSpeakCaller_Click;
            
            resources.ApplyResources(_rbSpeakConsultCall, "_rbSpeakConsultCall");
            _rbSpeakConsultCall.ImageList = _imaglistConsult;
            _rbSpeakConsultCall.Name = "_rbSpeakConsultCall";
            _rbSpeakConsultCall.TabStop = true;
            _rbSpeakConsultCall.UseVisualStyleBackColor = true;
            _rbSpeakConsultCall.Click += rbSpeakConsultCall_Click;
            
            _lbSpeakingWith.AutoEllipsis = true;
            resources.ApplyResources(_lbSpeakingWith, "_lbSpeakingWith");
            _lbSpeakingWith.Name = "_lbSpeakingWith";
            
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button1);
            Controls.Add(_groupBoxSeparator);
            Controls.Add(_btTransferNow);
            Controls.Add(_rbSpeakCaller);
            Controls.Add(_rbSpeakConsultCall);
            Controls.Add(_lbSpeakingWith);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ConsultCallForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            TopMost = true;
            FormClosed += ConsultCall_Closed;
            Load += ConsultCallForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        // Declare members
        private IContainer components;
        /// <summary>
        /// Holds the icon used by both radio buttons, with Magenta drawn as transparent.
        /// </summary>
        private ImageList _imaglistConsult;
        /// <summary>
        /// The cancel button; its click is handled by btCancel_Click.
        /// </summary>
        private Button button1;
        protected GroupBox _groupBoxSeparator;
        private Button _btTransferNow;
        /// <summary>
        /// Selects speaking with the caller; enabled by UpdateCallerActions.
        /// </summary>
        private RadioButton _rbSpeakCaller;
        /// <summary>
        /// Selects speaking with the consult party; enabled by UpdateConsultActions.
        /// </summary>
        private RadioButton _rbSpeakConsultCall;
        /// <summary>
        /// Shows who the agent is speaking with; filled by SetConsultCallStatusText and truncated
        /// with an ellipsis when too long.
        /// </summary>
        private Label _lbSpeakingWith;

        #endregion
    }
}
