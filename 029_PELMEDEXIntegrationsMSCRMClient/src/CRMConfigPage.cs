/*
 * Settings-dialog page that shows the MS CRM server and virtual directory (or the organization
 * name for a version 4.0 adapter) held in CAppContext.AppContext.CRMConfig, and lets the user test
 * the CRM link with a phone number. OnFormLoad fills the labels through UpdateForCRMSettings,
 * which enables the test group only when settings exist. Typing a number enables the Test button,
 * whose handler queries contacts and then leads through Wallet.Instance.crmAdapter and writes the
 * outcome to the results box.
 */
using PELMEDEX.Integrations.MSCRMClient.Properties;
using PELMEDEX.ThinClient;
using System;

namespace PELMEDEX.Integrations.MSCRMClient
{
    public partial class CRMConfigPage : PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage
    {
        public CRMConfigPage()
        {
            InitializeComponent();
        }

        #region Private Event Handlers

        void OnFormLoad(object sender, EventArgs e)
        {
            // Update the settings dialog with the CRM config info
            UpdateForCRMSettings();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// bHasSettings is true when either the server name or the virtual directory is non-empty;
        /// for example, server "crmhost" with an empty directory still counts. When it is false,
        /// the server and directory labels are hidden, the no-server message is shown and the test
        /// group is disabled.
        /// </summary>
        private void UpdateForCRMSettings()
        {
            TraceTopics.CRM_Main.status("Entering method UpdateForCRMSettings.");
            string sServer = CAppContext.AppContext.CRMConfig.CRMServerName;
            string sVirtDir = CAppContext.AppContext.CRMConfig.CRMVirtualDirectory;
            TraceTopics.CRM_Main.status("Server name: {}  Virtual Directory: {}.", sServer, sVirtDir);
            bool bHasSettings = ((sServer != null && sServer.Length > 0)
                              || (sVirtDir != null && sVirtDir.Length > 0));

            m_btnTest.Text = Strings.CRM_BUTTON_TEST;
            m_labelCRMServerNameStatic.Text = Strings.CRM_LABEL_SERVER;
            m_labelCRMVirtDirStatic.Text = Strings.CRM_LABEL_VIRTUAL_DIRECTORY;
            m_groupBoxConnectionTest.Text = Strings.CRM_GB_CONNECTION_VALIDATION;
            m_labelContactNumber.Text = Strings.CRM_LABEL_PHONE_NUMBER;
            m_groupBoxCrmInfo.Text = Strings.CRM_GB_MICROSOFT;
            m_labelNoServerInfo.Text = Strings.NO_CRM_SERVER_INFO_AVAILABLE_3_0;

            // For a version 4.0 adapter the second row shows the organization name instead of the
            // virtual directory, but bHasSettings is still computed from the server name and
            // virtual directory.
            if (Wallet.Instance.crmAdapter is CRMAdapter_v40)
            {
                m_labelCRMVirtDirStatic.Text = Strings.CRM_LABEL_ORGANIZATION;
                m_labelNoServerInfo.Text = Strings.NO_CRM_SERVER_INFO_AVAILABLE_4_0;
                m_labelCRMVirtDir.Text = CAppContext.AppContext.CRMConfig.CRMOrganizationName;
            }
            else m_labelCRMVirtDir.Text = CAppContext.AppContext.CRMConfig.CRMVirtualDirectory;

            TraceTopics.CRM_Main.status("Set the virtual directory textbox to: {}.", m_labelCRMVirtDir.Text);

            if( bHasSettings )
            {
                m_labelCRMServerName.Text = CAppContext.AppContext.CRMConfig.CRMServerName;
            }
            else
            {
                TraceTopics.CRM_Main.status("Server config is not defined.");
            }
            
            m_labelCRMServerName.Visible = bHasSettings;
            m_labelCRMServerNameStatic.Visible = bHasSettings;

            m_labelCRMVirtDir.Visible = bHasSettings;
            m_labelCRMVirtDirStatic.Visible = bHasSettings;

            m_labelNoServerInfo.Visible = !bHasSettings;

            m_groupBoxConnectionTest.Enabled = bHasSettings;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs the connection test. When called off the UI thread, it re-invokes itself on that
        /// thread and returns, so the work runs once and only on the UI thread.
        /// </summary>
        private void OnClick_BtnTest(object sender, EventArgs e)
        {
            // Verify we got called from the correct thread
            if (InvokeRequired)
            {
                Invoke(new EventHandler(OnClick_BtnTest), new object[] { sender, e });
                return;
            }

            // Init the results text box
            m_editResults.Text = string.Empty;

            try
            {
                // StoreErrors is turned on so that errors from the queries below can be read back
                // from StoredErrors.
                CRMAdapter adapter = Wallet.Instance.crmAdapter;

                // Enable error capturing during the test
                adapter.StoreErrors = true;

                // Get the raw phone number
                string strRawTN = Helpers.GetRawTN(m_editPhoneNbr.Text);

                TraceTopics.CRM_Main.status("Raw TN is {}", strRawTN);

                // If GetRawTN returns an empty string, nothing is queried and the results box
                // stays blank.
                if (strRawTN.Length > 0)
                {
                    // Build the Query phone number from the raw tn
                    string strQueryTN = Helpers.GetQueryTN(strRawTN);

                    TraceTopics.CRM_Main.note("TN Query is {}", strQueryTN);

                    // Query for contacts
                    string strHandle = adapter.QueryContactsByPhoneNbr(strQueryTN, new string[] { "contactid", "firstname", "lastname" });

                    TraceTopics.CRM_Main.note("Method QueryContactsByPhoneNbr completed.  Retsult is: {}", strHandle);

                    // See if the returned result holds no contacts
                    bool fNoContactMatch = false;

                    // The lead lookup runs only when a non-empty response has no contactid
                    // element. An empty response skips it and ends as the no-match message, and a
                    // response that is not valid XML throws and is reported by the catch block.
                    if (strHandle.Length > 0)
                    {
                        System.Xml.XmlDataDocument doc = new System.Xml.XmlDataDocument();
                        doc.LoadXml(strHandle);
                        System.Xml.XmlNodeList list = doc.GetElementsByTagName("contactid");
                        fNoContactMatch = (list.Count == 0);
                    }

                    // If the result held no contacts
                    // then look for a Lead match
                    if (fNoContactMatch)
                    {
                        strHandle = string.Empty;

                        // The passed in phonenumber expects the query phone number
                        string strURLLeadID = adapter.GetLeadIDByPhoneNbr(strQueryTN);

                        if (strURLLeadID.Length > 0)
                            strHandle = string.Format("{0} {1}", Strings.CRM_TEST_LEAD_ID, strURLLeadID);
                    }

                    // Report the results - if any
                    if (adapter.StoredErrors.Length > 0)
                    {
                        // Stored errors take precedence over any contact or lead result and
                        // replace it in the results box.
                        TraceTopics.CRM_Main.note("We got a stored error.  Error: {}", adapter.StoredErrors);
                        strHandle = adapter.StoredErrors + "\r\n";
                    }
                    else if (strHandle.Length.Equals(0))
                    {
                        strHandle = Strings.CRM_TEST_NO_MATCH;
                    }

                    m_editResults.Text = strHandle;
                }
                else
                {
                    TraceTopics.CRM_Main.note("The raw TN length is 0");
                }
            }
            catch (Exception ex)
            {
                TraceTopics.CRM_Main.exception(ex);
                // Any exception, including an XML parse failure, is shown as the failure text
                // followed by the exception message.
                m_editResults.Text = string.Format("{0} {1}", Strings.CRM_TEST_FAILURE, ex.Message);
            }
        }

        /// <summary>
        /// Keeps the Test button disabled while the phone number box is empty.
        /// </summary>
        private void m_editPhoneNbr_TextChanged(object sender, EventArgs e)
        {
            // Enable/disable the Test button
            m_btnTest.Enabled = (m_editPhoneNbr.Text != null && m_editPhoneNbr.Text.Length > 0) ? true : false;
        }

        #endregion
    }
}
