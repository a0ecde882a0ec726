/*
 * Provides a settings page with a "Screen Calls" check box and a follow-me setting control, both
 * of type DSAttribute. The page names its allow-change setting and enables default-value changes.
 */
using System;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config.WinConfig.Pages;

namespace PELMEDEX.ThinClient.Config
{
    class I3PageFollowMe : AWinFormUserSettingControlPage
    {
        private I3SettingCheckBox screenCalls;
        private I3SettingFollowMe I3SettingFollowMe1;
        private System.ComponentModel.Container components = null;

        public I3PageFollowMe()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Define the controls in this user interface page.  
        /// This includes any UserSetting controls that will persist settings.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageFollowMe));
            this.screenCalls = new I3SettingCheckBox();
            this.I3SettingFollowMe1 = new PELMEDEX.ThinClient.Config.I3SettingFollowMe();
            this.SuspendLayout();
            // 
            // screenCalls
            // 
            resources.ApplyResources(this.screenCalls, "screenCalls");
            this.screenCalls.DefaultValue = false;
            this.screenCalls.Name = "screenCalls";
            this.screenCalls.SettingIndex = -1;
            this.screenCalls.SettingName = "Screen Calls";
            this.screenCalls.SettingStringSourceControl = null;
            this.screenCalls.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.screenCalls.StringSourceCheckedSettingValue = "";
            this.screenCalls.StringSourceUncheckedSettingValue = "";
            this.screenCalls.TraceSettingValues = true;
            // 
            // I3SettingFollowMe1
            // 
            resources.ApplyResources(this.I3SettingFollowMe1, "I3SettingFollowMe1");
            this.I3SettingFollowMe1.Name = "I3SettingFollowMe1";
            this.I3SettingFollowMe1.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.I3SettingFollowMe1.TraceSettingValues = true;
            this.I3SettingFollowMe1.Load += new System.EventHandler(this.I3SettingFollowMe1_Load);
            // 
            // I3PageFollowMe
            //
            AllowChangeDefaultValue = true;
            AllowChangeSettingName = "Fellow Me Allow Change";
            this.Controls.Add(this.I3SettingFollowMe1);
            this.Controls.Add(this.screenCalls);
            this.Name = "I3PageFollowMe";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PageFollowMe_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Both empty handlers are subscribed in InitializeComponent, so removing either one means
        /// removing its subscription as well.
        /// </summary>
        private void I3PageFollowMe_Load(object sender, EventArgs e)
        {
        
        }

        private void I3SettingFollowMe1_Load(object sender, EventArgs e)
        {

        }



    }
}
