/*
 * Implements a settings page, exposed to COM as a host property page, that edits the
 * PopContactIncoming and PopContactOutgoing flags and the ordered list of enabled contact pop
 * engines. The constructor snapshots the stored settings, mirrors them into the checkboxes and
 * fills two lists from the runtime: enabled engines in stored order, and every other registered
 * engine. Move, reorder and double-click handlers shift engines between the lists, and each edit
 * calls FireDirtyCheck so the host can ask Dirty whether the controls differ from the snapshot.
 * Apply writes the controls back and takes a fresh snapshot. Engine-list change events from the
 * runtime reload the lists, but are deferred while the plug-in settings dialog is open.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PELMEDEX.Client.Common;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;
using Outlook9;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
    /// <summary>
    /// The fixed Guid, ComVisible and ProgId let COM clients create this control by its ProgId and
    /// treat it as a property page.
    /// </summary>
    [Guid("7C688354-2040-42a4-8F0B-A2E7D51E89D9")]
    [ComVisible(true)]
    [ProgId("MinevelOutlookClient.ContactConfig")]
    public class ContactConfigPage : UserControl, Outlook9.PropertyPage, IDisposable
    {

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.ComponentModel.IContainer components;
        
        // The private members that keep track of original config settings
        private bool m_bOrigPopContactIncoming;
        private bool m_bOrigPopContactOutgoing;
        /// <summary>
        /// Enabled engine names as they were at the last snapshot; Dirty compares the enabled list
        /// against them position by position.
        /// </summary>
        private StringCollection m_origContactPopEngines;
        /// <summary>
        /// Passed by reference to ConfigPage.InternalFireDirtyCheck on every dirty check and
        /// otherwise left alone by this class.
        /// </summary>
        private PropertyPageSite m_site;
        private System.Windows.Forms.CheckBox popContactIncoming;
        private System.Windows.Forms.CheckBox popContactOutgoing;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// True only while showPlugIns_Click has the settings dialog open; engine-change events
        /// then just set m_bEnginesChanged instead of reloading.
        /// </summary>
        private bool m_bSuppressEngineChanges = false;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel contactPopEnginePanel;
        private System.Windows.Forms.ListBox enabledEngines;
        private System.Windows.Forms.ListBox availableEngines;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button moveLeft;
        private System.Windows.Forms.Button moveRight;
        private System.Windows.Forms.Button moveDown;
        private System.Windows.Forms.Button moveUp;
        private System.Windows.Forms.Button configureEngine;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label notLoggedInWarning;
        private System.Windows.Forms.Panel warningPanel;
        private System.Windows.Forms.Label warning;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button showPlugIns;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox3;
        
        // Keeps track of whether or not the contact engines have been changed
        // while the OC settings dialog has been open.  This is used after the
        // settings dialog has closed to refresh the contactEngines list once
        // mopre and set the m_bEnginesChanged flag to false.
        private bool m_bEnginesChanged = false; 

        // True only when the last LoadEngines call filled the lists from the runtime.
        private bool m_bEnginesLoaded = false;
        
        // Object to lock on when dealing with loading the contact engines.
        private string m_engineLock = "locker";

        private delegate void LoadEnginesDelegate();
        private delegate void ContactPopEngineListModifiedDelegate();

        /// <summary>
        /// Created with false and not read anywhere on this page.
        /// </summary>
        private LocalSettingBoolManager GenericDataManager = new LocalSettingBoolManager(false); 
        
        private const string c_AssemblyNamespacePrefix = "PELMEDEX.Integrations.MSOutlook.Runtime.";
        
        public ContactConfigPage()
        {
            // Must run first, because every later step touches controls that are created here.
            InitializeComponent();

            // Capture the values of the settings right when the page loads
            SnapshotCurrentConfigSettings();

            // Update the controls on the page to reflect those values
            UpdateControlsFromOriginalValues();

            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(showPlugIns, Localization.LoadString("SHOW_PLUGINS_CONTACT_POP_ENGINE"));
            toolTip1.SetToolTip(configureEngine, Localization.LoadString("ENABLED_CONTACT_POP_ENGINE_CONFIGURE"));


            // Populate the list of engines.
            LoadEngines();

            enabledEngines.DoubleClick += new EventHandler(enabledEngines_DoubleClick);
            availableEngines.DoubleClick += new EventHandler(availableEngines_DoubleClick);

            // Load the images for the four move buttons.
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                Bitmap moveright = new Icon(assembly.GetManifestResourceStream(c_AssemblyNamespacePrefix + "right16.ico")).ToBitmap();
                Bitmap moveleft = new Icon(assembly.GetManifestResourceStream(c_AssemblyNamespacePrefix + "left16.ico")).ToBitmap();

                // With right-to-left layout the two arrow images are swapped, so each arrow points
                // the way its item moves on screen.
                if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    moveLeft.Image = moveright;
                    moveRight.Image = moveleft;
                }
                else
                {
                    moveLeft.Image = moveleft;
                    moveRight.Image = moveright;
                }

                moveUp.Image = new Icon(assembly.GetManifestResourceStream(c_AssemblyNamespacePrefix + "up16.ico")).ToBitmap();
                moveDown.Image = new Icon(assembly.GetManifestResourceStream(c_AssemblyNamespacePrefix + "down16.ico")).ToBitmap();
            }
            catch (Exception ex)
            {
                TraceTopics.OutlookInteractionClient.exception(ex, "Unable to get image for contact pop engine move button on config page.");
            }

            // Every engine control and both checkboxes follow the connection state captured at
            // construction, and the not-logged-in label shows only when it is down.
            availableEngines.Enabled = ConnManager.Up;
            enabledEngines.Enabled = ConnManager.Up;
            contactPopEnginePanel.Visible = ConnManager.Up;
            contactPopEnginePanel.Enabled = ConnManager.Up;
            notLoggedInWarning.Visible = !ConnManager.Up;
            showPlugIns.Enabled = ConnManager.Up;
            popContactIncoming.Enabled = ConnManager.Up;
            popContactOutgoing.Enabled = ConnManager.Up;

            // Unsubscribed again in OnHandleDestroyed and IDisposable.Dispose. Removing a new
            // delegate instance works, because delegates compare equal on target and method.
            OCRuntime.ContactPopEngineListModified += new OCRuntime.ContactPopEnginesModifiedDelegate(OCRuntime_ContactPopEngineListModified);

            UpdateWarning();
        }

        /// <summary>
        /// Copies the current runtime values into the m_bOrig fields and m_origContactPopEngines.
        /// These are the baseline for Dirty and for UpdateControlsFromOriginalValues.
        /// </summary>
        private void SnapshotCurrentConfigSettings()
        {
            using (TraceTopics.OutlookInteractionClient.scope("SnapshotCurrentConfigSettings"))
            {
                m_bOrigPopContactIncoming = OCRuntime.RuntimeSettings.PopContactIncoming;
                m_bOrigPopContactOutgoing = OCRuntime.RuntimeSettings.PopContactOutgoing;
                m_origContactPopEngines = OCRuntime.RuntimeSettings.EnabledContactPopEngineNames;

                TraceTopics.OutlookInteractionClient.note("Pop Incoming={}, Pop Outgoing={}, EnabledContactEngine Count={}",
                    m_bOrigPopContactIncoming, m_bOrigPopContactOutgoing, m_origContactPopEngines.Count);
            }
        }

        private void UpdateControlsFromOriginalValues()
        {
            using (TraceTopics.OutlookInteractionClient.scope("UpdateControlsFromOriginalValues"))
            {
                popContactIncoming.Checked = m_bOrigPopContactIncoming;
                popContactOutgoing.Checked = m_bOrigPopContactOutgoing;
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("OnHandleDestroyed"))
            {
                base.OnHandleDestroyed(e);
                // Runs after the base handler and before the runtime event is unsubscribed.
                SettingsMain.ForceClose();

                OCRuntime.ContactPopEngineListModified -= new OCRuntime.ContactPopEnginesModifiedDelegate(OCRuntime_ContactPopEngineListModified);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactConfigPage));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.popContactIncoming = new System.Windows.Forms.CheckBox();
            this.popContactOutgoing = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.topPanel = new System.Windows.Forms.Panel();
            this.contactPopEnginePanel = new System.Windows.Forms.Panel();
            this.enabledEngines = new System.Windows.Forms.ListBox();
            this.availableEngines = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.moveLeft = new System.Windows.Forms.Button();
            this.moveRight = new System.Windows.Forms.Button();
            this.moveDown = new System.Windows.Forms.Button();
            this.moveUp = new System.Windows.Forms.Button();
            this.configureEngine = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.notLoggedInWarning = new System.Windows.Forms.Label();
            this.warningPanel = new System.Windows.Forms.Panel();
            this.warning = new System.Windows.Forms.Label();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.showPlugIns = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.topPanel.SuspendLayout();
            this.contactPopEnginePanel.SuspendLayout();
            this.warningPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // popContactIncoming
            // 
            resources.ApplyResources(this.popContactIncoming, "popContactIncoming");
            this.popContactIncoming.Name = "popContactIncoming";
            this.popContactIncoming.CheckedChanged += new System.EventHandler(this.popContactIncoming_CheckedChanged);
            // 
            // popContactOutgoing
            // 
            resources.ApplyResources(this.popContactOutgoing, "popContactOutgoing");
            this.popContactOutgoing.Name = "popContactOutgoing";
            this.popContactOutgoing.CheckedChanged += new System.EventHandler(this.popContactOutgoing_CheckedChanged);
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.popContactIncoming);
            this.topPanel.Controls.Add(this.popContactOutgoing);
            this.topPanel.Controls.Add(this.groupBox2);
            this.topPanel.Controls.Add(this.label3);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // contactPopEnginePanel
            // 
            this.contactPopEnginePanel.Controls.Add(this.enabledEngines);
            this.contactPopEnginePanel.Controls.Add(this.availableEngines);
            this.contactPopEnginePanel.Controls.Add(this.label4);
            this.contactPopEnginePanel.Controls.Add(this.label2);
            this.contactPopEnginePanel.Controls.Add(this.moveLeft);
            this.contactPopEnginePanel.Controls.Add(this.moveRight);
            this.contactPopEnginePanel.Controls.Add(this.moveDown);
            this.contactPopEnginePanel.Controls.Add(this.moveUp);
            this.contactPopEnginePanel.Controls.Add(this.configureEngine);
            this.contactPopEnginePanel.Controls.Add(this.groupBox1);
            this.contactPopEnginePanel.Controls.Add(this.label1);
            this.contactPopEnginePanel.Controls.Add(this.notLoggedInWarning);
            resources.ApplyResources(this.contactPopEnginePanel, "contactPopEnginePanel");
            this.contactPopEnginePanel.Name = "contactPopEnginePanel";
            // 
            // enabledEngines
            // 
            resources.ApplyResources(this.enabledEngines, "enabledEngines");
            this.enabledEngines.Name = "enabledEngines";
            this.enabledEngines.SelectedIndexChanged += new System.EventHandler(this.enabledEngines_SelectedIndexChanged);
            // 
            // availableEngines
            // 
            resources.ApplyResources(this.availableEngines, "availableEngines");
            this.availableEngines.Name = "availableEngines";
            this.availableEngines.Sorted = true;
            this.availableEngines.SelectedIndexChanged += new System.EventHandler(this.availableEngines_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // moveLeft
            // 
            resources.ApplyResources(this.moveLeft, "moveLeft");
            this.moveLeft.Name = "moveLeft";
            this.moveLeft.Click += new System.EventHandler(this.moveLeft_Click);
            // 
            // moveRight
            // 
            resources.ApplyResources(this.moveRight, "moveRight");
            this.moveRight.Name = "moveRight";
            this.moveRight.Click += new System.EventHandler(this.moveRight_Click);
            // 
            // moveDown
            // 
            resources.ApplyResources(this.moveDown, "moveDown");
            this.moveDown.Name = "moveDown";
            this.moveDown.Click += new System.EventHandler(this.moveDown_Click);
            // 
            // moveUp
            // 
            resources.ApplyResources(this.moveUp, "moveUp");
            this.moveUp.Name = "moveUp";
            this.moveUp.Click += new System.EventHandler(this.moveUp_Click);
            // 
            // configureEngine
            // 
            resources.ApplyResources(this.configureEngine, "configureEngine");
            this.configureEngine.Name = "configureEngine";
            this.configureEngine.Click += new System.EventHandler(this.configureEngine_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // notLoggedInWarning
            // 
            this.notLoggedInWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.notLoggedInWarning, "notLoggedInWarning");
            this.notLoggedInWarning.Name = "notLoggedInWarning";
            // 
            // warningPanel
            // 
            this.warningPanel.Controls.Add(this.warning);
            resources.ApplyResources(this.warningPanel, "warningPanel");
            this.warningPanel.Name = "warningPanel";
            // 
            // warning
            // 
            resources.ApplyResources(this.warning, "warning");
            this.warning.ForeColor = System.Drawing.Color.Red;
            this.warning.Name = "warning";
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.showPlugIns);
            this.bottomPanel.Controls.Add(this.label6);
            this.bottomPanel.Controls.Add(this.label5);
            this.bottomPanel.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Name = "bottomPanel";
            // 
            // showPlugIns
            // 
            resources.ApplyResources(this.showPlugIns, "showPlugIns");
            this.showPlugIns.Name = "showPlugIns";
            this.showPlugIns.Click += new System.EventHandler(this.showPlugIns_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // ContactConfigPage
            // 
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.warningPanel);
            this.Controls.Add(this.contactPopEnginePanel);
            this.Controls.Add(this.topPanel);
            this.Name = "ContactConfigPage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ContactConfigPage_Load);
            this.topPanel.ResumeLayout(false);
            this.contactPopEnginePanel.ResumeLayout(false);
            this.warningPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Compares the checkboxes with the snapshot first. Only if neither changed and the lists
        /// were loaded does it compare the enabled engines by name and position. Example: snapshot
        /// ["A","B"] with the list showing B then A gives a mismatch at index 0, so the result is
        /// true. A count difference also gives true.
        /// </summary>
        public bool Dirty
        {
            get
            {
                bool bRet;
                using (TraceTopics.OutlookInteractionClient.scope("Dirty (get)"))
                {
                    bRet = (popContactIncoming.Checked != m_bOrigPopContactIncoming) || (popContactOutgoing.Checked != m_bOrigPopContactOutgoing);
                    try
                    {
                        // When engines were not loaded the list is empty by design, so comparing
                        // it would always report a change.
                        if (!bRet && m_bEnginesLoaded)
                        {
                            // Check to see if they changed the order of the contact pop engines
                            if (enabledEngines.Items.Count == m_origContactPopEngines.Count)
                            {
                                for (int i = 0; i < m_origContactPopEngines.Count; i++)
                                {
                                    if (((ContactEngine)enabledEngines.Items[i]).Name != m_origContactPopEngines[i])
                                    {
                                        bRet = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // This also fires when a stored name had no registered engine:
                                // stored ["A","X"] with only A registered loads one item, and 1
                                // differs from 2.
                                bRet = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught when trying to determine if there were changes made on the contact pop engine page.");
                    }

                    TraceTopics.OutlookInteractionClient.note("Returning {}", bRet);
                }
                return bRet;
            }
        }

        /// <summary>
        /// Rebuilds both lists from the runtime settings and the registered-engine table. Off the
        /// UI thread it queues itself with BeginInvoke and returns at once, so the lists are not
        /// yet refreshed when the call returns.
        /// </summary>
        private void LoadEngines()
        {
            if (this.InvokeRequired)
            {
                TraceTopics.OutlookInteractionClient.note("LoadEngines (Invoke)");
                LoadEnginesDelegate ld = new LoadEnginesDelegate(LoadEngines);
                this.BeginInvoke(ld, null);
            }
            else
            {
                using (TraceTopics.OutlookInteractionClient.scope("LoadEngines"))
                {
                    lock (m_engineLock)
                    {
                        StringCollection currentEngines = OCRuntime.RuntimeSettings.EnabledContactPopEngineNames;
                        Hashtable registeredEngines = OCRuntime.Instance.RegisteredContactPopEngines;

                        // The lists are cleared before the connection check, so a load while
                        // disconnected leaves both lists empty rather than stale.
                        enabledEngines.Items.Clear();
                        availableEngines.Items.Clear();

                        m_bEnginesLoaded = ConnManager.Up;
                        if (!m_bEnginesLoaded)
                            return;

                        // Enabled engines are added in the stored name order, and names with no
                        // registered engine are skipped. After the next Apply those names are
                        // dropped from the settings.
                        for (int i = 0; i < currentEngines.Count; i++)
                        {
                            if (registeredEngines.ContainsKey(currentEngines[i]))
                            {
                                enabledEngines.Items.Add(registeredEngines[currentEngines[i]]);
                            }
                        }

                        // availableEngines is Sorted, so these appear ordered by item text,
                        // whatever the table's enumeration order.
                        foreach (ContactEngine engine in registeredEngines.Values)
                        {
                            if (!currentEngines.Contains(engine.Name))
                            {
                                availableEngines.Items.Add(engine);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the host the help file name, with context 0.
        /// </summary>
        public void GetPageInfo(ref string HelpFile, ref int HelpContext)
        {
            HelpFile = "icoe.chm";
            HelpContext = 0;
        }

        /// <summary>
        /// Writes both checkbox values, then the enabled engine names in list order, then
        /// re-snapshots so that Dirty reads false afterwards. If anything throws, the error is only
        /// traced: later writes and the snapshot are skipped, so Dirty stays true.
        /// </summary>
        public void Apply()
        {
            using (TraceTopics.OutlookInteractionClient.scope("Apply"))
            {
                try
                {
                    TraceTopics.OutlookInteractionClient.note("Setting PopIncoming to {} and PopOutgoing to {}", popContactIncoming.Checked, popContactOutgoing.Checked);
                    OCRuntime.RuntimeSettings.PopContactIncoming = popContactIncoming.Checked;
                    OCRuntime.RuntimeSettings.PopContactOutgoing = popContactOutgoing.Checked;

                    TraceTopics.OutlookInteractionClient.note("Building enabled contact pop enging list.");

                    StringCollection engines = new StringCollection();
                    for (int i = 0; i < enabledEngines.Items.Count; i++)
                    {
                        TraceTopics.OutlookInteractionClient.note("Adding '{}' to list.", ((ContactEngine)enabledEngines.Items[i]).Name);
                        engines.Add(((ContactEngine)enabledEngines.Items[i]).Name);
                    }

                    // Without this guard, the empty list left by a disconnected load would replace
                    // the stored engine names with an empty collection.
                    if (m_bEnginesLoaded)
                        OCRuntime.RuntimeSettings.EnabledContactPopEngineNames = engines;
                    SnapshotCurrentConfigSettings();

                    UpdateControlsFromOriginalValues();
                }
                catch (Exception ex)
                {
                    TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in Apply.");
                }
            }
        }

        /// <summary>
        /// Both checkbox handlers notify the host and re-evaluate the warning, which depends on
        /// either box being checked.
        /// </summary>
        private void popContactIncoming_CheckedChanged(object sender, System.EventArgs e)
        {
            FireDirtyCheck();
            UpdateWarning();
        }

        /// <summary>
        /// Exposed to COM under a fixed dispatch ID, so a caller can read it by that ID; it returns
        /// the localized label.
        /// </summary>
        [DispId(-518)]
        private string GetCaption
        {
            get
            {
                return Localization.LoadString("MINEVEL_CONFIG_LABEL");
            }
        }

        private void FireDirtyCheck()
        {
            // Shared helper; it receives this page and m_site by reference.
            ConfigPage.InternalFireDirtyCheck(this, ref m_site);
        }

        /// <summary>
        /// The engine list may change several times while the plug-in dialog is open. Change events
        /// are only flagged during that time, and one reload runs after ShowSettingsDialog returns,
        /// and only if something changed.
        /// </summary>
        private void showPlugIns_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("showPlugIns_Click"))
            {
                m_bSuppressEngineChanges = true;
                // Cleared before opening, so only changes made while this dialog is open trigger
                // the reload below.
                m_bEnginesChanged = false;

                SettingsMain.ShowSettingsDialog(this.ParentForm, "I3", "PLUGIN", null, false);

                m_bSuppressEngineChanges = false;

                if (m_bEnginesChanged)
                {
                    LoadEngines();
                    FireDirtyCheck();
                    m_bEnginesChanged = false;
                }
            }
        }

        private void popContactOutgoing_CheckedChanged(object sender, System.EventArgs e)
        {
            FireDirtyCheck();
            UpdateWarning();
        }

        /// <summary>
        /// The warning shows only when popping is on for either direction, no engine is enabled and
        /// ConnManager is up. For example, Incoming checked with an empty enabled list shows it,
        /// and unchecking both hides it.
        /// </summary>
        private void UpdateWarning()
        {
            warningPanel.Visible = ((popContactIncoming.Checked || popContactOutgoing.Checked) &&
                (enabledEngines.Items.Count == 0) && ConnManager.Up);
        }

        /// <summary>
        /// Opens the selected enabled engine's own configuration, only if it reports
        /// IsConfigurable. An exception from the engine is shown to the user with its display
        /// string and traced, not rethrown.
        /// </summary>
        private void configureEngine_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("configureEngine_Click"))
            {
                if (enabledEngines.SelectedItem != null)
                {
                    ContactEngine engine = enabledEngines.SelectedItem as ContactEngine;
                    if (engine != null)
                    {
                        try
                        {
                            if (engine.IsConfigurable)
                                engine.Engine.Configure(this.ParentForm);
                        }
                        catch (Exception ex)
                        {
                            LocalizedMessageBox.Show(this, String.Format(Localization.LoadString("EXCEPTION_CAUGHT_IN_CONFIGURE"), engine.DisplayString));
                            TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught while calling Configure on contact pop engine '{}'", engine.Name);
                        }
                    }
                    else
                        TraceTopics.OutlookInteractionClient.error("null ContactEngine in enabledEngines list's currently selected item.");
                }
                else
                {
                    LocalizedMessageBox.Show(this, Localization.LoadString("SELECT_CONTACT_POP_ENGINE_TO_CONFIGURE"), OCRuntime.MessageBoxTitle);
                    TraceTopics.OutlookInteractionClient.note("No engine selected to configure.");
                }
            }
        }

        /// <summary>
        /// Exchanges two entries of enabledEngines in place and keeps the selection on the moved
        /// engine. Example: with index 2 selected, moveUp calls SwapItems(2,1), and since the
        /// selection equals IdxA it reselects Items[1], where that engine now sits. A selection on
        /// neither index is left unchanged.
        /// </summary>
        private void SwapItems(int IdxA, int IdxB)
        {
            // Save the currently selected item idx since it will get messed up if we swap the
            // selected item with the item we're moving
            int selectedIdx;
            if (enabledEngines.SelectedIndices.Count > 0)
                selectedIdx = enabledEngines.SelectedIndices[0];
            else
                selectedIdx = -1;

            // Get the items and swap
            ContactEngine engineA = (ContactEngine)enabledEngines.Items[IdxA];
            ContactEngine engineB = (ContactEngine)enabledEngines.Items[IdxB];
            enabledEngines.Items[IdxA] = engineB;
            enabledEngines.Items[IdxB] = engineA;

            // Was there something originally selected?
            if (selectedIdx != -1)
            {
                // Make sure that the selected item is still selected
                if (selectedIdx == IdxA)
                {
                    enabledEngines.SelectedItem = enabledEngines.Items[IdxB];
                }
                else if (selectedIdx == IdxB)
                {
                    enabledEngines.SelectedItem = enabledEngines.Items[IdxA];
                }
            }
        }

        private void moveUp_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("moveUp_Click"))
            {
                // Index 0 is already at the top, so only a selection past the first entry is
                // swapped with the one above.
                if ((enabledEngines.SelectedIndices.Count > 0) && (enabledEngines.SelectedIndices[0] > 0))
                {
                    int selected = enabledEngines.SelectedIndices[0];
                    SwapItems(selected, selected - 1);
                }

                // Buttons and dirty state are refreshed even when nothing moved.
                UpdateButtons();
                FireDirtyCheck();
            }
        }

        private void moveDown_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("moveDown_Click"))
            {
                // The last entry cannot move down; with 3 items, index 2 fails the test against 2.
                if ((enabledEngines.SelectedIndices.Count > 0) && (enabledEngines.SelectedIndices[0] < (enabledEngines.Items.Count - 1)))
                {
                    int selected = enabledEngines.SelectedIndices[0];
                    SwapItems(selected, selected + 1);
                }

                UpdateButtons();
                FireDirtyCheck();
            }
        }

        private void availableEngines_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }

        private void enabledEngines_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }

        private void moveRight_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("moveRight_Click"))
            {
                // The engine is appended to the end of the unsorted enabled list, so it goes last
                // in the enabled order, and it stays selected there.
                if (availableEngines.SelectedIndex != -1)
                {
                    object item = availableEngines.SelectedItem;
                    availableEngines.ClearSelected();
                    availableEngines.Items.Remove(item);
                    enabledEngines.Items.Add(item);
                    enabledEngines.SelectedItem = item;
                    enabledEngines.Focus();
                }

                UpdateButtons();
                FireDirtyCheck();
            }
        }

        private void moveLeft_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("moveLeft_Click"))
            {
                // The engine goes back into the sorted available list at its sorted position and
                // stays selected there.
                if (enabledEngines.SelectedIndex != -1)
                {
                    object item = enabledEngines.SelectedItem;
                    enabledEngines.ClearSelected();
                    enabledEngines.Items.Remove(item);
                    availableEngines.Items.Add(item);
                    availableEngines.SelectedItem = item;
                    availableEngines.Focus();
                }

                UpdateButtons();
                FireDirtyCheck();
            }
        }

        /// <summary>
        /// Derives each button's enabled state from the current selections. moveDown excludes -1
        /// explicitly, because -1 is also less than Count - 1. UpdateButtons ends by refreshing the
        /// warning, so every list edit that calls it keeps the warning current.
        /// </summary>
        private void UpdateButtons()
        {
            using (TraceTopics.OutlookInteractionClient.scope("UpdateButtons"))
            {
                moveRight.Enabled = !(availableEngines.SelectedIndex == -1);
                moveLeft.Enabled = !(enabledEngines.SelectedIndex == -1);
                moveUp.Enabled = (enabledEngines.SelectedIndex > 0);
                moveDown.Enabled = ((enabledEngines.SelectedIndex < (enabledEngines.Items.Count - 1)) && !(enabledEngines.SelectedIndex == -1));
                if (enabledEngines.SelectedIndex != -1)
                    configureEngine.Enabled = ((ContactEngine)enabledEngines.SelectedItem).IsConfigurable;
                else
                    configureEngine.Enabled = false;

                UpdateWarning();
            }
        }

        /// <summary>
        /// Double-clicking an enabled engine moves it to the available list; double-clicking an
        /// available engine does the reverse.
        /// </summary>
        private void enabledEngines_DoubleClick(object sender, EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("enabledEngines_DoubleClick"))
            {
                moveLeft_Click(sender, e);
            }
        }

        private void availableEngines_DoubleClick(object sender, EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClient.scope("enabledEngines_DoubleClick"))
            {
                moveRight_Click(sender, e);
            }
        }

        /// <summary>
        /// Handler for the runtime's engine-list change event. It re-posts itself to the UI thread
        /// with no arguments, and then either flags the change for showPlugIns_Click or reloads at
        /// once. A reload can change the enabled count, so dirty state and buttons are refreshed
        /// after it.
        /// </summary>
        private void OCRuntime_ContactPopEngineListModified()
        {
            // May not get called on the UI thread
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ContactPopEngineListModifiedDelegate(OCRuntime_ContactPopEngineListModified), new object[0]);
            }
            else
            {
                if (m_bSuppressEngineChanges)
                {
                    // All we need to do is set a flag.  Once the settings dialog closes the
                    // list will be refreshed via the flag check in the showPlugIns_Click.
                    m_bEnginesChanged = true;
                }
                else
                {
                    LoadEngines();
                    FireDirtyCheck();
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the runtime event, then calls the inherited Dispose(), which runs the
        /// Dispose(bool) override with true.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            OCRuntime.ContactPopEngineListModified -= new OCRuntime.ContactPopEnginesModifiedDelegate(OCRuntime_ContactPopEngineListModified);
            Dispose();
        }

        private void ContactConfigPage_Load(object sender, EventArgs e)
        {

        }
    }
}
