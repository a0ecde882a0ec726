using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
// using PELMEDEX.Alerting;  // binds nothing in the tree
using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Common.Win32;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Controls;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Login;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.Rules.UI;
using PELMEDEX.ThinClient.Resources;
// using PELMEDEX.ThinClient.ClientTypes.Strings;  // binds nothing in the tree
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Plugins;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.Services;
using  PELMEDEX.ThinClient.ProcessAutomation;
using PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses;
using PELMEDEX.IceLib.ProcessAutomation;

// Reviewed for localization 3/20/2008

namespace PELMEDEX.ThinClient.MainForm
{
    public class MainForm : PrimeForm, IConnManagerCallback, IConnManagerStationChanged
    {
        private static readonly string MESSAGEBOX_TITLE = Localization.LoadString("DIALOG_TITLE");

        private static readonly string CONN_DOWN_MEMO_NAME = "ConnectionDownReason";
        private delegate void MainFormInitialize_Delegate();
        private List<AMainMenuHandler> _mainMenuExtenders = new List<AMainMenuHandler>();

        #region Main Menu Constants (DO NOT LOCALIZE)

        private const int MF_SEPARATOR = 0x800;
        private const int MF_STRING = 0x0;
        private const int ID_EXIT = 1000;
        private const string PROCESSES_MENU = "processesMenu";
        private const string ALL_PROCESSES_MENU_ITEM = "allProcessesMenuItem";
        private const string PROCESSES_MRU_SEPARATOR_MENU_ITEM = "mruSeparator";
        private const string SEARCH_PROCESSES_MENU_ITEM = "searchProcessesMenuItem";

        #endregion

        #region Control declarations

        private ToolStripMenuItem _menuFile;
        private ToolStripMenuItem _menuView;
        private ToolStripMenuItem _menuitemNewEmail;
        private ToolStripMenuItem _menuOptions;
        private ToolStripMenuItem _menuitemConfig;
        private MenuStripEx _mainmenu;
        private ToolStripMenuItem _menuitemRules;
        private ToolStripMenuItem _menuitemClose;
        private ToolStripMenuItem _menuitemExit;
        private ToolStripMenuItem _menuitemConnect;
        private ToolStripMenuItem _menuitemDisconnect;
        private ToolStripSeparator _seperator2;
        private ToolStripMenuItem _menuitemChangeStation;
        private ToolStripMenuItem _menuitemResponseManagement;
        private volatile bool _bTryingToExit;     // Indicates whether the user is exiting, minimizing, or closing all forms and should 
                                                  // just close.  If the user hits the X on the main window, this is true, but hitting the
                                                  // X on a different form will not be true.
        private ToolStripMenuItem _menuitemDialPad;
        private MemoStripItem _memoStripItem;
        private ToolStripMenuItem _menuHelp;
        private ToolStripMenuItem _menuitemHelpTopics;
        private ToolStripMenuItem _menuitemHelpIndex;
        private ToolStripMenuItem _menuitemAbout;
        private ToolStripMenuItem _menuitemViewActiveCamps;
        private ToolStripMenuItem _menuitemWorkgroupActivation;
        private System.ComponentModel.IContainer components;
        private ToolStripMenuItem _menuHelpTips;
        private ToolStripMenuItem _menuHelpOperator;
        private ToolStripMenuItem _menuHelpI3;
        private ToolStripSeparator _seperator6;
        private ToolStripMenuItem _menuHelpI3Home;
        private ToolStripMenuItem _menuHelpI3Support;
        private ToolStripMenuItem _menuHelpI3Community;
        private ToolStripMenuItem _menuHelpI3Feedback;
        private ToolStripSeparator menuItem1;
        private ToolStripSeparator _seperator7;
        private ToolStripMenuItem _menuEdit;
        private ToolStripMenuItem _menuitemPages;
        private ToolStripSeparator menuItem2;
        private ToolStripSeparator _separatorWorkgroupActivation;
        private ToolStripMenuItem lockClientPages;
        private ClientCore _clientcore;
        private ToolStripMenuItem _menuitemChangePassword;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator softPhoneSeparator;
        private ToolStripMenuItem audioTuningToolStripMenuItem;
        private ToolStripMenuItem provisioningToolStripMenuItem;
        private ToolStripMenuItem _menuItemReminders;
        private ToolStripSeparator toolStripSeparator2;

        private System.Windows.Forms.StatusStrip _statusStrip;

        private PELMEDEX.ThinClient.MainForm.DotNetClientDockArea _dockcomps;
        
        #endregion 

        bool _bMinimizeOnClose = true;
        public MainForm()
        {
            this.InitializeComponent();
            // required for Windows 7 - Do not remove the following line.
            ToolStripManager.VisualStylesEnabled = false;

        } // CTOR


        public MainForm(System.Collections.ArrayList pluginParameters)
        {
            using (TraceTopics.ThinClient.scope("PELMEDEX.ThinClient.MainForm ctor"))
            {	
                TraceTopics.ThinClient.status("Processing splash screen");

                if (MainApp.ShowSplashScreen)
                {
                    SplashScreen.Display(null, Localization.LoadString("PRODUCT_NAME"));
                }
            
                // The hibernation service is created before the window's components. It is given
                // this form as its owner.
                HibernationServiceProvider.HibernationService = new HibernationService(this);
                
                // Create the prime UI
                this.InitializeComponent();
                // required for Windows 7 - Do not remove the following line.
                ToolStripManager.VisualStylesEnabled = false;

                // Initialize the client now that we have authenticated
                // (this function must be called in order to initialize client settings/config.js)
                ProfileManager.Initialize("Desktop Default");

                // Determine whether the form should be minimized in the notification area
                this._bMinimizeOnClose = LocalSettings.GetConfigValue("MinimizeOnClose", true);

                //Set icons for Taskbar and Title bar
                this.Icon = PELMEDEX.ThinClient.Resources.Misc.ClientAppIcon;

                // Create the system menu
                this.InitializeSystemMenu();

                TraceTopics.ThinClient.status("Creating client status bar");
                this._statusStrip.Items.Add(new PELMEDEX.ThinClient.Login.ConnectionStripItem());
                this._statusStrip.Items.Add(new PELMEDEX.ThinClient.Login.StationStripItem());
                this._statusStrip.Items.Add(new VoicemailStripItem());

                // Add the memo 
                this._memoStripItem = new MemoStripItem();
                this._statusStrip.Items.Add(this._memoStripItem);
                this._statusStrip.Items.Add(new ProblemReporterPanel());

                // Add cut copy paste; focus events won't fire; we will manually call this
                TraceTopics.ThinClient.status("Add cut copy paste menus");
                // Wiring the Edit menu's cut, copy and paste happens in that object's constructor,
                // so no reference to it is kept.
                new ClipboardToolStripMenuItems(this._menuEdit, this);

                // Register to listen for Win+Key combo for screen pops
                TraceTopics.ThinClient.status("Registering hot keys with Windows");
                // Modifier 8 is the Windows key, so this registers Win+C under id 1. Dispose
                // unregisters the same id. If registration fails, start-up carries on and only a
                // warning is traced.
                bool bHotKeyState = PInvoke.RegisterHotKey(this.Handle, 1, 8, (uint)Keys.C);
                if (bHotKeyState)
                {
                    TraceTopics.ThinClient.note("MainForm.MainForm registered Win+C hotkey");
                }
                else
                {
                    TraceTopics.ThinClient.warning("MainForm.MainForm failed to register Win+C hotkey");
                }

                if (ConnManager.OperatorConsole)
                {
                    this.Text = Localization.LoadString("OPERATOR_TITLE");
                }
                
                // Set the UI visibility of the sip menu items.
                this.SetSipMenuItemsVisibility(ConnManager.DocSettings.SIPSoftphone);
                
                // Add a handler to monitor for changes in the SIP Configuration
                ConnManager.DocSettings.SIPSoftphoneChanged += new EventHandler(DocSettings_SIPSoftphoneChanged);
            }
        } // MainForm ctor

        #region Access from other forms

        /// <summary>
        /// Sets the visibility and enabled status of the New Email menu item
        /// </summary>
        private void SetNewEmailInteractionVisibility()
        {
            // Visibility can be recalculated from connection callbacks on other threads, so the
            // work is posted to the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.SetNewEmailInteractionVisibility));
            }
            else
            {
                // New E-mail is shown only when e-mail is licensed, the user belongs to an
                // outbound e-mail workgroup, and Outlook integration is not configured. It is
                // enabled under the same condition.
                bool visible = ConnManager.IsLicensedForMediaType(SupportedMedia.Email) 
                                && AdvancedOutboundEmailHelper.Instance.IsOutboundEmailWorkgroupMember
                                && !ConnManager.IsConfiguredForOutlookIntegration;

                TraceTopics.Interactions.note("Visibility of new email interaction {}", visible);
                _menuitemNewEmail.Visible = visible; // if visible == false, this will subsequently hide the secondary inc menu
                _menuitemNewEmail.Enabled = visible;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Creates the ToolStrip for the main menu and initializes all of the
        /// associated UI event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._mainmenu = new MenuStripEx();
            this._menuFile = new ToolStripMenuItem();
            this._menuitemConnect = new ToolStripMenuItem();
            this._menuitemDisconnect = new ToolStripMenuItem();
            this._menuitemChangeStation = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this._menuitemNewEmail = new ToolStripMenuItem();
            this._menuitemChangePassword = new ToolStripMenuItem();
            this._seperator2 = new ToolStripSeparator();
            this._menuitemClose = new ToolStripMenuItem();
            this._menuitemExit = new ToolStripMenuItem();
            this._menuEdit = new ToolStripMenuItem();
            this._menuView = new ToolStripMenuItem();
            this._menuitemDialPad = new ToolStripMenuItem();
            this._menuitemViewActiveCamps = new ToolStripMenuItem();
            this._menuitemResponseManagement = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this._menuItemReminders = new ToolStripMenuItem();
            this._menuOptions = new ToolStripMenuItem();
            this._menuitemRules = new ToolStripMenuItem();
            this._menuitemPages = new ToolStripMenuItem();
            this._menuitemConfig = new ToolStripMenuItem();
            this.menuItem2 = new ToolStripSeparator();
            this.lockClientPages = new ToolStripMenuItem();
            this._separatorWorkgroupActivation = new ToolStripSeparator();
            this._menuitemWorkgroupActivation = new ToolStripMenuItem();
            this.softPhoneSeparator = new ToolStripSeparator();
            this.audioTuningToolStripMenuItem = new ToolStripMenuItem();
            this.provisioningToolStripMenuItem = new ToolStripMenuItem();
            this._menuHelp = new ToolStripMenuItem();
            this._menuitemHelpTopics = new ToolStripMenuItem();
            this._menuitemHelpIndex = new ToolStripMenuItem();
            this._seperator7 = new ToolStripSeparator();
            this._menuHelpTips = new ToolStripMenuItem();
            this._menuHelpOperator = new ToolStripMenuItem();
            this.menuItem1 = new ToolStripSeparator();
            this._menuHelpI3 = new ToolStripMenuItem();
            this._menuHelpI3Home = new ToolStripMenuItem();
            this._menuHelpI3Support = new ToolStripMenuItem();
            this._menuHelpI3Community = new ToolStripMenuItem();
            this._menuHelpI3Feedback = new ToolStripMenuItem();
            this._seperator6 = new ToolStripSeparator();
            this._menuitemAbout = new ToolStripMenuItem();
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._dockcomps = new PELMEDEX.ThinClient.MainForm.DotNetClientDockArea();
            this._mainmenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainmenu
            // 
            this._mainmenu.ClickThrough = true;
            this._mainmenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuFile,
            this._menuEdit,
            this._menuView,
            this._menuOptions,
            this._menuHelp});

