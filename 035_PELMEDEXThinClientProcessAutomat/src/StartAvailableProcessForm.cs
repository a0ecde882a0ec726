/*
 * Shows one reusable window per session that lists the processes that can be started, and starts
 * the one the user picks, optionally with an interaction attached. ShowForm moves onto the prime
 * form's thread, then finds or creates the session's instance in a shared tracker under its lock;
 * a later call reuses that instance and replaces its interaction. Closing requests with reason
 * None or UserClosing only hide the window, so the tracked instance and its handlers stay alive to
 * be shown again. The list is rebuilt from the process services on load and on each change
 * notification, and the window hides itself when no process is available.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;
// using PELMEDEX.ProcessAutomation.Interface;  needs: nothing of it is used here, and no assembly holds it yet
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    /// <summary>
    /// Displays a list of available processes to start.
    /// </summary>
    public class StartAvailableProcessForm : Form
    {
        #region Class Data

        /// <summary>
        /// Keys each form instance by session and form type, so a session has at most one of these
        /// windows; callers that may create an instance take its SyncLock first.
        /// </summary>
        private static SessionTracker<Type, StartAvailableProcessForm> s_sessionTracker;

        #endregion Class Data

        #region Instance Data

        /// <summary>
        /// Session whose connection state this instance follows; set once in the constructor.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Interaction passed to the started process; may be null, and is overwritten each time
        /// ShowForm reaches an existing instance.
        /// </summary>
        private Interaction _Interaction;

        #endregion Instance Data

        #region Constructors

        static StartAvailableProcessForm()
        {
            s_sessionTracker = new SessionTracker<Type, StartAvailableProcessForm>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        private StartAvailableProcessForm(Session session)
            : this(session, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="interaction">The interaction.</param>
        private StartAvailableProcessForm(Session session, Interaction interaction)
        {
            // Must run before UpdateControls, which reads the list and the start button that
            // InitializeComponent creates.
            InitializeComponent();

            _session = session;
            _Interaction = interaction;
            // Nothing is selected yet, so this leaves the start button disabled.
            UpdateControls();

            // Ties the instance to the session's connection for its whole lifetime; a Down state
            // routes through CloseForm.
            _session.ConnectionStateChanged += Session_ConnectionStateChanged;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Shows an instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="primeForm">The prime form.</param>
        /// <exception cref="ArgumentNullException">if session is <c>null</c>.</exception>
        public static void ShowForm(Session session, Form primeForm)
        {
            ShowForm(session, primeForm, null);
        }

        /// <summary>
        /// Shows an instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="primeForm">The prime form.</param>
        /// <param name="interaction">The interaction.</param>
        /// <exception cref="ArgumentNullException">if session is <c>null</c>.</exception>
        public static void ShowForm(Session session, Form primeForm, Interaction interaction)
        {
            // Only the session is checked; primeForm must not be null, because InvokeRequired is
            // read from it directly.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            MethodInvoker input = null;

            // Off the UI thread, the work is queued to the prime form's thread and this call
            // returns before the window is shown.
            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(input = () => ShowFormInternal(session, primeForm, interaction));
                return;
            }

            ShowFormInternal(session, primeForm, interaction);
        }

        /// <summary>
        /// Shows an instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="primeForm">The prime form.</param>
        private static void ShowFormInternal(Session session, Form primeForm)
        {
            ShowFormInternal(session, primeForm, null);
        }

        /// <summary>
        /// Shows an instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="primeForm">The prime form.</param>
        /// <param name="interaction">The interaction.</param>
        private static void ShowFormInternal(Session session, Form primeForm, Interaction interaction)
        {
            StartAvailableProcessForm form;

            // Lookup and registration share one lock, so two concurrent calls for the same session
            // cannot each create and register a form.
            lock (s_sessionTracker.SyncLock)
            {
                form = s_sessionTracker.GetInstance(session, typeof(StartAvailableProcessForm));

                if (form == null)
                {
                    form = new StartAvailableProcessForm(session, interaction);
                    s_sessionTracker.Register(session, typeof(StartAvailableProcessForm), form);
                }
                else
                {
                    // The new value replaces the old one even when it is null, so
                    // ShowForm(session, primeForm) clears an interaction passed by an earlier
                    // call.
                    form._Interaction = interaction;
                }
            }

            // Show is called whenever the form is hidden, because closing by the user only hides
            // the form. A form that is already visible is brought to the front instead.
            if (form.Visible)
            {
                form.Activate();
            }
            else
            {
                form.Show(primeForm);
            }
            // Runs in both branches, so an already visible window that was moved is put back in
            // the centre of its owner.
            form.CenterToParent();
        }

        /// <summary>
        /// Closes an instance of the <see cref="StartAvailableProcessForm"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <exception cref="ArgumentException">if session is <c>null</c>.</exception>
        public static void CloseForm(Session session)
        {
            if (session == null)
            {
                // A null session raises ArgumentException here, whereas ShowForm raises
                // ArgumentNullException.
                throw new ArgumentException("session");
            }

            StartAvailableProcessForm form = s_sessionTracker.GetInstance(session, typeof(StartAvailableProcessForm));

            // No tracked instance for the session means there is nothing to close, and the call
            // does nothing.
            if (form != null)
            {
                // Callers such as the connection-state handler may be on another thread, so the
                // close is queued to the form's own thread.
                if (form.InvokeRequired)
                {
                    form.BeginInvoke(new MethodInvoker(form.Close));
                    return;
                }

                // Close raises FormClosing; when its reason is None or UserClosing, the handler
                // cancels it and hides the window.
                form.Close();
            }
        }

        #endregion Public Methods

        #region Event Handlers

        /// <summary>
        /// Load fires only on the first Show of an instance, so later reappearances of a hidden
        /// window rely on ListChanged to keep the list current. Any exception is swallowed, which
        /// can leave the list empty or partly filled with no message.
        /// </summary>
        private void StartAvailableProcessForm_Load(object sender, EventArgs e)
        {
            try
            {
                ProcessClientServices services;

                if (ProcessClientServices.TryGetInstance(out services))
                {
                    // Subscribed once per instance, because Load is not raised again when a hidden
                    // form is shown.
                    services.AvailableProcesses.AvailableProcesses.ListChanged += ProcessesDictionary_ListChanged;
                }

                // A false result means services are missing or no process exists; by then the
                // window is already hidden.
                if (!ReconcileAvailableProcesses())
                {
                    LocalizedMessageBox.Show(this, Properties.Resources.StartAvailableProcessForm_NoProcesses_Message, Properties.Resources.StartAvailableProcessForm_NoProcesses_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {
            }
        }

        private void StartAvailableProcessForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            switch (e.CloseReason)
            {
                // None and UserClosing become a hide, so the instance stays registered; other
                // reasons, such as WindowsShutDown or ApplicationExitCall, let the close proceed.
                case CloseReason.None:
                case CloseReason.UserClosing:

                    e.Cancel = true;
                    this.Hide();
                    break;
            }
        }

        private void ProcessesDictionary_ListChanged(object sender, AvailableProcessEventArgs e)
        {
            MethodInvoker input = null;

            try
            {
                // The change event may arrive on a non-UI thread, so the rebuild is queued onto
                // this form's thread. Its result is dropped, so an empty list only hides the
                // window, without the message Load shows.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(input = () => ReconcileAvailableProcesses());
                }
                else
                {
                    ReconcileAvailableProcesses();
                }
            }
            catch (Exception)
            {
            }
         }

        private bool ReconcileAvailableProcesses()
        {
            try
            {
                // Repainting is suspended while the list is cleared and refilled; the finally
                // block resizes the columns and resumes drawing even if the rebuild throws.
                _availableProcessesList.BeginUpdate();
                return ReconcileProcessesInternal();

            }
            finally
            {
                AdjustColumnSizes();
                _availableProcessesList.EndUpdate();
            }
        }

        private void AdjustColumnSizes()
        {
            // -1 sizes the name column to its widest item; -2 sizes the description column to its
            // header, and as the last column it then fills the remaining width.
            _nameColumn.Width = -1;
            _descriptionColumn.Width = -2;

        }

        private bool ReconcileProcessesInternal()
        {
            // Clearing first means every call rebuilds the whole list rather than merging changes
            // into it.
            _availableProcessesList.Items.Clear();

            ProcessDefinition[] availableProcesses;

            ProcessClientServices services;

            if (ProcessClientServices.TryGetInstance(out services))
            {
                availableProcesses = services.AvailableProcesses.AvailableProcesses.Processes;
            }
            else
            {
                availableProcesses = null;
            }

            // Missing services, a null array and an empty array are treated alike: the list stays
            // empty, the window hides, and false is returned.
            if ((availableProcesses == null) || (availableProcesses.Length < 1))
            {
                this.Hide();

                return false;
            }

            // Each process becomes one row, with its name as the main text and its description in
            // the second column. The ProcessDefinition is kept in Tag for StartSelectedProcess to
            // read back, and the list's ascending sort orders rows by name.
            foreach (ProcessDefinition process in availableProcesses)
            {
                ListViewItem item = new ListViewItem();
                item.Tag = process;
                item.Text = process.Name;
                item.SubItems.Add(process.Description);
                _availableProcessesList.Items.Add(item);
            }

            return true;
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void _startButton_Click(object sender, EventArgs e)
        {
            StartSelectedProcess();
        }

        private void _availableProcessesList_DoubleClick(object sender, EventArgs e)
        {
            StartSelectedProcess();
        }

        private void StartSelectedProcess()
        {
            // Starts as true and is cleared only by a successful StartProcess or by the licensing
            // message, so missing services or any other exception end with the generic start
            // error.
            bool displayFormRequiredError = true;

            try
            {
                ListView.SelectedListViewItemCollection items = _availableProcessesList.SelectedItems;

                if ((items == null) || (items.Count < 1))
                {
                    return;
                }

                // MultiSelect is off, so the first selected item is the only one.
                ListViewItem item = items[0];
                ProcessDefinition process = item.Tag as ProcessDefinition;
                // Hidden before the start call, so the window is out of the way whether the start
                // succeeds or fails.
                this.Hide();
                ProcessClientServices processServices;
                if(ProcessClientServices.TryGetInstance(out processServices))
                {
                    // StartProcess returning true means success; the stored interaction, possibly
                    // null, goes with the process id.
                    displayFormRequiredError = !processServices.AvailableProcesses.StartProcess(process.Id, _Interaction);
                }

            }
            catch (UserNotLicensedException uEx)
            {
                displayFormRequiredError = false;
                // The licensing message is parented to the current prime form rather than this now
                // hidden window, and it replaces the generic error.
                UserNotLicensedException.ShowUserNotLicensedMessage(ControlReference.GetWin32Window(ScripterServices.CurrentPrimeForm), uEx);
            }
            catch(Exception)
            {

            }
            finally
            {
                if (displayFormRequiredError)
                {
                    AvailableProcessesController.ShowStartProcessError();
                }
            }
        }

        private void _availableProcesssList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            ListView.SelectedListViewItemCollection items = _availableProcessesList.SelectedItems;
            // Start is enabled only while a row is selected, since StartSelectedProcess needs one.
            _startButton.Enabled = ((items != null) && (items.Count > 0)) ? true : false;
        }

        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                // Only Down triggers a close; CloseForm runs on whichever thread raised the event
                // and marshals the close itself.
                if (e.State == IceLib.Connection.ConnectionState.Down)
                {
                  CloseForm(_session);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                // Drawing is suspended during the base resize, so the columns are resized once
                // after layout, keeping the description column filling the new width.
                _availableProcessesList.BeginUpdate();

                base.OnResize(e);
            }
            finally
            {
                AdjustColumnSizes();
                _availableProcessesList.EndUpdate();
            }
        }

        #endregion Event Handlers

        #region Dispose

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartAvailableProcessForm));
            this._availableProcessesList = new System.Windows.Forms.ListView();
            this._nameColumn = new System.Windows.Forms.ColumnHeader();
            this._descriptionColumn = new System.Windows.Forms.ColumnHeader();
            this._closeButton = new System.Windows.Forms.Button();
            this._startButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // _availableProcessesList
            //
            resources.ApplyResources(this._availableProcessesList, "_availableProcessesList");
            this._availableProcessesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._nameColumn,
            this._descriptionColumn});
            this._availableProcessesList.FullRowSelect = true;
            this._availableProcessesList.MultiSelect = false;
            this._availableProcessesList.Name = "_availableProcessesList";
            this._availableProcessesList.ShowItemToolTips = true;
            this._availableProcessesList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._availableProcessesList.UseCompatibleStateImageBehavior = false;
            this._availableProcessesList.View = System.Windows.Forms.View.Details;
            this._availableProcessesList.SelectedIndexChanged += new System.EventHandler(this._availableProcesssList_SelectedIndexChanged);
            this._availableProcessesList.DoubleClick += new System.EventHandler(this._availableProcessesList_DoubleClick);
            //
            // _nameColumn
            //
            resources.ApplyResources(this._nameColumn, "_nameColumn");
            //
            // _descriptionColumn
            //
            resources.ApplyResources(this._descriptionColumn, "_descriptionColumn");
            //
            // _closeButton
            //
            resources.ApplyResources(this._closeButton, "_closeButton");
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Name = "_closeButton";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            //
            // _startButton
            //
            resources.ApplyResources(this._startButton, "_startButton");
            this._startButton.Name = "_startButton";
            this._startButton.UseVisualStyleBackColor = true;
            this._startButton.Click += new System.EventHandler(this._startButton_Click);
            //
            // StartAvailableProcessForm
            //
            this.AcceptButton = this._startButton;
            this.CancelButton = this._closeButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._startButton);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._availableProcessesList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartAvailableProcessForm";
            this.ShowIcon = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.StartAvailableProcessForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StartAvailableProcessForm_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion Designer Generated Code

        private IContainer components = null;
        private ListView _availableProcessesList;
        private Button _closeButton;
        private Button _startButton;
        private ColumnHeader _nameColumn;
        private ColumnHeader _descriptionColumn;
    }
}
