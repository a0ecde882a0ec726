/*
 * Builds the client plugin settings page: a checkable plugin list bound through a callback
 * setting, and a label that describes the selected plugin. When PluginPermissions reports that
 * plugins may not be modified, the constructor disables the list and label. It then shows a panel
 * with the system information icon.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config.WinConfig;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.Config
{
	internal class I3PagePlugin : AWinFormUserSettingControlPage
	{
		/// <summary>
		/// Set only in the constructor from the permission check; true means the list is shown
		/// read-only.
		/// </summary>
		private bool bDisablePlugins;

		private System.Windows.Forms.Label pluginDescription;
        private I3SettingPluginListView pluginListview;
		private System.Windows.Forms.Panel pluginConfigDisabledPanel;
		private System.Windows.Forms.Label pluginConfigDisabledLabel;
		private System.Windows.Forms.PictureBox pluginConfigDisabledPictureBox;
		private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.Container components = null;


        public I3PagePlugin()
		{
			this.InitializeComponent();
            // Permission is checked once here; nothing on this page re-evaluates it later.
            bDisablePlugins = !PluginPermissions.IsItSafeToModifyPlugins();
            if (bDisablePlugins)
            {
                Icon IconToDisplay = SystemIcons.Information;
                this.pluginListview.Enabled = false;
                this.pluginDescription.Enabled = false;

                // ToBitmap turns the system icon into an image the picture box can display.
                this.pluginConfigDisabledPictureBox.Image = IconToDisplay.ToBitmap();
                this.pluginConfigDisabledPanel.Visible = true;
            }
        }

		protected override void Dispose( bool disposing )
		{
            if( disposing && components != null )
                components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PagePlugin));
			this.pluginDescription = new System.Windows.Forms.Label();
            this.pluginListview = new PELMEDEX.ThinClient.Config.I3SettingPluginListView();
			this.pluginConfigDisabledPanel = new System.Windows.Forms.Panel();
			this.pluginConfigDisabledLabel = new System.Windows.Forms.Label();
			this.pluginConfigDisabledPictureBox = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pluginConfigDisabledPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pluginConfigDisabledPictureBox)).BeginInit();
			this.panel1.SuspendLayout();
            this.SuspendLayout();
			// 
			// pluginDescription
			// 
			resources.ApplyResources(this.pluginDescription, "pluginDescription");
			this.pluginDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pluginDescription.Name = "pluginDescription";
			// 
			// pluginListview
			// 
			this.pluginListview.CheckBoxes = true;
			this.pluginListview.DefaultValue = "";
			resources.ApplyResources(this.pluginListview, "pluginListview");
			this.pluginListview.Name = "pluginListview";
			this.pluginListview.SettingName = "";
            this.pluginListview.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.Callback;
			this.pluginListview.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.pluginListview.TraceSettingValues = true;
			this.pluginListview.UseCompatibleStateImageBehavior = false;
			this.pluginListview.View = System.Windows.Forms.View.List;
			this.pluginListview.SelectedIndexChanged += new System.EventHandler(this.pluginListview_SelectedIndexChanged);
			// 
			// pluginConfigDisabledPanel
			// 
			this.pluginConfigDisabledPanel.Controls.Add(this.pluginConfigDisabledLabel);
			this.pluginConfigDisabledPanel.Controls.Add(this.pluginConfigDisabledPictureBox);
			resources.ApplyResources(this.pluginConfigDisabledPanel, "pluginConfigDisabledPanel");
			this.pluginConfigDisabledPanel.Name = "pluginConfigDisabledPanel";
			// 
			// pluginConfigDisabledLabel
			// 
			resources.ApplyResources(this.pluginConfigDisabledLabel, "pluginConfigDisabledLabel");
			this.pluginConfigDisabledLabel.Name = "pluginConfigDisabledLabel";
			// 
			// pluginConfigDisabledPictureBox
			// 
			resources.ApplyResources(this.pluginConfigDisabledPictureBox, "pluginConfigDisabledPictureBox");
			this.pluginConfigDisabledPictureBox.Name = "pluginConfigDisabledPictureBox";
			this.pluginConfigDisabledPictureBox.TabStop = false;
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.pluginListview);
			this.panel1.Controls.Add(this.pluginConfigDisabledPanel);
			this.panel1.Name = "panel1";
            // 
			// I3PagePlugin
			// 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Client Plugins Pane Allow Change";
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pluginDescription);
			this.Name = "I3PagePlugin";
            resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.I3PagePlugin_Load);
			this.pluginConfigDisabledPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pluginConfigDisabledPictureBox)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void I3PagePlugin_Load(object sender, System.EventArgs e)
		{
		}

		private void pluginListview_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Updated on each selection change with the text built by the list view's
			// DescribeSelected.
			this.pluginDescription.Text = this.pluginListview.DescribeSelected();
		}
	}
}
