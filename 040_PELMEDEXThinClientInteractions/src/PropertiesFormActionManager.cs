using System;

using System.Windows.Forms;

using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

using PELMEDEX.Windows.Forms;

using Action = PELMEDEX.ThinClient.Common.Action;

namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// Ties one properties window to one interaction: owns its action toolbar, saves the user's
    /// button layout, and refreshes the actions when the connection, user settings or the
    /// interaction change. Callers must call Dispose when the form closes so the static event
    /// subscriptions do not keep this object and its form alive.
    /// </summary>
    class PropertiesFormActionManager : IDisposable, IConnManagerCallback, IUserSettingsCallback
    {

        #region PropertiesFormActionManager: Constants
        // Retain the toolbar profile location and names (ToolbarSettingsDialog used to save these for us, we do it ourselves now).
        private const string TOOLBAR_PROFILE_LOCATION = @"PropertiesForm\Toolbar";
        /// <summary>
        /// Profile value names under TOOLBAR_PROFILE_LOCATION; renaming either one drops every
        /// user's saved layout back to the default.
        /// </summary>
        private const string BUTTON_LAYOUT = "Button Layout";
        private const string SHOW_TEXT = "Show Text";
        #endregion

        #region PropertiesFormActionManager: Data members
        private Form _form;

        private Interaction _thinIntc;
        private string _scopedQueueName;

        private ActionsToolStrip _toolStrip;

        private ActionCollection _toolbarActions;
        private ActionCollection _allActions;

        private bool _disposed;  // initializes to false by default
        #endregion

        // Constructor
        internal PropertiesFormActionManager(Form form, PELMEDEX.IceLib.Interactions.Interaction iceIntc, string scopedQueueName)
        {
            _form = form;

            // Uses a fresh thin-client Interaction keyed only by the ID; the monitor handlers
            // compare IDs, not references, so this copy still matches incoming events.
            _thinIntc = new Interaction(iceIntc.InteractionId.Id);
            _scopedQueueName = scopedQueueName;

            // Create and add the tool strip to the form.
            _toolStrip = new ActionsToolStrip();
            _toolStrip.Dock = DockStyle.Top;
            form.Controls.Add(_toolStrip);

            // Create all the actions, and set up what we have visible on the toolbar
            _toolbarActions = new ActionCollection();
            // _toolbarActions holds every action including separators, for layout; _allActions
            // holds only real actions, for shortcuts and updates.
            _allActions = new ActionCollection();
            CreateAllActions();
            // The strip must know every action before LoadToolbarSettings resolves the saved
            // button IDs against it.
            _toolStrip.Actions.Add(_toolbarActions);

            // Load in the settings for the toolbar, must be after setting the collections.
            LoadToolbarSettings();

            // Listen for the save event
            _toolStrip.SettingsChanged += new EventHandler(Toolbar_SettingsChanged);

            // Register for connection manager callbacks
            ConnManager.Subscribe(this);

            // Register with the updates monitor
            MonitoredQueuesEvents.Instance.OnUpdatedInboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionUpdated);
            // Inbound and outbound updates share one handler because both only trigger a refresh
            // for this interaction.
            MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionUpdated);
            MonitoredQueuesEvents.Instance.OnInteractionRemoved += new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionRemoved);
        }

        #region PropertiesFormActionManager: Utility functions
        public void Dispose()
        {
            // The flag is swapped under the lock so that two concurrent Dispose calls run the
            // teardown only once.
            bool wasDisposed;
            lock (this)
            {
                wasDisposed = _disposed;
                _disposed = true;
            }
            // Only execute the code on the first call to Dispose()
            if (!wasDisposed)
            {
                // The user settings watch is only turned off while the connection is up; the
                // monitored-queue handlers are static and are removed either way.
                if (ConnManager.Up)
                {
                    ConnManager.UserSettings.WatchUserSettingsChanges(this, false, false);
                }
                MonitoredQueuesEvents.Instance.OnUpdatedInboundInteraction -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionUpdated);
                MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionUpdated);
                MonitoredQueuesEvents.Instance.OnInteractionRemoved -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionRemoved);
            }

            // Runs on every call, including repeat calls, outside the once-only block.
            ConnManager.Unsubscribe(this);
        }

        // Helper for the constructor to add an action to the collection
        private Action NewAction(Action action)
        {
            // Any InteractionAction must be bound to this interaction and queue before it is
            // added, or it would act with no target.
            InteractionAction iAction = action as InteractionAction;
            if (iAction != null)
            {
                iAction.SetInteractionAndQueue(_thinIntc, _scopedQueueName); // need to do this for all these actions
            }

            // Separators are layout only; keeping them out of _allActions means ApplyShortcut and
            // UpdateActions never visit them.
            if (!(action is PELMEDEX.ThinClient.Common.SeparatorAction))
            { _allActions.Add(action); }

            _toolbarActions.Add(action);

            return action;
        }

        #region PropertiesFormActionManager: Toolbar members

        // Initialize all possilbe actions
        private void CreateAllActions()
        {
            // The order here is the order the actions are offered for layout; a saved layout
            // refers to them by id, not position.
            NewAction(new PropertiesInteractionAction());
            NewAction(new CallbackInteractionAction());
            NewAction(new PickupInteractionAction());
            NewAction(new HoldInteractionAction());
            NewAction(new MuteInteractionAction());
            NewAction(new TransferFormInteractionAction());
            NewAction(new OrbitParkInteractionAction());
            NewAction(new VoicemailInteractionAction());
            NewAction(new DisconnectInteractionAction());
            NewAction(new JoinInteractionAction());
            NewAction(new ListenInteractionAction());
            NewAction(new CoachInteractionAction());
            NewAction(new RecordInteractionAction());
            NewAction(new PauseInteractionAction());
            NewAction(new PrivateInteractionAction());
            NewAction(new AssistanceInteractionAction());
        }

        // Retrieve and set the buttons that are on the toolbar    
        private void LoadToolbarSettings()
        {
            string showText;
            ProfileManager.GetValue(TOOLBAR_PROFILE_LOCATION, SHOW_TEXT, out showText);
            // A missing or unparseable value defaults to showing text.
            _toolStrip.ShowText = ProfileManager.ToBool(showText, true);

            string[] settings;
            ProfileManager.GetValues(TOOLBAR_PROFILE_LOCATION, BUTTON_LAYOUT, out settings);

            // default configuation
            if (settings == null || settings.Length < 1)
            {
                settings = new string[] { PickupInteractionAction.id, HoldInteractionAction.id, MuteInteractionAction.id,
                                    PELMEDEX.ThinClient.Common.SeparatorAction.DASH, TransferFormInteractionAction.id, VoicemailInteractionAction.id,
                                    DisconnectInteractionAction.id, PELMEDEX.ThinClient.Common.SeparatorAction.DASH, RecordInteractionAction.id,
                                    PauseInteractionAction.id, PELMEDEX.ThinClient.Common.SeparatorAction.DASH,PrivateInteractionAction.id, PELMEDEX.ThinClient.Common.SeparatorAction.DASH,AssistanceInteractionAction.id};
            }

            _toolStrip.SetShownButtons(settings);

            // Sets each action's enabled state right away instead of waiting for the first server
            // event.
            UpdateActions();
        }

        // Try to apply the shortcut key on the form
        internal bool ApplyShortcut(Keys keyData)
        {
            // The first action whose ShortCut equals keyData wins; if two actions share a key, the
            // later one never fires.
            foreach (Action action in _allActions)
            {
                if (keyData == action.ShortCut)
                {
                    action.PerformAction();
                    return true;
                }
            }

            return false;
        }
        #endregion


        // Call update on all the actions
        private delegate void ParameterlessDelegate();
        private void UpdateActions()
        {
            // Callbacks arrive on non-UI threads; BeginInvoke re-queues this method on the form's
            // thread without blocking the caller.
            if (_form.InvokeRequired)
            {
                _form.BeginInvoke(new ParameterlessDelegate(UpdateActions));
            }
            else
            {
                foreach (Action action in _allActions)
                {
                    StandardInteractionAction sia = action as StandardInteractionAction;
                    if (sia != null)
                    {
                        sia.Update();
                    }
                }
            }
        }

        // Save the user's layout choices in user preferences
        private void Toolbar_SettingsChanged(object sender, System.EventArgs e)
        {
            TraceTopics.Interactions.note("PropertiesForm.Toolbar_SettingsChanged saving settings");

            //Save the settings using the UserSettings manager.
            ProfileManager.SetValues(TOOLBAR_PROFILE_LOCATION, BUTTON_LAYOUT, _toolStrip.GetShownButtons());
            // Stored as bool.ToString, "True" or "False", which LoadToolbarSettings reads back
            // through ProfileManager.ToBool.
            ProfileManager.SetValue(TOOLBAR_PROFILE_LOCATION, SHOW_TEXT, _toolStrip.ShowText.ToString());
        }
        #endregion


        #region C. IConnManagerCallback implementation
        public void NewConn()
        {
            try
            {
                // Starts watching user settings on each new connection; Dispose turns this off
                // again only while the connection is up.
                ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
                UpdateActions();
            }
            catch (Exception e)
            { 
                // Callback exceptions are traced and swallowed so that one failing listener does
                // not break the connection manager's notifications.
                TraceTopics.Interactions.exception(e, "PropertiesFormActionManager.NewConn: Call to UpdateActions through an exception");
            }
        }

        public void ConnUp()
        {
            try
            {
                UpdateActions();
            }
            catch (Exception e)
            { 
                TraceTopics.Interactions.exception(e, "PropertiesFormActionManager.ConnUp: Call to UpdateActions through an exception");
            }
        }

        public void ConnDown()
        {
            try
            {
                UpdateActions();
            }
            catch (Exception e)
            { 
                TraceTopics.Interactions.exception(e, "PropertiesFormActionManager.ConnDown: Call to UpdateActions through an exception");
            }
        }

        public void ConnKilled()
        {
            try
            {
                UpdateActions();
            }
            catch (Exception e)
            {
                TraceTopics.Interactions.exception(e, "PropertiesFormActionManager.ConnKilled: Call to UpdateActions through an exception");
            }
        }
        #endregion


        #region D. IUserSettingsCallback implementation
        /// <summary>
        /// Any settings change refreshes all actions; names and values are not inspected.
        /// </summary>
        public void UserSettingsValuesChanged(string[] names, string[][] values)
        {
            try
            {
                UpdateActions();
            }
            catch (Exception e)
            {
                TraceTopics.Interactions.exception(e, "PropertiesFormActionManager.UserSettingsValuesChanged: Call to UpdateActions through an exception");
            }
        }

        public void UserSettingsFileChanged(string filename)
        { }
        #endregion

        #region E. Updates monitor event handling
        private void MQE_InteractionUpdated(Interaction thinIntc, EventArgs e)
        {
            try
            {
                // The monitor raises events for every interaction; only this form's interaction,
                // matched by ID, is handled.
                if (thinIntc.ID != _thinIntc.ID)
                {
                    return;
                }
            
                if (_form.InvokeRequired)
                {
                    // this fires off an event to the main thread that is processed by a message loop
                    _form.BeginInvoke(new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionUpdated), new object[] { thinIntc, e });
                }
                else
                {
                    UpdateActions();					
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "PropertiesFormActionManager.MQE_MonitoredQueueEvent: An exception was throw inside this event handler");
            }
        }

        private void MQE_InteractionRemoved(Interaction thinIntc, EventArgs e)
        {
            try
            {
                // Only removal of this form's own interaction closes the form.
                if (thinIntc.ID != _thinIntc.ID)
                {
                    return;
                }

                if (_form.InvokeRequired)
                {
                    // this fires off an event to the main thread that is processed by a message loop
                    _form.BeginInvoke(new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionRemoved), new object[] { thinIntc, e });
                }
                else
                {
                    // These property forms are registered and keyed off of the ThinClient.Interaction IID object so we have to do this here
                    //  because these ActionManager objects are directly tied to property forms.
                    PropertiesForm.CloseCommonForm(thinIntc);
                } 
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "PropertiesFormActionManager.MQE_MonitoredQueueEvent: An exception was throw inside this event handler");
            }
        }
        #endregion
    }
}
