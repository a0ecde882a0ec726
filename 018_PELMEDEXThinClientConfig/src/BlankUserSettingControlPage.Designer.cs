namespace PELMEDEX.ThinClient.Config
{
    public class BlankUserSettingControlPage : PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public BlankUserSettingControlPage()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlankUserSettingControlPage));
            this.unableToLoad = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // unableToLoad
            // 
            resources.ApplyResources(this.unableToLoad, "unableToLoad");
            this.unableToLoad.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.unableToLoad.Name = "unableToLoad";
            // 
            // AllowChangeDefaultValue
            // 
            this.AllowChangeDefaultValue = true;
            // 
            // AllowChangeSettingType
            // 
            this.AllowChangeSettingType = PELMEDEX.ThinClient.Config.ControlSettingType.None;
            // 
            // BlankUserSettingControlPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.unableToLoad);
            this.Name = "BlankUserSettingControlPage";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label unableToLoad;
    }
}
