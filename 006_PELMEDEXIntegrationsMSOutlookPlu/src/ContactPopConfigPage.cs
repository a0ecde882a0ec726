/*
 * Configuration dialog for the contact-pop lookup: it loads journal-entry options, character
 * mappings and contact-folder choices from PlugInSupport.Config and Outlook into its controls, and
 * on OK writes the control state back to PlugInSupport.Config. All setup happens in the
 * constructor, which needs ContactPopEngine.OutlookPtr to fill the folder picker and drops the
 * mapping tab unless the PerformExtendedContactPopLookup local setting is on. A test tab runs a
 * ContactPopEngine lookup for a typed number on a worker thread and feeds progress into the
 * results list. While that runs, the same button acts as a stop button that raises a cancel flag
 * handed to the engine through a delegate. Helpers that touch controls re-post themselves to the
 * UI thread with BeginInvoke when called from the worker.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using InteropOutlook = Outlook9;

using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

#endregion

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	#region ContactPopConfigPage Class Declaration

	public class ContactPopConfigPage : Form
	{
		#region Private Data Members

		/// <summary>
		/// Designer component container; Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private OutlookClientAdministration m_admin = null;

		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ListBox lstCharacterMappings;
		private System.Windows.Forms.CheckBox createIncomingJournalEntries;
		private System.Windows.Forms.CheckBox createOutboundJournalEntries;
		private System.Windows.Forms.RadioButton createForAllCallsIncoming;
		private System.Windows.Forms.RadioButton createOnlyForRecognizedContactsIncoming;
		private System.Windows.Forms.RadioButton createForAllCallsOutgoing;
		private System.Windows.Forms.RadioButton createOnlyForRecognizedContactsOutgoing;
		private System.Windows.Forms.Button editMapping;
		private System.Windows.Forms.Button resetMappings;
		private System.Windows.Forms.TabControl contactPopEngineConfig;
		private System.Windows.Forms.TabPage tabPageSearchConfig;
		private System.Windows.Forms.TabPage tabPageJournalConfig;
		private System.Windows.Forms.TabPage tabPageCharacterMappings;
		private System.Windows.Forms.Panel incomingCallJournalEntryPanel;
		private System.Windows.Forms.Panel outgoingCallJournalEntryPanel;
		private System.Windows.Forms.Panel errorPanel;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label panelError;

		/// <summary>
		/// Folder picker whose SelectedFolders drives both the no-folders warning and the test
		/// lookup's search scope, and whose SelectedFoldersXML is what OK stores as the search
		/// folders setting.
		/// </summary>
		private FolderPicker contactFolderPicker;
		private System.Windows.Forms.Label noSelectedFoldersError;
		private System.Windows.Forms.Label testLookupDescription;
		private System.Windows.Forms.TextBox samplePhoneNumber;
		private System.Windows.Forms.Button testNumberLookup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView results;
		private System.Windows.Forms.ColumnHeader colTime;
		private System.Windows.Forms.ColumnHeader colResult;
		private System.Windows.Forms.Button copyToClipboard;
		private System.Windows.Forms.TabPage tabPageSimulateLookup;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Worker thread for the test lookup; testNumberLookup_Click sets it and PerformLookup
		/// clears it when it finishes.
		/// </summary>
		private Thread _threadLookup = null;
        /// <summary>
        /// Set by the UI thread when the user presses the button a second time during a lookup, and
        /// read by the worker through UserInitiatedLookupCancelled and when choosing the not-found
        /// message.
        /// </summary>
        private bool m_bCancelLookup = false;
        /// <summary>
        /// True from the start of PerformLookup until its finally block; testNumberLookup_Click
        /// uses it to decide between starting a lookup and requesting cancellation.
        /// </summary>
        private bool m_bPerformingLookup = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the dialog in a fixed order: validate the argument, create the controls, copy
		/// saved settings into them, fill the folder picker from Outlook, wire extra events,
		/// optionally drop the mapping tab, then size and validate the UI once.
		/// </summary>
		public ContactPopConfigPage(OutlookClientAdministration Admin)
		{
            using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("ContactPopConfigPage ctor"))
            {
                // A null admin object makes construction fail with ArgumentNullException after the
                // error is traced, so no half-built page is returned.
                if (Admin == null)
                {
                    TraceTopics.ContactPopOutlookPlugin.error("A null OutlookClientAdministration Admin parameter was passed in to the " +
                        "ContactPopConfigPage constructor.  Failing the creation of the configuration page.");
                    throw new ArgumentNullException("Admin", "The OutlookClientAdministration interface cannot be null.");
                }

                m_admin = Admin;

                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                // The two checkboxes are set before the radio buttons; their CheckedChanged
                // handlers enable or disable the matching radio panel at this point.
                createIncomingJournalEntries.Checked = PlugInSupport.Config.CreateJournalEntryForConnectedInbound;
                createOutboundJournalEntries.Checked = PlugInSupport.Config.CreateJournalEntryForConnectedOutbound;
                // Any saved mode other than AlwaysCreate, including CreateForRecognized, selects
                // the recognized-contacts-only radio button, so one of each pair is always
                // checked.
                if (PlugInSupport.Config.CreateJournalEntryForConnectedInboundMode == ConfigSettings.CreateMode.AlwaysCreate)
                {
                    createForAllCallsIncoming.Checked = true;
                }
                else
                {
                    createOnlyForRecognizedContactsIncoming.Checked = true;
                }
                if (PlugInSupport.Config.CreateJournalEntryForConnectedOutboundMode == ConfigSettings.CreateMode.AlwaysCreate)
                {
                    createForAllCallsOutgoing.Checked = true;
                }
                else
                {
                    createOnlyForRecognizedContactsOutgoing.Checked = true;
                }

                // Fills the list with a new CharacterMappings built from each saved entry, keeping
                // the saved order; CurrentMappings later reads these items back by position.
                foreach (CharacterMappings Cmap in PlugInSupport.Config.MappingArray)
                {
                    lstCharacterMappings.Items.Add(new CharacterMappings(Cmap));
                }
                // Both this double-click and the Edit button end up in RunEditMapping.
                lstCharacterMappings.DoubleClick += new EventHandler(characterMappings_DoubleClick);

                MAPIFolderWrapperArrayList allFolders = new MAPIFolderWrapperArrayList();
                MAPIFolderWrapperArrayList selectedFolders = new MAPIFolderWrapperArrayList();
                // Starts as true and is cleared only when every step succeeds, so any failure
                // along the way leaves the picker disabled.
                bool errors = true;
                Outlook9Interface outlook = ContactPopEngine.OutlookPtr;

                // Without an Outlook interface the picker is both hidden and, because errors stays
                // true, disabled.
                if (outlook != null)
                {
                    TraceTopics.ContactPopOutlookPlugin.status("Populating list of contact folders");
                    if (!allFolders.PopulateFromOutlookApp(outlook, true,
                        InteropOutlook.OlItemType.olContactItem))
                    {
                        TraceTopics.ContactPopOutlookPlugin.error("Failed to get list of all available contact folders.");
                    }
                    else
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Populating list of selected contact folders from LocalSettings");
                        // Reads the saved selection from the LocalSettings key shown, passing the
                        // default contact folder as the fallback; on failure the user is told, but
                        // the picker is still initialized with whatever selectedFolders holds.
                        if (!selectedFolders.PopulateFromLocalSetting(outlook,
                            "Outlook_ContactPop_SelectedContactFolders", outlook.GetDefaultContactFolder()))
                        {
                            TraceTopics.ContactPopOutlookPlugin.error("Unable to populate the list of contact folders " +
                                "from LocalSettings.");
                            LocalizedMessageBox.Show(Localization.LoadString("UNABLE_TO_GET_LIST_OF_SELECTED_FOLDERS"), Text);
                        }

                        TraceTopics.ContactPopOutlookPlugin.status("Populating the contact folder picker control with the MAPIFolderWrapperArrayList " +
                            "data for the available and selected folders.");
                        // Initialize receives every available contact folder plus the selected
                        // ones; only its success clears the errors flag.
                        if (!contactFolderPicker.Initialize(allFolders, selectedFolders))
                        {
                            TraceTopics.ContactPopOutlookPlugin.error("Unable to initialize contact folder picker control with the MAPI Folder arrays.");
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Everything initialized OK with the contact folder picker control.");
                            errors = false;
                        }
                    }
                }
                else
                {
                    TraceTopics.ContactPopOutlookPlugin.error("Unable to populate list of contact folders because no application interface " +
                        "was available.");
                    contactFolderPicker.Visible = false;
                }
                if (errors)
                {
                    TraceTopics.ContactPopOutlookPlugin.error("Disabling the folder picker control since there were errors either getting the " +
                        "data required to populate it or it could not be initialized properly.");
                    contactFolderPicker.Enabled = false;
                }

                // Subscribed after Initialize, so the initial population does not route through
                // this handler; the UpdateUI call below covers the initial state.
                contactFolderPicker.SelectedFoldersChanged +=
                    new FolderPicker.SelectedFoldersChangedDelegate(contactFolderPicker_SelectedFoldersChanged);
                // Keeps the result column filling the list width whenever the list is resized.
                results.SizeChanged += new EventHandler(results_SizeChanged);

                //
                // Remove the character mapping tab page if the setting 'PerformExtendedContactPopLookup' is not checked.
                //
                if (!LocalSettings.GetConfigValue("PerformExtendedContactPopLookup", false))
                {
                    TraceTopics.ContactPopOutlookPlugin.status("The user does not have the extended lookup setting '{}' " +
                        "enabled.  Removing the character mappings tab.", "PerformExtendedContactPopLookup");
                    // Removing the tab page also removes its mapping list from view, but the list
                    // stays filled, so OK still saves the mappings loaded above.
                    contactPopEngineConfig.TabPages.Remove(tabPageCharacterMappings);
                }

                // Runs once after the picker is ready so the no-folders warning and the result
                // column width match the starting state.
                UpdateUI();
                results.DoubleClick += new EventHandler(results_DoubleClick);
            }
		}

		#endregion

		#region Form Events

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; child controls are released by the
			// base Form dispose.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#endregion
		
		#region Windows Form Designer generated code

		/// <summary>
		/// Creates every control, applies localized layout and text from the form's resources, and
		/// wires most event handlers; all four tab pages are added here, and the constructor may
		/// later remove the character mapping tab.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactPopConfigPage));
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.panelMain = new System.Windows.Forms.Panel();
			this.contactPopEngineConfig = new System.Windows.Forms.TabControl();
			this.tabPageSearchConfig = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.errorPanel = new System.Windows.Forms.Panel();
			this.noSelectedFoldersError = new System.Windows.Forms.Label();
			this.panelError = new System.Windows.Forms.Label();
			this.tabPageJournalConfig = new System.Windows.Forms.TabPage();
			this.createOutboundJournalEntries = new System.Windows.Forms.CheckBox();
			this.incomingCallJournalEntryPanel = new System.Windows.Forms.Panel();
			this.createForAllCallsIncoming = new System.Windows.Forms.RadioButton();
			this.createOnlyForRecognizedContactsIncoming = new System.Windows.Forms.RadioButton();
			this.createIncomingJournalEntries = new System.Windows.Forms.CheckBox();
			this.outgoingCallJournalEntryPanel = new System.Windows.Forms.Panel();
			this.createForAllCallsOutgoing = new System.Windows.Forms.RadioButton();
			this.createOnlyForRecognizedContactsOutgoing = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.tabPageSimulateLookup = new System.Windows.Forms.TabPage();
			this.copyToClipboard = new System.Windows.Forms.Button();
			this.results = new System.Windows.Forms.ListView();
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this.colResult = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.testNumberLookup = new System.Windows.Forms.Button();
			this.samplePhoneNumber = new System.Windows.Forms.TextBox();
			this.testLookupDescription = new System.Windows.Forms.Label();
			this.tabPageCharacterMappings = new System.Windows.Forms.TabPage();
			this.editMapping = new System.Windows.Forms.Button();
			this.resetMappings = new System.Windows.Forms.Button();
			this.lstCharacterMappings = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.contactFolderPicker = new PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.FolderPicker();
			this.buttonPanel.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.contactPopEngineConfig.SuspendLayout();
			this.tabPageSearchConfig.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.errorPanel.SuspendLayout();
			this.tabPageJournalConfig.SuspendLayout();
			this.incomingCallJournalEntryPanel.SuspendLayout();
			this.outgoingCallJournalEntryPanel.SuspendLayout();
			this.tabPageSimulateLookup.SuspendLayout();
			this.tabPageCharacterMappings.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			resources.ApplyResources(this.buttonPanel, "buttonPanel");
			this.buttonPanel.Name = "buttonPanel";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			// 
			// panelMain
			// 
			this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelMain.Controls.Add(this.contactPopEngineConfig);
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Name = "panelMain";
			// 
			// contactPopEngineConfig
			// 
			this.contactPopEngineConfig.Controls.Add(this.tabPageSearchConfig);
			this.contactPopEngineConfig.Controls.Add(this.tabPageJournalConfig);
			this.contactPopEngineConfig.Controls.Add(this.tabPageSimulateLookup);
			this.contactPopEngineConfig.Controls.Add(this.tabPageCharacterMappings);
			resources.ApplyResources(this.contactPopEngineConfig, "contactPopEngineConfig");
			this.contactPopEngineConfig.Name = "contactPopEngineConfig";
			this.contactPopEngineConfig.SelectedIndex = 0;
			// 
			// tabPageSearchConfig
			// 
			this.tabPageSearchConfig.Controls.Add(this.groupBox2);
			resources.ApplyResources(this.tabPageSearchConfig, "tabPageSearchConfig");
			this.tabPageSearchConfig.Name = "tabPageSearchConfig";
			this.tabPageSearchConfig.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.contactFolderPicker);
			this.groupBox2.Controls.Add(this.errorPanel);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// errorPanel
			// 
			this.errorPanel.Controls.Add(this.noSelectedFoldersError);
			this.errorPanel.Controls.Add(this.panelError);
			resources.ApplyResources(this.errorPanel, "errorPanel");
			this.errorPanel.Name = "errorPanel";
			// 
			// noSelectedFoldersError
			// 
			resources.ApplyResources(this.noSelectedFoldersError, "noSelectedFoldersError");
			this.noSelectedFoldersError.ForeColor = System.Drawing.Color.Red;
			this.noSelectedFoldersError.Name = "noSelectedFoldersError";
			// 
			// panelError
			// 
			resources.ApplyResources(this.panelError, "panelError");
			this.panelError.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panelError.Name = "panelError";
			// 
			// tabPageJournalConfig
			// 
			this.tabPageJournalConfig.Controls.Add(this.createOutboundJournalEntries);
			this.tabPageJournalConfig.Controls.Add(this.incomingCallJournalEntryPanel);
			this.tabPageJournalConfig.Controls.Add(this.createIncomingJournalEntries);
			this.tabPageJournalConfig.Controls.Add(this.outgoingCallJournalEntryPanel);
			this.tabPageJournalConfig.Controls.Add(this.label4);
			resources.ApplyResources(this.tabPageJournalConfig, "tabPageJournalConfig");
			this.tabPageJournalConfig.Name = "tabPageJournalConfig";
			this.tabPageJournalConfig.UseVisualStyleBackColor = true;
			// 
			// createOutboundJournalEntries
			// 
			resources.ApplyResources(this.createOutboundJournalEntries, "createOutboundJournalEntries");
			this.createOutboundJournalEntries.Name = "createOutboundJournalEntries";
			this.createOutboundJournalEntries.CheckedChanged += new System.EventHandler(this.createOutboundJournalEntries_CheckedChanged);
			// 
			// incomingCallJournalEntryPanel
			// 
			this.incomingCallJournalEntryPanel.Controls.Add(this.createForAllCallsIncoming);
			this.incomingCallJournalEntryPanel.Controls.Add(this.createOnlyForRecognizedContactsIncoming);
			resources.ApplyResources(this.incomingCallJournalEntryPanel, "incomingCallJournalEntryPanel");
			this.incomingCallJournalEntryPanel.Name = "incomingCallJournalEntryPanel";
			// 
			// createForAllCallsIncoming
			// 
			resources.ApplyResources(this.createForAllCallsIncoming, "createForAllCallsIncoming");
			this.createForAllCallsIncoming.Name = "createForAllCallsIncoming";
			this.createForAllCallsIncoming.CheckedChanged += new System.EventHandler(this.createForAllCallsIncoming_CheckedChanged);
			// 
			// createOnlyForRecognizedContactsIncoming
			// 
			resources.ApplyResources(this.createOnlyForRecognizedContactsIncoming, "createOnlyForRecognizedContactsIncoming");
			this.createOnlyForRecognizedContactsIncoming.Name = "createOnlyForRecognizedContactsIncoming";
			this.createOnlyForRecognizedContactsIncoming.CheckedChanged += new System.EventHandler(this.createOnlyForRecognizedContactsIncoming_CheckedChanged);
			// 
			// createIncomingJournalEntries
			// 
			resources.ApplyResources(this.createIncomingJournalEntries, "createIncomingJournalEntries");
			this.createIncomingJournalEntries.Name = "createIncomingJournalEntries";
			this.createIncomingJournalEntries.CheckedChanged += new System.EventHandler(this.createIncomingJournalEntries_CheckedChanged);
			// 
			// outgoingCallJournalEntryPanel
			// 
			this.outgoingCallJournalEntryPanel.Controls.Add(this.createForAllCallsOutgoing);
			this.outgoingCallJournalEntryPanel.Controls.Add(this.createOnlyForRecognizedContactsOutgoing);
			resources.ApplyResources(this.outgoingCallJournalEntryPanel, "outgoingCallJournalEntryPanel");
			this.outgoingCallJournalEntryPanel.Name = "outgoingCallJournalEntryPanel";
			// 
			// createForAllCallsOutgoing
			// 
			resources.ApplyResources(this.createForAllCallsOutgoing, "createForAllCallsOutgoing");
			this.createForAllCallsOutgoing.Name = "createForAllCallsOutgoing";
			this.createForAllCallsOutgoing.CheckedChanged += new System.EventHandler(this.createForAllCallsOutgoing_CheckedChanged);
			// 
			// createOnlyForRecognizedContactsOutgoing
			// 
			resources.ApplyResources(this.createOnlyForRecognizedContactsOutgoing, "createOnlyForRecognizedContactsOutgoing");
			this.createOnlyForRecognizedContactsOutgoing.Name = "createOnlyForRecognizedContactsOutgoing";
			this.createOnlyForRecognizedContactsOutgoing.CheckedChanged += new System.EventHandler(this.createOnlyForRecognizedContactsOutgoing_CheckedChanged);
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tabPageSimulateLookup
			// 
			this.tabPageSimulateLookup.Controls.Add(this.copyToClipboard);
			this.tabPageSimulateLookup.Controls.Add(this.results);
			this.tabPageSimulateLookup.Controls.Add(this.label1);
			this.tabPageSimulateLookup.Controls.Add(this.testNumberLookup);
			this.tabPageSimulateLookup.Controls.Add(this.samplePhoneNumber);
			this.tabPageSimulateLookup.Controls.Add(this.testLookupDescription);
			resources.ApplyResources(this.tabPageSimulateLookup, "tabPageSimulateLookup");
			this.tabPageSimulateLookup.Name = "tabPageSimulateLookup";
			this.tabPageSimulateLookup.UseVisualStyleBackColor = true;
			// 
			// copyToClipboard
			// 
			resources.ApplyResources(this.copyToClipboard, "copyToClipboard");
			this.copyToClipboard.Name = "copyToClipboard";
			this.copyToClipboard.Click += new System.EventHandler(this.copyToClipboard_Click);
			// 
			// results
			// 
			resources.ApplyResources(this.results, "results");
			this.results.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTime,
            this.colResult});
			this.results.FullRowSelect = true;
			this.results.Name = "results";
			this.results.UseCompatibleStateImageBehavior = false;
			this.results.View = System.Windows.Forms.View.Details;
			this.results.SelectedIndexChanged += new System.EventHandler(this.results_SelectedIndexChanged);
			// 
			// colTime
			// 
			resources.ApplyResources(this.colTime, "colTime");
			// 
			// colResult
			// 
			resources.ApplyResources(this.colResult, "colResult");
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// testNumberLookup
			// 
			resources.ApplyResources(this.testNumberLookup, "testNumberLookup");
			this.testNumberLookup.Name = "testNumberLookup";
			this.testNumberLookup.Click += new System.EventHandler(this.testNumberLookup_Click);
			// 
			// samplePhoneNumber
			// 
			resources.ApplyResources(this.samplePhoneNumber, "samplePhoneNumber");
			this.samplePhoneNumber.Name = "samplePhoneNumber";
			this.samplePhoneNumber.TextChanged += new System.EventHandler(this.samplePhoneNumber_TextChanged);
			// 
			// testLookupDescription
			// 
			this.testLookupDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.testLookupDescription, "testLookupDescription");
			this.testLookupDescription.Name = "testLookupDescription";
			// 
			// tabPageCharacterMappings
			// 
			this.tabPageCharacterMappings.Controls.Add(this.editMapping);
			this.tabPageCharacterMappings.Controls.Add(this.resetMappings);
			this.tabPageCharacterMappings.Controls.Add(this.lstCharacterMappings);
			this.tabPageCharacterMappings.Controls.Add(this.label2);
			resources.ApplyResources(this.tabPageCharacterMappings, "tabPageCharacterMappings");
			this.tabPageCharacterMappings.Name = "tabPageCharacterMappings";
			this.tabPageCharacterMappings.UseVisualStyleBackColor = true;
			// 
			// editMapping
			// 
			resources.ApplyResources(this.editMapping, "editMapping");
			this.editMapping.Name = "editMapping";
			this.editMapping.Click += new System.EventHandler(this.editMapping_Click);
			// 
			// resetMappings
			// 
			resources.ApplyResources(this.resetMappings, "resetMappings");
			this.resetMappings.Name = "resetMappings";
			this.resetMappings.Click += new System.EventHandler(this.resetMappings_Click);
			// 
			// lstCharacterMappings
			// 
			resources.ApplyResources(this.lstCharacterMappings, "lstCharacterMappings");
			this.lstCharacterMappings.Name = "lstCharacterMappings";
			this.lstCharacterMappings.SelectedIndexChanged += new System.EventHandler(this.lstCharacterMappings_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// contactFolderPicker
			// 
			resources.ApplyResources(this.contactFolderPicker, "contactFolderPicker");
			this.contactFolderPicker.Name = "contactFolderPicker";
			// 
			// ContactPopConfigPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.buttonPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ContactPopConfigPage";
			this.buttonPanel.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.contactPopEngineConfig.ResumeLayout(false);
			this.tabPageSearchConfig.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.errorPanel.ResumeLayout(false);
			this.tabPageJournalConfig.ResumeLayout(false);
			this.incomingCallJournalEntryPanel.ResumeLayout(false);
			this.outgoingCallJournalEntryPanel.ResumeLayout(false);
			this.tabPageSimulateLookup.ResumeLayout(false);
			this.tabPageSimulateLookup.PerformLayout();
			this.tabPageCharacterMappings.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion

		#region Misc Private Helpers

        /// <summary>
        /// The button's DialogResult is OK, so the dialog closes after this handler unless it
        /// fails; any exception resets DialogResult to None to keep the dialog open.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The serialized folder selection from the picker replaces the stored search
                // folder list.
                PlugInSupport.Config.SearchFoldersXML = contactFolderPicker.SelectedFoldersXML;

                PlugInSupport.Config.CreateJournalEntryForConnectedInbound = createIncomingJournalEntries.Checked;
                PlugInSupport.Config.CreateJournalEntryForConnectedOutbound = createOutboundJournalEntries.Checked;
                // The radio button for all calls maps to AlwaysCreate; otherwise
                // CreateForRecognized is saved, mirroring how the constructor read the mode.
                PlugInSupport.Config.CreateJournalEntryForConnectedInboundMode = (createForAllCallsIncoming.Checked) ?
                    ConfigSettings.CreateMode.AlwaysCreate : ConfigSettings.CreateMode.CreateForRecognized;
                PlugInSupport.Config.CreateJournalEntryForConnectedOutboundMode = (createForAllCallsOutgoing.Checked) ?
                    ConfigSettings.CreateMode.AlwaysCreate : ConfigSettings.CreateMode.CreateForRecognized;
                // Reads the list through CurrentMappings, so a list with fewer than ten entries
                // throws here and triggers the catch below.
                PlugInSupport.Config.MappingArray = CurrentMappings;
            }
            catch (Exception ex)
            {
                TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in OK button click handling.");
                this.DialogResult = DialogResult.None;
                return;
            }
        }

        /// <summary>
        /// Builds a new ten-element array from the first ten list items in display order; indexing
        /// past Items.Count throws ArgumentOutOfRangeException.
        /// </summary>
        private CharacterMappings[] CurrentMappings
        {
            get
            {
                CharacterMappings[] mapping = new CharacterMappings[10];
                for (int i = 0; i < 10; i++)
                {
                    mapping[i] = (CharacterMappings)(this.lstCharacterMappings.Items[i]);
                }
                return (mapping);
            }
        }

        /// <summary>
        /// Disabling the panel greys out both incoming radio buttons while keeping their checked
        /// state, which OK still reads and saves.
        /// </summary>
        private void createIncomingJournalEntries_CheckedChanged(object sender, System.EventArgs e)
        {
            incomingCallJournalEntryPanel.Enabled = createIncomingJournalEntries.Checked;
        }

        /// <summary>
        /// Same rule as the incoming checkbox, applied to the outgoing radio panel.
        /// </summary>
        private void createOutboundJournalEntries_CheckedChanged(object sender, System.EventArgs e)
        {
            outgoingCallJournalEntryPanel.Enabled = createOutboundJournalEntries.Checked;
        }

        // handles both double-click and pressing Edit after selecting an existing mapping
        private void RunEditMapping()
        {
            // With nothing selected, both the Edit button and double-click do nothing.
            if (lstCharacterMappings.SelectedIndex != -1)
            {
                CharacterMappings Cm = (CharacterMappings)lstCharacterMappings.SelectedItem;
                CharacterMappingDlg dlg = new CharacterMappingDlg();
                dlg.DestinationChars = Cm.DestinationChars;
                dlg.SourceChars = Cm.SourceChars;
                // Every other mapping is passed as restricted so the dialog can check the edited
                // entry against them; the selected entry is skipped so it is not checked against
                // itself.
                for (int i = 0; i < lstCharacterMappings.Items.Count; i++)
                {
                    if (i != lstCharacterMappings.SelectedIndex)
                    {
                        dlg.AddRestrictedMapping((CharacterMappings)lstCharacterMappings.Items[i]);
                    }
                }
                // Only SourceChars is copied back on OK; DestinationChars is shown in the dialog
                // but kept unchanged. Writing the item back into its slot makes the list redraw
                // its text.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Cm.SourceChars = dlg.SourceChars;
                    lstCharacterMappings.Items[lstCharacterMappings.SelectedIndex] = Cm;
                }
                lstCharacterMappings.Update();
            }
        }

        private void characterMappings_DoubleClick(object sender, System.EventArgs e)
        {
            RunEditMapping();
        }

        private void resetMappings_Click(object sender, System.EventArgs e)
        {
            // After the user confirms, the source characters of the first ten entries are replaced
            // by the matching ConfigSettings.s_DefaultMappings entries by index.
            if (LocalizedMessageBox.Show(this, Localization.LoadString("RESET_MAPPING"), Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                for (int i = 0; i < 10; i++)
                {
                    ((CharacterMappings)lstCharacterMappings.Items[i]).SourceChars =
                        ConfigSettings.s_DefaultMappings[i];
                    // Assigning the item to its own slot makes the ListBox redraw the new text,
                    // since changing a property on the object alone does not refresh the display.
                    lstCharacterMappings.Items[i] = lstCharacterMappings.Items[i];
                }
            }
        }

        private void lstCharacterMappings_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Edit is available only while a mapping is selected, matching the guard in
            // RunEditMapping.
            editMapping.Enabled = (lstCharacterMappings.SelectedIndex != -1);
        }

        private void editMapping_Click(object sender, System.EventArgs e)
        {
            RunEditMapping();
        }

        private void useExtendedLoookup_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void createOnlyForRecognizedContactsIncoming_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void createForAllCallsIncoming_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void createOnlyForRecognizedContactsOutgoing_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void createForAllCallsOutgoing_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void contactFolderPicker_SelectedFoldersChanged()
        {
            UpdateUI();
        }

        /// <summary>
        /// Recomputes state that depends on other controls: the warning shows when the picker has
        /// no selected folders or a null list, and the result column fills the remaining list
        /// width.
        /// </summary>
        private void UpdateUI()
        {
            noSelectedFoldersError.Visible = (contactFolderPicker.SelectedFolders == null || contactFolderPicker.SelectedFolders.Count == 0);

            // Example: a 400-pixel list with a 150-pixel time column gives 400 - 150 - 5 = 245; a
            // 180-pixel list gives 25, which is raised to the 50-pixel minimum.
            int width = this.results.Width - this.results.Columns[0].Width - 5;
            if (width < 50)
            {
                width = 50;
            }
            this.results.Columns[1].Width = width;
        }

        private void samplePhoneNumber_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so the lookup button stays disabled until at
            // least one non-space character is typed.
            testNumberLookup.Enabled = (samplePhoneNumber.Text.Trim().Length > 0);
        }

        /// <summary>
        /// Callable from either thread; from the worker it queues itself on the UI thread and
        /// returns immediately, so the clear happens asynchronously.
        /// </summary>
        private void ClearResults()
        {
            if (results.InvokeRequired)
            {
                results.BeginInvoke(new MethodInvoker(ClearResults));
                return;
            }

            results.Items.Clear();
            copyToClipboard.Enabled = false;
        }

        /// <summary>
        /// Like ClearResults, this queues itself on the UI thread when called from the worker; it
        /// scrolls the newest row into view and enables copying once rows exist.
        /// </summary>
        private void SelectLastResultItem()
        {
            if (results.InvokeRequired)
            {
                results.BeginInvoke(new MethodInvoker(SelectLastResultItem));
                return;
            }

            // Select the last item so the user knows that they are receiving new feedback
            if (results.Items.Count > 0)
            {
                results.Items[(results.Items.Count - 1)].EnsureVisible();
                copyToClipboard.Enabled = true;
            }
        }

        /// <summary>
        /// The button text follows m_bPerformingLookup at the time the queued call runs on the UI
        /// thread, so it switches between the stop and go captions.
        /// </summary>
        private void UpdateTestNumberLookupButton()
        {
            if (testNumberLookup.InvokeRequired)
            {
                testNumberLookup.BeginInvoke(new MethodInvoker(UpdateTestNumberLookupButton));
                return;
            }

            if (m_bPerformingLookup)
                testNumberLookup.Text = Localization.LoadString("TEST_LOOKUP_STOP_STR");
            else
                testNumberLookup.Text = Localization.LoadString("TEST_LOOKUP_GO_STR");
        }

        /// <summary>
        /// Called from the worker at the start and in the finally block of PerformLookup; any
        /// failure is traced and swallowed so it cannot break the lookup flow.
        /// </summary>
        private void SetPerformingLookup(bool State)
        {
            using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("ContactPopConfigPage.SetPerformingLookup"))
            {
                try
                {
                    TraceTopics.ContactPopOutlookPlugin.status("State={}", State);
                    m_bPerformingLookup = State;
                    UpdateTestNumberLookupButton();
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex,
                        "Exception caught trying to set the internal state of whether or not we're performing a lookup.");
                }
            }
        }

        /// <summary>
        /// PerformLookup runs on the worker thread started by testNumberLookup_Click. It reads
        /// controls such as samplePhoneNumber.Text and the folder picker on the UI thread, and the engine
        /// reports progress into the results list through ResultsListStatusReporter.
        /// </summary>
        private void PerformLookup()
        {
            // Any exception from settings setup, the engine call or the feedback steps is traced,
            // and the finally block still resets the performing state so the button returns to its
            // go caption.
            using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("ContactPopConfigPage.PerformLookup"))
            {
                try
                {
                    SetPerformingLookup(true);

                    TraceTopics.ContactPopOutlookPlugin.status("Clearing the results listview.");
                    ClearResults();

                    TraceTopics.ContactPopOutlookPlugin.status("Setting up the lookup parameters to be what is set on the configuration dialog.");
                    SearchSettings Settings = null;
                    string phoneNumber = null;
                    // The controls are read on the UI thread that owns them.
                    Invoke(new MethodInvoker(delegate
                    {
                        // The search covers only the folders currently picked, uses the current
                        // mapping list rather than the saved config mappings, and passes the
                        // cancel callback so a second button press can reach the engine.
                        Settings = new SearchSettings(contactFolderPicker.SelectedFolders, new ResultsListStatusReporter(results),
                            new ContactPopEngine.LookupCancelledDelegate(UserInitiatedLookupCancelled),
                        null, PlugInSupport.Config.UseAlphanumericCharacterMappingLookup, true,  // true = we need extra feedback since we're in the config dialog
                        CurrentMappings);
                        phoneNumber = samplePhoneNumber.Text;
                    }));

                    TraceTopics.ContactPopOutlookPlugin.status("Calling contact pop engine to perform test lookup.");
                    // Blocks this worker until the engine returns; null means either no match or a
                    // cancelled search.
                    InteropOutlook.ContactItem c = ContactPopEngine.Instance.GetContactForPhoneNumber(phoneNumber, Settings);

                    string msg = null;
                    if (c == null)
                    {
                        // The cancel flag is checked only when no contact came back, so a match
                        // found before cancellation is still reported as found.
                        if (m_bCancelLookup)
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Contact was not found.  User cancelled lookup.");
                            msg = Localization.LoadString("CONTACT_WAS_NOT_FOUND_USER_CANCELLED");
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Contact was not found.");
                            msg = Localization.LoadString("CONTACT_WAS_NOT_FOUND");
                        }
                    }
                    else
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Contact was found.");
                        msg = String.Format(Localization.LoadString("CONTACT_WAS_FOUND"), c.FullName);
                    }

                    // augment
                    Settings.AddBreakForExtendedFeedback();
                    // The final message goes through the same SearchSettings object used for
                    // progress, after a separator added by the previous call.
                    Settings.UpdateUI(msg, true);

                    // Select the last item so the user knows that they are receiving new feedback
                    SelectLastResultItem();

                    // acive feedback to user
                    LocalizedMessageBox.Show(msg, Text);
                }
                catch (Exception ex)
                {
                    // Exception caught trying to simulate phone number test
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught trying to simulate phone number lookup.");
                }
                finally
                {
                    // Don't forget to set the new itnernal state for performing a lookup to false.
                    SetPerformingLookup(false);
                }
            }

            // Cleared after the scope ends, so a later button press sees no running thread
            // reference.
            _threadLookup = null;
        }

        /// <summary>
        /// Acts as a toggle: while a lookup runs, a press only sets the cancel flag and returns;
        /// otherwise it clears the flag and starts a new worker.
        /// </summary>
        private void testNumberLookup_Click(object sender, EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("ContactPopConfigPage.testNumberLookup_Click"))
            {
                try
                {
                    if (m_bPerformingLookup)
                    {
                        m_bCancelLookup = true;
                        return;
                    }
                    else
                    {
                        // The flag is reset before each new lookup, or a cancel from the previous
                        // run would end the next one at once.
                        m_bCancelLookup = false;
                    }

                    // Kick off the lookup in a different thread so that the UI can stay responsive
                    TraceTopics.ContactPopOutlookPlugin.status("Starting lookup on separate thread.");
                    ThreadStart s = new ThreadStart(PerformLookup);
                    _threadLookup = new Thread(s);
                    _threadLookup.Start();
                }
                catch (Exception ex)
                {
                    // Exception caught trying to simulate phone number test
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught trying to simulate phone number lookup.");
                }
            }
        }

        /// <summary>
        /// Passed to the engine as the cancellation callback; it ignores its argument and reports
        /// the shared flag set by the button handler.
        /// </summary>
        private bool UserInitiatedLookupCancelled(object ExternalObject)
        {
            return m_bCancelLookup;
        }

        private void results_SizeChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Shows the time and result of the first selected row; it relies on each row carrying a
        /// second subitem.
        /// </summary>
        private void results_DoubleClick(object sender, EventArgs e)
        {
            // Dump the selected row into a messagebox
            if (results.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = results.SelectedItems[0];
                LocalizedMessageBox.Show(this, string.Format("{0} - {1}", lvItem.Text, lvItem.SubItems[1].Text), Text);
            }
        }

        private void results_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the user confirms, joins every row as time - result with CRLF line endings into one
        /// text block; with no rows it only shows a notice.
        /// </summary>
        private void copyToClipboard_Click(object sender, EventArgs e)
        {
            if (results.Items.Count > 0)
            {
                if (LocalizedMessageBox.Show(this,
                    Localization.LoadString("COPY_RESULTS_TO_CLIPBOARD"), Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Blnd the results together
                    StringBuilder resultsStr = new StringBuilder();
                    foreach (ListViewItem lvItem in results.Items)
                    {
                        resultsStr.AppendFormat("{0} - {1}\r\n", lvItem.Text, lvItem.SubItems[1].Text);
                    }
                    Clipboard.SetDataObject(resultsStr.ToString());
                }
            }
            else
            {
                LocalizedMessageBox.Show(Localization.LoadString("NO_RESULTS_AVAILABLE"));
            }
        }

        #endregion
    }

    #endregion
}
