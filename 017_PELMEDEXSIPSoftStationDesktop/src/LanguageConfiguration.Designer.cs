namespace PELMEDEX.SIPSoftStation.Desktop
{
    partial class LanguageConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _LabelLanguage;
        private PELMEDEX.Client.Common.UI.InstalledLanguagesComboBox _ComboBoxLanguages;
        private System.Windows.Forms.GroupBox _GroupBoxLanguage;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageConfiguration));
            this._LabelLanguage = new System.Windows.Forms.Label();
            this._ComboBoxLanguages = new PELMEDEX.Client.Common.UI.InstalledLanguagesComboBox();
            this._GroupBoxLanguage = new System.Windows.Forms.GroupBox();
            this._GroupBoxLanguage.SuspendLayout();
            this.SuspendLayout();
            //
            // _LabelLanguage
            //
            resources.ApplyResources(this._LabelLanguage, "_LabelLanguage");
            this._LabelLanguage.Name = "_LabelLanguage";
            //
            // _ComboBoxLanguages
            //
            this._ComboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ComboBoxLanguages.FormattingEnabled = true;
            resources.ApplyResources(this._ComboBoxLanguages, "_ComboBoxLanguages");
            this._ComboBoxLanguages.Name = "_ComboBoxLanguages";
            //
            // _GroupBoxLanguage
            //
            this._GroupBoxLanguage.Controls.Add(this._LabelLanguage);
            this._GroupBoxLanguage.Controls.Add(this._ComboBoxLanguages);
            resources.ApplyResources(this._GroupBoxLanguage, "_GroupBoxLanguage");
            this._GroupBoxLanguage.Name = "_GroupBoxLanguage";
            this._GroupBoxLanguage.TabStop = false;
            //
            // LanguageConfiguration
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._GroupBoxLanguage);
            this.Name = "LanguageConfiguration";
            this._GroupBoxLanguage.ResumeLayout(false);
            this._GroupBoxLanguage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
