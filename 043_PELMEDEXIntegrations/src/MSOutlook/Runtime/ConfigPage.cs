/*
 * Outlook options page for the interaction client: it shows the auto-login mode, three
 * call-history counts and the display language, and has buttons that open other client dialogs.
 * The constructor copies the current runtime settings into the m_ snapshot fields and then pushes
 * them into the controls. Each edit raises FireDirtyCheck, which finds the Outlook
 * PropertyPageSite by reflection and calls OnStatusChange so Outlook re-reads Dirty. Dirty
 * compares the controls against the snapshot. Apply writes the values back, refreshes call history
 * if any count changed, applies the language, and then takes a new snapshot, so later Dirty checks
 * compare against what was just saved.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Globalization;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Outlook options page for the interaction client settings.
	/// </summary>
    [Guid("2E4D1D9A-C982-4544-B142-5B12F474A536")]
    [ComVisible(true)]
    [ProgId("MinevelOutlookClient.Config")]
	public class ConfigPage : 
        System.Windows.Forms.UserControl,
        Outlook9.PropertyPage
	{
        #region Private GUI Component Definitions

        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox line1;
		private System.Windows.Forms.Button clientConfig;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button personalRulesConfig;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label personalRulesLabel;
		private System.Windows.Forms.Label clientConfigLabel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox autoLoginCombo;
		private System.Windows.Forms.PictureBox generalPic;
		private System.Windows.Forms.PictureBox personalRulesPic;
		private System.Windows.Forms.PictureBox mycallsPic;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown answeredCount;
        private System.Windows.Forms.NumericUpDown missedCount;
        private Label clientConfigDisabledLabel;
        private Button resetCommandBars;
        private Button aboutButton;
        private PictureBox languagePic;
        private InstalledLanguagesComboBox languagesCombo;
        private Label selectLanguageLabel;
        private Label languageLabel;
        private NumericUpDown outboundCount;
        private PictureBox warningPic;
        private Label warningLabel;
        private Label SettingAppliedOnRestartLabel;

        /// <summary>
        /// Baseline auto-login mode used by Dirty and UpdateControlsFromOriginalValues. It is cast
        /// to int and used directly as an autoLoginCombo index, so the enum values must match the
        /// order in which the constructor adds the combo items.
        /// </summary>
        private ConfigSettings.eAutoLoginMode m_origAutoLogonMode;

        /// <summary>
        /// These starting values of 3 are overwritten by SnapshotCurrentConfigSettings in the
        /// constructor before any control reads them.
        /// </summary>
        private int m_histAnsweredCalls = 3;
        private int m_histMissedCalls = 3;
        private int m_histOutboundCalls = 3;

        /// <summary>
        /// Upper clamp in LoadCallTypeSettings. The designer also sets Maximum = 15 on all three
        /// NumericUpDown controls, so the two limits must be changed together.
        /// </summary>
        private const int MAX_CALLS_PER_TYPE = 15;

        /// <summary>
        /// Registry key passed to RegistrySettings.SaveLastUsedLanguage whenever
        /// DocSettingsLanguage is set.
        /// </summary>
        private const string _registryPath = @"Software\Interactive Intelligence\Outlook\1.0";

        /// <summary>
        /// Registry key that languagesCombo.Fill reads to find the installed language packs.
        /// </summary>
        private string languagesRegistryPath = @"SOFTWARE\Interactive Intelligence\InteractionClient\1.0\Languages";

        /// <summary>
        /// Null until InternalFireDirtyCheck resolves it by reflection. It is passed by ref so the
        /// resolved site is cached and the reflection lookup is not repeated.
        /// </summary>
        private Outlook9.PropertyPageSite m_site;

        #endregion

        #region Constructors

		public ConfigPage()
		{
            InitializeComponent();

            // Personal rules can be opened only when the connection is up and rules are available.
            this.personalRulesConfig.Enabled = PELMEDEX.ThinClient.Desktop.ConnManager.Up
                && PELMEDEX.ThinClient.Rules.PersonalRules.AreAvailableForUse;
            this.clientConfig.Enabled = PELMEDEX.ThinClient.Config.SettingsMain.CanDisplayDialog();

            // When the settings dialog can't be shown, the button and its label are hidden and a
            // replacement label is shown instead of a disabled button.
            if (!clientConfig.Enabled)
            {
                clientConfigLabel.Visible = false;
                clientConfigDisabledLabel.Visible = true;
                clientConfig.Visible = false;
            }

            // These controls are disabled while disconnected, but they are still filled below so
            // they show the stored values.
            this.autoLoginCombo.Enabled = PELMEDEX.ThinClient.Desktop.ConnManager.Up;
            this.answeredCount.Enabled = PELMEDEX.ThinClient.Desktop.ConnManager.Up;
            this.missedCount.Enabled = PELMEDEX.ThinClient.Desktop.ConnManager.Up;
            this.outboundCount.Enabled = PELMEDEX.ThinClient.Desktop.ConnManager.Up;

            // Item order is significant: index 0, 1 and 2 are cast straight to eAutoLoginMode in
            // Dirty and Apply.
            this.autoLoginCombo.Items.Add(Localization.LoadString("AUTO_LOGIN_NEVER"));
            this.autoLoginCombo.Items.Add(Localization.LoadString("AUTO_LOGIN_ALWAYS"));
            this.autoLoginCombo.Items.Add(Localization.LoadString("AUTO_LOGIN_ONLY_IF_LOGGED_ON"));

            // The snapshot must come before UpdateControlsFromOriginalValues, because that method
            // reads only the m_ fields.
            this.SnapshotCurrentConfigSettings();
            this.UpdateControlsFromOriginalValues();

            // Language setup runs last because it may write the combo's selection back into
            // ConfigSettings.Language.
            this.SetupLanguages();
		}

        /// <summary>
        /// Loads stored call type settings for historical records
        /// </summary>
        private void LoadCallTypeSettings(string settingName, ref int val)
        {
            // default to a number of 3
            val = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(settingName, 3);
            // Clamps the stored value into 0..15. For example, a stored 20 becomes 15, a stored -2
            // becomes 0, and a missing setting yields the default 3.
            if (val > MAX_CALLS_PER_TYPE)
            {
                val = MAX_CALLS_PER_TYPE; // max # per type
            }
            else if (val < 0)
            {
                val = 0;
            }
        }

        private void SnapshotCurrentConfigSettings()
        {
            // Values are copied as-is with no clamping. An out-of-range count is caught later,
            // when it is assigned to a NumericUpDown.
            using (TraceTopics.OutlookInteractionClientConfig.scope("SnapshotCurrentConfigSettings"))
            {
                m_origAutoLogonMode = OCRuntime.RuntimeSettings.AutoLoginMode;
                m_histAnsweredCalls = OCRuntime.RuntimeSettings.MakeCall_HistoryItem_AnsweredCount;
                m_histMissedCalls = OCRuntime.RuntimeSettings.MakeCall_HistoryItem_MissedCount;
                m_histOutboundCalls = OCRuntime.RuntimeSettings.MakeCall_HistoryItem_OutboundCount;
            }
        }

        #endregion

        #region Private Methods
        private void SetupLanguages()
        {
            // Fill receives the registry path and the current language. The code then treats a
            // disabled combo as meaning that no language packs were found.
            this.languagesCombo.Fill(languagesRegistryPath, ConfigSettings.Language);
            if (!this.languagesCombo.Enabled)
            {
                TraceTopics.OutlookInteractionClientConfig.verbose("No language packs were installed");
                // With no packs, the warning is shown and the restart note is hidden, since there
                // is nothing to select.
                warningPic.Visible = true;
                warningLabel.Visible = true;
                SettingAppliedOnRestartLabel.Visible = false;
            }
            else
            {
                // With packs present, the combo's selection is written to ConfigSettings.Language
                // immediately. ApplyLanguageChanges later compares against this value, so only a
                // later user choice counts as a change. Unlike ApplyLanguageChanges, this line
                // does not guard against a null SelectedValue.
                ConfigSettings.Language = this.languagesCombo.SelectedValue.ToString();
                TraceTopics.OutlookInteractionClientConfig.verbose("Some language packs were installed");
                this.warningPic.Visible = false;
                this.warningLabel.Visible = false;
                SettingAppliedOnRestartLabel.Visible = true;
            }
        }

        #endregion

        #region Public Static Methods

        public static string DocSettingsLanguage
        {
            get
            {
                // Each get builds a new DocSettings from the default file, so every Dirty check
                // re-reads the file rather than using a cached value.
                PELMEDEX.ThinClient.Desktop.DocSettings ds = new PELMEDEX.ThinClient.Desktop.DocSettings(PELMEDEX.ThinClient.Desktop.DocSettings.DefaultFile);
                return ds.Language;
            }
            set
            {
                // The setter loads the file, changes the language, saves the language to the
                // registry and then rewrites the file, so the registry and the file both receive
                // the new value.
                PELMEDEX.ThinClient.Desktop.DocSettings ds = new PELMEDEX.ThinClient.Desktop.DocSettings(PELMEDEX.ThinClient.Desktop.DocSettings.DefaultFile);
                ds.Language = value;
                RegistrySettings.SaveLastUsedLanguage(_registryPath, value);
                ds.WriteFile(PELMEDEX.ThinClient.Desktop.DocSettings.DefaultFile, true);
            }
        }

        #endregion

        /// <summary> 
        /// Closes the client settings dialog when the page goes away.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed (e);
            // Runs after the base handling and closes the settings dialog that clientConfig_Click
            // may have opened, so that dialog does not outlive the page.
            PELMEDEX.ThinClient.Config.SettingsMain.ForceClose ();
        }

        private void UpdateControlsFromOriginalValues()
        {
            using (TraceTopics.OutlookInteractionClientConfig.scope("UpdateControlsFromOriginalValues"))
            {
                #region Update UI Elements

                try
                {
                    // NumericUpDown throws if a snapshot count is outside 0..15. In that case the
                    // remaining assignments in the try are skipped, and the catch only resets the
                    // combo to index 0 (never).
                    this.answeredCount.Value = m_histAnsweredCalls;
                    this.missedCount.Value = m_histMissedCalls;
                    this.outboundCount.Value = m_histOutboundCalls;
                    // An enum value with no matching item also throws here and lands in the catch.
                    this.autoLoginCombo.SelectedIndex = (int)m_origAutoLogonMode;				
                }
                catch (Exception)
                {
                    // always set a default value
                    this.autoLoginCombo.SelectedIndex = 0;
                }
                #endregion
            }
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigPage));
            this.label1 = new System.Windows.Forms.Label();
            this.line1 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.clientConfig = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.personalRulesLabel = new System.Windows.Forms.Label();
            this.personalRulesConfig = new System.Windows.Forms.Button();
            this.clientConfigLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.autoLoginCombo = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.generalPic = new System.Windows.Forms.PictureBox();
            this.mycallsPic = new System.Windows.Forms.PictureBox();
            this.personalRulesPic = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.answeredCount = new System.Windows.Forms.NumericUpDown();
            this.missedCount = new System.Windows.Forms.NumericUpDown();
            this.outboundCount = new System.Windows.Forms.NumericUpDown();
            this.clientConfigDisabledLabel = new System.Windows.Forms.Label();
            this.resetCommandBars = new System.Windows.Forms.Button();
            this.aboutButton = new System.Windows.Forms.Button();
            this.languagePic = new System.Windows.Forms.PictureBox();
            this.selectLanguageLabel = new System.Windows.Forms.Label();
            this.languageLabel = new System.Windows.Forms.Label();
            this.languagesCombo = new PELMEDEX.Client.Common.UI.InstalledLanguagesComboBox();
            this.warningPic = new System.Windows.Forms.PictureBox();
            this.warningLabel = new System.Windows.Forms.Label();
            this.SettingAppliedOnRestartLabel = new System.Windows.Forms.Label();
            this.line1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.generalPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mycallsPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personalRulesPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.answeredCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.missedCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outboundCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.languagePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningPic)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // line1
            // 
            resources.ApplyResources(this.line1, "line1");
            this.line1.Controls.Add(this.groupBox6);
            this.line1.Controls.Add(this.groupBox5);
            this.line1.Name = "line1";
            this.line1.TabStop = false;
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.groupBox7);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // clientConfig
            // 
            resources.ApplyResources(this.clientConfig, "clientConfig");
            this.clientConfig.Name = "clientConfig";
            this.clientConfig.Click += new System.EventHandler(this.clientConfig_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // personalRulesLabel
            // 
            this.personalRulesLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.personalRulesLabel, "personalRulesLabel");
            this.personalRulesLabel.Name = "personalRulesLabel";
            // 
            // personalRulesConfig
            // 
            resources.ApplyResources(this.personalRulesConfig, "personalRulesConfig");
            this.personalRulesConfig.Name = "personalRulesConfig";
            this.personalRulesConfig.Click += new System.EventHandler(this.personalRulesConfig_Click);
            // 
            // clientConfigLabel
            // 
            this.clientConfigLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.clientConfigLabel, "clientConfigLabel");
            this.clientConfigLabel.Name = "clientConfigLabel";
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // autoLoginCombo
            // 
            resources.ApplyResources(this.autoLoginCombo, "autoLoginCombo");
            this.autoLoginCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.autoLoginCombo.Name = "autoLoginCombo";
            this.toolTip1.SetToolTip(this.autoLoginCombo, resources.GetString("autoLoginCombo.ToolTip"));
            this.autoLoginCombo.SelectedIndexChanged += new System.EventHandler(this.autoLoginCombo_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // generalPic
            // 
            resources.ApplyResources(this.generalPic, "generalPic");
            this.generalPic.Name = "generalPic";
            this.generalPic.TabStop = false;
            // 
            // mycallsPic
            // 
            resources.ApplyResources(this.mycallsPic, "mycallsPic");
            this.mycallsPic.Name = "mycallsPic";
            this.mycallsPic.TabStop = false;
            // 
            // personalRulesPic
            // 
            resources.ApplyResources(this.personalRulesPic, "personalRulesPic");
            this.personalRulesPic.Name = "personalRulesPic";
            this.personalRulesPic.TabStop = false;
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label6
            // 
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label9
            // 
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // answeredCount
            // 
            resources.ApplyResources(this.answeredCount, "answeredCount");
            this.answeredCount.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.answeredCount.Name = "answeredCount";
            this.answeredCount.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.answeredCount.ValueChanged += new System.EventHandler(this.answeredCount_ValueChanged);
            // 
            // missedCount
            // 
            resources.ApplyResources(this.missedCount, "missedCount");
            this.missedCount.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.missedCount.Name = "missedCount";
            this.missedCount.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.missedCount.ValueChanged += new System.EventHandler(this.missedCount_ValueChanged);
            // 
            // outboundCount
            // 
            resources.ApplyResources(this.outboundCount, "outboundCount");
            this.outboundCount.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.outboundCount.Name = "outboundCount";
            this.outboundCount.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.outboundCount.ValueChanged += new System.EventHandler(this.outboundCount_ValueChanged);
            // 
            // clientConfigDisabledLabel
            // 
            resources.ApplyResources(this.clientConfigDisabledLabel, "clientConfigDisabledLabel");
            this.clientConfigDisabledLabel.Name = "clientConfigDisabledLabel";
            // 
            // resetCommandBars
            // 
            resources.ApplyResources(this.resetCommandBars, "resetCommandBars");
            this.resetCommandBars.Name = "resetCommandBars";
            this.resetCommandBars.Click += new System.EventHandler(this.resetCommandBars_Click);
            // 
            // aboutButton
            // 
            resources.ApplyResources(this.aboutButton, "aboutButton");
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.UseVisualStyleBackColor = true;
            this.aboutButton.Click += new System.EventHandler(this.aboutButton_Click);
            // 
            // languagePic
            // 
            resources.ApplyResources(this.languagePic, "languagePic");
            this.languagePic.Name = "languagePic";
            this.languagePic.TabStop = false;
            // 
            // selectLanguageLabel
            // 
            this.selectLanguageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.selectLanguageLabel, "selectLanguageLabel");
            this.selectLanguageLabel.Name = "selectLanguageLabel";
            // 
            // languageLabel
            // 
            this.languageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.languageLabel, "languageLabel");
            this.languageLabel.Name = "languageLabel";
            // 
            // languagesCombo
            // 
            this.languagesCombo.FormattingEnabled = true;
            resources.ApplyResources(this.languagesCombo, "languagesCombo");
            this.languagesCombo.Name = "languagesCombo";
            this.languagesCombo.SelectionChangeCommitted += new System.EventHandler(this.languagesCombo_SelectedIndexChanged);
            // 
            // warningPic
            // 
            resources.ApplyResources(this.warningPic, "warningPic");
            this.warningPic.Name = "warningPic";
            this.warningPic.TabStop = false;
            // 
            // warningLabel
            // 
            resources.ApplyResources(this.warningLabel, "warningLabel");
            this.warningLabel.Name = "warningLabel";
            // 
            // SettingAppliedOnRestartLabel
            // 
            this.SettingAppliedOnRestartLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.SettingAppliedOnRestartLabel, "SettingAppliedOnRestartLabel");
            this.SettingAppliedOnRestartLabel.Name = "SettingAppliedOnRestartLabel";
            // 
            // ConfigPage
            // 
            this.Controls.Add(this.SettingAppliedOnRestartLabel);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.warningPic);
            this.Controls.Add(this.languagesCombo);
            this.Controls.Add(this.languagePic);
            this.Controls.Add(this.selectLanguageLabel);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.aboutButton);
            this.Controls.Add(this.resetCommandBars);
            this.Controls.Add(this.clientConfigDisabledLabel);
            this.Controls.Add(this.outboundCount);
            this.Controls.Add(this.missedCount);
            this.Controls.Add(this.answeredCount);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.personalRulesPic);
            this.Controls.Add(this.mycallsPic);
            this.Controls.Add(this.generalPic);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.autoLoginCombo);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.clientConfigLabel);
            this.Controls.Add(this.personalRulesConfig);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.personalRulesLabel);
            this.Controls.Add(this.clientConfig);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.label1);
            this.Name = "ConfigPage";
            resources.ApplyResources(this, "$this");
            this.line1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.generalPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mycallsPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personalRulesPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.answeredCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.missedCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outboundCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.languagePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        #region Public Methods

		public bool Dirty 
        {
            get
            {
                bool bRetVal;
                using (TraceTopics.OutlookInteractionClientConfig.scope("Dirty (get)"))
                {
                    // Any single difference makes the page dirty; for example, changing
                    // answeredCount from 3 to 5 returns true. The language is compared against the
                    // DocSettings file, not against ConfigSettings.Language.
                    bRetVal = (this.autoLoginCombo.SelectedIndex != (int)this.m_origAutoLogonMode
                        || (int)this.answeredCount.Value != m_histAnsweredCalls
                        || (int)this.missedCount.Value != m_histMissedCalls
                        || (int)this.outboundCount.Value != m_histOutboundCalls
                        || (this.languagesCombo.SelectedCulture.ToString() != DocSettingsLanguage));
                }
                return bRetVal;
            }
        }

        /// <summary>
        /// Retrieves the help file and help context associated with a property page. This method is called when
        /// the Help button is clicked.
        /// </summary>
        /// <param name="HelpFile">Name of the custom property page help file.</param>
        /// <param name="HelpContext">Specifies whether the help context was displayed in a pop-up window.</param>
        public void GetPageInfo(ref string HelpFile, ref int HelpContext)
        {
            // The help file is given by name only, and context 0 is passed for it.
            HelpFile = "icoe.chm";
            HelpContext = 0;
        }

        /// <summary>
        /// Handles the Microsoft Outlook "OK" button
        /// </summary>
        public void Apply()
        {
            using (TraceTopics.OutlookInteractionClientConfig.scope("Apply"))
            {
                #region Update Runtime Settings
                // The auto-login mode is written on every Apply, whether or not it changed.
                OCRuntime.RuntimeSettings.AutoLoginMode = (ConfigSettings.eAutoLoginMode)this.autoLoginCombo.SelectedIndex;

                // only save the history count fields if they have changed
                bool bHistoryCountChanged = false;
                // Each count is compared with the live runtime setting, not the snapshot, and is
                // written only if it differs.
                if (OCRuntime.RuntimeSettings.MakeCall_HistoryItem_AnsweredCount != (int)this.answeredCount.Value)
                {
                    OCRuntime.RuntimeSettings.MakeCall_HistoryItem_AnsweredCount = (int)this.answeredCount.Value;
                    bHistoryCountChanged = true;
                }
                if (OCRuntime.RuntimeSettings.MakeCall_HistoryItem_MissedCount != (int)this.missedCount.Value)
                {
                    OCRuntime.RuntimeSettings.MakeCall_HistoryItem_MissedCount = (int)this.missedCount.Value;
                    bHistoryCountChanged = true;
                }
                if (OCRuntime.RuntimeSettings.MakeCall_HistoryItem_OutboundCount != (int)this.outboundCount.Value)
                {
                    OCRuntime.RuntimeSettings.MakeCall_HistoryItem_OutboundCount = (int)this.outboundCount.Value;
                    bHistoryCountChanged = true;
                }

                // History is refreshed only once, even when all three counts changed.
                if (bHistoryCountChanged)
                {
                    CallHistory.RefreshHistory();
                }

                this.ApplyLanguageChanges();

                #endregion

                #region Reset original values for new apply

                // Re-snapshotting makes the just-applied values the new baseline, so Dirty returns
                // false until the next edit.
                this.SnapshotCurrentConfigSettings();

                #endregion

                #region Update UI Elements

                // The controls are re-read from the new snapshot, so they show what was actually
                // stored.
                this.UpdateControlsFromOriginalValues();

                #endregion
            }
        }

        #endregion

        #region Private Control Events

        private void personalRulesConfig_Click(object sender, System.EventArgs e)
		{
            using (TraceTopics.OutlookInteractionClientConfig.scope("personalRulesConfig_Click"))
            {
                try
                {
                    // A null result means the rules window could not be created. The message then
                    // includes the folder of the executing assembly, formatted into the localized
                    // text.
                    PELMEDEX.ThinClient.Rules.UI.RulesMain rules = PELMEDEX.ThinClient.Rules.UI.RulesMain.CreateRulesMain();
                    if (rules != null)
                    {
                        rules.Show();
                    }
                    else
                    {
                        PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(string.Format(
                            Localization.LoadString("RULE_CATALOG_NOT_IN_LOCATION"),
                            System.IO.Path.GetDirectoryName(
                                System.Reflection.Assembly.GetExecutingAssembly().Location)),
                            OCRuntime.MessageBoxTitle);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is traced and the user sees one generic message.
                    TraceTopics.OutlookInteractionClientConfig.exception(ex, "Exception caught in personalRulesConfig_Click");
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("UNABLE_TO_DISPLAY_PERSONAL_RULES"), OCRuntime.MessageBoxTitle);
                }
            }
        }

		private void clientConfig_Click(object sender, System.EventArgs e)
		{
            using (TraceTopics.OutlookInteractionClientConfig.scope("clientConfig_Click"))
            {
                try
                {
                    #region Display Client Settings Dialog Window

                    // The page's parent form is passed as the dialog owner, together with empty
                    // strings, null and false.
                    PELMEDEX.ThinClient.Desktop.ConfigManager.ShowSettingsResult ret
                        = PELMEDEX.ThinClient.Config.SettingsMain.ShowSettingsDialog(this.ParentForm, "", "", null, false);
                    
                    // Any result other than SUCCESS is reported to the user. On success, the
                    // dialog window is made TopMost.
                    if (ret != PELMEDEX.ThinClient.Desktop.ConfigManager.ShowSettingsResult.SUCCESS)
                    {
                        PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("UNABLE_TO_DISPLAY_CONFIGURATION_DIALOG"), OCRuntime.MessageBoxTitle);
                    }
                    else
                    {
                        PELMEDEX.ThinClient.Config.SettingsMain.MainWindow.TopMost = true;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Failures here are only traced, and no message is shown.
                    TraceTopics.OutlookInteractionClientConfig.exception(ex, "Exception caught in clientConfig_Click");
                }
            }
        }

        internal static void InternalFireDirtyCheck(object objThis, ref Outlook9.PropertyPageSite site)
        {
            #region Grab site property from reflection context
            // Resolution is tried only while site is null. If it fails, site stays null and the
            // next call tries again.
            if (null == site)
            {
                try
                {
                    string strSysWinForms = System.Type.GetType("System.Object").Assembly.CodeBase;
                    strSysWinForms = strSysWinForms.Replace("mscorlib.dll", "System.Windows.Forms.dll");
                    strSysWinForms = strSysWinForms.Replace("file:///", String.Empty);
                    strSysWinForms = System.Reflection.AssemblyName.GetAssemblyName(strSysWinForms).FullName;

                    string strQualControlName = System.Reflection.Assembly.CreateQualifiedName(strSysWinForms, "System.Windows.Forms.Control");
                    Type typeControl = Type.GetType(strQualControlName);

                    // All public and non-public, instance and static properties of Control are
                    // scanned, so that the ActiveXInstance property can be found by a
                    // case-insensitive name match.
                    System.Reflection.PropertyInfo[] aProperties = typeControl.GetProperties(System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    foreach (System.Reflection.PropertyInfo curProp in aProperties)
                    {
                        if (String.Compare(curProp.Name, "ActiveXInstance", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            object activeXInstance = curProp.GetValue(objThis, null);
                            // A null instance means the control is not hosted as an ActiveX
                            // control yet. The loop stops and site stays null.
                            if (null == activeXInstance)
                                break;
                            
                            // GetClientSite is invoked by reflection, and the "as" cast leaves
                            // site null if the result is not a PropertyPageSite.
                            site = activeXInstance.GetType().InvokeMember(
                                "GetClientSite",
                                System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
                                null, activeXInstance, null) as Outlook9.PropertyPageSite;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // When this fails, Outlook is not told about changes, so Apply may stay
                    // disabled unless something else changes.
                    TraceTopics.OutlookInteractionClientConfig.exception(ex, "Exception caught trying to get the PropertyPageSite.  This setting page will not be able to tell the dialog that there was a status change which means that unless there are other changes, the Apply button will not activate.");
                }
            }
            #endregion

            #region Inform site that status has changed for dirty checking
            try
            {
                // OnStatusChange makes Outlook query Dirty again and enable or disable its Apply
                // button to match.
                if (null != site)
                {
                    site.OnStatusChange();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.OutlookInteractionClientConfig.exception(ex, "Exception caught firing site.OnStatusChange.  Apply button may not enable for user properly.");
            }
            #endregion
        }

        private void FireDirtyCheck()
        {
            // m_site is passed by ref so a site found once is kept for all later calls.
            ConfigPage.InternalFireDirtyCheck(this, ref m_site);
        }

        private void autoLoginCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Change handlers only signal Outlook; no value is stored until Apply.
            FireDirtyCheck();
        }

        private void answeredCount_ValueChanged(object sender, System.EventArgs e)
        {
            FireDirtyCheck();
        }

        private void missedCount_ValueChanged(object sender, System.EventArgs e)
        {
            FireDirtyCheck();
        }

        private void outboundCount_ValueChanged(object sender, System.EventArgs e)
        {
            FireDirtyCheck();
        }

        #endregion

        private void resetCommandBars_Click(object sender, EventArgs e)
        {
            using (TraceTopics.OutlookInteractionClientConfig.scope("resetCommandBars_Click"))
            {
                // The active explorer wrapper can be null when no explorer window is open. The
                // user is then shown an error message, owned by this page.
                ExplorerWrapper ew = OCRuntime.ActiveExplorerWrapper;
                if (ew != null)
                {
                    ew.ResetICOECommandBarToDefaults(false);
                }
                else
                {
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this,
                        Localization.LoadString("ERROR_NO_EXPLORER_WINDOW_AVAILABLE"),
                        OCRuntime.MessageBoxTitle);
                }
            }
        }

        private void aboutButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from the About dialog are traced and not shown to the user.
                OCRuntime.Instance.ShowAboutDialog();
            }
            catch(Exception ex)
            {
                TraceTopics.OutlookInteractionClientConfig.exception(ex, "Exception caught trying to display About dialog.");
            }
        }

        private void languagesCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler is wired to SelectionChangeCommitted, which WinForms raises only for
            // user changes, so the selection made during Fill does not signal a change.
            FireDirtyCheck();
        }

        private void ApplyLanguageChanges()
        {
            // Nothing happens when there is no selection or when the selection equals the current
            // ConfigSettings.Language.
            if (this.languagesCombo.SelectedValue != null
                && ConfigSettings.Language != this.languagesCombo.SelectedValue.ToString())
            {
                ConfigSettings.Language = this.languagesCombo.SelectedValue.ToString();
                // Setting DocSettingsLanguage rewrites the DocSettings file and the registry
                // value, which also clears the language difference that Dirty checks for.
                DocSettingsLanguage = ConfigSettings.Language;
            }
        }
	}
}
