/*
 * Provides a general settings page of six check boxes, each bound by SettingName to one
 * DSAttribute setting. Only the "ConfirmDial" box defaults to checked, and the page names its own
 * allow-change setting.
 */
using System;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config.WinConfig.Pages;
namespace PELMEDEX.ThinClient.Config
{
    class I3PageGeneral : AWinFormUserSettingControlPage
    {
        public I3PageGeneral()
        {
            this.InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private I3SettingCheckBox confirmDragDrop;
        private I3SettingCheckBox showStatusIconInSysTray;
        private I3SettingCheckBox sortAccountCodesByAcctNumber;
        private I3SettingCheckBox confirmDials;
        private I3SettingCheckBox removeDisconnectedInteractions;
        private I3SettingCheckBox autoPlayVoicemail;
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// This method contains user setting controls that are created at runtime
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageGeneral));
            this.confirmDragDrop = new I3SettingCheckBox();
            this.showStatusIconInSysTray = new I3SettingCheckBox();
            this.sortAccountCodesByAcctNumber = new I3SettingCheckBox();
            this.confirmDials = new I3SettingCheckBox();
            this.removeDisconnectedInteractions = new I3SettingCheckBox();
            this.autoPlayVoicemail = new I3SettingCheckBox();
            this.SuspendLayout();
            // 
            // confirmDragDrop
            // 
            resources.ApplyResources(this.confirmDragDrop, "confirmDragDrop");
            this.confirmDragDrop.DefaultValue = false;
            this.confirmDragDrop.Name = "confirmDragDrop";
            this.confirmDragDrop.SettingIndex = -1;
            this.confirmDragDrop.SettingName = "Confirm Drag & Drop";
            this.confirmDragDrop.SettingStringSourceControl = null;
            this.confirmDragDrop.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.confirmDragDrop.StringSourceCheckedSettingValue = "";
            this.confirmDragDrop.StringSourceUncheckedSettingValue = "";
            this.confirmDragDrop.TraceSettingValues = true;
            // 
            // showStatusIconInSysTray
            // 
            resources.ApplyResources(this.showStatusIconInSysTray, "showStatusIconInSysTray");
            this.showStatusIconInSysTray.DefaultValue = false;
            this.showStatusIconInSysTray.Name = "showStatusIconInSysTray";
            this.showStatusIconInSysTray.SettingIndex = -1;
            this.showStatusIconInSysTray.SettingName = "Show Status In SysTray";
            this.showStatusIconInSysTray.SettingStringSourceControl = null;
            this.showStatusIconInSysTray.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.showStatusIconInSysTray.StringSourceCheckedSettingValue = "";
            this.showStatusIconInSysTray.StringSourceUncheckedSettingValue = "";
            this.showStatusIconInSysTray.TraceSettingValues = true;
            // 
            // sortAccountCodesByAcctNumber
            // 
            resources.ApplyResources(this.sortAccountCodesByAcctNumber, "sortAccountCodesByAcctNumber");
            this.sortAccountCodesByAcctNumber.DefaultValue = false;
            this.sortAccountCodesByAcctNumber.Name = "sortAccountCodesByAcctNumber";
            this.sortAccountCodesByAcctNumber.SettingIndex = -1;
            this.sortAccountCodesByAcctNumber.SettingName = "AcctCode Sort by Number";
            this.sortAccountCodesByAcctNumber.SettingStringSourceControl = null;
            this.sortAccountCodesByAcctNumber.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.sortAccountCodesByAcctNumber.StringSourceCheckedSettingValue = "";
            this.sortAccountCodesByAcctNumber.StringSourceUncheckedSettingValue = "";
            this.sortAccountCodesByAcctNumber.TraceSettingValues = true;
            // 
            // confirmDials
            // 
            resources.ApplyResources(this.confirmDials, "confirmDials");
            this.confirmDials.DefaultValue = true;
            this.confirmDials.Name = "confirmDials";
            this.confirmDials.SettingIndex = -1;
            this.confirmDials.SettingName = "ConfirmDial";
            this.confirmDials.SettingStringSourceControl = null;
            this.confirmDials.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.confirmDials.StringSourceCheckedSettingValue = "";
            this.confirmDials.StringSourceUncheckedSettingValue = "";
            this.confirmDials.TraceSettingValues = true;
            // 
            // removeDisconnectedInteractions
            // 
            resources.ApplyResources(this.removeDisconnectedInteractions, "removeDisconnectedInteractions");
            this.removeDisconnectedInteractions.DefaultValue = false;
            this.removeDisconnectedInteractions.Name = "removeDisconnectedInteractions";
            this.removeDisconnectedInteractions.SettingIndex = -1;
            this.removeDisconnectedInteractions.SettingName = "Remove Disconnected";
            this.removeDisconnectedInteractions.SettingStringSourceControl = null;
            this.removeDisconnectedInteractions.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.removeDisconnectedInteractions.StringSourceCheckedSettingValue = "";
            this.removeDisconnectedInteractions.StringSourceUncheckedSettingValue = "";
            this.removeDisconnectedInteractions.TraceSettingValues = true;
            this.removeDisconnectedInteractions.UseVisualStyleBackColor = true;
            // 
            // autoPlayVoicemail
            // 
            resources.ApplyResources(this.autoPlayVoicemail, "autoPlayVoicemail");
            this.autoPlayVoicemail.DefaultValue = false;
            this.autoPlayVoicemail.Name = "autoPlayVoicemail";
            this.autoPlayVoicemail.SettingIndex = -1;
            this.autoPlayVoicemail.SettingName = "Auto Play Voicemail";
            this.autoPlayVoicemail.SettingStringSourceControl = null;
            this.autoPlayVoicemail.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.autoPlayVoicemail.StringSourceCheckedSettingValue = "";
            this.autoPlayVoicemail.StringSourceUncheckedSettingValue = "";
            this.autoPlayVoicemail.TraceSettingValues = true;
            // 
            // I3PageGeneral
            // 
            AllowChangeDefaultValue = true;
            AllowChangeSettingName = "General Pane Allow Change";
            this.Controls.Add(this.autoPlayVoicemail);
            this.Controls.Add(this.removeDisconnectedInteractions);
            this.Controls.Add(this.confirmDials);
            this.Controls.Add(this.sortAccountCodesByAcctNumber);
            this.Controls.Add(this.showStatusIconInSysTray);
            this.Controls.Add(this.confirmDragDrop);
            this.Name = "I3PageGeneral";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PageGeneral_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        /// <summary>
        /// This handler is subscribed to Load in InitializeComponent, so deleting it requires
        /// deleting that subscription too.
        /// </summary>
        private void I3PageGeneral_Load(object sender, EventArgs e)
        {
        }
    }
}
