/*
 * Provides a settings page with two check boxes, bound to the "CheckEmailBeforeSend" and
 * "DownloadHtmlPictures" settings. When the page loads, the spell-check box is enabled only if a
 * spell-check engine built from the application's install directory reports that it is available.
 */
using System;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.Windows.Forms.SpellCheck;

namespace PELMEDEX.ThinClient.Config
{
    public class I3PageEmails : AWinFormUserSettingControlPage
    {
        #region Protected Methods

        /// <summary>
        /// This runs after InitializeComponent has created the check box, so the control exists
        /// when its Enabled state is set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                _i3SettingCheckBoxCheckSpellBeforeSend.Enabled = SpellcheckEngineFactory.Create(ServiceLocator.Current.GetInstance<IApplicationConfiguration>().InstallDirectory).IsAvailable;
            }
            catch (Exception ex)
            {
                // If the engine or the configuration lookup throws, the error is traced and the
                // box keeps its current Enabled state.
                TraceTopics.UserSettings.exception(ex);
            }
        }

        #endregion

        #region Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageEmails));
            this._groupBoxSpelling = new System.Windows.Forms.GroupBox();
            this._i3SettingCheckBoxCheckSpellBeforeSend = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this._i3SettingCheckBoxBlockPictures = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this._groupBoxHtmlEmail = new System.Windows.Forms.GroupBox();
            this._groupBoxSpelling.SuspendLayout();
            this._groupBoxHtmlEmail.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxSpelling
            // 
            resources.ApplyResources(this._groupBoxSpelling, "_groupBoxSpelling");
            this._groupBoxSpelling.Controls.Add(this._i3SettingCheckBoxCheckSpellBeforeSend);
            this._groupBoxSpelling.Name = "_groupBoxSpelling";
            this._groupBoxSpelling.TabStop = false;
            // 
            // _i3SettingCheckBoxCheckSpellBeforeSend
            // 
            resources.ApplyResources(this._i3SettingCheckBoxCheckSpellBeforeSend, "_i3SettingCheckBoxCheckSpellBeforeSend");
            this._i3SettingCheckBoxCheckSpellBeforeSend.DefaultValue = true;
            this._i3SettingCheckBoxCheckSpellBeforeSend.Name = "_i3SettingCheckBoxCheckSpellBeforeSend";
            this._i3SettingCheckBoxCheckSpellBeforeSend.SettingIndex = -1;
            this._i3SettingCheckBoxCheckSpellBeforeSend.SettingName = "CheckEmailBeforeSend";
            this._i3SettingCheckBoxCheckSpellBeforeSend.SettingStringSourceControl = null;
            this._i3SettingCheckBoxCheckSpellBeforeSend.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this._i3SettingCheckBoxCheckSpellBeforeSend.StringSourceCheckedSettingValue = " Yes";
            this._i3SettingCheckBoxCheckSpellBeforeSend.StringSourceUncheckedSettingValue = " No";
            this._i3SettingCheckBoxCheckSpellBeforeSend.TraceSettingValues = true;
            this._i3SettingCheckBoxCheckSpellBeforeSend.UseVisualStyleBackColor = true;
            // 
            // _i3SettingCheckBoxBlockPictures
            // 
            resources.ApplyResources(this._i3SettingCheckBoxBlockPictures, "_i3SettingCheckBoxBlockPictures");
            this._i3SettingCheckBoxBlockPictures.DefaultValue = false;
            this._i3SettingCheckBoxBlockPictures.Name = "_i3SettingCheckBoxBlockPictures";
            this._i3SettingCheckBoxBlockPictures.SettingIndex = -1;
            this._i3SettingCheckBoxBlockPictures.SettingName = "DownloadHtmlPictures";
            this._i3SettingCheckBoxBlockPictures.SettingStringSourceControl = null;
            this._i3SettingCheckBoxBlockPictures.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this._i3SettingCheckBoxBlockPictures.StringSourceCheckedSettingValue = " ";
            this._i3SettingCheckBoxBlockPictures.StringSourceUncheckedSettingValue = " ";
            this._i3SettingCheckBoxBlockPictures.TraceSettingValues = true;
            this._i3SettingCheckBoxBlockPictures.UseVisualStyleBackColor = true;
            // 
            // _groupBoxHtmlEmail
            // 
            resources.ApplyResources(this._groupBoxHtmlEmail, "_groupBoxHtmlEmail");
            this._groupBoxHtmlEmail.Controls.Add(this._i3SettingCheckBoxBlockPictures);
            this._groupBoxHtmlEmail.Name = "_groupBoxHtmlEmail";
            this._groupBoxHtmlEmail.TabStop = false;
            // 
            // I3PageEmails
            // 
            AllowChangeDefaultValue = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._groupBoxHtmlEmail);
            this.Controls.Add(this._groupBoxSpelling);
            this.Name = "I3PageEmails";
            this._groupBoxSpelling.ResumeLayout(false);
            this._groupBoxSpelling.PerformLayout();
            this._groupBoxHtmlEmail.ResumeLayout(false);
            this._groupBoxHtmlEmail.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Fields

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox _groupBoxSpelling;
        private System.Windows.Forms.GroupBox _groupBoxHtmlEmail;
        private I3SettingCheckBox _i3SettingCheckBoxBlockPictures;
        private I3SettingCheckBox _i3SettingCheckBoxCheckSpellBeforeSend;
        #endregion

        #region Constructor
        public I3PageEmails()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
