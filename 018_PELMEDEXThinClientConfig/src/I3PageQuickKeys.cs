using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;


using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Settings page for the quick key mappings.
	/// </summary>
	internal class I3PageQuickKeys : AWinFormUserSettingControlPage
	{
        /// <summary>
        /// The key map uses SettingType None, so this page does not bind it to one named setting.
        /// </summary>
        private I3SettingQuickKeyMap i3SettingQuickKeyMap1;
		private System.Windows.Forms.Label lblHelpText;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructors
        public I3PageQuickKeys()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form, Event Handler Methods
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageQuickKeys));
            this.i3SettingQuickKeyMap1 = new PELMEDEX.ThinClient.Config.I3SettingQuickKeyMap();
            this.lblHelpText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // i3SettingQuickKeyMap1
            // 
            resources.ApplyResources(this.i3SettingQuickKeyMap1, "i3SettingQuickKeyMap1");
            this.i3SettingQuickKeyMap1.Name = "i3SettingQuickKeyMap1";
            this.i3SettingQuickKeyMap1.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.None;
            // 
            // lblHelpText
            // 
            resources.ApplyResources(this.lblHelpText, "lblHelpText");
            this.lblHelpText.Name = "lblHelpText";
            // 
            // I3PageQuickKeys
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Quick Keys Allow Change";
            this.Controls.Add(this.lblHelpText);
            this.Controls.Add(this.i3SettingQuickKeyMap1);
            this.Name = "I3PageQuickKeys";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}
		#endregion
	}
}
