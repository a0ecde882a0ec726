using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    partial class SearchProcessesForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SearchProcessesControl m_SearchProcessesControl1;
        private Button m_CloseButton;
        private Button m_AssociateButton;
        private Panel m_ButtonsPanel;
        private Label m_StatusLabel;
        private string m_SettingsNamespace = "ProcessAutomation\\SearchProcessesForm";

        #region Public member functions

        public SearchProcessesForm(Session session)
            : this(session, null)
        {
        }

        public SearchProcessesForm(Session session, Interaction interaction)
        {
            InitializeComponent();

            m_session = session;

            m_SearchProcessesControl1.Visible = true;
            m_SearchProcessesControl1.SettingsNamespace = m_SettingsNamespace;
            SetInteraction(interaction);
            m_StatusLabel.Text = string.Format(Properties.Resources.SEARCH_NUMBER_OF_RESULTS, 0);
            AcceptButton = m_SearchProcessesControl1.SearchButton;

            LoadWindowSettings();
        }

        private void SetInteraction(Interaction interaction)
        {
            if (interaction == null)
            {
                m_Interaction = null;
                _callIdKeyAttributeValue = null;
                _processInstanceIdAttributeValue = null;
            }
            else
            {
                m_Interaction = interaction;

                string callIdKeyAttributeValue;
                if (Desktop.ConnManager.Interactions.QueryWatchedAttribute(m_Interaction, "Eic_CallIdKey", out callIdKeyAttributeValue))
                {
                    _callIdKeyAttributeValue = callIdKeyAttributeValue;
                }
                else
                {
                    _callIdKeyAttributeValue = null;
                }

                string processInstanceIdAttributeValue;
                if (Desktop.ConnManager.Interactions.QueryWatchedAttribute(m_Interaction, "Eic_ProcessInstanceId", out processInstanceIdAttributeValue))
                {
                    _processInstanceIdAttributeValue = processInstanceIdAttributeValue;
                }
                else
                {
                    _processInstanceIdAttributeValue = null;
                }
            }
        }

        #endregion

        #region Overridden member functions

        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                m_session.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
            }

            m_SearchProcessesControl1.OnSearchButtonClicked += new EventHandler(m_SearchProcessesControl1_OnSearchButtonClicked);
            m_SearchProcessesControl1.OnSearchTextBoxEnter += new EventHandler(SearchProcessesControl1_OnSearchTextBoxEnter);
            m_SearchProcessesControl1.OnProcessDoubleClicked += new EventHandler<ProcessInstanceDataEventArgs>(m_SearchProcessesControl1_OnProcessDoubleClicked);
            m_SearchProcessesControl1.OnSelectedChanged += new EventHandler(m_SearchProcessesControl1_OnSelectedChanged);
            m_SearchProcessesControl1.OnGridEnterKeyPressed += new EventHandler(SearchProcessesControl1_OnGridEnterKeyPressed);

            if (m_Interaction != null && !String.IsNullOrEmpty(_callIdKeyAttributeValue))
            {
                // These controls are only visible when the SearchProcessesForm
                // is invoked via push-integration.
                m_AssociateButton.Visible = true;
                m_CloseButton.Text = Properties.Resources.CANCEL;
            }

            m_SearchProcessesControl1.Focus();

            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_session != null)
                {
                    m_session.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
                }
                if (m_SearchProcessesControl1 != null)
                {
                    m_SearchProcessesControl1.OnProcessDoubleClicked -= new EventHandler<ProcessInstanceDataEventArgs>(m_SearchProcessesControl1_OnProcessDoubleClicked);
                    m_SearchProcessesControl1.OnSelectedChanged -= new EventHandler(m_SearchProcessesControl1_OnSelectedChanged);
                    m_SearchProcessesControl1.OnSearchButtonClicked -= new EventHandler(m_SearchProcessesControl1_OnSearchButtonClicked);
                    m_SearchProcessesControl1.OnSearchTextBoxEnter -= new EventHandler(SearchProcessesControl1_OnSearchTextBoxEnter);
                    m_SearchProcessesControl1.OnGridEnterKeyPressed -= new EventHandler(SearchProcessesControl1_OnGridEnterKeyPressed);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            SaveWindowSettings();
            base.OnResizeEnd(e);
        }

        #endregion

        #region Private Member Functions

        private void SaveWindowSettings()
        {
            System.Text.StringBuilder windowSettings = new System.Text.StringBuilder();

            windowSettings.AppendFormat("Height={0};", Height.ToString());
            windowSettings.AppendFormat("Width={0};", Width.ToString());

            ProfileManager.SetValue(m_SettingsNamespace, "WindowSettings", windowSettings.ToString());
        }

        private void LoadWindowSettings()
        {
            string windowSetting = string.Empty;
            string height = string.Empty;
            string width = string.Empty;
            ProfileManager.GetValue(m_SettingsNamespace, "WindowSettings", out windowSetting);
            int x, y;

            string[] setting = windowSetting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            if (setting.Length == 2)
            {
                for (int i = 0; i < setting.Length; i++)
                {
                    string[] windowSize = setting[i].Split('=');
                    if (windowSize.Length == 2)
                    {
                        switch (windowSize[0].ToLower())
                        {
                            case "height":
                                {
                                    height = windowSize[1];
                                    break;
                                }
                            case "width":
                                {
                                    width = windowSize[1];
                                    break;
                                }
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(height) && !string.IsNullOrEmpty(width))
            {
                if (int.TryParse(height, out x) && int.TryParse(width, out y))
                {
                    ResizeWindow(x, y);
                }
            }
        }

        private void ResizeWindow(int height, int width)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ResizeWindowDelegate(ResizeWindow), new object[] { height, width });
                return;
            }

            Height = height;
            Width = width;
        }
       
        #endregion

        #region Private Windows Form Designer functions

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchProcessesForm));
            this.m_SearchProcessesControl1 = new PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses.SearchProcessesControl();
            this.m_CloseButton = new System.Windows.Forms.Button();
            this.m_AssociateButton = new System.Windows.Forms.Button();
            this.m_ButtonsPanel = new System.Windows.Forms.Panel();
            this.m_StatusLabel = new System.Windows.Forms.Label();
            this.m_ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SearchProcessesControl1
            // 
            this.m_SearchProcessesControl1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_SearchProcessesControl1, "m_SearchProcessesControl1");
            this.m_SearchProcessesControl1.MinimumSize = new System.Drawing.Size(147, 96);
            this.m_SearchProcessesControl1.Name = "m_SearchProcessesControl1";
            this.m_SearchProcessesControl1.SettingsNamespace = "ProcessAutomation\\SearchProcessesControl";
            // 
            // m_CloseButton
            // 
            resources.ApplyResources(this.m_CloseButton, "m_CloseButton");
            this.m_CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CloseButton.Name = "m_CloseButton";
            this.m_CloseButton.UseVisualStyleBackColor = true;
            this.m_CloseButton.Click += new System.EventHandler(this.m_CloseButton_Click);
            // 
            // m_AssociateButton
            // 
            resources.ApplyResources(this.m_AssociateButton, "m_AssociateButton");
            this.m_AssociateButton.Name = "m_AssociateButton";
            this.m_AssociateButton.UseVisualStyleBackColor = true;
            this.m_AssociateButton.Click += new System.EventHandler(this.m_AssociateButton_Click);
            // 
            // m_ButtonsPanel
            // 
            this.m_ButtonsPanel.BackColor = System.Drawing.SystemColors.Control;
            this.m_ButtonsPanel.Controls.Add(this.m_StatusLabel);
            this.m_ButtonsPanel.Controls.Add(this.m_CloseButton);
            this.m_ButtonsPanel.Controls.Add(this.m_AssociateButton);
            resources.ApplyResources(this.m_ButtonsPanel, "m_ButtonsPanel");
            this.m_ButtonsPanel.Name = "m_ButtonsPanel";
            // 
            // m_StatusLabel
            // 
            resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
            this.m_StatusLabel.Name = "m_StatusLabel";
            // 
            // SearchProcessesForm
            // 
            this.AcceptButton = this.m_AssociateButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.m_CloseButton;
            this.Controls.Add(this.m_SearchProcessesControl1);
            this.Controls.Add(this.m_ButtonsPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchProcessesForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchProcessesForm_FormClosing);
            this.m_ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