            resources.ApplyResources(this._mainmenu, "_mainmenu");
            this._mainmenu.Name = "_mainmenu";

            //
            // _menuFile
            //
            this._menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuitemConnect,
            this._menuitemDisconnect,
            this._menuitemChangeStation,
            this.toolStripSeparator1,
            this._menuitemNewEmail,
            this._menuitemChangePassword,
            this._seperator2,
            this._menuitemClose,
            this._menuitemExit});

            this._menuFile.Name = "_menuFile";
            resources.ApplyResources(this._menuFile, "_menuFile");
            this._menuFile.DropDownOpened += new System.EventHandler(this.OnFileMenuPopup);
            // 
            // _menuitemConnect
            // 
            this._menuitemConnect.Name = "_menuitemConnect";
            resources.ApplyResources(this._menuitemConnect, "_menuitemConnect");
            this._menuitemConnect.Click += new System.EventHandler(this.OnMenuConnect);
            // 
            // _menuitemDisconnect
            // 
            this._menuitemDisconnect.Name = "_menuitemDisconnect";
            resources.ApplyResources(this._menuitemDisconnect, "_menuitemDisconnect");
            this._menuitemDisconnect.Click += new System.EventHandler(this.OnMenuDisconnect);
            // 
            // _menuitemChangeStation
            // 
            this._menuitemChangeStation.Name = "_menuitemChangeStation";
            resources.ApplyResources(this._menuitemChangeStation, "_menuitemChangeStation");
            this._menuitemChangeStation.Click += new System.EventHandler(this.OnMenuChangeStation);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // _menuitemNewEmail
            // 
            this._menuitemNewEmail.Name = "_menuitemNewEmail";
            resources.ApplyResources(this._menuitemNewEmail, "_menuitemNewEmail");
            this._menuitemNewEmail.Click += new System.EventHandler(this.OnCreateNewEmail);
            //
            // _menuitemChangePassword
            //
            this._menuitemChangePassword.Name = "_menuitemChangePassword";
            resources.ApplyResources(this._menuitemChangePassword, "_menuitemChangePassword");
            this._menuitemChangePassword.Click += new System.EventHandler(this.OnMenuChangePassword);
            // 
            // _seperator2
            // 
            this._seperator2.Name = "_seperator2";
            resources.ApplyResources(this._seperator2, "_seperator2");
            // 
            // _menuitemClose
            // 
            this._menuitemClose.Name = "_menuitemClose";
            resources.ApplyResources(this._menuitemClose, "_menuitemClose");
            this._menuitemClose.Click += new System.EventHandler(this.OnMenuClose);
            // 
            // _menuitemExit
            // 
            this._menuitemExit.Name = "_menuitemExit";
            resources.ApplyResources(this._menuitemExit, "_menuitemExit");
            this._menuitemExit.Click += new System.EventHandler(this.OnMenuExit);

            //
            // _menuEdit
            //
            this._menuEdit.Name = "_menuEdit";
            resources.ApplyResources(this._menuEdit, "_menuEdit");
            //
            // _menuView
            //
            this._menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuitemDialPad,
            this._menuitemViewActiveCamps,
            this._menuitemResponseManagement,
            this.toolStripSeparator2,
            this._menuItemReminders});

            this._menuView.Name = "_menuView";
            resources.ApplyResources(this._menuView, "_menuView");
            this._menuView.DropDownOpened += new System.EventHandler(this.OnPopupViewMenu);
            // 
            // _menuitemDialPad
            // 
            this._menuitemDialPad.Name = "_menuitemDialPad";
            resources.ApplyResources(this._menuitemDialPad, "_menuitemDialPad");
            this._menuitemDialPad.Click += new System.EventHandler(this.OnViewDialPad);
            //
            // _menuitemViewActiveCamps
            //
            this._menuitemViewActiveCamps.Name = "_menuitemViewActiveCamps";
            resources.ApplyResources(this._menuitemViewActiveCamps, "_menuitemViewActiveCamps");
            this._menuitemViewActiveCamps.Click += new System.EventHandler(this.OnViewCamps);

            //
            // _menuitemResponseManagement
            //
            this._menuitemResponseManagement.Name = "_menuitemResponseManagement";
            resources.ApplyResources(this._menuitemResponseManagement, "_menuitemResponseManagement");
            this._menuitemResponseManagement.Click += new System.EventHandler(this.OnShowResponseManagement);

            //
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            //
            // _menuItemReminders
            // 
            this._menuItemReminders.Name = "_menuItemReminders";
            resources.ApplyResources(this._menuItemReminders, "_menuItemReminders");
            this._menuItemReminders.Click += new System.EventHandler(this.OnShowReminders);
            // 
            // _menuOptions
            // 
            this._menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuitemRules,
            this._menuitemPages,
            this._menuitemConfig,
            this.menuItem2,
            this.lockClientPages,
            this._separatorWorkgroupActivation,
            this._menuitemWorkgroupActivation,
            this.softPhoneSeparator,
            this.audioTuningToolStripMenuItem,
            this.provisioningToolStripMenuItem});

            this._menuOptions.Name = "_menuOptions";
            resources.ApplyResources(this._menuOptions, "_menuOptions");
            this._menuOptions.DropDownOpened += new System.EventHandler(this.OnPopupOptions);
            // 
            // _menuitemRules
            // 
            this._menuitemRules.Name = "_menuitemRules";
            resources.ApplyResources(this._menuitemRules, "_menuitemRules");
            this._menuitemRules.Click += new System.EventHandler(this.OnViewRules);
            //
            // _menuitemPages
            // 
            this._menuitemPages.Name = "_menuitemPages";
            resources.ApplyResources(this._menuitemPages, "_menuitemPages");
            this._menuitemPages.Click += new System.EventHandler(this._menuitemPages_Click);
            // 
            // _menuitemConfig
            // 
            this._menuitemConfig.Name = "_menuitemConfig";
            resources.ApplyResources(this._menuitemConfig, "_menuitemConfig");
            this._menuitemConfig.Click += new System.EventHandler(this.OnOptionsConfiguration);
            // 
            // menuItem2
            // 
            this.menuItem2.Name = "menuItem2";
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // lockClientPages
            // 
            this.lockClientPages.Name = "lockClientPages";
            resources.ApplyResources(this.lockClientPages, "lockClientPages");
            this.lockClientPages.Click += new System.EventHandler(this.clientPagesLocked_Click);
            //
            // _separatorWorkgroupActivation
            //
            this._separatorWorkgroupActivation.Name = "_separatorWorkgroupActivation";
            resources.ApplyResources(this._separatorWorkgroupActivation, "_separatorWorkgroupActivation");
            //
            // _menuitemWorkgroupActivation
            //
            this._menuitemWorkgroupActivation.Name = "_menuitemWorkgroupActivation";
            resources.ApplyResources(this._menuitemWorkgroupActivation, "_menuitemWorkgroupActivation");
            this._menuitemWorkgroupActivation.Click += new System.EventHandler(this.OnWorkgroupActivation);
            // 
            // softPhoneSeparator
            // 
            this.softPhoneSeparator.Name = "softPhoneSeparator";
            resources.ApplyResources(this.softPhoneSeparator, "softPhoneSeparator");
            // 
            // audioTuningToolStripMenuItem
            // 
            this.audioTuningToolStripMenuItem.Name = "audioTuningToolStripMenuItem";
            resources.ApplyResources(this.audioTuningToolStripMenuItem, "audioTuningToolStripMenuItem");
            this.audioTuningToolStripMenuItem.Click += new System.EventHandler(this.audioTuningToolStripMenuItem_Click);
            // 
            // provisioningToolStripMenuItem
            // 
            this.provisioningToolStripMenuItem.Name = "provisioningToolStripMenuItem";
            resources.ApplyResources(this.provisioningToolStripMenuItem, "provisioningToolStripMenuItem");
            this.provisioningToolStripMenuItem.Click += new System.EventHandler(this.provisioningToolStripMenuItem_Click);

            // 
            // _menuHelp
            // 
            this._menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuitemHelpTopics,
            this._menuitemHelpIndex,
            this._seperator7,
            this._menuHelpTips,
            this._menuHelpOperator,
            this.menuItem1,
            this._menuHelpI3,
            this._seperator6,
            this._menuitemAbout});

            this._menuHelp.Name = "_menuHelp";
            resources.ApplyResources(this._menuHelp, "_menuHelp");
            this._menuHelp.DropDownOpened += new System.EventHandler(this.OnHelpMenuPopup);
            // 
            // _menuitemHelpTopics
            // 
            this._menuitemHelpTopics.Name = "_menuitemHelpTopics";
            resources.ApplyResources(this._menuitemHelpTopics, "_menuitemHelpTopics");
            this._menuitemHelpTopics.Click += new System.EventHandler(this.OnHelpTopics);
            // 
            // _menuitemHelpIndex
            // 
            this._menuitemHelpIndex.Name = "_menuitemHelpIndex";
            resources.ApplyResources(this._menuitemHelpIndex, "_menuitemHelpIndex");
            this._menuitemHelpIndex.Click += new System.EventHandler(this.OnHelpIndex);
            // 
            // _seperator7
            // 
            this._seperator7.Name = "_seperator7";
            resources.ApplyResources(this._seperator7, "_seperator7");
            // 
            // _menuHelpTips
            // 
            this._menuHelpTips.Name = "_menuHelpTips";
            resources.ApplyResources(this._menuHelpTips, "_menuHelpTips");
            this._menuHelpTips.Click += new System.EventHandler(this.OnHelpTips);
            // 
            // _menuHelpOperator
            // 
            this._menuHelpOperator.Name = "_menuHelpOperator";
            resources.ApplyResources(this._menuHelpOperator, "_menuHelpOperator");
            this._menuHelpOperator.Click += new System.EventHandler(this.OnHelpOperator);
            // 
            // menuItem1
            // 
            this.menuItem1.Name = "menuItem1";
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // _menuHelpI3
            // 
            this._menuHelpI3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuHelpI3Home,
            this._menuHelpI3Support,
            this._menuHelpI3Community,
            this._menuHelpI3Feedback});

            this._menuHelpI3.Name = "_menuHelpI3";
            resources.ApplyResources(this._menuHelpI3, "_menuHelpI3");
            // 
            // _menuHelpI3Home
            // 
            this._menuHelpI3Home.Name = "_menuHelpI3Home";
            resources.ApplyResources(this._menuHelpI3Home, "_menuHelpI3Home");
            this._menuHelpI3Home.Click += new System.EventHandler(this.OnHelpI3Home);
            // 
            // _menuHelpI3Support
            // 
            this._menuHelpI3Support.Name = "_menuHelpI3Support";
            resources.ApplyResources(this._menuHelpI3Support, "_menuHelpI3Support");
            this._menuHelpI3Support.Click += new System.EventHandler(this.OnHelpI3Support);
            // 
            // _menuHelpI3Community
            // 
            this._menuHelpI3Community.Name = "_menuHelpI3Community";
            resources.ApplyResources(this._menuHelpI3Community, "_menuHelpI3Community");
            this._menuHelpI3Community.Click += new System.EventHandler(this.OnHelpI3Community);
            // 
            // _menuHelpI3Feedback
            // 
            this._menuHelpI3Feedback.Name = "_menuHelpI3Feedback";
            resources.ApplyResources(this._menuHelpI3Feedback, "_menuHelpI3Feedback");
            this._menuHelpI3Feedback.Click += new System.EventHandler(this.OnHelpI3Feedback);
            // 
            // _seperator6
            // 
            this._seperator6.Name = "_seperator6";
            resources.ApplyResources(this._seperator6, "_seperator6");
            // 
            // _menuitemAbout
            // 
            this._menuitemAbout.Name = "_menuitemAbout";
            resources.ApplyResources(this._menuitemAbout, "_menuitemAbout");
            this._menuitemAbout.Click += new System.EventHandler(this.OnHelpAbout);
            // 
            // _statusStrip
            // 
            resources.ApplyResources(this._statusStrip, "_statusStrip");
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.ShowItemToolTips = true;
            // 
            // _dockcomps
            // 
            this._dockcomps.AllowDockBottom = true;
            this._dockcomps.AllowDockLeft = true;
            this._dockcomps.AllowDockRight = true;
            this._dockcomps.AllowDockTop = true;
            resources.ApplyResources(this._dockcomps, "_dockcomps");
            this._dockcomps.Name = "_dockcomps";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._dockcomps);
            this.Controls.Add(this._statusStrip);
            this.Controls.Add(this._mainmenu);
            this.MainMenuStrip = this._mainmenu;
            this.Name = "MainForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this._mainmenu.ResumeLayout(false);
            this._mainmenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region MainMenu Plugins - Added 1/14/2010

        /// <summary>
        /// Gets a ToolStripItem suitable for use a The MainMenu of the main window. If the caption
        /// specified matches a previously retrieved ToolStripItem that is still contained on 
        /// the MainMenu the same ToolStripItem is returned, otherwise a new ToolStripItem is
        /// created and added to the MainMenu.  To access the child ToolStripItems (such as those
        /// found on the dropdown menu), just access the DropDownItems Property on the returned 
        /// ToolStripItem.
        /// 
        /// WARNING: You should use the returned ToolStripItem just as you would any other ToolStripItem 
        ///          as far as accessing its properties and methods; however, no attempt is made (at this
        ///          time) to retain the event handlers added to any events found on the ToolStripItem if 
        ///          you decide to manually remove the returned ToolStripItem from the MainMenu by means
        ///          other than calling RemoveMainMenuItem.
        /// </summary>
        /// <param name="menuCaption">The caption that will be used for this menu in the MainMenu</param>
        /// <returns></returns>
        public ToolStripMenuItem AddMainMenuItem(string menuCaption)
        {
            // A null or empty caption returns null rather than a menu.
            if (string.IsNullOrEmpty(menuCaption))
            {
                TraceTopics.ThinClient.status("No menu caption specified, no ToolStripItem created");
                return null;
            }
            
            // The menu strip may only be changed on the UI thread, so calls from other threads are
            // rejected instead of being marshalled.
            if (InvokeRequired == true)
            {
                throw new System.InvalidOperationException("AddMainMenuItem must be called from the UI thread");
            }

            try
            {
                // Check for existing
                foreach (ToolStripItem item in _mainmenu.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    // The caption is matched case-insensitively, so "Tools" and "TOOLS" return the
                    // same item. A built-in menu with a matching caption can be returned as well.
                    if ( menuItem != null && string.Compare(menuCaption, item.Text, true) == 0)
                    {
                        TraceTopics.ThinClient.note("Found existing ToolStripItem, returning it");
                        return menuItem;
                    }
                }

                // Create a new one and insert it before menuHelp
                ToolStripMenuItem newItem = new ToolStripMenuItem(menuCaption);
                // New plugin menus go just before Help, so Help stays last.
                _mainmenu.Items.Insert(_mainmenu.Items.IndexOf(this._menuHelp), newItem);

                TraceTopics.ThinClient.note("Created new ToolStripItem");
                return newItem;
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.warning("An error occurred while finding or creating a main menu item, continuing: {}", ex.Message);
                return null;
            }
        }
        
        /// <summary>
        /// Removes the ToolStripItem specified that was previously obtained by calling AddMainMenuItem
        /// </summary>
        /// <param name="menuCaption">The caption (text) that is visible in the MainMenu</param>
        public void RemoveMainMenuItem(string menuCaption)
        {
            if (string.IsNullOrEmpty(menuCaption))
            {
                TraceTopics.ThinClient.status("No menu caption specified, no ToolStripItem removed");
                return;
            }

            if (InvokeRequired == true)
            {
                throw new System.InvalidOperationException("RemoveMainMenuItem must be called from the UI thread");
            }

            try
            {
                foreach (ToolStripItem item in _mainmenu.Items)
                {
                    // Built-in menus are never removed, even if their caption matches. Only the
                    // first matching item is removed, and the loop then breaks so the collection
                    // is not enumerated again after a change.
                    if (string.Compare(menuCaption, item.Text, true) == 0 && !IsStandardMenuItem(item))
                    {
                        TraceTopics.ThinClient.note("Found existing ToolStripItem, removing it");
                        _mainmenu.Items.Remove(item);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.warning("An error occurred while removing a main menu item, continuing: {}", ex.Message);
            }
        }

        private bool IsStandardMenuItem(ToolStripItem item)
        {
            return item == _menuFile ||
                   item == _menuEdit ||
                   item == _menuView ||
                   item == _menuOptions ||
                   item == _menuHelp;
        }

        #endregion

        /// <summary>
        /// Sets the visibility of the menu items related to SIP functionality.  
        /// This SHOULD follow the soft phone setting in the config.
        /// </summary>
        /// <param name="visible">Indicates whether the sip menu items should be made visible.</param>
        private void SetSipMenuItemsVisibility(bool visible)
        {
            this.softPhoneSeparator.Visible = visible;
            this.audioTuningToolStripMenuItem.Visible = visible;
            this.provisioningToolStripMenuItem.Visible = visible;
        }

        /// <summary>
        /// Handles changes of the soft phone setting by updating the sip menu items.
        /// </summary>
        private void DocSettings_SIPSoftphoneChanged(object sender, EventArgs e)
        {
            this.SetSipMenuItemsVisibility(ConnManager.DocSettings.SIPSoftphone);
        }

        /// <summary>
        /// Handles the event for when the soft phone needs to start the audio tuning wizard
        /// </summary>
        private void audioTuningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A softphone object is created and disposed for each wizard run. A failure is traced
            // and reported in a message box instead of being thrown.
            using (PELMEDEX.Client.Common.SIPSoftPhone m_softPhone = new PELMEDEX.Client.Common.SIPSoftPhone())
            {
                try
                {
                    m_softPhone.LaunchAudioTuningWizard(PrimeForm.Form.Handle);
                }
                catch (Exception ex)
                {
                    TraceTopics.ThinClient.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_AUDIO_TUNING_WIZARD"), MESSAGEBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handles the click event for when the soft phone needs to start the provisioning wizard.
        /// </summary>
        private void provisioningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (PELMEDEX.Client.Common.SIPSoftPhone m_softPhone = new PELMEDEX.Client.Common.SIPSoftPhone())
            {
                try
                {
                    m_softPhone.LaunchAutoProvisionWizard(PrimeForm.Form.Handle);
                }
                catch (Exception ex)
                {
                    TraceTopics.ThinClient.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_PROVISION_WIZARD"), MESSAGEBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #region Main menu handlers

        /// <summary>
        /// Handles the click event for when the user wants to display the dial pad.
        /// </summary>
        private void OnViewDialPad(object sender, EventArgs e)
        {
                PageDescription pd = PageDescription.CreateDialPadPageDescription();
                ClientDockArea.AddPageForPageDescriptionToAllAreas(pd);
                ClientDockArea.ActivateAllDialPads();
        }

        /// <summary>
        /// Handles the click event for when the user wants to view the client configuration.
        /// </summary>
        private void OnOptionsConfiguration(object sender, EventArgs e)
        {
            TraceTopics.ThinClient.note("MainForm.OnOptionsConfiguration");
            using (new Hourglass(this))
            {
                PELMEDEX.ThinClient.Config.SettingsMain.ShowSettingsDialog(this, "", "", null);
            }
        }

        /// <summary>
        /// Handles the click event for when the user wants to show the reminders window.
        /// </summary>
        private void OnShowReminders(object sender, EventArgs e)
        {
            var reminderFormService = ServiceLocator.Current.GetInstance<IReminderFormService>();

            if (null != reminderFormService)
            {
                reminderFormService.Show();
            }
            else
            {
                TraceTopics.ThinClient.warning("No IReminderFormService retrieved from the service locator. Not showing the reminders window!");
            }
        }

        /// <summary>
        /// Handles the event when the user is about to view the Options menu. Prepares
        /// the menu before showing the dropdown.
        /// </summary>
		private void OnPopupOptions(object sender, EventArgs e)
        {
			// Configuration and Pages are shown only if the settings dialog may be displayed, and
			// they are enabled only while connected. Rules also requires personal rules to be
			// available.
			_menuitemConfig.Visible = PELMEDEX.ThinClient.Config.SettingsMain.CanDisplayDialog();
            _menuitemConfig.Enabled = ConnManager.Up;
            _menuitemRules.Enabled = ConnManager.Up && PersonalRules.AreAvailableForUse;
            _menuitemPages.Visible = PELMEDEX.ThinClient.Config.SettingsMain.CanDisplayDialog();
            _menuitemPages.Enabled = ConnManager.Up;
		}

        /// <summary>
        /// Handles the click event for when the user wants to view personal rules
        /// </summary>
		private void OnViewRules(object sender, EventArgs e)
        {
            RulesMain.ShowRulesMain(this); 
        }

        /// <summary>
        /// Closes the main form.
        /// </summary>
		private void OnMenuClose(object sender, EventArgs e)
        {
		    TraceTopics.ThinClient.note("MainForm.OnMenuClose");
            this.Close();
		}

        /// <summary>
        /// Handles the click event of the Exit menuitem.
        /// </summary>
		private void OnMenuExit(object sender, EventArgs e)
        {
		    TraceTopics.ThinClient.note("MainForm.OnMenuExit");
            this.Exit();
        }

        /// <summary>
        /// Handles the event when the user views the File menu. Used to configure
        /// the items in the menu before showing it.
        /// </summary>
		private void OnFileMenuPopup(object sender, EventArgs e)
        {
			bool bConnected = ConnManager.Up;
            bool bConnecting = ConnManager.ConnectionInProgress;
			// While a connection attempt is in progress, all four items are disabled. This stops a
			// second connect or a disconnect mid-attempt.
			this._menuitemChangeStation.Enabled = bConnected && !bConnecting;
            this._menuitemDisconnect.Enabled = bConnected && !bConnecting;
			this._menuitemConnect.Enabled = !bConnected && !bConnecting;
            this._menuitemChangePassword.Enabled = bConnected && !bConnecting;
		}

        /// <summary>
        /// Handles the click event for the Connect menu item.
        /// </summary>
		private void OnMenuConnect(object sender, EventArgs e)
        {
            TraceTopics.ThinClient.note("MainForm.OnMenuConnect");

            // An existing but down connection reopens the reconnect dialog. Otherwise a fresh
            // connect dialog is shown, and its callback checks the password.
            if (ConnManager.Valid)
            {
                ReconnectDialog.CreateCommonInstance();
            }
            else
            {
                ConnectDialog.CreateCommonInstance(true, this.ConnectBackgroundCallback);
            }
		}

		/// <summary>
        /// Called after the connection has been established from the connect dialog to see if 
        /// the password needs to be changed.
        /// </summary>
        public void ConnectBackgroundCallback()
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker custAction = new MethodInvoker(this.ConnectBackgroundCallback);
                    BeginInvoke(custAction);
                    return;
                }

                if (ConnManager.Up)
                {
                    ChangePasswordDialog.ChangePasswordType changeType = ChangePasswordDialog.IsChangePasswordRequired();

                    // A required change for a timeout or a workstation forces the change dialog,
                    // which disconnects if the change fails. Otherwise only the expiry-warning
                    // check runs.
                    if ((changeType == ChangePasswordDialog.ChangePasswordType.Expired)
                        || (changeType == ChangePasswordDialog.ChangePasswordType.MustChange))
                    {
                        ChangePasswordDialog changeDialog = new ChangePasswordDialog();
                        changeDialog.ChangeType = changeType;
                        changeDialog.DisconnectIfFail = true;
                        changeDialog.ShowDialog(this);
                    }
                    else
                    {
                        Security sec = new Security(ConnManager.IceLibSession);
                        PasswordExpiredDialog.CheckPasswordExpiredEnteredNagPeriod(sec, true, this);
                    }
                }
            }
            catch(Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "MainForm.ConnectBackgroundCallback");
            }
		}

        /// <summary>
        /// Creates a new InteractionForm using mid-call tools for a new email interaction
        /// </summary>
        private void OnCreateNewEmail(object sender, EventArgs e)
        {
            PELMEDEX.ThinClient.Interactions.InteractionForm.ShowComposeEmailForm(string.Empty, string.Empty);
        }

        /// <summary>
        /// Handles the click event for the Disconnect menu item.
        /// </summary>
		private void OnMenuDisconnect(object sender, EventArgs e)
        {
		    TraceTopics.ThinClient.note("MainForm.OnMenuDisconnect");
		    ConnManager.Disconnect();
		}

        /// <summary>
        /// Handles the click event for the Change Station menu item.
        /// </summary>
		private void OnMenuChangeStation(object sender, EventArgs e)
        {
            TraceTopics.ThinClient.note("MainForm.OnMenuChangeStation");
            ChangeStationDialog.CreateCommonInstance();
		}

        /// <summary>
        /// Handles the Click event from the Response Management menu item.
        /// </summary>
        private void OnShowResponseManagement(object sender, EventArgs e)
        {
            ShowResponseManagement();
        }

        /// <summary>
        /// Handles the event when the user is viewing the View menu.  Used to prepare
        /// the submenu before showing it.
        /// </summary>
		private void OnPopupViewMenu(object sender, EventArgs e)
        {
            _menuitemDialPad.Enabled = ConnManager.Up;
            _menuitemViewActiveCamps.Enabled = ConnManager.Up;
            _menuitemResponseManagement.Enabled = ConnManager.Up;
            _menuItemReminders.Enabled = ConnManager.Up;
		}

        /// <summary>
        /// Handles the click event for when the user wants to view active camp on management.
        /// </summary>
		private void OnViewCamps(object sender, EventArgs e)
        {
            ShowCamps.ShowForm();
        }
        
        /// <summary>
        /// Handles the Click event from the Workgroup Activation menu item.
        /// </summary>
        private void OnWorkgroupActivation(object sender, EventArgs e)
        {
            // The menu item can still be clicked after the connection drops, so the click is
            // ignored while disconnected.
            if (!ConnManager.Up) { return; }

            PELMEDEX.ThinClient.Status.QueueActivation.ShowMe();
        }

        /// <summary>
        /// Handles the click event for when the user wants to change their password.
        /// </summary>
        private void OnMenuChangePassword(object sender, EventArgs e)
        {
            TraceTopics.ThinClient.note("MainForm.OnMenuChangePassword");
            ChangePasswordDialog.CreateCommonInstance(ChangePasswordDialog.ChangePasswordType.UserChange, false);
        }
        #endregion Main menu handlers

        #region System menu setup

        /// <summary>
        /// Adds the menu items to the main system menu.
        /// </summary>
        private void InitializeSystemMenu()
        {
            IntPtr hSysMenu = PInvoke.GetSystemMenu(this.Handle, false);

            // If no system menu handle is returned, the Exit entry is not added. Exit stays
            // available from the File menu.
            if (hSysMenu != IntPtr.Zero)
            {
                // Separator and exit
                PInvoke.AppendMenu(hSysMenu, MF_SEPARATOR, 0, string.Empty);
                PInvoke.AppendMenu(hSysMenu, MF_STRING, ID_EXIT, this._menuitemExit.Text);
            }
        }

        #endregion System menu setup

        #region Utilities

        private void ShowResponseManagement()
        {
            if (InvokeRequired)
            {
                MethodInvoker custAction = new MethodInvoker(this.ShowResponseManagement);
                BeginInvoke(custAction);
                return;
            }

            PELMEDEX.ThinClient.ResponseManagement.ResponseManagementForm.Instance.Show();
        }

        #endregion

        #region IConnManagerCallback members

        /// <summary>
        /// Performs the actions necessary when the client establishes
        /// a new session.
        /// </summary>
        public void NewConn()
        {
            UpdateLockedClientPagesMenuItem();
            ClearConnDownMemo();
            // The Processes menu is set up only when the session is licensed for process
            // automation, and only after a new connection.
            if (ConnManager.IsLicensedForIPA)
            {
                this.SetupProcessesMenuItem();
            }
            this.SetNewEmailInteractionVisibility();
        }

        /// <summary>
        /// Performs the actions necessary when the client session
        /// has been reset.
        /// </summary>
        public void ConnKilled()
        {
            // ConnKilled and ConnDown do the same thing: they post the down memo and refresh the
            // process menu items.
            this.AddConnDownMemo();
            this.EnableDisableLaunchProcessMenuItem();
        }

        /// <summary>
        /// Performs the actions necessary when the client session
        /// is down but not being reset. 
        /// </summary>
        public void ConnDown()
        {
            this.AddConnDownMemo();
            this.EnableDisableLaunchProcessMenuItem();
        }

        /// <summary>
        /// Performs the actions necessary when the client session
        /// is available for use.
        /// </summary>
        public void ConnUp()
        {
            this.ClearConnDownMemo();
        }

        #endregion

        #region Interact with Replicant via Remoting Wrapper

        /// <summary>
        /// Handles the command to Pop this form.  This code was derived from the 
        /// BRING_WINDOW_TO_TOP constants found at MSDN.
        /// </summary>
		public override void Pop(Interaction interaction)
		{
            using (TraceTopics.ThinClient.scope())
            {
                if (InvokeRequired)
                {
                    TraceTopics.ThinClient.verbose("Invoke required");
                    // Pop may be raised from the hot key, the remote single-instance object or
                    // other threads, so it is re-posted to the UI thread. It returns at once and
                    // does not wait.
                    PopDelegate custAction = new PopDelegate(this.Pop);
                    BeginInvoke(custAction, new Object[] { interaction });
                    return;
                }

                try
                {
                    TraceTopics.ThinClient.note("MainForm.Pop");

                    //
                    // Under Win98, Win2k, WinXP, and Win2003, the foreground process can 
                    // use the SetForegroundWindow function to set the foreground window
                    // unless the calling process belongs to a desktop that is not visible.
                    //
                    // The system restricts which processes can set the foreground window.
                    // A process can set the foreground window only if one of the following
                    // conditions is true: 
                    // * The process is the foreground process. 
                    // * The process was started by the foreground process. 
                    // * The process received the last input event. 
                    // * There is no foreground process.
                    // * The process is being debugged.
                    // * The foreground process is not a Windows application that is responding to the user. 
                    // * The foreground lock time-out has expired. 
                    // * No menus are active
                    //
                    // Additional reasons follow, but not relevant to us i think:
                    //
                    //
                    // An application cannot force a window to the foreground while the 
                    //  user is working with another window. Instead, Windows flashes 
                    //  the taskbar button of the window to notify the user.
                    //
                    //  For information about applications in which all processes should 
                    //  be able to set the foreground window, see the
                    //  AllowSetForegroundWindow function.
                    //
                    //  Windows 98/Me and Windows NT 4.0 and earlier: The ability of a 
                    //  process to set the foreground window when it does not meet 
                    //  any of the above conditions depends on the value of a system 
                    //  parameter obtained by calling the SystemParametersInfo function. 
                    //  You can use SPI_GETFOREGROUNDLOCKTIMEOUT to obtain the current 
                    //  value and use SPI_SETFOREGROUNDLOCKTIMEOUT to set the current 
                    //  value.
                    //
                    // http://msdn.microsoft.com/library/default.asp?url=/library/
                    // en-us/winui/winui/windowsuserinterface/windowing/foreground.asp
                    //

                    uint nForeThread = PInvoke.GetWindowThreadProcessId(PInvoke.GetForegroundWindow(), IntPtr.Zero);
                    uint nAppThread = PInvoke.GetCurrentThreadId();

                    TraceTopics.ThinClient.verbose("nForeThread: {}, nAppThread: {}", nForeThread, nAppThread);

                    // The thread that owns the foreground window is compared with this UI thread.
                    // Only when they differ is the input of the two threads joined around ShowMe,
                    // which lets the window come to the front under the foreground rules listed
                    // above.
                    if (nForeThread != nAppThread)
                    {
                        TraceTopics.ThinClient.note("Form is not active, showing");
                        if (PInvoke.AttachThreadInput(nForeThread, nAppThread, true))
                        {
                            TraceTopics.ThinClient.verbose("Attached to current thread sucessfully");
                        }
                        else
                        {
                            TraceTopics.ThinClient.error("Error trying to attach to current thread");
                        }

                        TraceTopics.ThinClient.verbose("Calling ShowMe()");
                        this.ShowMe();

                        // The threads are detached again after ShowMe. The call is made whether or
                        // not the attach succeeded, and both results are only traced.
                        if (PInvoke.AttachThreadInput(nForeThread, nAppThread, false))
                        {
                            TraceTopics.ThinClient.verbose("Detached from current thread sucessfully");
                        }
                        else
                        {
                            TraceTopics.ThinClient.error("Error trying to detatch from the current thread");
                        }

                    }
                    else
                    {
                        TraceTopics.ThinClient.verbose("Form is active, so just showing by calling ShowMe()");
                        this.ShowMe();
                    }

                    // Bring interaction focus to my interactions
                    if (interaction != null)
                    {
                        if (ConnManager.OperatorConsole && ConnManager.Up)
                        {
                            Interaction heldInteraction = null;
                            IntcHelpers intcHelper = new IntcHelpers(ConnManager.Interactions);

                            // Checks to see if an operator console has a connected or held workitem before setting focus to My Interactions
                            foreach (Interaction intc in MonitoredQueuesEvents.Instance.MyInteractions)
                            {
                                if (intcHelper.IsConnected(intc) || intcHelper.IsHeld(intc))
                                {
                                    heldInteraction = intc;
                                    break;
                                }
                            }

                            if (heldInteraction == null)
                            {
                                // With nothing connected or held, a work item moves focus to My
                                // Work Items, and any other interaction moves it to My
                                // Interactions.
                                if (intcHelper.IsWorkItem(interaction))
                                {
                                    TraceTopics.ThinClient.note("Setting focus to My Work Items");
                                    ClientDockArea.ActivateAllMyWorkItems();
                                }
                                else
                                {
                                    TraceTopics.ThinClient.note("Setting focus to My Interactions");
                                    ClientDockArea.ActivateAllMyInteractions();
                                }
                            }
                            else
                            {
                                TraceTopics.ThinClient.note("NOT setting focus to My Interactions because intc:{} was found", heldInteraction);
                            }
                        }
                        else
                        {
                            // Outside an operator console, or when the connection is down, focus
                            // goes to the status strip instead of an interaction list.
                            this._statusStrip.Focus();
                        }
                    }
                }
                catch (Exception err)
                {
                    TraceTopics.ThinClient.exception(err);
                }
            }
        } // Pop


        private delegate void PopDelegate(Interaction interaction);

        private void ShowMe()
        {
            using (TraceTopics.ThinClient.scope())
            {
                // The following line should make the current application be the one 
                // that gets clicks and is visible and still didn't work.
                if (PInvoke.BringWindowToTop(Handle))
                {
                    TraceTopics.ThinClient.verbose("Bringing window to top");
                }
                else
                {
                    TraceTopics.ThinClient.error("Error bringing window to top");
                }

                // A form hidden while minimised is made visible first. Restoring the window state
                // alone would not show it.
                if (WindowState == FormWindowState.Minimized)
                {
                    TraceTopics.ThinClient.verbose("Window was minimized");
                    if (!Visible)
                    {
                        TraceTopics.ThinClient.verbose("Window was not visible, setting visible to true");
                        Visible = true;
                    }

                    TraceTopics.ThinClient.verbose("Unminimizing window");
                    WindowState = FormWindowState.Normal;
                }

                TraceTopics.ThinClient.verbose("Calling Form.Show()");
                Show();
            }
        }


        /// <summary>
        /// Exits the client in a manner that won't throw up question boxes
        /// on exit.
        /// </summary>
        public override void Exit()
        {
            TraceTopics.ThinClient.note("MainForm.Exit");
            // We have to do this, WM_QUERYENDSESSION won't get sent if we are 
            // not visible, and despite the documentation we have to handle it 
            // ourselves and not just wait for WM_ENDSESSION.
            _bTryingToExit = true;

            // The profile is saved before Close, because closing shuts down plugins and
            // disconnects.
            ProfileManager.Instance.Save();

            this.Close();

            Application.Exit();
        }


        /// <summary>
        /// Handles the event for when the main form is about to be closed.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            TraceTopics.ThinClient.note("MainForm.MainForm_Closing");

            // On Windows 7 or later, a plain close with minimise-on-close enabled keeps the window
            // visible but minimised. On older systems it is hidden to the notification area.
            bool bIsWindowsSeven = EnvironmentUtilities.IsWindowsSevenOrHigher();
            TraceTopics.ThinClient.verbose("Is this windows 7? {}", bIsWindowsSeven);

            // Somehow this manages to generate a Form closed event, which will
			// then call Application.Exit again.
            if (_bTryingToExit || !bIsWindowsSeven)
            {
                this.Hide(); // Hide until time to really exit
            }

            // Closing is cancelled unless an exit is under way or minimise-on-close is off. The X
            // button therefore only minimises or hides the client.
            if (!_bTryingToExit && _bMinimizeOnClose)
            {
                e.Cancel = true;

                if (bIsWindowsSeven)
                {
                    TraceTopics.ThinClient.verbose("Minimizing the form for Windows 7");
                    this.WindowState = FormWindowState.Minimized;
                }
            }
            else
            {
                //
                // You can only get here if the user has actually exited the app
                // via the Exit menu item.

                LocalSettings.SaveFormPosition(this, "MainForm");
                // Layout and form position are saved before plugins shut down and the connection
                // is dropped. A close without an exit does not save them.
                _dockcomps.SavePositions("MainForm");
                
				// This relies on _clientcore having been created during load. It is reached only
				// when a real close occurs.
				_clientcore.PluginSocketHelper.Plugin.ShutdownPlugins();
                SettingsMain.ForceClose();
                ConnManager.Disconnect();
            }
        }

        /// <summary>
        /// Overridden to wire up the loading sequence for the main form
        /// as well as any other Form OnLoad processing that may be needed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("OnLoad"))
            {
                if (DesignMode)
                    return;

                base.OnLoad(e);

                TraceTopics.ThinClient.verbose("The Window handle is '{}'.", Handle);

                ReadyForInteractionsStatus readyForInteractions = ReadyForInteractionsNotifier.Instance.Status;

                //Form Initalization
                TraceTopics.ThinClient.status("Loading form position");
                LocalSettings.LoadFormPosition(this, "MainForm");

                ConcurrentTaskHelper<MainFormInitialize_Delegate> concurrentTaskHelper = new ConcurrentTaskHelper<MainFormInitialize_Delegate>();

                MainFormInitialize_Delegate mainFormInitializeDelegate = new MainFormInitialize_Delegate(this.MainFormInitialize);

                // MainFormInitialize runs on a thread-pool thread through the delegate's
                // BeginInvoke, so OnLoad returns without waiting for the client core, plugins or
                // pages. Its callback signals the helper once that work has finished.
                mainFormInitializeDelegate.BeginInvoke(new AsyncCallback(this.MainFormInitialize_Callback), concurrentTaskHelper.CreateAsyncState(mainFormInitializeDelegate));

                concurrentTaskHelper.AllTasksCompleted += new EventHandler(this.OnLoad_ConcurrentTaskHelper_AllTasksCompleted);
                // Configuring is cleared only after the AllTasksCompleted handler is attached.
                // This lets the helper report completion to that handler even if the background
                // task has already finished.
                concurrentTaskHelper.Configuring = false;
            }
        }

        private void MainFormInitialize()
        {
            ConcurrentTaskHelper<object> concurrentTaskHelper = new ConcurrentTaskHelper<object>();

            //Paint first
            ConcurrentTaskAsyncState <object> asyncStateUIBatch1 = concurrentTaskHelper.CreateAsyncState(null);
            // The paint runs on the UI thread through BeginInvoke, and this background thread
            // waits for it before the second batch is queued. The form is drawn before the heavy
            // start-up work begins.
            this.BeginInvoke(new MethodInvoker(delegate
            {
                this.Initialize_PaintMainForm();

                asyncStateUIBatch1.NotifyTaskCompleted();
            }));
            concurrentTaskHelper.Configuring = false;
            concurrentTaskHelper.WaitForAllTasksToComplete(); //Wait for paint first to finish


            //Rest of the app load
            ConcurrentTaskAsyncState<object> asyncStateUIBatch2 = concurrentTaskHelper.CreateAsyncState(null);
            this.BeginInvoke(new MethodInvoker(delegate
            {
                this.Initialize_FadeSplashScreen();
                this.Initialize_CreateClientCore();
                this.Initialize_InitPlugins();
                this.Initialize_CreateTabPages();
                this.Refresh();
                asyncStateUIBatch2.NotifyTaskCompleted();
            }));
            concurrentTaskHelper.Configuring = false;
            // This password check runs on the background thread while the second UI batch is
            // queued or running. Only after both are done, and the client core therefore exists,
            // do subscription and dock-page setup run.
            this.Initialize_CheckPasswordExpired();
            concurrentTaskHelper.WaitForAllTasksToComplete();

            // Subscription to ConnManager and the remote-instance events happens only after the
            // client core and plugins exist. Callbacks such as NewConn or Pop therefore find the
            // core and the processes menu ready.
            this.Initialize_Subscribe();
            this.Initialize_InitializeDockPages();
        }


        private void Initialize_FadeSplashScreen()
        {
            TraceTopics.ThinClient.status("Telling splash screen to begin fade ( if applicable )");
            SplashScreen.Fade();
        }

        private void Initialize_PaintMainForm()
        {
            Refresh();
        }

        private void Initialize_CreateClientCore()
        {
            _clientcore = new ClientCore(ServiceLocator.Current, true);
        }

        private void Initialize_Subscribe()
        {
            //Subscribe to connmanager
            TraceTopics.ThinClient.status("Subscribing to ConnManager");
            ConnManager.Subscribe(this);
            ConnManager.SubscribeStationChangedEvent(this);

            // Subscribe to single instance notifications
            myRemoteObject.MessageFromOtherApp += new myRemoteObject.MessageFromOtherAppEventHandler(this.MessageFromOtherApp);
            myRemoteObject.Pop += new EventHandler(this.myRemoteObject_Pop);

            // Subscribe the queue activation menu items to queue activation availability
            TraceTopics.ThinClient.status("Adding queue activateion availability watchers");
            PELMEDEX.ThinClient.Status.QueueActivation.AddAvailabilityWatcher(this._menuitemWorkgroupActivation);
            PELMEDEX.ThinClient.Status.QueueActivation.AddAvailabilityWatcher(this._separatorWorkgroupActivation);
        }

        private void Initialize_InitPlugins()
        {
            // Initialize the ClientCoreLibrary
            _clientcore.InitPlugins(this._plugins_PluginFailureEvent);

            // The plug-ins' main-menu handlers add their top-level menus and fill them (a plug-in that adds its menu
            // itself, as the Tracker's TrackerMainMenu does once licensed, is no AMainMenuHandler and is left to it).
            foreach (AMainMenuHandler handler in System.Linq.Enumerable.OfType<AMainMenuHandler>(PELMEDEX.ThinClient.Plugins.PluginManager.Instance().GetObjectsByType(typeof(AMainMenuHandler))))
            {
                _mainMenuExtenders.Add(handler);
                foreach (ToolStripMenuItem item in handler.AddMainMenuItems())
                    if (item != null) { _mainmenu.Items.Add(item); handler.AddSubMenuItems(item); }
            }
        }

        private void Initialize_CreateTabPages()
        {
            TraceTopics.ThinClient.status("Telling page manager to create pages");
            PageManager.Instance.AllowNewConnPageCreation = true;
            PageManager.Instance.ConfigureDockAreasFromSettings();

            TraceTopics.ThinClient.status("Done creating pages.  Updating locked client pages menu item.");
            UpdateLockedClientPagesMenuItem();
        }

        private void Initialize_CheckPasswordExpired()
        {
            Security sec = new Security(ConnManager.IceLibSession);
            PasswordExpiredDialog.CheckPasswordExpiredEnteredNagPeriod(sec, true, this);
        }

        private void Initialize_InitializeDockPages()
        {
            PELMEDEX.ThinClient.Docking.ControlInitializer.Instance.AsSoonAsPossibleIsNow();
        }

        private void MainFormInitialize_Callback(IAsyncResult ar)
        {
            ConcurrentTaskAsyncState<MainFormInitialize_Delegate> concurrentTaskAsyncState = ar.AsyncState as ConcurrentTaskAsyncState<MainFormInitialize_Delegate>;

            try
            {
                // EndInvoke rethrows any exception raised inside MainFormInitialize. It is traced
                // and rethrown here, and the finally block still marks the task complete so
                // AllTasksCompleted can fire.
                concurrentTaskAsyncState.State.EndInvoke(ar);
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "An exception occurred while initializing the main form.");
                throw;
            }
            finally
            {
                concurrentTaskAsyncState.NotifyTaskCompleted();
            }
        }

        private void OnLoad_ConcurrentTaskHelper_AllTasksCompleted(object sender, EventArgs e)
        {
            ConcurrentTaskHelper<MainFormInitialize_Delegate> concurrentTaskHelper = sender as ConcurrentTaskHelper<MainFormInitialize_Delegate>;

            // The handler removes itself so the ready flag is raised once per load.
            concurrentTaskHelper.AllTasksCompleted -= new EventHandler(this.OnLoad_ConcurrentTaskHelper_AllTasksCompleted);

            TraceTopics.ThinClient.status("Telling ReadyForInteractions that form loading is complete");
            // The FormLoading bit is ORed into the existing status, and any bits other parts have
            // already set are kept.
            ReadyForInteractionsNotifier.Instance.Status |= ReadyForInteractionsStatus.MainFormLoaded;
        }
        #endregion

        /// <summary>
        /// Custom window message processing.  Used to pick up Windows messages and convert
        /// them into events which can be put in the event log.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // A Windows shutdown or log-off sets the exit flag, so the Closing handler lets the
            // form close instead of cancelling it to minimise.
            if (m.Msg == PInvoke.WM_QUERYENDSESSION)
            {
                TraceTopics.ThinClient.note("MainForm.WndProc WM_QUERYENDSESSION");
                _bTryingToExit = true;
            }
            else if (m.Msg == PInvoke.WM_SYSCOMMAND)
            {
                // ID_EXIT is the Exit entry that InitializeSystemMenu appends to the window's
                // system menu. The message is still passed to the base WndProc afterwards.
                if ((int)m.WParam == ID_EXIT)
                {
                    TraceTopics.ThinClient.note("MainForm.WndProc ID_EXIT");
                    this.Exit();
                }
            }
            else if (m.Msg == PInvoke.WM_SETCURSOR && this.Cursor == Cursors.WaitCursor)
            {
                // Somebody overrode the expected wait cursor, put it back

                Cursor.Current = Cursors.WaitCursor;
            }
            else if (m.Msg == PInvoke.WM_HOTKEY)
            {
                // Win+C pressed - try set focus to make call panel
                this.Pop();

                if (this._dockcomps != null)
                {
                    // When an interaction is selected, the hot key opens My Interactions.
                    // Otherwise it tries to focus the make-call panel.
                    if (PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.SelectedInteraction != null)
                    {
                        PELMEDEX.ThinClient.Desktop.ClientDockArea.ActivateAllMyInteractions();
                    }
                    else if (!this._dockcomps.SetFocusToMakeCall())
                    {
                        TraceTopics.ThinClient.warning("MainForm.WndProc Hotkey Unable to set focus to the MakeCall panel.  It could not be located in the client.");
                    }
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Overridden to perform the destructor tasks and call the base method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TraceTopics.ThinClient.note("MainForm.Dispose");

                // Really disconnect from the server now (don't rely upon finalization)
                ConnManager.Disconnect();

                if (_clientcore != null)
                {
                    _clientcore.Dispose();
                }

                this._memoStripItem = null;

                if (components != null)
                {
                    components.Dispose();
                }

                // Unregister hot key
                PInvoke.UnregisterHotKey(this.Handle, 1);
            }
            base.Dispose(disposing);
        }

        #region myRemoteObject events

        private void MessageFromOtherApp(object sender, OtherInstanceEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                RemoteCallbackDelegate raiseMessageAgain = new RemoteCallbackDelegate(this.RemoteCallback);
                this.BeginInvoke(raiseMessageAgain, new Object[] {eventArgs});
            }
            else
            {
                this.RemoteCallback(eventArgs);
            }
        }

        private delegate void RemoteCallbackDelegate(OtherInstanceEventArgs eventArgs);

        private void RemoteCallback(OtherInstanceEventArgs eventArgs)
        {
        }

        private void myRemoteObject_Pop(object sender, EventArgs e)
        {
            this.Pop();
        }
        #endregion

        #region IConnManagerStationChanged Members

        public void StationChanged()
        {
        }

        #endregion

        private void _plugins_PluginFailureEvent(object sender, PluginLoadFailureEventArgs e)
        {
            TraceTopics.ThinClient.error("Plugin failed to load name:{} error:{}", e.FailedPlugin, e.Message);
            string messageBox = string.Format(Localization.LoadString("PLUGIN_LOADFAILED"), System.Environment.NewLine, e.FailedPlugin, e.Message);
            DialogResult result = LocalizedMessageBox.Show(messageBox, MainForm.MESSAGEBOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (result == System.Windows.Forms.DialogResult.No)
            {
                TraceTopics.ThinClient.status("User requested deactivation of plugin");
                // Answering No deactivates the failed plugin through the plugin socket helper.
                _clientcore.PluginSocketHelper.ActivatePlugin(e.FailedPlugin, false);
            }
        }

        #region Client Memo Control

        /// <summary>
        /// Displays the memo control with a message indicating what
        /// caused the connection to the server to be lost.
        /// </summary>
        private void AddConnDownMemo()
        {
            ConnectionState downState = ConnManager.DownState;

            // No memo is posted while a connect or disconnect is in progress. Those states are
            // expected, not faults.
            if ((this._memoStripItem != null) 
                && (downState != ConnectionState.Disconnecting)
                && (downState != ConnectionState.Connecting))
            {
                ClientMemoStruct downMemo = new ClientMemoStruct();

                // The memo carries a fixed name so ClearConnDownMemo can delete it again by that
                // same name.
                downMemo.MessageName = CONN_DOWN_MEMO_NAME;
                downMemo.CreateTime = DateTime.Now;
                downMemo.MessageText = ConnManager.DownStateReason;
                downMemo.PopupType = false;
                // A display time of -1 is passed for the down memo, and the memo is not a popup.
                downMemo.DisplayTime = -1;

                this._memoStripItem.GeneralEvents_NewClientMemo(downMemo);

                TraceTopics.ThinClient.note("MainForm.AddConnDownMemo {}", downMemo.MessageText);
            }
        }

        /// <summary>
        /// Clears the conn down memo control and hides it if it is
        /// put on display.
        /// </summary>
        private void ClearConnDownMemo()
        {
            if (this._memoStripItem != null)
            {
                this._memoStripItem.GeneralEvents_ClientMemoDeleted(CONN_DOWN_MEMO_NAME);

                TraceTopics.ThinClient.note("MainForm.ClearConnDownMemo");
            }
            else
            {
                TraceTopics.ThinClient.warning("MainForm.ClearConnDownMemo memopanel is null");
            }
        }

        #endregion

        #region Event based help handling

        /// <summary>
        /// Handles the event for when the Help --> Topics menu item is selected
        /// Calls PrimeForm method to show help
        /// </summary>
        private void OnHelpTopics(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope(TraceTopics.ThinClient.TraceLevel_Note, "MainForm.OnHelpTopics"))
            {
                ShowHelp();
            }
        } // OnHelpTopics

        /// <summary>
        /// Handles the HelpRequested event of the main application.  This event fires when
        /// the user presses F1 while the MainForm has focus or if the user clicks on something 
        /// (like the Minimize Button) and then presses F1 OR if the user hits the question mark
        /// in the upper right of any dialog and then clicks on something and presses F1.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="hlpevent">Information about the help request from an F1 keypress</param>
        private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            using (TraceTopics.ThinClient.scope(TraceTopics.ThinClient.TraceLevel_Note, "MainForm.OnHelpRequested"))
            {
                ShowHelp();
            }

            // The event is marked handled so F1 is not also passed on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Handles the event for when the Help --> Index menu item is selected
        /// Calls PrimeForm method to show help index
        /// </summary>
        private void OnHelpIndex(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope(TraceTopics.ThinClient.TraceLevel_Note, "MainForm.OnHelpIndex"))
            {
                ShowHelpIndex();
            }
        } // OnHelpIndex

        /// <summary>
        /// Handles the event for when the Help --> About Interaction Client menu item is selected.
        /// </summary>
        private void OnHelpAbout(object sender, EventArgs e)
        {
            this._clientcore.ShowAboutDialog();
        }

        /// <summary>
        /// Handles the event for when the Help --> Tips n Tricks menu item is selected.
        /// </summary>
        private void OnHelpTips(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("MainForm.OnHelpTips"))
            {
                ShowHelp((Common.InteractionHelp.HelpIds.TipsAndTricks));
            }
        }

        private void OnHelpOperator(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("MainForm.OnHelpTips"))
            {
                ShowHelp((Common.InteractionHelp.HelpIds.OperatorTips));
            }
        }

        /// <summary>
        /// Handles the event for when the Help --> About Interaction Client --> I3 Home menu item is selected.
        /// </summary>
        private void OnHelpI3Home(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("MainForm.OnHelpI3Home"))
            {
                About.GotoI3Home();
            }
        }

        /// <summary>
        /// Handles the event for when the Help --> About Interaction Client --> I3 Support menu item is selected.
        /// </summary>
        private void OnHelpI3Support(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("MainForm.OnHelpI3Home"))
            {
                About.GotoI3Support();
            }
        }

        /// <summary>
        /// Handles the event for when the Help --> About Interaction Client --> I3 Community menu item is selected.
        /// </summary>
        private void OnHelpI3Community(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("MainForm.OnHelpI3Home"))
            {
                About.GotoI3Community();
            }
        }

        /// <summary>
        /// Handles the event for when the Help --> About Interaction Client --> I3 Feedback menu item is selected.
        /// </summary>
        private void OnHelpI3Feedback(object sender, EventArgs e)
        {
            using (TraceTopics.ThinClient.scope("MainForm.OnHelpI3Home"))
            {
                About.GotoI3Feedback();
            }
        }

        /// <summary>
        /// Handles the event for when the Help menu is raised.  This is used to configure the submenu
        /// items before showing the sub menu items.
        /// </summary>
        private void OnHelpMenuPopup(object sender, EventArgs e)
        {
            this._menuHelpOperator.Visible = ConnManager.OperatorConsole;
        }

        private void _menuitemPages_Click(object sender, EventArgs e)
        {
            try
            {
                using (TraceTopics.ThinClient.scope("MainForm.OnHelpI3Home"))
                {
                    // Permission is checked again on click even though the item is hidden without
                    // it.
                    if (PELMEDEX.ThinClient.Config.SettingsMain.CanDisplayDialog())
                    {
                        TraceTopics.ThinClient.status("User has configure client priviledges.  Allowing config dialog to be displayed.");

                        // Get the clientDockZone that is active
                        ClientDockZoneTabControl clientDockZone = this._dockcomps.GetActiveDockZone() as ClientDockZoneTabControl;

                        // Make sure we have a clientDockZone
                        if (clientDockZone == null)
                        {
                            clientDockZone = this._dockcomps.ClientDockZoneTop;
                        }

                        // Run the dialog
                        this._clientcore.PageManager.RunClientPageManagementDialog(this._dockcomps, clientDockZone);
                    }
                    else
                    {
                        TraceTopics.ThinClient.error("Permissions do not allow this user to run the pages dialog because they do not have the Configure Client permission.");
                        LocalizedMessageBox.Show(this, Localization.LoadString("NO_PERMISSIONS_TO_SHOW_PAGES_DIALOG"), MESSAGEBOX_TITLE);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "Exception caught in _menuitemPages_Click");
            }
        }

        public override string HelpFile
        {
            get
            {
                return "icnet.chm";
            }
        }

        /// <summary>
        /// Handles the click event for the Client Pages Locked menu item
        /// </summary>
        private void clientPagesLocked_Click(object sender, EventArgs e)
        {
            try
            {
                using (TraceTopics.ThinClient.scope("clientPagesLocked_Click"))
                {
                    // Slam the variable
                    ClientDockArea.LockClientPages = !ClientDockArea.LockClientPages;

                    TraceTopics.ThinClient.status("Client pages locked set to {}", ClientDockArea.LockClientPages);

                    // Update the UI to show this.
                    UpdateLockedClientPagesMenuItem();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "Exception caught in clientPagesLocked_Click");
            }
        }

        /// <summary>
        /// Updates the UI based on the state of the bool storing whether the Client Pages (not the entire form)
        /// layout is locked.
        /// </summary>
        private void UpdateLockedClientPagesMenuItem()
        {
            try
            {
                // Update the UI to show this.
                this.lockClientPages.Checked = ClientDockArea.LockClientPages;


                // Update the UI to show this.
                if (LocalSettings.GetConfigValue("LockLayout", false))
                {

                    this.lockClientPages.Text = Localization.LoadString("LOCK_LAYOUT");

                    // Update the form to match this.
                    if (ClientDockArea.LockClientPages == true)
                    {
                        this.FormBorderStyle = FormBorderStyle.FixedDialog;
                        this.MaximizeBox = false;
                        this._statusStrip.SizingGrip = false;
                    }
                    else
                    {
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                        this.MaximizeBox = true;
                        this._statusStrip.SizingGrip = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "Exception caught in UpdateLockedClientPagesMenuItem");
            }
        }

        #endregion

        #region Process Automation

        private void RecentProcesses_ListChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(this.RecentProcesses_ListChanged));
                return;
            }

            try
            {
                ToolStripMenuItem processesMenu = GetProcessesMenu();
                int mruSeparatorIndex = processesMenu.DropDownItems.IndexOfKey(PROCESSES_MRU_SEPARATOR_MENU_ITEM);
                ReadOnlyCollection<ProcessDefinition> recentProcesses;
                ProcessClientServices client;

                if (ProcessClientServices.TryGetInstance(out client))
                {
                    recentProcesses = client.AvailableProcesses.RecentProcesses.Processes;
                }
                else
                {
                    recentProcesses = null;
                }

                // Bit 1 means the MRU separator exists in the Processes menu and bit 2 means a
                // recent-process list was obtained. For example, a separator with no list gives 1,
                // and both together give 3. State 0, neither present, falls through the switch and
                // leaves the menu untouched.
                int mruState = 0;

                if (mruSeparatorIndex >= 0)
                {
                    mruState |= 1;
                }

                if (recentProcesses != null)
                {
                    mruState |= 2;
                }

                switch (mruState)
                {
                    case (1): // Separator, but no recent processes.
                    {
                        // Removal starts at the separator's own index, so the separator goes too.
                        // A later list change then falls into state 2 and creates it again.
                        RemoveAvailableProcessesMruMenuItems(
                            processesMenu, mruSeparatorIndex, processesMenu.DropDownItems.Count - 1);
                        break;
                    }

                    case (2): // No separator, but recent processes.
                    {
                        CreateAvailableProcessesSeparator(processesMenu);
                        AddAvailableProcessesMruItemsToMenu(processesMenu, recentProcesses);
                        break;
                    }

                    case (3): // Both separator and recent processes.
                    {
                        // The separator stays and everything after it is rebuilt, so the separator
                        // index plus one is the first item removed. With the separator at index 2
                        // and five items in total, indices 4 and 3 are removed, in that order.
                        RemoveAvailableProcessesMruMenuItems(
                            processesMenu, mruSeparatorIndex + 1, processesMenu.DropDownItems.Count - 1);
                        AddAvailableProcessesMruItemsToMenu(processesMenu, recentProcesses);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex);
            }
        }

        private void RemoveAvailableProcessesMruMenuItems(ToolStripMenuItem processesMenu, int startIndex, int endIndex)
        {
            // Removing from the end backwards keeps the lower indices valid while items go. When
            // endIndex is below startIndex, nothing is removed.
            while (endIndex >= startIndex)
            {
                processesMenu.DropDownItems.RemoveAt(endIndex--);
            }
        }

        private void AddAvailableProcessesMruItemsToMenu(ToolStripMenuItem processesMenu, ReadOnlyCollection<ProcessDefinition> recentProcesses)
        {
            ToolStripMenuItem item;
            string text;
            int itemNumber = 1;

            foreach (ProcessDefinition process in recentProcesses)
            {
                item = new ToolStripMenuItem();
                // MRU items are numbered from 1 in list order, so the first recent process appears
                // first with number 1.
                text = string.Format(Strings.PROCESSES_MENU_MRU_MENU_ITEM_FORMAT, itemNumber++, process.Name);
                item.Text = text;
                item.ToolTipText = process.Description;
                item.Tag = process;
                item.Click += this.ProcessesMruItem_Click;
                processesMenu.DropDownItems.Add(item);
            }
        }

        private void AvailableProcesses_ListChanged(object sender, AvailableProcessEventArgs e)
        {
            if (ConnManager.Up && ConnManager.IsLicensedForIPA)
            {
                EnableDisableLaunchProcessMenuItem();
            }
        }

        /// <summary>
        /// Changes the state of the menu item that controls the dialog that lists all available process
        /// to reflect whether Available Processes has any processes to launch.
        /// </summary>
        /// <remarks>
        /// Note: This method returns immediately when <c>ConnManager.IsLicensedForIPA</c> returns <c>false</c>.
        /// </remarks>
        private void EnableDisableLaunchProcessMenuItem()
        {
            // Without the process-automation licence, the Processes menu is never created or
            // updated by this method.
            if (!ConnManager.IsLicensedForIPA)
            {
                return;
            }

            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.EnableDisableLaunchProcessMenuItem));
            }
            else
            {
                try
                {
                    ToolStripMenuItem processesMenu = GetProcessesMenu();

                    if (ConnManager.Up)
                    {
                        bool enableMenuItem;
                        ProcessClientServices client;

                        // Launch All is enabled only when the process service exists and lists at
                        // least one available process.
                        if (ProcessClientServices.TryGetInstance(out client) && client.AvailableProcesses.AvailableProcesses.Count > 0)
                        {
                            enableMenuItem = true;
                        }
                        else
                        {
                            enableMenuItem = false;
                        }

                        if (processesMenu.DropDownItems.ContainsKey(ALL_PROCESSES_MENU_ITEM))
                        {
                            processesMenu.DropDownItems[ALL_PROCESSES_MENU_ITEM].Enabled = enableMenuItem;
                        }
                    }
                    else if (processesMenu.DropDownItems.ContainsKey(ALL_PROCESSES_MENU_ITEM))
                    {
                        processesMenu.DropDownItems[ALL_PROCESSES_MENU_ITEM].Enabled = false;
                    }

                    if (processesMenu.DropDownItems.ContainsKey(SEARCH_PROCESSES_MENU_ITEM))
                    {
                        processesMenu.DropDownItems[SEARCH_PROCESSES_MENU_ITEM].Enabled = ConnManager.Up;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ThinClient.exception(ex);
                }
            }
        }

        private ToolStripMenuItem GetProcessesMenu()
        {
            ToolStripMenuItem processes = null;

            // The menu is looked up by key first, so repeated calls reuse a single Processes menu.
            if (_mainmenu.Items.ContainsKey(PROCESSES_MENU))
            {
                processes = _mainmenu.Items[PROCESSES_MENU] as ToolStripMenuItem;
                return processes;
            }

            return CreateProcessesMenu();
        }

        private ToolStripMenuItem CreateProcessesMenu()
        {
            ToolStripMenuItem search_processes = new ToolStripMenuItem();
            search_processes.Name = SEARCH_PROCESSES_MENU_ITEM;
            search_processes.Text = Strings.SEARCH_PROCESSES_MENU_ITEM;
            search_processes.Click += SearchProcessesMenuItem_Click;

            ToolStripMenuItem all_processes = new ToolStripMenuItem();
            all_processes.Name = ALL_PROCESSES_MENU_ITEM;
            all_processes.Text = Strings.PROCESSES_MENU_LAUNCH_MENU_ITEM;
            all_processes.Click += this.AllProcessesMenuItem_Click;

            ToolStripMenuItem processes = new ToolStripMenuItem();
            processes.Name = PROCESSES_MENU;
            processes.Text = Strings.PROCESSES_MENU_ITEM;
            processes.DropDownItems.AddRange(new ToolStripItem[] 
                                                { all_processes, search_processes });

            // The Processes menu is inserted before the last top-level item, which is Help unless
            // something was added after it. It is only created when no item with that key already
            // exists.
            _mainmenu.Items.Insert(_mainmenu.Items.Count - 1, processes);

            return processes;
        }

        private ToolStripSeparator CreateAvailableProcessesSeparator(ToolStripMenuItem menuForSeparator)
        {
            ToolStripSeparator mru_separator = new ToolStripSeparator();
            mru_separator.Name = PROCESSES_MRU_SEPARATOR_MENU_ITEM;
            menuForSeparator.DropDownItems.Add(mru_separator);

            return mru_separator;
        }

        #region Event Handlers

        private void SearchProcessesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SearchProcessesForm.ShowForm(ConnManager.Session.IceLibSession, PrimeForm.Form);
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex);
            }
        }

        private void AllProcessesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StartAvailableProcessForm.ShowForm(ConnManager.Session.IceLibSession, PrimeForm.Form);
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex);
            }
        }

        private void ProcessesMruItem_Click(object sender, EventArgs e)
        {
            bool processNotStarted = true;

            try
            {
                ProcessClientServices client;

                if (ProcessClientServices.TryGetInstance(out client))
                {
                    ToolStripMenuItem processMenuItem = sender as ToolStripMenuItem;
                    ProcessDefinition process = processMenuItem.Tag as ProcessDefinition;

                    // A false result from StartProcess leaves the error flag set, and the finally
                    // block shows the start error. A licence failure clears the flag, because it
                    // shows its own message.
                    processNotStarted = !client.AvailableProcesses.StartProcess(process.Id);
                }
            }
            catch (UserNotLicensedException uexp)
            {
                processNotStarted = false;
                UserNotLicensedException.ShowUserNotLicensedMessage(ControlReference.GetWin32Window(PrimeForm.Form), uexp);
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex);
            }
            finally
            {
                // Other exceptions also leave the flag set, so the user sees the start error in
                // those cases too.
                if (processNotStarted)
                {
                    AvailableProcessesController.ShowStartProcessError();
                }
            }
        }

        #endregion

        /// <summary>
        /// First method to call when preparing the available processes component.
        /// </summary>
        private void SetupProcessesMenuItem()
        {
            TraceTopics.ThinClient.status("Configuring Processes Menu");

            ProcessClientServices client;

            if (ProcessClientServices.TryGetInstance(out client))
            {
                // Both list watchers are attached each time a new connection comes up with the
                // licence. They are never detached here.
                client.AvailableProcesses.RecentProcesses.ListChanged += this.RecentProcesses_ListChanged;
                client.AvailableProcesses.AvailableProcesses.ListChanged += this.AvailableProcesses_ListChanged;
                client.WatchesEnabled = true;
            }

            this.EnableDisableLaunchProcessMenuItem();
        }

        #endregion 
}

} // namespace
