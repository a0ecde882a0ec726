/*
 * A small dialog that reports the progress of starting a process, kept at one per session and key
 * in a static tracker. The static Show* methods build a message, switch to the prime form's UI
 * thread, and reuse the tracked form or create and register a new one. SetMessage accepts only a
 * higher message type (None < Starting < Error < Started), so a late "starting" never overwrites a
 * result. On success the tracker entry is rekeyed from the Guid to the process instance id.
 * "Starting" appears after a timer delay and "Error" appears immediately. The form closes on OK or
 * when the session's connection goes down, and unregisters when disposed.
 */
using System;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Forms.Runtime;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    public class ProcessStartedForm : Form
    {
        /// <summary>
        /// This defines the delay for showing the ProcessStartedForm for starting processes.
        /// </summary>
        private const int SHOW_FORM_DELAY = 10000;  // 10 seconds


        /// <summary>
        /// Shared by every form in every session. Lookups and registrations are done while holding
        /// its SyncLock.
        /// </summary>
        private static SessionTracker<string, ProcessStartedForm> s_sessionTracker;
        static ProcessStartedForm()
        {
            s_sessionTracker = new SessionTracker<string, ProcessStartedForm>();
        }


        private Session _session;
        private MessageTypeEnum _messageType;
        /// <summary>
        /// Starts as the Guid string and becomes the process instance id after a Started message,
        /// so it always matches the current tracker key.
        /// </summary>
        private string _formId;
        /// <summary>
        /// Once any call asks for immediate display this stays true, even if a later message type
        /// does not ask for it.
        /// </summary>
        private bool _showImmediately;

        private System.ComponentModel.IContainer components;
        private Button _okButton;
        private Label _messageLabel;
        private Timer _showFormTimer;


        private ProcessStartedForm(Session session, Guid formId)
        {
            InitializeComponent();
            // Replaces the 5000 interval set in InitializeComponent.
            _showFormTimer.Interval = SHOW_FORM_DELAY;

            _session = session;
            _formId = formId.ToString();
            _messageType = MessageTypeEnum.None;
            _showImmediately = false;

            // Removed again in Dispose, so the session keeps no reference to a disposed form.
            _session.ConnectionStateChanged += this.Session_ConnectionStateChanged;

        }

        protected override void Dispose(bool disposing)
        {
            _session.ConnectionStateChanged -= this.Session_ConnectionStateChanged;

            // Unregisters under the current _formId, which is the instance id if the form was
            // rekeyed.
            s_sessionTracker.Unregister(_session, _formId);

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-bit code: bit 0 set when a name is present, bit 1 set when a description is
        /// present. Example: name "X" with an empty description gives 1, which selects the
        /// Name_NoDescription format filled with "X".
        /// </summary>
        private static string GetProcessMessage(string processName, string processDescription)
        {
            bool hasProcessName = (!string.IsNullOrEmpty(processName) ? true : false);
            bool hasProcessDescription = (!string.IsNullOrEmpty(processDescription) ? true : false);

            int messageType = 0;
            if (hasProcessName)
                messageType |= (1 << 0);
            if (hasProcessDescription)
                messageType |= (1 << 1);

            switch (messageType)
            {
                case (0):
                    return Properties.Resources.ProcessStartedForm_NoName_NoDescription;

                case (1 << 0):
                    return string.Format(Properties.Resources.ProcessStartedForm_Name_NoDescription, processName);

                case (1 << 1):
                    return string.Format(Properties.Resources.ProcessStartedForm_NoName_Description, processDescription);

                case (1 << 0 | 1 << 1):
                    return string.Format(Properties.Resources.ProcessStartedForm_Name_Description, processName, processDescription);

                // Two bits give only the four cases above, so this branch cannot be reached.
                default:
                    // Should never get here because we are only interested in states represented above.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Not immediate: the "starting" form waits for the timer, so a quick result replaces it
        /// before it is ever shown.
        /// </summary>
        public static void ShowProcessStartingForm(Session session, Form primeForm, Guid formId, ProcessDefinition processDefinition)
        {
            if (processDefinition == null)
                throw new ArgumentNullException("processDefinition");

            
            string message = string.Format(Properties.Resources.ProcessStartedForm_StartingProcess_MessageFormat, ProcessStartedForm.GetProcessMessage(processDefinition.Name, processDefinition.Description));

            ProcessStartedForm.ShowForm(session, primeForm, formId, null, MessageTypeEnum.Starting, message, false);
        }

        /// <summary>
        /// Shown immediately so a failure is never hidden behind the delay.
        /// </summary>
        public static void ShowProcessStartFailedForm(Session session, Form primeForm, Guid formId, ProcessDefinition processDefinition, string errorMessage)
        {
            if (processDefinition == null)
                throw new ArgumentNullException("processDefinition");
            if (errorMessage == null)
                throw new ArgumentNullException("errorMessage");

            
            string message = string.Format(Properties.Resources.ProcessStartedForm_ErrorStartingProcess_MessageFormat, ProcessStartedForm.GetProcessMessage(processDefinition.Name, processDefinition.Description));

            ProcessStartedForm.ShowForm(session, primeForm, formId, null, MessageTypeEnum.Error, message, true);
        }

        /// <summary>
        /// Not immediate: if the form is already visible only its message changes; otherwise a
        /// pending timer shows it.
        /// </summary>
        public static void ShowProcessStartSucceededForm(Session session, Form primeForm, Guid formId, ProcessInstance processInstance)
        {
            if (processInstance == null)
                throw new ArgumentNullException("processInstance");

            
            string message = string.Format(Properties.Resources.ProcessStartedForm_ProcessStarted_MessageFormat, ProcessStartedForm.GetProcessMessage(processInstance.Name, processInstance.Description));

            ProcessStartedForm.ShowForm(session, primeForm, formId, processInstance, MessageTypeEnum.Started, message, false);
        }

        /// <summary>
        /// Arguments are checked on the calling thread. When marshalling is needed, BeginInvoke
        /// queues the work and this returns without waiting for it.
        /// </summary>
        private static void ShowForm(Session session, Form primeForm, Guid formId, ProcessInstance processInstance, MessageTypeEnum messageType, string message, bool showImmediately)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (primeForm == null)
                throw new ArgumentNullException("primeForm");

            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(new MethodInvoker(() => ProcessStartedForm.ShowFormInternal(session, primeForm, formId, processInstance, messageType, message, showImmediately)));
                return;
            }
            ProcessStartedForm.ShowFormInternal(session, primeForm, formId, processInstance, messageType, message, showImmediately);
        }

        private static void ShowFormInternal(Session session, Form primeForm, Guid formId, ProcessInstance processInstance, MessageTypeEnum messageType, string message, bool showImmediately)
        {
            try
            {
                ProcessStartedForm form;

                // Doing get-or-create under the lock keeps two calls for the same key from
                // creating two forms.
                lock (s_sessionTracker.SyncLock)
                {
                    form = s_sessionTracker.GetInstance(session, formId.ToString());
                    if (form == null)
                    {
                        form = new ProcessStartedForm(session, formId);
                        s_sessionTracker.Register(session, formId.ToString(), form);
                    }

                    if (!form.SetMessage(messageType, message))
                        return; // Message not set; the message type must be a lower priority than the current message type.

                    // We should only get here if we are changing the type of message on the form.
                    // If the process instance was started, change the formId to match the processInstanceId.
                    // This is so we can change the message by using the WorkflowStarted event, which does not
                    // contain formId, and only has the ProcessInstance, which contains the processInstanceId.
                    if (messageType == MessageTypeEnum.Started)
                    {
                        // processInstance is non-null here because ShowProcessStartSucceededForm
                        // checked it. The old key passed to ReKey is the form's current _formId.
                        s_sessionTracker.ReKey(session, form._formId, processInstance.Id);
                        form._formId = processInstance.Id;
                    }
                }

                // Do not lock some long running command or a tight loop
                form.Show(primeForm, showImmediately);
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex);
            }
        }

        /// <summary>
        /// Accepts either the Guid string or the instance id, whichever the form is tracked under
        /// now. Returns true once a close has been requested, which may run later on the UI thread.
        /// </summary>
        public static bool CloseForm(Session session, string formId)
        {
            if (session == null)
                throw new ArgumentException("session");

            ProcessStartedForm form;

            lock (s_sessionTracker.SyncLock)
            {
                form = s_sessionTracker.GetInstance(session, formId);
                if (form == null)
                    return false;

                if (form.InvokeRequired)
                    form.BeginInvoke(new MethodInvoker(form.Close));
                else
                    form.Close();
            }
            return true;
        }

        /// <summary>
        /// Any tracked key counts, including a form whose delayed display has not happened yet.
        /// </summary>
        public static bool IsAnyProcessStartedFormShowing(Session session)
        {
            if (session == null)
            {
                TraceTopics.ProcessAutomation.error("Session is null.");
                throw new ArgumentException("session");
            }

            System.Collections.ObjectModel.ReadOnlyCollection<string> keys;
            lock (s_sessionTracker.SyncLock)
            {
                keys = s_sessionTracker.GetKeysForSession(session);
            }

            return (keys != null && keys.Count > 0);
        }

        /// <summary>
        /// True as soon as the form is registered under formId, whether or not it is visible yet.
        /// </summary>
        public static bool IsProcessStartedFormShowing(Session session, string formId)
        {
            if (session == null)
            {
                TraceTopics.ProcessAutomation.error("Session is null.");
                throw new ArgumentException("session");
            }

            ProcessStartedForm form;
            lock (s_sessionTracker.SyncLock)
            {
                form = s_sessionTracker.GetInstance(session, formId);
            }

            return (form != null ? true : false);
        }

        /// <summary>
        /// Returns false without changing anything when messageType is not higher than the current
        /// type.
        /// </summary>
        public bool SetMessage(MessageTypeEnum messageType, string message)
        {
            if (messageType <= this._messageType) 
                return false; // Only accept a message of higher priority than the current message.

            this._messageType = messageType;
            _messageLabel.Text = message;

            switch (messageType)
            {
                // OK and the control box are disabled so the user cannot dismiss the dialog before
                // a result arrives.
                case MessageTypeEnum.Starting:
                    Text = Properties.Resources.ProcessStartedForm_StartingProcess_Title;
                    _okButton.Enabled = false;
                    ControlBox = false;
                    break;
                case MessageTypeEnum.Error:
                    Text = Properties.Resources.ProcessStartedForm_ErrorStartingProcess_Title;
                    _okButton.Enabled = true;
                    ControlBox = true;
                    break;
                case MessageTypeEnum.Started:
                    Text = Properties.Resources.ProcessStartedForm_ProcessStarted_Title;
                    _okButton.Enabled = true;
                    ControlBox = true;
                    break;
                case MessageTypeEnum.None:
                    // Do nothing
                    break;
            }

            return (true);
        }

        /// <summary>
        /// Hides the base overloads so callers holding a ProcessStartedForm reference must go
        /// through Show(owner, showImmediately).
        /// </summary>
        public new void Show()
        {
            throw new InvalidOperationException("Do not call this overload of Show().");
        }

        public new void Show(IWin32Window owner)
        {
            throw new InvalidOperationException("Do not call this overload of Show().");
        }

        /// <summary>
        /// When called again on a form whose display is pending, showImmediately true shows it at
        /// once; false leaves the existing timer running.
        /// </summary>
        public void Show(IWin32Window owner, bool showImmediately)
        {
            if (showImmediately)
                _showImmediately = true;

            // If we are already showing, don't re-enter the code below.
            if (Visible)
                return;


            if (_showImmediately)
            {
                // Show the form immediately
                base.Show(owner);
            }
            else
            {
                // Show the form after a delay
                _showFormTimer.Tag = owner;
                // The handler is attached for each delayed show and removed again in
                // ShowFormTimer_Tick.
                _showFormTimer.Tick += this.ShowFormTimer_Tick;
                _showFormTimer.Enabled = true;
            }
        }

        private void ShowFormTimer_Tick(object sender, EventArgs e)
        {
            // Only show the form once.
            this._showFormTimer.Enabled = false;
            this._showFormTimer.Tick -= this.ShowFormTimer_Tick;

            // If we do not show the form below (e.g. closed or changed messages), the associated session will stay open.
            // If we were already showing the form, don't re-enter the code below
            if (IsDisposed || Visible)
                return;


            lock (s_sessionTracker.SyncLock)
            {
                var currSessionInstance = s_sessionTracker.GetInstance(this._session, this._formId);
                // Shows the form only if the tracker still maps this key to this instance, so a
                // form that was closed or replaced does not appear.
                if (currSessionInstance == this)
                {
                    var owner = this._showFormTimer.Tag as IWin32Window;
                    base.Show(owner);
                }
            }

        }

        /// <summary>
        /// A form shown with Show is disposed by Close, and Dispose removes it from the tracker.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // If the connection went down, close, which will remove it from the s_sessionTracker.
            try
            {
                // Close() is not thread-safe, so Close must be BeginInvoked to run on the UI thread.
                if (e.State == IceLib.Connection.ConnectionState.Down)
                {
                    // The connection event can arrive off the UI thread, hence the marshalled
                    // Close.
                    if (this.InvokeRequired)
                        this.BeginInvoke(new MethodInvoker(this.Close));
                    else
                        this.Close();
                }

            }
            catch (Exception)
            {
                // Don't throw, because this is just an informative form; there's no need to disrupt the user.
            }
        }

        /// <summary>
        /// Designer-generated layout. Text and sizes come from the form's resources, and the timer
        /// is owned by components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessStartedForm));
            this._okButton = new System.Windows.Forms.Button();
            this._messageLabel = new System.Windows.Forms.Label();
            this._showFormTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _messageLabel
            // 
            resources.ApplyResources(this._messageLabel, "_messageLabel");
            this._messageLabel.Name = "_messageLabel";
            // 
            // _showFormTimer
            // 
            this._showFormTimer.Interval = 5000;
            // 
            // ProcessStartedForm
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProcessStartedForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The numeric order is the priority that SetMessage compares, so adding or reordering
        /// members changes which messages can replace others.
        /// </summary>
        public enum MessageTypeEnum
        {
            None = 0,
            Starting = 1,
            Error = 2,
            Started = 3,
        }
    }
}
