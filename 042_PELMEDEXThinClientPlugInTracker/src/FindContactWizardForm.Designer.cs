namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class FindContactWizardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindContactWizardForm));
            this.SuspendLayout();
            // 
            // FindContactWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "FindContactWizardForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
