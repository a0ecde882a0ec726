/*
 * Edits a ConfigurationSettings object supplied by the caller. Its values are copied into
 * checkboxes on construction and written back into the same object when OK is clicked; this class
 * never writes the object to disk. On OK the file-association choice goes to Registry, a language
 * change brings up a restart prompt, and Application.Restart runs once the values are copied back.
 * The backup-player list comes from Registry.GetMediaPlayers, and the language combo is filled
 * from a registry path. When the combo ends up disabled, a warning is shown and the form grows to
 * make room for it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.Client.Common.Localization;  // binds nothing in the tree
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Client.Common.UI;
// using PELMEDEX.Logging;  // binds nothing in the tree
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Voicemail.Player
{
    public class OptionsDialog : DialogForm
    {
        #region Private Member Variables
        /// <summary>
        /// Registry path given to cmbLanguages.Fill, which lists the language packs installed.
        /// </summary>
        private const string _languagesRegistryPath = @"SOFTWARE\Interactive Intelligence\InteractionVoicemail\1.0\Languages";

        /// <summary>
        /// The caller's own instance, changed in place, which the ConfigurationSettings property
        /// hands back.
        /// </summary>
        private ConfigurationSettings _settings;
        private EventHandler _settingChanged;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkAlwaysOnTop;
        private System.Windows.Forms.CheckBox chkAutoPlay;
        private System.Windows.Forms.Panel alternatePlayerPanel;
        private System.Windows.Forms.Label lblBackupPlayer;
        private System.Windows.Forms.ComboBox cmbBackupPlayers;
        private System.Windows.Forms.CheckBox chkAssociateWithVM;
        private System.Windows.Forms.CheckBox chkDisconnectAfterPlay;
        private System.Windows.Forms.CheckBox chkControlMWI;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.Panel LanguagePanel;
        private InstalledLanguagesComboBox cmbLanguages;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.PictureBox picWarning;
        #endregion

        public OptionsDialog(ConfigurationSettings settings)
        {
            using (TraceTopics.VoicemailPlayer.scope("OptionsDialog.ctor"))
            {
                InitializeComponent();

                // PopulateSettings runs before SetupEventHandlers, so setting the initial Checked
                // values raises no handler that is not yet attached.
                this._settings = settings;
                PopulateSettings();
                // Set by hand because OnAssociateWithVMChanged is not attached yet when the
                // checkbox is populated.
                alternatePlayerPanel.Visible = chkAssociateWithVM.Checked;
                SetupEventHandlers();
                // May hide the backup-player panel again, overriding the line above, when no media
                // players are found.
                SetupBackupPlayers();
                // When the combo is enabled, this already overwrites _settings.Language during
                // construction, even if the dialog is later cancelled.
                SetupLanguages();
            }
        }

        #region Public Properties
        public ConfigurationSettings ConfigurationSettings
        {
            get
            {
                return _settings;
            }
        }
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkDisconnectAfterPlay = new System.Windows.Forms.CheckBox();
            this.chkAlwaysOnTop = new System.Windows.Forms.CheckBox();
            this.chkAutoPlay = new System.Windows.Forms.CheckBox();
            this.alternatePlayerPanel = new System.Windows.Forms.Panel();
            this.lblBackupPlayer = new System.Windows.Forms.Label();
            this.cmbBackupPlayers = new System.Windows.Forms.ComboBox();
            this.chkAssociateWithVM = new System.Windows.Forms.CheckBox();
            this.chkControlMWI = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblLanguage = new System.Windows.Forms.Label();
            this.LanguagePanel = new System.Windows.Forms.Panel();
            this.cmbLanguages = new PELMEDEX.Client.Common.UI.InstalledLanguagesComboBox();
            this.picWarning = new System.Windows.Forms.PictureBox();
            this.lblWarning = new System.Windows.Forms.Label();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.alternatePlayerPanel.SuspendLayout();
            this.LanguagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            resources.ApplyResources(this.chkDisconnectAfterPlay, "chkDisconnectAfterPlay");
            this.chkDisconnectAfterPlay.Name = "chkDisconnectAfterPlay";
            this.toolTip1.SetToolTip(this.chkDisconnectAfterPlay, resources.GetString("chkDisconnectAfterPlay.ToolTip"));
            this.chkDisconnectAfterPlay.MouseEnter += new System.EventHandler(this.chkDisconnectAfterPlay_MouseEnter);
            resources.ApplyResources(this.chkAlwaysOnTop, "chkAlwaysOnTop");
            this.chkAlwaysOnTop.Name = "chkAlwaysOnTop";
            resources.ApplyResources(this.chkAutoPlay, "chkAutoPlay");
            this.chkAutoPlay.Name = "chkAutoPlay";
            resources.ApplyResources(this.alternatePlayerPanel, "alternatePlayerPanel");
            this.alternatePlayerPanel.Controls.Add(this.lblBackupPlayer);
            this.alternatePlayerPanel.Controls.Add(this.cmbBackupPlayers);
            this.alternatePlayerPanel.Name = "alternatePlayerPanel";
            resources.ApplyResources(this.lblBackupPlayer, "lblBackupPlayer");
            this.lblBackupPlayer.Name = "lblBackupPlayer";
            resources.ApplyResources(this.cmbBackupPlayers, "cmbBackupPlayers");
            this.cmbBackupPlayers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBackupPlayers.Name = "cmbBackupPlayers";
            resources.ApplyResources(this.chkAssociateWithVM, "chkAssociateWithVM");
            this.chkAssociateWithVM.Name = "chkAssociateWithVM";
            resources.ApplyResources(this.chkControlMWI, "chkControlMWI");
            this.chkControlMWI.Name = "chkControlMWI";
            this.toolTip1.AutoPopDelay = 20000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 100;
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.Name = "lblLanguage";
            resources.ApplyResources(this.LanguagePanel, "LanguagePanel");
            this.LanguagePanel.Controls.Add(this.cmbLanguages);
            this.LanguagePanel.Controls.Add(this.lblLanguage);
            this.LanguagePanel.Name = "LanguagePanel";
            this.cmbLanguages.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguages, "cmbLanguages");
            this.cmbLanguages.Name = "cmbLanguages";
            resources.ApplyResources(this.picWarning, "picWarning");
            this.picWarning.Name = "picWarning";
            this.picWarning.TabStop = false;
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.Name = "lblWarning";
            this.buttonPanel.Controls.Add(this.btnOK);
            this.buttonPanel.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.picWarning);
            this.Controls.Add(this.alternatePlayerPanel);
            this.Controls.Add(this.chkAlwaysOnTop);
            this.Controls.Add(this.chkAssociateWithVM);
            this.Controls.Add(this.chkAutoPlay);
            this.Controls.Add(this.chkDisconnectAfterPlay);
            this.Controls.Add(this.chkControlMWI);
            this.Controls.Add(this.LanguagePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowInTaskbar = false;
            this.alternatePlayerPanel.ResumeLayout(false);
            this.LanguagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Methods

        #region Private Methods
        /// <summary>
        /// Language is not handled here; SetupLanguages selects it in the combo.
        /// </summary>
        private void PopulateSettings()
        {
            chkAutoPlay.Checked = _settings.PlayAutomatically;
            chkAssociateWithVM.Checked = _settings.AssociateWithWav;
            chkControlMWI.Checked = _settings.ControlMWI;
            chkDisconnectAfterPlay.Checked = _settings.DisconnectAfterPlay;
            chkAlwaysOnTop.Checked = _settings.AlwaysOnTop;
        }

        private void SaveSettings()
        {
            _settings.PlayAutomatically = chkAutoPlay.Checked;
            _settings.AssociateWithWav = chkAssociateWithVM.Checked;
            _settings.ControlMWI = chkControlMWI.Checked;
            _settings.DisconnectAfterPlay = chkDisconnectAfterPlay.Checked;
            _settings.AlwaysOnTop = chkAlwaysOnTop.Checked;
            // When the combo is disabled because no packs are installed, the stored language keeps
            // its earlier value.
            if (cmbLanguages.Enabled)
            {
                _settings.Language = cmbLanguages.SelectedCulture.ToString();
            }
        }

        private void SetupEventHandlers()
        {
            chkAutoPlay.CheckedChanged += _settingChanged;
            chkControlMWI.CheckedChanged += _settingChanged;
            chkDisconnectAfterPlay.CheckedChanged += _settingChanged;
            // The only handler that keeps the backup-player panel's visibility in step with the
            // checkbox.
            chkAssociateWithVM.CheckedChanged += new System.EventHandler(OnAssociateWithVMChanged);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            bool restartRequired = false;
            // Applied before the values are saved. An association failure shows an error box but
            // does not stop the save.
            AssociateOrDissassociateWithVM();
            // Compared without regard to case, and before SaveSettings overwrites
            // _settings.Language, so the old value is still there to compare against.
            if (!cmbLanguages.SelectedCulture.ToString().Equals(_settings.Language, StringComparison.InvariantCultureIgnoreCase)
                && cmbLanguages.Enabled)
            {
                restartRequired = PromptForRestart();
            }
            SaveSettings();
            if (restartRequired)
            {
                // Runs after SaveSettings, so the new language is already in _settings when the
                // restart begins.
                Application.Restart();
            }
        }

        /// <summary>
        /// Yes returns true and No returns false. Any other result is traced as a warning and
        /// treated as no restart.
        /// </summary>
        private bool PromptForRestart()
        {
            DialogResult dialogResult = LocalizedMessageBox.Show(this, Localization.LoadString("LANGUAGE_CHANGED_RESTART_REQUIRED"),
                Localization.LoadString("PRODUCT_NAME"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (DialogResult.Yes == dialogResult)
            {
                TraceTopics.VoicemailPlayer.verbose("PromptForRestart User selected {}, so restarting because the language setting changed.", dialogResult);
                return true;
            }
            else if (DialogResult.No == dialogResult)
            {
                TraceTopics.VoicemailPlayer.verbose("PromptForRestart User selected {}, so not restarting even though the language setting changed.", dialogResult);
                return false;
            }
            TraceTopics.VoicemailPlayer.warning("PromptForRestart recieved unexpected dialog message {}.", dialogResult);
            return false;
        }

        /// <summary>
        /// Reconciles the checkbox with the current association. Checked but not associated:
        /// associate, with the selected backup player when the panel is visible, otherwise with
        /// null. Checked and already associated: only update the backup player, when the panel is
        /// visible and an item is selected. Unchecked and associated: remove the association.
        /// Unchecked and not associated: nothing. Any exception shows a localized error box.
        /// </summary>
        private void AssociateOrDissassociateWithVM()
        {

            try
            {
                bool isAssociated = Registry.IsAssociatedWithWAV();
                if (chkAssociateWithVM.Checked && !isAssociated)
                {
                    MediaPlayer mediaPlayer = null;
                    if (alternatePlayerPanel.Visible)
                    {
                        // `as` gives null when nothing is selected, and AssociateWAV then receives
                        // null.
                        mediaPlayer = cmbBackupPlayers.SelectedItem as MediaPlayer;
                    }
                    Registry.AssociateWAV(mediaPlayer);
                }
                else if (chkAssociateWithVM.Checked && isAssociated != false)
                {
                    if (alternatePlayerPanel.Visible)
                    {
                        MediaPlayer mediaPlayer = cmbBackupPlayers.SelectedItem as MediaPlayer;
                        if (mediaPlayer != null)
                        {
                            Registry.SetBackupPlayer(mediaPlayer);
                        }
                    }
                }
                else if (!chkAssociateWithVM.Checked)
                {
                    if (isAssociated)
                    {
                        Registry.UnassociateWAV();
                    }
                }
            }
            catch (Exception)
            {
                LocalizedMessageBox.Show(Localization.LoadString("ASSOCIATE_ERROR_TEXT"), Localization.LoadString("ERROR_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetupBackupPlayers()
        {
            cmbBackupPlayers.Items.Clear();
            MediaPlayer[] mediaPlayers = Registry.GetMediaPlayers();
            // A null or empty list hides the backup-player panel. Otherwise the first player is
            // preselected, so OK always has one to use.
            if(mediaPlayers != null && mediaPlayers.Length > 0)
            {
                cmbBackupPlayers.Items.AddRange(mediaPlayers);
                if (cmbBackupPlayers.Items.Count > 0)
                {
                    cmbBackupPlayers.SelectedIndex = 0;
                }
            }
            else
            {
                alternatePlayerPanel.Visible = false;
            }
        }

        private void SetupLanguages()
        {
            // Fill receives the current language to preselect it. The combo is left disabled when
            // no packs are found, and the rest of this method branches on that state.
            cmbLanguages.Fill(_languagesRegistryPath, _settings.Language);
            if (!cmbLanguages.Enabled)
            {
                TraceTopics.VoicemailPlayer.verbose("No language packs were installed");
                picWarning.Visible = true;
                lblWarning.Text = Localization.LoadString("LANGUAGES_WARNING");
                lblWarning.Visible = true;
                // Moves the button panel to just below the warning icon and makes the client area
                // taller by the panel's height. For example, an icon at Y 150 that is 32 tall puts
                // the panel at 182, and a client area 200 tall grows to 200 plus the panel height.
                buttonPanel.Location = new System.Drawing.Point(buttonPanel.Location.X, picWarning.Location.Y + picWarning.Height);
                this.ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + buttonPanel.Height);
            }
            else
            {
                _settings.Language = cmbLanguages.SelectedValue.ToString();
                TraceTopics.VoicemailPlayer.verbose("Some language packs were installed");
                picWarning.Visible = false;
                lblWarning.Visible = false;
            }
        }
        #endregion

        #region Event Handlers
        private void OnAssociateWithVMChanged(object sender, System.EventArgs e)
        {
            alternatePlayerPanel.Visible = chkAssociateWithVM.Checked;
        }

        private void chkDisconnectAfterPlay_MouseEnter(object sender, EventArgs e)
        {
            // Turning the tooltip off and back on each time the pointer enters resets it, so its
            // text can pop up again on every hover.
            toolTip1.Active = false;
            toolTip1.Active = true;
        }
        #endregion

        #endregion
    }
}
