/*
 * Shows one window with the current emergency call from a provider, one call per page, with
 * Previous and Next buttons that move the provider's cursor. The constructor builds the controls,
 * binds join, record, listen and properties actions to the provider through delegates, and creates
 * two one-second timers. OnLoad must run before the provider events are used: it takes the
 * provider, subscribes to its call and count events, and draws the first page. Provider and
 * connection events from other threads are posted to the UI thread before any control is touched.
 * The duration timer refreshes the elapsed time, the alert timer beeps a limited number of times,
 * and closing removes every subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Timers;
using System.Windows.Forms;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
    /// <summary>
    /// A private constructor and the static EmergencyFormInstance accessor keep a single live
    /// window, recreated after the old one is disposed.
    /// </summary>
    public class EmergencyCallAlertForm : Form
    {
        #region Fields

        /// <summary>
        /// Set in OnLoad rather than the constructor, so it is null between construction and the
        /// first Show; ConnectionStateChanged checks for that, while the other handlers assume the
        /// form has loaded.
        /// </summary>
        private IEmergencyAlertProvider provider;
        /// <summary>
        /// Replaced by EmergencyFormInstance whenever it is null or disposed, so a modeless form
        /// closed and disposed by Close is rebuilt on the next request.
        /// </summary>
        public static EmergencyCallAlertForm _instance;
        /// <summary>
        /// Ticks every second on the UI thread while a connected call is shown; UpdateDuration
        /// starts and stops it, and UpdateNoCalls stops it.
        /// </summary>
        private System.Timers.Timer durationTimer;
        /// <summary>
        /// Drives the audible alert; PlayAlert starts it and OnAlertTimer or the Silence button
        /// stops it.
        /// </summary>
        private System.Timers.Timer alertTimer;
        /// <summary>
        /// Beeps played since the last PlayAlert; OnAlertTimer stops the alert once this reaches
        /// 10.
        /// </summary>
        private int _audibleAlertCount;
        private int _totalCallCount;
        private DateTime _initiationTime;
        private ActionButton JoinButton;
        private ActionButton PropertiesButton;
        private ActionCheckButton ListenButton;
        private ActionCheckButton RecordButton;
        private StandardInteractionAction _joinAction;
        private StandardInteractionAction _recordAction;
        private StandardInteractionAction _listenAction;
        private StandardInteractionAction _propertiesAction;
        /// <summary>
        /// Holds join, record, listen and properties in that order so UpdateButtons can rebind and
        /// refresh them all in one loop.
        /// </summary>
        private List<StandardInteractionAction> _actionList; 
        #endregion

        #region Constructors/Singletons

        private EmergencyCallAlertForm()
        {
            using (TraceTopics.Interactions.scope())
            {
                // Must run first, because the steps below copy the layout of the designer
                // placeholders and then hide them.
                InitializeComponent();
                TraceTopics.Interactions.note("EmergencyCallAlertForm:Create Actions ");
                _actionList = new List<StandardInteractionAction>();
                _joinAction = new JoinInteractionAction();
                // Each action asks the provider whether a capability is valid; the Interaction
                // argument is ignored by IsValidCapability.
                _joinAction.IsValidCapability = IsValidCapability;
                _actionList.Add(_joinAction);
                _recordAction = new RecordInteractionAction();
                _recordAction.IsValidCapability = IsValidCapability;
                // Record and listen also get a state query and a perform callback, so their
                // checked state and toggling go through the provider instead of the action's own
                // logic.
                _recordAction.IsRecordedBy = IsRecorededBy;
                _recordAction.PerformRecord = PerformRecord;
                _actionList.Add(_recordAction);
                _listenAction = new ListenInteractionAction();
                _listenAction.IsValidCapability = IsValidCapability;
                _listenAction.IsMonitoredBy = IsMonitoredBy;
                _listenAction.PerformMonitor = PerformMonitor;
                _actionList.Add(_listenAction);
                _propertiesAction = new PropertiesInteractionAction();
                _propertiesAction.IsValidCapability = IsValidCapability;
                _actionList.Add(_propertiesAction);
                TraceTopics.Interactions.note("EmergencyCallAlertForm:Create Buttons ");
                // The action buttons are built in code because they need the action objects, which
                // the layout method cannot supply.
                JoinButton = new ActionButton(_joinAction);
                PropertiesButton = new ActionButton(_propertiesAction);
                ListenButton = new ActionCheckButton(_listenAction);
                RecordButton = new ActionCheckButton(_recordAction);
                TraceTopics.Interactions.note("EmergencyCallAlertForm:Apply Button Resources ");
                // This resource manager is reused so the runtime buttons take the position, size
                // and text stored for the hidden placeholder controls.
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(EmergencyCallAlertForm));
                // Uses the placeholder's resource key, so the real button lands where the
                // placeholder was designed; AutoCheck is off so the check mark follows the
                // action's Checked state and not a raw click.
                resources.ApplyResources(ListenButton, "MockListenRadioButton");
                ListenButton.AutoCheck = false;
                ListenButton.Name = "ListenRadioButton";
                ListenButton.TabStop = true;
                ListenButton.UseVisualStyleBackColor = true;
                MockListenRadioButton.Visible = false;
                Controls.Add(ListenButton);
                resources.ApplyResources(RecordButton, "MockRecordRadioButton");
                RecordButton.AutoCheck = false;
                RecordButton.Name = "RecordRadioButton";
                RecordButton.TabStop = true;
                RecordButton.UseVisualStyleBackColor = true;
                MockRecordRadioButton.Visible = false;
                Controls.Add(RecordButton);
                resources.ApplyResources(JoinButton, "MockJoinButton");
                JoinButton.Name = "JoinButton";
                JoinButton.UseVisualStyleBackColor = true;
                MockJoinButton.Visible = false;
                Controls.Add(JoinButton);
                resources.ApplyResources(PropertiesButton, "MockPropertiesButton");
                PropertiesButton.Name = "PropertiesButton";
                PropertiesButton.UseVisualStyleBackColor = true;
                MockPropertiesButton.Visible = false;
                Controls.Add(PropertiesButton);
                TraceTopics.Interactions.note("OnLoad:Create Duration Timer");
                // The interval is 1000 ms, and SynchronizingObject = this raises Elapsed on the
                // form's UI thread, so OnDurationTimer can write to controls directly; the timer
                // starts disabled.
                durationTimer = new System.Timers.Timer(1000.0);
                durationTimer.BeginInit();
                durationTimer.SynchronizingObject = this;
                durationTimer.Enabled = false;
                durationTimer.Elapsed += OnDurationTimer;
                durationTimer.EndInit();
                TraceTopics.Interactions.note("OnLoad:Create Alert Timer");
                // Same setup as the duration timer: one tick per second, raised on the UI thread,
                // started only by PlayAlert.
                alertTimer = new System.Timers.Timer(1000.0);
                alertTimer.BeginInit();
                alertTimer.SynchronizingObject = this;
                alertTimer.Enabled = false;
                alertTimer.Elapsed += OnAlertTimer;
                alertTimer.EndInit();
                // Subscribed for the form's whole life and removed in OnClosed, so a reconnect can
                // refresh the page.
                ConnManager.IceLibSession.ConnectionStateChanged += ConnectionStateChanged;
            }
        }
        #endregion

        #region Event Handlers
        protected override void OnLoad(EventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                base.OnLoad(e);
                // The provider is fetched here, so every method that reaches it needs the form to
                // have loaded first.
                provider = EmergencyCallAlertProvider.Instance;
                TraceTopics.Interactions.note("OnLoad:Register Events ");
                provider.CurrentCallChanged += CurrentEmergencyCallChanged;
                provider.CallCountChanged += EmergencyCallCountChanged;
                TraceTopics.Interactions.note("OnLoad:Getting initial emergency call and updating page");
                // The first page is drawn with CallIdChanged true so the actions are bound to
                // whichever call is current; the count is read so the page label starts out
                // correct.
                var call = provider.GetCurrentCall();
                _totalCallCount = provider.GetEmergencyCallCount();
                UpdatePage(call, true);
                UpdatePageLabel();
            }
        }

        #region Recording and Monitoring
        private bool IsValidCapability(Interaction interaction, int capability)
        {
            return provider.IsValidCapability(capability);
        }

        /// <summary>
        /// The userId argument is ignored; the provider only reports whether the current user is
        /// monitoring.
        /// </summary>
        private bool IsMonitoredBy(Interaction interaction, string userId)
        {
            return provider.IsMonitoredByMe();
        }

        private bool IsRecorededBy(Interaction interaction, string userId)
        {
            return provider.IsRecordedByMe();
        }

        /// <summary>
        /// Starts an asynchronous record request and flips Checked at once without waiting for
        /// completion; RecordOrMonitorActionCompleted restores the real state from the provider if
        /// the request fails.
        /// </summary>
        private bool PerformRecord()
        {
            var returnValue =
                provider.PerformRecord(new System.ComponentModel.AsyncCompletedEventHandler(RecordOrMonitorActionCompleted));
            _recordAction.Checked = !_recordAction.Checked;
            return returnValue;
        }

        /// <summary>
        /// The same optimistic toggle as PerformRecord, applied to the listen action.
        /// </summary>
        private bool PerformMonitor()
        {
            var returnValue =
                provider.PerformMonitor(
                    new System.ComponentModel.AsyncCompletedEventHandler(RecordOrMonitorActionCompleted));
            _listenAction.Checked = !_listenAction.Checked;
            return returnValue;
        }

        /// <summary>
        /// Shared completion callback for record and monitor. It may arrive on a worker thread, so
        /// it reposts itself to the UI thread first.
        /// </summary>
        private void RecordOrMonitorActionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.ComponentModel.AsyncCompletedEventHandler(RecordOrMonitorActionCompleted), sender,
                            e);
                return;
            }
            // Both check states are resynced from the provider only when Error and UserState are
            // both set; UserState is cast to string for the trace text.
            if (e.Error != null && e.UserState != null)
            {
                TraceTopics.Interactions.error("Error Completing {} operation - {}", (string) e.UserState, e.Error.Message);
                _recordAction.Checked = provider.IsRecordedByMe();
                _listenAction.Checked = provider.IsMonitoredByMe();
            }
            else
                TraceTopics.Interactions.note("{} operation completed successfully",(string) e.UserState);
            
        } 
        #endregion
        #endregion

        #region Methods
        #region Form instance
        /// <summary>
        /// Creates the form lazily. If the caller is off the UI thread, the form is built
        /// synchronously on the main form's thread through Invoke, so its handle belongs to that
        /// thread.
        /// </summary>
        private static EmergencyCallAlertForm EmergencyFormInstance
        {
            get
            {
                using (TraceTopics.Interactions.scope())
                {
                    if (_instance == null || _instance.IsDisposed)
                    {
                        var form = PrimeForm.Form;
                        if (form.InvokeRequired)
                        {
                            form.Invoke(new MethodInvoker(() => { _instance = new EmergencyCallAlertForm(); }));
                        }
                        else
                        {
                            _instance = new EmergencyCallAlertForm();
                        }
                    }
                    return _instance;
                }
            }
        }
        #endregion

        /// <summary>
        /// Entry point for showing or closing the window from any thread. Off the UI thread it
        /// posts a call to itself with the same arguments and returns at once, so the caller does
        /// not wait for the UI to run it.
        /// </summary>
        public static void ShowEmergencyCallDialog(bool show, bool alert)
        {
            MethodInvoker invoker = null;
            using (TraceTopics.Interactions.scope())
            {
                var prime = PrimeForm.Form;
                if (prime.InvokeRequired)
                {
                    prime.BeginInvoke(invoker ?? (invoker = delegate
                                                      {
                                                          TraceTopics.Interactions.note(
                                                              "ShowEmergencyCallDialog: Creating and showing new dialog");
                                                          ShowEmergencyCallDialog(show, alert);
                                                      }));
                }
                else
                {
                    // This may create a new form, whose OnLoad runs during the first Show below.
                    var dialog = EmergencyFormInstance;
                    if (show)
                    {
                        TraceTopics.Interactions.note("ShowEmergencyCallDialog: Popping existing dialog");
                        dialog.Show();
                        dialog.BringToFront();
                        if (alert)
                        {
                            // The alert starts after the window is shown and brought to the front;
                            // calling again while it is beeping resets the count.
                            dialog.PlayAlert();
                        }
                    }
                    else
                    {
                        TraceTopics.Interactions.note("ShowEmergencyCallDialog: Closing Dialog");
                        // Close raises FormClosing, which OnClosing can cancel when running inside
                        // Outlook with calls still pending.
                        dialog.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Respond to a change in the Current emergency call. If the call has changed
        /// from a call id perspective we will update our actions with the new call
        /// info so the buttons will reflect the correct call. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CurrentEmergencyCallChanged(object sender, EmergencyAlertEventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                if (InvokeRequired)
                {
                    //Have to call BeginInvoke since this is a non-UI thread invoking us
                    BeginInvoke(new EventHandler<EmergencyAlertEventArgs>(CurrentEmergencyCallChanged), sender, e);
                    return;
                }

                // CallIdChanged is passed through so the actions are rebound only when a different
                // call becomes current; a change in state alone just refreshes the fields.
                UpdatePage(e.Interaction, e.CallIdChanged);
            }
        }
        /// <summary>
        /// Respond to a change in the emergency call count.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void EmergencyCallCountChanged(object sender, EmergencyCountEventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                if (InvokeRequired)
                {
                    //Have to call BeginInvoke since this is a non-UI thread invoking us
                    BeginInvoke(new EventHandler<EmergencyCountEventArgs>(EmergencyCallCountChanged), sender, e);
                    return;
                }
                
                // A change in the count only updates the paging label and buttons; the call fields
                // wait for CurrentCallChanged.
                UpdatePageLabel();
            }
        }
        /// <summary>
        /// Returns a traceable form of call's CallId if the call is not null
        /// </summary>
        private string TraceId(EmergencyCallInteraction Call)
        {
            
            if (Call == null)
            {
                return "null";
            }
            else
            {
                return Call.CallId;
            }
        }

        /// <summary>
        /// Update the UI with the data from the passed emergency call.
        /// </summary>
        /// <param name="CurrentCall"></param>
        private void UpdatePage(EmergencyCallInteraction CurrentCall, bool CallIdChanged)
        {
            using (TraceTopics.Interactions.scope())
            {
                TraceTopics.Interactions.note(
                    "EmergencyCallAlertForm: UpdatePage(CurrentCallID={}, CallIdChanged={}",
                    TraceId(CurrentCall),
                    CallIdChanged);

                // A null call means the provider has nothing to show: every field is cleared and
                // the duration timer stops.
                if (CurrentCall == null)
                {
                    UpdateNoCalls();
                }
                else
                {
                    TraceTopics.Interactions.verbose(
                        "EmergencyCallAlertForm: Interaction Attrs: Name={}\nUserQueue={}\nDialed#={}\nStation={}\nState={}",
                        CurrentCall.EmergencyName,
                        CurrentCall.LocalName,
                        CurrentCall.RemoteNumber,
                        CurrentCall.StationName,
                        CurrentCall.CallStateDescription);

                    AlertDiscriptionLbl.Text = Localization.LoadString("EMERGENCYCALL_ACTIVE_CALLS_MSG");
                    PictureBox.Enabled = true;
                    NameTextBox.Text = CurrentCall.EmergencyName;
                    UserQueueTextBox.Text = CurrentCall.LocalName;
                    DialedNumberTextBox.Text = CurrentCall.RemoteNumber;
                    StationTextBox.Text = CurrentCall.StationName;
                    StationLocationTextBox.Text = CurrentCall.StationLocation;
                    CallStateTextBox.Text = CurrentCall.CallStateDescription;
                    CallerNumberTextBox.Text = CurrentCall.EmergencyAni;
                    CallIdTextBox.Text = CurrentCall.CallId;
                    _initiationTime = CurrentCall.InitiationTime;

                    // The buttons are updated before the duration, and UpdateDuration then
                    // restarts or stops the timer depending on whether the call is still
                    // connected.
                    UpdateButtons(CurrentCall, CallIdChanged);
                    UpdateDuration();
                }
            }
        }
        /// <summary>
        /// Update the UI with no calls info
        /// </summary>
        private void UpdateNoCalls()
        {
            using (TraceTopics.Interactions.scope())
            {
                // Empties every call field, disables paging and stops the duration timer; the
                // alert timer is left alone, so a beep in progress carries on.
                AlertDiscriptionLbl.Text = Localization.LoadString("EMERGENCYCALL_NO_CALLS_MSG");
                PictureBox.Enabled = false;
                NameTextBox.Clear();
                UserQueueTextBox.Clear();
                DialedNumberTextBox.Clear();
                StationTextBox.Clear();
                StationLocationTextBox.Clear();
                CallStateTextBox.Clear();
                DurationTextBox.Clear();
                CallerNumberTextBox.Clear();
                CallIdTextBox.Clear();
                PreviousBtn.Enabled = false;
                NextButton.Enabled = false;
                PageLabel.Text = "";
                durationTimer.Enabled = false;
            }
        }
        /// <summary>
        /// Updates the paging label and controls their states
        /// </summary>
        private void UpdatePageLabel()
        {
            using (TraceTopics.Interactions.scope())
            {
                // Both numbers come straight from the provider. For example, with a count of 3 and
                // an index of 2 the format is filled with 2 and 3 and both buttons are enabled.
                // With a count of 1 the label is shown but the buttons are disabled, and with a
                // count of 0 the label is blanked.
                var totalPages = provider.GetEmergencyCallCount();
                var currentPage = provider.GetCurrentCallIndex();
                var greaterThanOne = false;

                PageLabel.Text = string.Format(Localization.LoadString("EMERGENCYCALL_PAGE_LABEL_FORMAT"),currentPage,totalPages);

                if (totalPages < 1)
                {
                    PageLabel.Text = "";
                }

                if (totalPages > 1)
                {
                    greaterThanOne = true;
                }

                PreviousBtn.Enabled = greaterThanOne;
                NextButton.Enabled = greaterThanOne;
            }
        }

        private void UpdateButtons(EmergencyCallInteraction CurrentCall, bool CallIdChanged)
        {
            using (TraceTopics.Interactions.scope())
            {
                // CallId is parsed as a 64-bit number, so "1234" becomes Interaction(1234) and a
                // non-numeric id makes Convert.ToInt64 throw.
                var interaction = new Interaction(Convert.ToInt64(CurrentCall.CallId));
                foreach (StandardInteractionAction a in _actionList)
                {
                    // Rebinds each action, with an empty queue name, only when the call changed.
                    // Visibility and the enabled state are refreshed every time, because
                    // capabilities can change while the same call stays shown.
                    if (CallIdChanged) a.SetInteractionAndQueue(interaction, "");
                    a.UpdateVisibility();
                    a.Enabled = provider.IsValidCapability(a.Capability);
                }
            }
        }

        private void OnDurationTimer(object sender, EventArgs e)
        {
            TraceTopics.Interactions.verbose("EmergencyCallAlertForm: OnDurationTimer");
            UpdateDuration();
        }

        /// <summary>
        /// Reads the current call from the provider instead of using the displayed fields. A
        /// disconnected call shows its final Duration and stops the timer, while a live call is
        /// formatted from InitiationTime on each tick and keeps the timer running. With no call,
        /// the text and timer are left as they are.
        /// </summary>
        private void UpdateDuration()
        {
            var call = provider.GetCurrentCall();

            if (call != null)
            {
                //Check to see if the call is disconnected
                if (provider.IsCurrentCallDisconnected())
                {
                    //Call is still in the list and is fading so take the 
                    //call duration and display it
                    DurationTextBox.Text = DateTimeHelpers.FormatDuration(call.Duration);
                    //Don't need the timer anymore because the call is not active
                    durationTimer.Enabled = false;
                }
                else
                {
                    //Use the time the call was initiated to display the new duration
                    DurationTextBox.Text = DateTimeHelpers.FormatDuration(call.InitiationTime);
                    //Make sure the timer is still running
                    durationTimer.Enabled = true;
                }
            }

        }

        //Move the nav to the next call - paginate
        private void MoveNext()
        {
            using (TraceTopics.Interactions.scope())
            {
                // The provider advances its own cursor; the page is redrawn with CallIdChanged
                // true so the buttons act on the newly shown call.
                var nextCall = provider.GetNextCall();
                UpdatePage(nextCall, true);
                UpdatePageLabel();
            }
        }

        //Move the nav to the previous call - paginate
        private void MovePrevious()
        {
            using (TraceTopics.Interactions.scope())
            {
                // Same as MoveNext, but steps the provider's cursor backward.
                var prevCall = provider.GetPreviousCall();
                UpdatePage(prevCall, true);
                UpdatePageLabel();
            }
        }

        private void PreviousBtn_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                MovePrevious();
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                MoveNext();
            }
        }

        /// <summary>
        /// After PlayAlert sets the count to 0, ticks 1 through 10 each play a beep. On the 11th
        /// tick, about eleven seconds in, the count is already 10, so the timer stops and the
        /// Silence button is disabled.
        /// </summary>
        private void OnAlertTimer(object sender, EventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                if (_audibleAlertCount < 10)
                {
                    _audibleAlertCount++;
                    SystemSounds.Asterisk.Play();
                }
                else
                {
                    alertTimer.Enabled = false;
                    SilenceButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Resets the count before enabling the timer, so each alert gives a full ten beeps. The
        /// null checks cover a call made before the timer and button exist.
        /// </summary>
        private void PlayAlert()
        {
            using (TraceTopics.Interactions.scope())
            {
                //Reset audible times to 0 and reset timer
                _audibleAlertCount = 0;
                if (alertTimer != null && SilenceButton != null)
                {
                    alertTimer.Enabled = true;
                    SilenceButton.Enabled = true;
                }
            }
        }

        private void SilenceButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                // Stops the beeping and disables the button until the next PlayAlert enables it
                // again.
                alertTimer.Enabled = false;
                SilenceButton.Enabled = false;
            }
        }

        /// <summary>
        /// Wired to FormClosing in InitializeComponent. Only when running inside the Outlook client
        /// is the count revalidated, with the close cancelled while it is nonzero; otherwise the
        /// close goes ahead.
        /// </summary>
        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                if (ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.YES)
                {
                    provider.ValidateCallCount();
                    //If there are still emergency calls don't let the user close the windows
                    //The only way to close the window when calls are screen popping is to use
                    //the paging buttons to display all of the calls that won't close until after
                    //the current emergency call count is updated to 0.
                    if(provider.GetEmergencyCallCount()!=0)
                    {
                        TraceTopics.Interactions.note("EmergencyCallAlertForm: OnClosing - Outlook Client detected and calls !=0 - Cancel Close");
                        e.Cancel = true;
                        return;
                    }
                }
            }

            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                // Every subscription made in the constructor and in OnLoad is removed, so a closed
                // form gets no more provider, timer or session callbacks.
                provider.CurrentCallChanged -= CurrentEmergencyCallChanged;
                provider.CallCountChanged -= EmergencyCallCountChanged;
                durationTimer.Elapsed -= OnDurationTimer;
                alertTimer.Elapsed -= OnAlertTimer;
                ConnManager.IceLibSession.ConnectionStateChanged -= ConnectionStateChanged;
                // The count is revalidated after the handlers are detached, so any count event
                // this raises does not reach the closed form.
                provider.ValidateCallCount();
                base.OnClosed(e);
            }
        }
        #endregion

        /// <summary>
        /// Raised by the session, possibly off the UI thread, so it reposts itself first. Only a
        /// change to Up triggers a refresh.
        /// </summary>
        private void ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                //Have to call BeginInvoke since this is a non-UI thread invoking us
                BeginInvoke(new MethodInvoker(() => ConnectionStateChanged(sender, e)));
                return;
            }
            if (e.State != ConnectionState.Up) return;
            if (provider != null)
            {
                // Uses CallIdChanged false so the actions keep their current binding and only the
                // fields and enabled states are refreshed.
                UpdatePage(provider.GetCurrentCall(), false);
            }
            else
                TraceTopics.Interactions.note("Ignoring ConnectionStateChange since the IEmergencyAlertProvider is null");
            
        }

        /// <summary>
        /// Dispose the form
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container when disposing explicitly, then lets the base form
            // dispose its controls.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Label AlertDiscriptionLbl;
        private PictureBox PictureBox;
        private Label UserQueueLbl;
        private TextBox UserQueueTextBox;
        private TextBox StationTextBox;
        private Label StationLbl;
        private Label DurationLbl;
        private TextBox CallerNumberTextBox;
        private Label NumberLbl;
        private Button PreviousBtn;
        private Button NextButton;
        private Label PageLabel;
        private TextBox CallIdTextBox;
        private Label CallIdLbl;
        private Button SilenceButton;
        private TextBox CallStateTextBox;
        private Label StateLbl;
        private Label StationLocationLbl;
        private TextBox StationLocationTextBox;
        private TextBox DurationTextBox;
        private TextBox NameTextBox;
        private Label NameLbl;
        private TextBox DialedNumberTextBox;
        private Label DialedNumberLbl;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Placeholders that only supply layout resources for the action buttons built in the
        /// constructor, which hides them.
        /// </summary>
        private Button MockPropertiesButton;
        private Button MockJoinButton;
        private RadioButton MockListenRadioButton;
        private RadioButton MockRecordRadioButton;

        /// <summary>
        /// Builds the fixed controls from the form's resources: every call field is a read-only
        /// text box, and the paging, Silence and FormClosing handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmergencyCallAlertForm));
            this.AlertDiscriptionLbl = new System.Windows.Forms.Label();
            this.UserQueueLbl = new System.Windows.Forms.Label();
            this.UserQueueTextBox = new System.Windows.Forms.TextBox();
            this.StationTextBox = new System.Windows.Forms.TextBox();
            this.StationLbl = new System.Windows.Forms.Label();
            this.DurationLbl = new System.Windows.Forms.Label();
            this.CallerNumberTextBox = new System.Windows.Forms.TextBox();
            this.NumberLbl = new System.Windows.Forms.Label();
            this.PageLabel = new System.Windows.Forms.Label();
            this.NextButton = new System.Windows.Forms.Button();
            this.PreviousBtn = new System.Windows.Forms.Button();
            this.PictureBox = new System.Windows.Forms.PictureBox();
            this.CallIdTextBox = new System.Windows.Forms.TextBox();
            this.CallIdLbl = new System.Windows.Forms.Label();
            this.SilenceButton = new System.Windows.Forms.Button();
            this.CallStateTextBox = new System.Windows.Forms.TextBox();
            this.StateLbl = new System.Windows.Forms.Label();
            this.StationLocationLbl = new System.Windows.Forms.Label();
            this.StationLocationTextBox = new System.Windows.Forms.TextBox();
            this.DurationTextBox = new System.Windows.Forms.TextBox();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.NameLbl = new System.Windows.Forms.Label();
            this.DialedNumberTextBox = new System.Windows.Forms.TextBox();
            this.DialedNumberLbl = new System.Windows.Forms.Label();
            this.MockListenRadioButton = new System.Windows.Forms.RadioButton();
            this.MockRecordRadioButton = new System.Windows.Forms.RadioButton();
            this.MockJoinButton = new System.Windows.Forms.Button();
            this.MockPropertiesButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // AlertDiscriptionLbl
            // 
            resources.ApplyResources(this.AlertDiscriptionLbl, "AlertDiscriptionLbl");
            this.AlertDiscriptionLbl.Name = "AlertDiscriptionLbl";
            // 
            // UserQueueLbl
            // 
            resources.ApplyResources(this.UserQueueLbl, "UserQueueLbl");
            this.UserQueueLbl.Name = "UserQueueLbl";
            // 
            // UserQueueTextBox
            // 
            resources.ApplyResources(this.UserQueueTextBox, "UserQueueTextBox");
            this.UserQueueTextBox.Name = "UserQueueTextBox";
            this.UserQueueTextBox.ReadOnly = true;
            // 
            // StationTextBox
            // 
            resources.ApplyResources(this.StationTextBox, "StationTextBox");
            this.StationTextBox.Name = "StationTextBox";
            this.StationTextBox.ReadOnly = true;
            // 
            // StationLbl
            // 
            resources.ApplyResources(this.StationLbl, "StationLbl");
            this.StationLbl.Name = "StationLbl";
            // 
            // DurationLbl
            // 
            resources.ApplyResources(this.DurationLbl, "DurationLbl");
            this.DurationLbl.Name = "DurationLbl";
            // 
            // CallerNumberTextBox
            // 
            resources.ApplyResources(this.CallerNumberTextBox, "CallerNumberTextBox");
            this.CallerNumberTextBox.Name = "CallerNumberTextBox";
            this.CallerNumberTextBox.ReadOnly = true;
            // 
            // NumberLbl
            // 
            resources.ApplyResources(this.NumberLbl, "NumberLbl");
            this.NumberLbl.Name = "NumberLbl";
            // 
            // PageLabel
            // 
            resources.ApplyResources(this.PageLabel, "PageLabel");
            this.PageLabel.Name = "PageLabel";
            // 
            // NextButton
            // 
            resources.ApplyResources(this.NextButton, "NextButton");
            this.NextButton.Name = "NextButton";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // PreviousBtn
            // 
            resources.ApplyResources(this.PreviousBtn, "PreviousBtn");
            this.PreviousBtn.Name = "PreviousBtn";
            this.PreviousBtn.UseVisualStyleBackColor = true;
            this.PreviousBtn.Click += new System.EventHandler(this.PreviousBtn_Click);
            // 
            // PictureBox
            // 
            resources.ApplyResources(this.PictureBox, "PictureBox");
            this.PictureBox.Name = "PictureBox";
            this.PictureBox.TabStop = false;
            // 
            // CallIdTextBox
            // 
            resources.ApplyResources(this.CallIdTextBox, "CallIdTextBox");
            this.CallIdTextBox.Name = "CallIdTextBox";
            this.CallIdTextBox.ReadOnly = true;
            // 
            // CallIdLbl
            // 
            resources.ApplyResources(this.CallIdLbl, "CallIdLbl");
            this.CallIdLbl.Name = "CallIdLbl";
            // 
            // SilenceButton
            // 
            resources.ApplyResources(this.SilenceButton, "SilenceButton");
            this.SilenceButton.Name = "SilenceButton";
            this.SilenceButton.UseVisualStyleBackColor = true;
            this.SilenceButton.Click += new System.EventHandler(this.SilenceButton_Click);
            // 
            // CallStateTextBox
            // 
            resources.ApplyResources(this.CallStateTextBox, "CallStateTextBox");
            this.CallStateTextBox.Name = "CallStateTextBox";
            this.CallStateTextBox.ReadOnly = true;
            // 
            // StateLbl
            // 
            resources.ApplyResources(this.StateLbl, "StateLbl");
            this.StateLbl.Name = "StateLbl";
            // 
            // StationLocationLbl
            // 
            resources.ApplyResources(this.StationLocationLbl, "StationLocationLbl");
            this.StationLocationLbl.Name = "StationLocationLbl";
            // 
            // StationLocationTextBox
            // 
            resources.ApplyResources(this.StationLocationTextBox, "StationLocationTextBox");
            this.StationLocationTextBox.Name = "StationLocationTextBox";
            this.StationLocationTextBox.ReadOnly = true;
            // 
            // DurationTextBox
            // 
            resources.ApplyResources(this.DurationTextBox, "DurationTextBox");
            this.DurationTextBox.Name = "DurationTextBox";
            this.DurationTextBox.ReadOnly = true;
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.ReadOnly = true;
            // 
            // NameLbl
            // 
            resources.ApplyResources(this.NameLbl, "NameLbl");
            this.NameLbl.Name = "NameLbl";
            // 
            // DialedNumberTextBox
            // 
            resources.ApplyResources(this.DialedNumberTextBox, "DialedNumberTextBox");
            this.DialedNumberTextBox.Name = "DialedNumberTextBox";
            this.DialedNumberTextBox.ReadOnly = true;
            // 
            // DialedNumberLbl
            // 
            resources.ApplyResources(this.DialedNumberLbl, "DialedNumberLbl");
            this.DialedNumberLbl.Name = "DialedNumberLbl";
            // 
            // MockListenRadioButton
            // 
            resources.ApplyResources(this.MockListenRadioButton, "MockListenRadioButton");
            this.MockListenRadioButton.AutoCheck = false;
            this.MockListenRadioButton.Name = "MockListenRadioButton";
            this.MockListenRadioButton.TabStop = true;
            this.MockListenRadioButton.UseVisualStyleBackColor = true;
            // 
            // MockRecordRadioButton
            // 
            resources.ApplyResources(this.MockRecordRadioButton, "MockRecordRadioButton");
            this.MockRecordRadioButton.AutoCheck = false;
            this.MockRecordRadioButton.Name = "MockRecordRadioButton";
            this.MockRecordRadioButton.TabStop = true;
            this.MockRecordRadioButton.UseVisualStyleBackColor = true;
            // 
            // MockJoinButton
            // 
            resources.ApplyResources(this.MockJoinButton, "MockJoinButton");
            this.MockJoinButton.Name = "MockJoinButton";
            this.MockJoinButton.UseVisualStyleBackColor = true;
            // 
            // MockPropertiesButton
            // 
            resources.ApplyResources(this.MockPropertiesButton, "MockPropertiesButton");
            this.MockPropertiesButton.Name = "MockPropertiesButton";
            this.MockPropertiesButton.UseVisualStyleBackColor = true;
            // 
            // EmergencyCallAlertForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MockRecordRadioButton);
            this.Controls.Add(this.MockListenRadioButton);
            this.Controls.Add(this.MockJoinButton);
            this.Controls.Add(this.DialedNumberTextBox);
            this.Controls.Add(this.DialedNumberLbl);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.NameLbl);
            this.Controls.Add(this.CallStateTextBox);
            this.Controls.Add(this.StateLbl);
            this.Controls.Add(this.MockPropertiesButton);
            this.Controls.Add(this.SilenceButton);
            this.Controls.Add(this.CallIdTextBox);
            this.Controls.Add(this.CallIdLbl);
            this.Controls.Add(this.PageLabel);
            this.Controls.Add(this.NextButton);
            this.Controls.Add(this.PreviousBtn);
            this.Controls.Add(this.CallerNumberTextBox);
            this.Controls.Add(this.NumberLbl);
            this.Controls.Add(this.DurationTextBox);
            this.Controls.Add(this.DurationLbl);
            this.Controls.Add(this.StationLocationTextBox);
            this.Controls.Add(this.StationLocationLbl);
            this.Controls.Add(this.StationTextBox);
            this.Controls.Add(this.StationLbl);
            this.Controls.Add(this.UserQueueTextBox);
            this.Controls.Add(this.UserQueueLbl);
            this.Controls.Add(this.PictureBox);
            this.Controls.Add(this.AlertDiscriptionLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmergencyCallAlertForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
