/*
 * Shows one window per session and interaction that hosts a script page, keeps its title, size and
 * enabled state in step with the interaction, and turns the user's close into a Hold request.
 * Callers on any thread use ShowForm, which checks its arguments and queues ShowFormInternal on
 * the prime form's UI thread. ShowFormInternal reuses or creates the form through the static
 * session tracker, stores the page data, shows the form and then sizes it to the page. Command,
 * attribute and connection events can come from other threads, so their handlers marshal onto the
 * UI thread with BeginInvoke before touching controls. Closes started by code go through
 * ProgrammaticClose, whose counter lets OnFormClosing tell them apart from the user's own close.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using PELMEDEX;
using PELMEDEX.Interop.Windows;
using PELMEDEX.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;

using PELMEDEX.ProcessAutomation.Forms.Types;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ProcessAutomation.Forms.Interface;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    public class ScriptPageViewerForm : Form
    {
        #region Public Constants
        public const string CLASS_NAME = "PELMEDEX.ThinClient.ProcessAutomation.ScriptPageViewerForm";
        #endregion Public Constants

        #region Private Constants
        /// <summary>
        /// Command id of the menu item that SetupSystemMenu appends to the window's system menu;
        /// WndProc matches WM_SYSCOMMAND messages against it.
        /// </summary>
        private const int SC_SHOW_PROCESS_DETAILS = 1234;
        #endregion Private Constants

        #region Private Variables (static)
        /// <summary>
        /// Maps each session and interaction id to its open form, so a second ShowForm for the same
        /// interaction updates the existing window instead of opening another. Dispose removes the
        /// entry again.
        /// </summary>
        static SessionTracker<InteractionId, ScriptPageViewerForm> s_sessionTracker = 
            new SessionTracker<InteractionId, ScriptPageViewerForm>();
        #endregion Private Variables (static)

        #region Private Variables (instance)
        /// <summary>
        /// Session the form was created for; its ConnectionStateChanged event is subscribed in the
        /// constructor and unsubscribed in Dispose.
        /// </summary>
        private Session _session;
        private PELMEDEX.ProcessAutomation.Forms.Runtime.ScriptPageViewer _scriptViewer;
        /// <summary>
        /// Null until the first SetScriptPageData call; ShowFormInternal sets it before Show, so
        /// the Load handler and everything after it can rely on it.
        /// </summary>
        private IScriptPageData _scriptPageData;
        /// <summary>
        /// Count of closes requested by code. While it is zero, OnFormClosing cancels a UserClosing
        /// close and tries a Hold instead; once ProgrammaticClose has raised it, such a close goes
        /// through.
        /// </summary>
        private int _programmaticCloseRequests;
        #endregion Private Variables (instance)

        #region Designer Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _widLabel;
        private System.Windows.Forms.Label _pidLabel;
        private System.Windows.Forms.Label _widDisplay;
        private System.Windows.Forms.Label _pidDisplay;
        private System.Windows.Forms.Label _interactionIdDisplay;
        private System.Windows.Forms.Label _interactionIdlabel;
        private System.Windows.Forms.Panel _scriptViewerPanel;
        private System.Windows.Forms.Label _pdidDisplay;
        private System.Windows.Forms.Label _pdidLabel;
        private System.Windows.Forms.Panel _scriptDetailsPanel;
        private System.Windows.Forms.Panel _contentPanel;
        #endregion Designer Variables

        #region Private Constructors
        private ScriptPageViewerForm(Session session)
        {
            InitializeComponent();
            // The details panel with the id labels is laid out by the designer but kept hidden.
            _scriptDetailsPanel.Visible = false;
            
            _session = session;

            _scriptPageData = null;

            _programmaticCloseRequests = 0;

            // The viewer is created here in code and fills the panel, so the page's size maps
            // directly onto the panel's size when SetScriptPageData_Xaml resizes the form.
            _scriptViewer = new ScriptPageViewer();
            _scriptViewer.Dock = DockStyle.Fill;
            _scriptViewer.TabStop = false;
            _scriptViewerPanel.Controls.Add(_scriptViewer);

            _session.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);

            // The close box is shown only to users allowed to hold, because a user's close is
            // turned into a Hold command rather than closing the window.
            ControlBox = HasPermissionToHold;
        }
        #endregion Private Constructors

        #region Overridden Methods
        protected override void Dispose(bool disposing)
        {
            // A new delegate with the same target and method removes the subscription made in the
            // constructor, so the session no longer keeps this form alive.
            _session.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);

            //
            // Remove the form from the session-form cache.
            //
            s_sessionTracker.Unregister(_session, _scriptPageData.Interaction.InteractionId);

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Overridden Methods

        #region Public Methods (static)
        /// <summary>
        /// Validates on the caller's thread, so bad arguments throw to the caller, then queues the
        /// real work with BeginInvoke and returns before the form is shown. A null session or prime
        /// form throws ArgumentException; missing page data, interaction or page instance id throws
        /// ArgumentNullException.
        /// </summary>
        public static void ShowForm(Session session, Form primeForm, IScriptPageData scriptPageData)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.ShowForm()"))
            {
                if (session == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'session' parameter is null.");
                    throw new ArgumentException("session");
                }

                if (primeForm == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'primeForm' parameter is null.");
                    throw new ArgumentException("primeForm");
                }

                if (scriptPageData == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'scriptPageData' parameter is null.");
                    throw new ArgumentNullException("scriptPageData");
                }

                if (scriptPageData.Interaction == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'scriptPageData' parameter does not specify a Interaction.");
                    throw new ArgumentNullException("scriptPageData.Interaction");
                }

                if (scriptPageData.PageInstanceId == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'scriptPageData' parameter does not specify a PageInstanceId.");
                    throw new ArgumentNullException("scriptPageData.PageInstanceId");
                }

                using (TraceTopics.ProcessAutomation.scope("Invoking ShowFormInternal() onto the UI thread."))
                {
                    // BeginInvoke runs the delegate on the thread that owns primeForm's handle,
                    // which is where the viewer form must be created and shown.
                    primeForm.BeginInvoke((MethodInvoker) delegate
                    {
                        ShowFormInternal(session, primeForm, scriptPageData);
                    });
                }
            }
        }
        #endregion Public Methods (static)

        #region Public Methods (static, private (to this form))

        /// <summary>
        /// Must run on the UI thread, as ShowForm arranges. The lookup and registration share the
        /// tracker's lock so two calls for one interaction cannot both create a form.
        /// </summary>
        public static void ShowFormInternal(Session session, Form primeForm, IScriptPageData scriptPageData)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.ShowFormInternal()"))
            {
                //
                // Create a new ScriptPageViewerForm if one does not exist yet for the interaction, and
                // register it.
                //
                ScriptPageViewerForm scriptPageViewerForm;
                InteractionId interactionId;
                lock (s_sessionTracker.SyncLock)
                {
                    interactionId = scriptPageData.Interaction.InteractionId;
                    scriptPageViewerForm = s_sessionTracker.GetInstance(session, interactionId);
                    if (scriptPageViewerForm != null)
                    {
                        TraceTopics.ProcessAutomation.note("A ScriptPageViewerForm instance already exists for interaction {}.",
                            interactionId);
                    }
                    else
                    {
                        TraceTopics.ProcessAutomation.note("Creating a new ScriptPageViewerForm instance for interaction {}.",
                            interactionId);
                        scriptPageViewerForm = new ScriptPageViewerForm(session);
                        s_sessionTracker.Register(session, scriptPageData.Interaction.InteractionId, scriptPageViewerForm);
                    }
                }

                //
                // Update the data of the ScriptPageViewerForm.
                //
                scriptPageViewerForm.SetScriptPageData(scriptPageData);

                //
                // Show the form if it is not already visible.
                //
                if (scriptPageViewerForm.Visible)
                {
                    TraceTopics.ProcessAutomation.note("The ScriptPageViewerForm is already visible.");
                }
                else
                {
                    TraceTopics.ProcessAutomation.note("Showing the ScriptPageViewerForm.");
                    scriptPageViewerForm.Show(primeForm);
                }

                //
                // Autoresize and autopostion the ScriptPageViewerForm.
                //
                scriptPageViewerForm.ConfigureForScriptPageData(scriptPageData);
            }
        }
        #endregion Public Methods (static, private (to this form))

        #region Public Methods (instance, private (to this form))

        /// <summary>
        /// Stores the data, refreshes the caption and subscribes to the interaction's attribute
        /// changes so the caption follows later description changes.
        /// </summary>
        private void SetScriptPageData(IScriptPageData scriptPageData)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.SetScriptPageData()"))
            {
                _scriptPageData = scriptPageData;
                TraceTopics.ProcessAutomation.note("Setting the ScriptPageData for interaction '{}'.",
                    _scriptPageData.Interaction.InteractionId);
                UpdateCaption();
                _scriptPageData.Interaction.AttributesChanged += new EventHandler<AttributesEventArgs>(Interaction_AttributesChanged);
            }
        }

        #endregion Public Methods (instance, private (to this form))

        /// <summary>
        /// Reads the hold permission from the user settings on each access. It is false when the
        /// lookup fails or yields a null or empty array, and true only when the first value equals
        /// Permissions.VALUE_TRUE.
        /// </summary>
        private static bool HasPermissionToHold
        {
            get
            {
                string[] value;
                bool result = ConnManager.UserSettings.UserSettingsGetValue
                (
                    Permissions.ALLOW_ACTION_HOLD,
                    out value
                );

                if ( ! result || value == null || value.Length < 1 )
                {
                    return false;
                }

                return value[0] == Permissions.VALUE_TRUE;
            }
        }       

        #region Event Handlers (private (to this form))
        /// <summary>
        /// Only a change to the work item description affects the caption, so other attribute
        /// changes are ignored.
        /// </summary>
        private void Interaction_AttributesChanged(object sender, AttributesEventArgs e)
        {
            if (e.InteractionAttributeNames.Contains(WorkItemInteractionAttributeName.WorkItemDescription))
            {
                UpdateCaption();
            }
        }

        /// <summary>
        /// Attribute events can arrive off the UI thread; in that case the method queues itself
        /// onto the UI thread and returns, and the queued call does the work.
        /// </summary>
        private void UpdateCaption()
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.UpdateCaption()"))
            {
                //
                // Make sure we're on the UI thread before making any GUI changes.
                //
                if (InvokeRequired)
                {
                    TraceTopics.ProcessAutomation.verbose("Reinvoking UpdateCaption() onto UI thread.");
                    BeginInvoke((MethodInvoker) delegate { UpdateCaption(); });
                    return;
                }

                string description;
                // A watched interaction shows its live work item description; otherwise the
                // description carried by the page data is used.
                if (_scriptPageData.Interaction.IsWatching())
                {
                    description = _scriptPageData.Interaction.WorkItemDescription;
                }
                else
                {
                    description = _scriptPageData.Description;
                }
                // The title bar resource is formatted with the interaction id as argument 0 and
                // the description as argument 1.
                string caption = String.Format(
                    Properties.Resources.ScriptPageViewerForm_TitleBar,
                    _scriptPageData.Interaction.InteractionId,
                    description);
                Text = caption;
                TraceTopics.ProcessAutomation.verbose("Caption changed: {}.", caption);
            }
        }

        #endregion Event Handlers (private (to this form))

        #region Public Methods (instance, private (to this form))
        /// <summary>
        /// Only XAML child lists are supported; any other list type is logged and throws
        /// InvalidOperationException.
        /// </summary>
        private void ConfigureForScriptPageData(IScriptPageData scriptPageData)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.ConfigureForScriptPageData()"))
            {
                PageControlListType childrenListType = scriptPageData.ChildrenListType;
                switch (childrenListType)
                {
                    case PageControlListType.Xaml:
                        SetScriptPageData_Xaml(scriptPageData);
                        break;
                    default:
                        TraceTopics.ProcessAutomation.error("Unrecognized page control list type '{}'.", childrenListType.ToString());
                        InvalidOperationException exception = new InvalidOperationException("Unrecognized page control list type.");
                        throw exception;
                }
            }
        }

        /// <summary>
        /// Puts the single page control into the viewer, then grows or shrinks the form by the
        /// difference between the page and the panel, clamps to the working area and, on one
        /// monitor, moves the form back on screen. With more or fewer than one child the viewer
        /// page is cleared and the form is left as it is.
        /// </summary>
        private void SetScriptPageData_Xaml(IScriptPageData scriptPageData)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.SetScriptPage_Xaml()"))
            {
                int childCount = scriptPageData.Children.Count;
                if (childCount != 1)
                {
                    TraceTopics.ProcessAutomation.error("Exactly one child was expected, but there are {} children.", childCount);
                    ScriptViewerControl.Page = null;
                    return;
                }

                IScriptPageControl scriptPageControl = scriptPageData.Children[0] as IScriptPageControl;
                                
                ScriptViewerControl.Page = scriptPageControl;

                // A NaN width or height means the page sets no size in that direction, so the
                // difference is 0 and the form keeps its size there. Example: panel 400 wide, page
                // 500 wide gives 400 - 500 = -100, so a 420 wide form wants 420 + 100 = 520.
                int widthDifference = double.NaN.Equals(scriptPageControl.Width) ? 0 : _scriptViewerPanel.Width - (int)scriptPageControl.Width;
                int heightDifference = double.NaN.Equals(scriptPageControl.Height) ? 0 : _scriptViewerPanel.Height - (int)scriptPageControl.Height;

                int desiredWidth = Width - widthDifference;
                int desiredHeight = Height - heightDifference;
                TraceTopics.ProcessAutomation.verbose("Desired size of the ScriptPageViewerForm is {} x {}.", 
                    desiredWidth, desiredHeight);

                // The desired size is capped at the working area, so a page larger than the screen
                // gets a window no larger than the screen.
                if (desiredWidth > SystemInformation.WorkingArea.Width) 
                {
                    desiredWidth = SystemInformation.WorkingArea.Width;
                    TraceTopics.ProcessAutomation.verbose("Reducing the ScriptPageViewerForm width to {} to fit within the working area.",
                        desiredWidth);
                }

                if (desiredHeight > SystemInformation.WorkingArea.Height)
                {
                    TraceTopics.ProcessAutomation.verbose("Reducing the ScriptPageViewerForm height to {} to fit within the working area.",
                        desiredHeight);
                    desiredHeight = SystemInformation.WorkingArea.Height;
                }

                // When neither dimension changes the method returns here, so relocation below runs
                // only after an actual resize.
                if (desiredWidth != Width || desiredHeight != Height)
                {
                    TraceTopics.ProcessAutomation.note("Resizing the ScriptPageViewerForm to {} x {}.", desiredWidth, desiredHeight);
                    // MaximumSize is cleared to 0 x 0, meaning no limit, so the previous cap
                    // cannot stop the form from growing; it is then fixed to the new size so the
                    // user cannot enlarge it.
                    MaximumSize = new Size(0, 0);
                    Size = new Size(desiredWidth, desiredHeight);
                    MaximumSize = Size;
                }
                else
                {
                    TraceTopics.ProcessAutomation.verbose("Not relocating the ScriptPageViewerForm; its size has not changed.");
                    return;
                }

                // Positions are only corrected on a single monitor, where the primary working area
                // is the whole usable screen.
                if (SystemInformation.MonitorCount != 1)
                {
                    TraceTopics.ProcessAutomation.verbose("Not relocating the ScriptPageViewerForm; there are multiple monitors.");
                    return;
                }

                int desiredLeft = Left;
                // If the right edge passes the working area, the form is moved left just enough to
                // end at its right edge. Example: right 1280, Left 1000, Width 400 gives 1280 -
                // 400 = 880.
                if (Left + Width > SystemInformation.WorkingArea.Right)
                {
                    desiredLeft = SystemInformation.WorkingArea.Right - Width;
                    TraceTopics.ProcessAutomation.verbose("Shifting the ScriptPageViewerForm left to {} to fit within the working area.",
                        desiredLeft);
                }

                int desiredTop = Top;
                // Same rule for the bottom edge: the form moves up so its bottom lines up with the
                // working area's bottom.
                if (Top + Height > SystemInformation.WorkingArea.Bottom)
                {
                    desiredTop = SystemInformation.WorkingArea.Bottom - Height;
                    TraceTopics.ProcessAutomation.verbose("Shifting the ScriptPageViewerForm up to {} to fit within the working area.",
                        desiredTop);
                }

                if (desiredLeft != Left || desiredTop != Top)
                {
                    TraceTopics.ProcessAutomation.note("Relocating the ScriptPageViewerForm to {} , {}.", desiredLeft, desiredTop);
                    Location = new Point(desiredLeft, desiredTop);
                }
            }
        }

        #endregion Public Methods (instance, private (to this form))

        #region Event Handlers (private (to this form))
        /// <summary>
        /// Runs once, during the first Show. It hooks the command events that disable and re-enable
        /// the viewer, closes at once if the interaction is already disconnected, and adds the
        /// system menu item. Any exception is logged and not rethrown, so a failure here does not
        /// stop the form from loading.
        /// </summary>
        private void ScriptPageViewerForm_Load(object sender, EventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.ScriptPageViewerForm_Load()"))
            {
                try
                {
                    ScripterServices scripterServices = ScripterServices.GetInstance(_session, _scriptPageData.Interaction.InteractionId);
                    scripterServices.PageServices.Commands.CommandRequestSent += new EventHandler<CommandSentEventArgs>(Commands_CommandRequestSent);
                    scripterServices.PageServices.Commands.CommandRequestCompleted += new EventHandler<CommandCompletedEventArgs>(Commands_CommandRequestCompleted);

                    if (_scriptPageData.Interaction.IsDisconnected)
                    {
                        TraceTopics.ProcessAutomation.scope("Closing the ScriptPageViewerForm because interaction {} is disconnected.",
                            _scriptPageData.Interaction.InteractionId);
                        ProgrammaticClose();
                    }

                    SetupSystemMenu();
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex);
                }
            }
        }

        /// <summary>
        /// Uses the window handle, so it must run after the handle exists, which is the case during
        /// Load. The new item carries SC_SHOW_PROCESS_DETAILS as its command id.
        /// </summary>
        private void SetupSystemMenu()
        {
            Win32.AppendMenu(Win32.GetSystemMenu(Handle, false).ToInt32(), Win32.MF_STRING, SC_SHOW_PROCESS_DETAILS, Properties.Resources.ACTION_SHOW_PROCESS_DETAILS_SHORT);
        }

        /// <summary>
        /// The base handler runs first for every message. Afterwards the custom system menu command
        /// opens the process details for the interaction's process instance. If
        /// ProcessClientServices is not available nothing happens, and an unlicensed user gets the
        /// licensing message instead.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc (ref m);

            if (_scriptPageData != null && m.Msg == Win32.WM_SYSCOMMAND)
            {
                if (m.WParam.ToInt32() == SC_SHOW_PROCESS_DETAILS)
                {
                    ProcessClientServices processClientServices;
                    if (ProcessClientServices.TryGetInstance(out processClientServices))
                    {
                        try
                        {
                            processClientServices.Forms.ProcessDetails.ShowForm(_scriptPageData.Interaction.ProcessInstanceId);
                        }
                        catch (UserNotLicensedException usrNoLicEx)
                        {
                            UserNotLicensedException.ShowUserNotLicensedMessage(ControlReference.GetWin32Window(this),usrNoLicEx);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disables the viewer while a command is in flight so the user cannot act on the page
        /// until the reply comes. The handler may run off the UI thread and then re-queues itself
        /// with the same arguments.
        /// </summary>
        private void Commands_CommandRequestSent(object sender, CommandSentEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.Commands_CommandRequestSent()"))
            {
                if (InvokeRequired)
                {
                    using (TraceTopics.ProcessAutomation.scope("Invoking Commands_CommandRequestSent() onto the UI thread."))
                    {
                        BeginInvoke(new EventHandler<CommandSentEventArgs>(Commands_CommandRequestSent), sender, e);
                    }
                    return;
                }

                // The form can be closed and disposed between the event and the queued call
                // running on the UI thread, so the control is touched only while the form still
                // exists.
                if (IsDisposed)
                {
                    TraceTopics.ProcessAutomation.note("No need to disable the ScriptViewer control because the form is already disposed.");
                    return;
                }

                TraceTopics.ProcessAutomation.note("Disabling the ScriptViewer control.");
                _scriptViewer.Enabled = false;
            }
        }

        /// <summary>
        /// Re-enables the viewer when the command finishes, after the same thread and disposal
        /// checks as the sent handler. A cancelled command or an error shows a message box over the
        /// current prime form; a successful command shows nothing.
        /// </summary>
        private void Commands_CommandRequestCompleted(object sender, CommandCompletedEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.Commands_CommandRequestCompleted()"))
            {
                if (InvokeRequired)
                {
                    using (TraceTopics.ProcessAutomation.scope("Invoking Commands_CommandRequestCompleted() onto the UI thread."))
                    {
                        BeginInvoke(new EventHandler<CommandCompletedEventArgs>(Commands_CommandRequestCompleted), sender, e);
                    }
                    return;
                }


                if (IsDisposed)
                {
                    TraceTopics.ProcessAutomation.note("No need to re-enable the ScriptViewer control because the form is already disposed.");
                    return;
                }

                TraceTopics.ProcessAutomation.note("Enabling the ScriptViewer control.");

                _scriptViewer.Enabled = true;

                if (e.Cancelled)
                {
                    TraceTopics.ProcessAutomation.note("Showing 'Command Cancelled' message box.");
                    LocalizedMessageBox.Show(ScripterServices.CurrentPrimeForm,
                        PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ScriptPageViewerForm_CommandCancelled_Message,
                        PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ScriptPageViewerForm_CommandCancelled_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                }
                else if(e.Error != null)
                {
                    TraceTopics.ProcessAutomation.exception(e.Error, "Showing 'Error Executing Command' message box.");
                    // The error's Message text is put into the resource format string for the
                    // message box.
                    string message = string.Format(Properties.Resources.ScriptPageViewerForm_CommandError_MessageFormat, e.Error.Message);
                    LocalizedMessageBox.Show(ScripterServices.CurrentPrimeForm,
                        message,
                        PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ScriptPageViewerForm_CommandError_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Closes the form registered for the interaction, if there is one; when none is found it
        /// only logs. A null session or id throws ArgumentException.
        /// </summary>
        public static void CloseForm(Session session, InteractionId interactionId)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.CloseForm()"))
            {
                if (session == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'session' parameter is null.");
                    throw new ArgumentException("session");
                }

                if (interactionId == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'interactionId' parameter is null.");
                    throw new ArgumentException("interactionId");
                }

                ScriptPageViewerForm scriptPageViewerForm = s_sessionTracker.GetInstance(session, interactionId);

                if (scriptPageViewerForm == null)
                {
                    TraceTopics.ProcessAutomation.note("There is no ScriptPageViewerForm to close for interaction {}.", interactionId);
                    return;
                }
                
                TraceTopics.ProcessAutomation.note("Closing ScriptPageViewerForm for interaction {}.", interactionId);
                // Going through ProgrammaticClose raises the counter first, so OnFormClosing lets
                // this close through instead of turning it into a Hold.
                scriptPageViewerForm.ProgrammaticClose();
                Toaster.Instance.RequestUpdate();
            }
        }

        /// <summary>
        /// Form.Close() also reports CloseReason.UserClosing, so the counter is what tells a close
        /// started by code from the user's close box. A user's close is always cancelled and, if
        /// allowed, becomes a Hold request; closes for other reasons are not touched.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.OnFormClosing()"))
            {
                TraceTopics.ProcessAutomation.note("The ScriptPageViewerForm is being requested to close for reason '{}'.",
                    e.CloseReason.ToString());
                switch (e.CloseReason)
                {
                    case CloseReason.UserClosing:
                        if (_programmaticCloseRequests == 0)
                        {
                            e.Cancel = true;

                            // Without permission the close is still cancelled; the window simply
                            // stays open.
                            if ( ! HasPermissionToHold )
                            {
                                TraceTopics.ProcessAutomation.note("Cannot send the Hold command because the use does nt have permission.");
                                break;
                            }

                            // Is a command currently being processed?
                            ScripterServices scripterServices = ScripterServices.GetInstance(_session, _scriptPageData.Interaction.InteractionId);

                            // Some other command might be already pending request servicing or response handling
                            if(scripterServices.PageServices.Commands.CommandPending)
                            {
                                TraceTopics.ProcessAutomation.note("Cannot send the Hold command because there is already another pending command.");
                                break;
                            }

                            ProcessClientServices processClientServices;
                            if (ProcessClientServices.TryGetInstance(out processClientServices))
                            {
                                // The form is passed along with the scripter services when the
                                // Hold is sent. A second Hold is not sent while another command is
                                // pending.
                                processClientServices.SendHoldCommand(scripterServices, this);
                            }
                            else
                            {
                                TraceTopics.ProcessAutomation.note("Cannot send the Hold command because because ProcessClientServices was not found.");
                            }
                        }
                        break;
                }

                using (TraceTopics.ProcessAutomation.scope("Calling base OnFormClosing() method."))
                {
                    // The base call raises the FormClosing event, so subscribers see the Cancel
                    // value set above.
                    base.OnFormClosing(e);
                }
            }
        }
        #endregion Event Handlers (private (to this form))

        #region Public Methods (instance)
        /// <summary>
        /// The counter is raised before Close so that OnFormClosing sees it even when Close runs
        /// later on the UI thread. Interlocked keeps the increment correct when called from a
        /// non-UI thread.
        /// </summary>
        private void ProgrammaticClose()
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.ProgrammaticClose()"))
            {
                Interlocked.Increment(ref _programmaticCloseRequests);
                if (InvokeRequired)
                {
                    using (TraceTopics.ProcessAutomation.scope("Invoking Close() onto UI thread."))
                    {
                        // Off the UI thread, Close is queued with BeginInvoke and this method
                        // returns before the form has closed.
                        BeginInvoke((MethodInvoker) delegate { Close();});
                    }
                }
                else
                {
                    using (TraceTopics.ProcessAutomation.scope("Calling Close() on current thread."))
                    {
                        Close();
                    }
                }
            }
        }
        #endregion Public Methods (instance)

        #region Public Properties (instance)
        /// <summary>
        /// Gives access to the hosted viewer; SetScriptPageData_Xaml sets its Page through this
        /// property.
        /// </summary>
        public ScriptPageViewer ScriptViewerControl
        {
            get
            {
                return _scriptViewer;
            }
        }
        #endregion Public Properties (instance)

        #region Event Handlers (instance, private (to this form))
        /// <summary>
        /// A dropped connection closes the form by code, so the user is not asked to hold.
        /// Exceptions are logged and not rethrown so the session's event raising goes on.
        /// </summary>
        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ScriptPageViewerForm.Session_ConnectionStateChanged()"))
            {
                try
                {
                    if (e.State == IceLib.Connection.ConnectionState.Down)
                    {
                        TraceTopics.ProcessAutomation.note("Closing the ScriptPageViewerForm because the connection is down.");
                        ProgrammaticClose();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex);
                }
            }
        }
        #endregion Private Event Handlers
        
        /// <summary>
        /// Builds the id labels, the details panel and the content panel, takes their layout from
        /// the form's resources and wires the Load handler; the viewer itself is added later in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptPageViewerForm));
            this._widLabel = new System.Windows.Forms.Label();
            this._pidLabel = new System.Windows.Forms.Label();
            this._widDisplay = new System.Windows.Forms.Label();
            this._pidDisplay = new System.Windows.Forms.Label();
            this._interactionIdDisplay = new System.Windows.Forms.Label();
            this._interactionIdlabel = new System.Windows.Forms.Label();
            this._scriptViewerPanel = new System.Windows.Forms.Panel();
            this._pdidDisplay = new System.Windows.Forms.Label();
            this._pdidLabel = new System.Windows.Forms.Label();
            this._scriptDetailsPanel = new System.Windows.Forms.Panel();
            this._contentPanel = new System.Windows.Forms.Panel();
            this._scriptDetailsPanel.SuspendLayout();
            this._contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _widLabel
            // 
            resources.ApplyResources(this._widLabel, "_widLabel");
            this._widLabel.Name = "_widLabel";
            // 
            // _pidLabel
            // 
            resources.ApplyResources(this._pidLabel, "_pidLabel");
            this._pidLabel.Name = "_pidLabel";
            // 
            // _widDisplay
            // 
            this._widDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._widDisplay, "_widDisplay");
            this._widDisplay.Name = "_widDisplay";
            // 
            // _pidDisplay
            // 
            this._pidDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._pidDisplay, "_pidDisplay");
            this._pidDisplay.Name = "_pidDisplay";
            // 
            // _interactionIdDisplay
            // 
            this._interactionIdDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._interactionIdDisplay, "_interactionIdDisplay");
            this._interactionIdDisplay.Name = "_interactionIdDisplay";
            // 
            // _interactionIdlabel
            // 
            resources.ApplyResources(this._interactionIdlabel, "_interactionIdlabel");
            this._interactionIdlabel.Name = "_interactionIdlabel";
            // 
            // _scriptViewerPanel
            // 
            resources.ApplyResources(this._scriptViewerPanel, "_scriptViewerPanel");
            this._scriptViewerPanel.Name = "_scriptViewerPanel";
            // 
            // _pdidDisplay
            // 
            this._pdidDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._pdidDisplay, "_pdidDisplay");
            this._pdidDisplay.Name = "_pdidDisplay";
            // 
            // _pdidLabel
            // 
            resources.ApplyResources(this._pdidLabel, "_pdidLabel");
            this._pdidLabel.Name = "_pdidLabel";
            // 
            // _scriptDetailsPanel
            // 
            this._scriptDetailsPanel.Controls.Add(this._interactionIdDisplay);
            this._scriptDetailsPanel.Controls.Add(this._pdidDisplay);
            this._scriptDetailsPanel.Controls.Add(this._widLabel);
            this._scriptDetailsPanel.Controls.Add(this._pdidLabel);
            this._scriptDetailsPanel.Controls.Add(this._widDisplay);
            this._scriptDetailsPanel.Controls.Add(this._pidDisplay);
            this._scriptDetailsPanel.Controls.Add(this._interactionIdlabel);
            this._scriptDetailsPanel.Controls.Add(this._pidLabel);
            resources.ApplyResources(this._scriptDetailsPanel, "_scriptDetailsPanel");
            this._scriptDetailsPanel.Name = "_scriptDetailsPanel";
            // 
            // _contentPanel
            // 
            this._contentPanel.Controls.Add(this._scriptViewerPanel);
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Name = "_contentPanel";
            // 
            // ScriptPageViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._scriptDetailsPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScriptPageViewerForm";
            this.Load += new System.EventHandler(this.ScriptPageViewerForm_Load);
            this._scriptDetailsPanel.ResumeLayout(false);
            this._scriptDetailsPanel.PerformLayout();
            this._contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
