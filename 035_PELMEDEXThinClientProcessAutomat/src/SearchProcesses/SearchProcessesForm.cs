/*
 * Shows one search window per session and reuses it on later requests, hiding it rather than
 * closing it when the user dismisses it. A static session tracker maps each session to its form.
 * ShowForm marshals onto the owner form's thread, and ShowFormInternal creates and registers the
 * form under a lock before showing it. When built with an interaction, the form reads its call id
 * key and process instance id attributes and shows an Associate button. That button hands the one
 * selected row to the association manager and calls Close once that succeeds. A dropped connection
 * calls CloseForm.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
// using PELMEDEX.ThinClient.Client.ClientLib;  needs: nothing of it is used here, and no assembly holds it yet
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    public partial class SearchProcessesForm : Form, ISearchProcessesControlContainer
    {
        delegate void ResizeWindowDelegate(int height, int width);

        /// <summary>
        /// Maps each session and type to one form; ShowFormInternal takes its SyncLock while
        /// looking up and registering.
        /// </summary>
        static SessionTracker<Type, SearchProcessesForm> s_sessionTracker = new SessionTracker<Type, SearchProcessesForm>();
        private Session m_session;
        private Interaction m_Interaction;
        private string _callIdKeyAttributeValue;
        private string _processInstanceIdAttributeValue;

        #region Public Properties

        public Interaction Interaction
        {
            get
            {
                return m_Interaction;
            }
        }

        public string StatusText
        {
            get
            {
                return m_StatusLabel.Text;
            }
            set
            {
                m_StatusLabel.Text = value;
            }
        }

        #endregion

        #region Public member functions

        /// <summary>
        /// Marshals onto the owner's UI thread first, so the form is created and shown there
        /// whatever thread calls this.
        /// </summary>
        public static void ShowForm(Session session, Form primeForm)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(new MethodInvoker(
                    delegate
                    {
                        SearchProcessesForm.ShowFormInternal(session, primeForm);
                    }));
            }
            else
            {
                SearchProcessesForm.ShowFormInternal(session, primeForm);
            }
        }

        public static void CloseForm(Session session)
        {
            if (session == null)
            {
                TraceTopics.ProcessAutomation.error("session is null.");
                throw new ArgumentException("session");
            }

            // Nothing is done when no form was registered for this session. Close raises
            // FormClosing, whose handler decides by close reason whether the form hides or closes.
            SearchProcessesForm processesForm = s_sessionTracker.GetInstance(session, typeof(SearchProcessesForm));
            if (processesForm != null)
            {
                if (processesForm.InvokeRequired)
                {
                    processesForm.BeginInvoke((MethodInvoker)processesForm.Close);
                }
                else
                {
                    processesForm.Close();
                }
            }
        }

        #endregion

        #region Private shared member functions

        private static void ShowFormInternal(Session session,
                                            Form primeForm)
        {
            SearchProcessesForm processesForm;
            bool firstRun = false;

            // Lookup and registration happen under one lock, so two calls for the same session
            // cannot each create a form.
            lock (s_sessionTracker.SyncLock)
            {
                processesForm = s_sessionTracker.GetInstance(session, typeof(SearchProcessesForm));

                if (processesForm == null)
                {
                    firstRun = true;

                    processesForm = new SearchProcessesForm(session);
                    s_sessionTracker.Register(session, typeof(SearchProcessesForm), processesForm);
                }
            }

            processesForm.Show(primeForm);
            // Centering only on creation leaves a reshown form where it was last placed.
            if (firstRun)
            {
                processesForm.CenterToParent();
            }
        }

        #endregion

        #region Event handler(s)

        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                // Only the Down state acts; any exception is traced instead of propagating into
                // the session's event raising.
                if (e.State == IceLib.Connection.ConnectionState.Down)
                {
                    CloseForm(m_session);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex);
            }
        }

        private void m_CloseButton_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void SearchProcessesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as application exit, are left uncancelled and the form
            // closes.
            switch (e.CloseReason)
            {
                case CloseReason.None:
                case CloseReason.UserClosing:
                    // Keep the form around so it can be shown again.
                    e.Cancel = true;
                    Hide();
                    break;
            }
        }

        private void m_SearchProcessesControl1_OnProcessDoubleClicked(object sender, ProcessInstanceDataEventArgs e)
        {
            ProcessClientServices processAutomationClientServices;

            if (e.ProcessInstanceData != null && ProcessClientServices.TryGetInstance(out processAutomationClientServices))
            {
                try
                {
                    processAutomationClientServices.Forms.ProcessDetails.ShowForm(e.ProcessInstanceData.ProcessInstanceId);
                }
                catch (UserNotLicensedException ex)
                {
                    UserNotLicensedException.ShowUserNotLicensedMessage(this.GetWin32Window(), ex);
                }
            }
        }

        private void m_AssociateButton_Click(object sender, EventArgs e)
        {
            // Association needs exactly one selected row, matching how OnSelectedChanged enables
            // the button.
            if (m_SearchProcessesControl1.SelectedRows.Count != 1)
            {
                return;
            }

            // The cast yields null if the row is not bound to ProcessInstanceData, and that null
            // is passed on.
            ProcessInstanceData processInstanceData = m_SearchProcessesControl1.SelectedRows[0].DataBoundItem as ProcessInstanceData;
            IProcessInteractionAssociationManager associationManager = ServiceLocator.Current.GetInstance<IProcessInteractionAssociationManager>();
            associationManager.AssociateAsync(this, m_Interaction, _callIdKeyAttributeValue, _processInstanceIdAttributeValue, processInstanceData, new OperationCompletedDelegate(AssociateAsync_Completed));
        }

        private void AssociateAsync_Completed(AssociationHelper helper)
        {
            // On failure the form stays open. On success Close is queued to the form's thread with
            // BeginInvoke, whichever thread runs this callback.
            if (helper.CompletedSuccessfully)
            {
                BeginInvoke(new MethodInvoker(
                    delegate
                    {
                        Close();
                    }));
            }
        }

        /// <summary>
        /// Entering the search box makes Enter run the search again.
        /// </summary>
        private void SearchProcessesControl1_OnSearchTextBoxEnter(object sender, EventArgs e)
        {
            if (AcceptButton != m_SearchProcessesControl1.SearchButton)
            {
                AcceptButton = m_SearchProcessesControl1.SearchButton;
            }
        }

        private void m_SearchProcessesControl1_OnSearchButtonClicked(object sender, EventArgs e)
        {
            // After the search button is clicked, Enter switches to associating, but only when the
            // Associate button is shown.
            if (m_AssociateButton.Visible && AcceptButton != m_AssociateButton)
            {
                AcceptButton = m_AssociateButton;
            }
        }

        private void m_SearchProcessesControl1_OnSelectedChanged(object sender, EventArgs e)
        {
            m_AssociateButton.Enabled = m_SearchProcessesControl1.SelectedRows.Count == 1;
        }

        private void SearchProcessesControl1_OnGridEnterKeyPressed(object sender, EventArgs e)
        {
            // Enter in the grid clicks Associate only after a search click has made it the accept
            // button.
            if (AcceptButton == m_AssociateButton)
            {
                AcceptButton.PerformClick();
            }
        }

        #endregion
    }
}
