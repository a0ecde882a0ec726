/*
 * Shows a modal prompt that the workspace is locked by a given user on another computer, letting
 * the user exit (Cancel) or confirm closing the other instance (OK). The constructor subscribes to
 * the session service's Disconnected event, whose handler closes the form with Cancel on the UI
 * thread. The close button asks for confirmation first, and only a Yes answer closes the form with
 * OK.
 */
namespace PELMEDEX.ProcessAutomation.Workspace
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using PELMEDEX.Cafe.Interface.Services;
    using PELMEDEX.ProcessAutomation.Interface;

    using PELMEDEX.Cafe.Interface.Connection;
    using PELMEDEX.ProcessAutomation.Core;

    #endregion

    public partial class WorkspaceLockedPrompt : Form
    {
        private string _Computer;
        private readonly IProcessAutomationService _PAS =
            ServicesManager.Get<IProcessAutomationService>(true);

        private readonly IICSessionService _SessionService =
            ServicesManager.Get(typeof(IICSessionService), true) as IICSessionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceLockedPrompt"/> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="computer">The computer.</param>
        public WorkspaceLockedPrompt(string userId, string computer)
        {
            // The subscription is removed only inside the disconnect handler.
            _SessionService.Disconnected += _SessionService_Disconnected;

            InitializeComponent();

            _Computer = computer;
            // A null or empty computer name is formatted as an empty string.
            labelBody.Text = String.Format(Properties.Resources.WorkspaceLockedPrompt_Body,
                                           userId,
                                           (String.IsNullOrEmpty(_Computer) ? String.Empty : _Computer));
        }

        /// <summary>
        /// Handles the Disconnected event of the _SessionService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PELMEDEX.Cafe.Interface.Connection.ConnectionStateEventArgs"/> instance containing the event data.</param>
        private void _SessionService_Disconnected(object sender, ConnectionStateEventArgs e)
        {
            // Posting to the UI synchronization context makes the unsubscribe and close run on the
            // UI thread rather than on the thread raising the event.
            UISyncContextResolver.Post(delegate(object o)
            {
                _SessionService.Disconnected -= _SessionService_Disconnected;
                // Cancel matches the Exit button's result, so a disconnect reads to callers like
                // choosing Exit.
                DialogResult = DialogResult.Cancel;
                Close();
            }, null);
        }

        private void buttonLogout_Click(object sender, EventArgs e)
        {   
            if (_PAS.ShowMessage(
                    null,
                    String.Format(Properties.Resources.WorkspaceLockedPrompt_Close_Other_Instance,
                        (String.IsNullOrEmpty(_Computer) ? String.Empty : _Computer)),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1)
                == DialogResult.Yes)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // The designer gives this button a DialogResult of OK; resetting it to None keeps
                // the modal prompt open when the user answers No.
                DialogResult = DialogResult.None;
            }
        }
    }
}
