/*
 * Hosts the shared search control in a docked desktop page and opens the process details form for
 * a double-clicked result. The reflection constructor only lays out the designer controls. The
 * PageDescription constructor also adds a bottom status bar, sets the page description and hands
 * the control its settings namespace. OnLoad subscribes the double-click handler and Dispose
 * removes it, so the page stops receiving the event once disposed.
 */
using Infragistics.Win.UltraWinStatusBar;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;
using PELMEDEX.Windows.Forms;
using System;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    [DockPage(
        Key = "{EBA57130-4C66-443B-9E1F-A933C35ADF60}", 
        Culture="en-US", 
        Caption="$PAGECAPTION_SEARCHPROCESSES",
        DefaultDockLocation = DefaultDockLocation.Left,
        HideOnStart = false,
        InitialTabGroup = "",
        InitialTabLocation = 0,
        ListInDockPageList = true,
        PageType = DockPageType.Integrated
    )]  
    public partial class SearchProcessesDockPage : DockPage, ISearchProcessesControlContainer
    {
        UltraStatusBar m_StatusBar;
        /// <summary>
        /// Kept apart from the form's namespace so that the docked page and the stand-alone form
        /// store their settings under different keys.
        /// </summary>
        private string m_SettingsNamespace = "ProcessAutomation\\SearchProcessesDockPage";

        #region Constructor(s)

        /// <summary>
        /// required because the DockPage is created via reflection.
        /// </summary>
        public SearchProcessesDockPage()
        {
            // No status bar is created here, so m_StatusBar stays null on this path.
            InitializeComponent();
        }

        public SearchProcessesDockPage(PageDescription pd)
        {
            InitializeComponent();

            this.SuspendLayout();

            // Currently it is required to create the status bar on the client side.  Normally
            // the status bar is set up from the Plug-In's manifest file.  Unfortunately, when
            // the Plug-In is integrating into a non-Interaction Client process, the Plug-In
            // doesn't know until runtime.

            m_StatusBar = new UltraStatusBar();

            // 
            // m_StatusBar
            // 
            this.m_StatusBar.Location = new System.Drawing.Point(0, 264);
            this.m_StatusBar.Name = "m_StatusBar";
            this.m_StatusBar.Size = new System.Drawing.Size(439, 23);
            this.m_StatusBar.SizeGripVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_StatusBar.TabIndex = 4;
            // Starts at zero results: the resource format string filled with 0.
            this.m_StatusBar.Text = string.Format(Properties.Resources.SEARCH_NUMBER_OF_RESULTS, 0);
            this.m_StatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;           
            this.Controls.Add(this.m_StatusBar);


            // The fill-docked control must sit in front of the bottom-docked status bar in
            // z-order, so it is docked last and fills only the space left above the bar.
            m_SearchProcessesControl.BringToFront();
            this.ResumeLayout(false);

            this.PageDescription = pd;

            m_SearchProcessesControl.SettingsNamespace = m_SettingsNamespace;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Dispose unsubscribes with a new delegate for the same method, which removes this one
            // because delegates compare by target and method.
            m_SearchProcessesControl.OnProcessDoubleClicked += new EventHandler<ProcessInstanceDataEventArgs>(m_SearchProcessesControl_OnProcessDoubleClicked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_SearchProcessesControl != null)
                {
                    m_SearchProcessesControl.OnProcessDoubleClicked -= new EventHandler<ProcessInstanceDataEventArgs>(m_SearchProcessesControl_OnProcessDoubleClicked);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Event handler(s)

        void m_SearchProcessesControl_OnProcessDoubleClicked(object sender, ProcessInstanceDataEventArgs e)
        {
            ProcessClientServices processAutomationClientServices;

            // Nothing happens when the row carries no data or no client services instance is
            // available.
            if (e.ProcessInstanceData != null && ProcessClientServices.TryGetInstance(out processAutomationClientServices))
            {
                try
                {
                    processAutomationClientServices.Forms.ProcessDetails.ShowForm(e.ProcessInstanceData.ProcessInstanceId);
                }
                catch (UserNotLicensedException ex)
                {
                    // A licensing failure becomes a message owned by this page instead of leaving
                    // the handler.
                    UserNotLicensedException.ShowUserNotLicensedMessage(this.GetWin32Window(), ex);
                }
            }
        }

        #endregion

        #region Public Properties
        public string StatusText
        {
            get
            {
                return m_StatusBar.Text;
            }
            set
            {
                m_StatusBar.Text = value;
            }
        }
        #endregion
    }
}
