using System;
using System.Collections.Generic;

using System.Windows.Forms;

using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	partial class OcsContactDockPage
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
			if(disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OcsContactDockPage));
            this.personaList = new PELMEDEX.ThinClient.PlugIn.Ocs.PersonaList();
            this.ocsContextMenuStrip = new PELMEDEX.ThinClient.PlugIn.Ocs.OcsContextMenuStrip();
            this.sendAnInstantMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startAVideoCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.dialBusinessPhoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dialHomePhoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ocsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // personaList
            // 
            resources.ApplyResources(this.personaList, "personaList");
            this.personaList.ContextMenuStrip = this.ocsContextMenuStrip;
            this.personaList.Name = "personaList";
            // 
            // ocsContextMenuStrip
            // 
            this.ocsContextMenuStrip.Contact = null;
            this.ocsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendAnInstantMessageToolStripMenuItem,
            this.startAVideoCallToolStripMenuItem,
            this.toolStripSeparator1,
            this.dialBusinessPhoneToolStripMenuItem,
            this.dialHomePhoneToolStripMenuItem});
            this.ocsContextMenuStrip.Name = "ocsContextMenuStrip";
            resources.ApplyResources(this.ocsContextMenuStrip, "ocsContextMenuStrip");
            this.ocsContextMenuStrip.ContactChanged += new System.EventHandler(this.ocsContextMenuStrip_ContactChanged);
            // 
            // sendAnInstantMessageToolStripMenuItem
            // 
            this.sendAnInstantMessageToolStripMenuItem.Image = global::PELMEDEX.ThinClient.PlugIn.Ocs.OcsIcons.InstantMessage;
            this.sendAnInstantMessageToolStripMenuItem.Name = "sendAnInstantMessageToolStripMenuItem";
            resources.ApplyResources(this.sendAnInstantMessageToolStripMenuItem, "sendAnInstantMessageToolStripMenuItem");
            this.sendAnInstantMessageToolStripMenuItem.Click += new System.EventHandler(this.sendAnInstantMessageToolStripMenuItem_Click);
            // 
            // startAVideoCallToolStripMenuItem
            // 
            this.startAVideoCallToolStripMenuItem.Image = global::PELMEDEX.ThinClient.PlugIn.Ocs.OcsIcons.VideoCall;
            this.startAVideoCallToolStripMenuItem.Name = "startAVideoCallToolStripMenuItem";
            resources.ApplyResources(this.startAVideoCallToolStripMenuItem, "startAVideoCallToolStripMenuItem");
            this.startAVideoCallToolStripMenuItem.Click += new System.EventHandler(this.startAVideoCallToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // dialBusinessPhoneToolStripMenuItem
            // 
            this.dialBusinessPhoneToolStripMenuItem.Name = "dialBusinessPhoneToolStripMenuItem";
            resources.ApplyResources(this.dialBusinessPhoneToolStripMenuItem, "dialBusinessPhoneToolStripMenuItem");
            this.dialBusinessPhoneToolStripMenuItem.Click += new System.EventHandler(this.dialBusinessPhoneToolStripMenuItem_Click);
            // 
            // dialHomePhoneToolStripMenuItem
            // 
            this.dialHomePhoneToolStripMenuItem.Name = "dialHomePhoneToolStripMenuItem";
            resources.ApplyResources(this.dialHomePhoneToolStripMenuItem, "dialHomePhoneToolStripMenuItem");
            this.dialHomePhoneToolStripMenuItem.Click += new System.EventHandler(this.dialHomePhoneToolStripMenuItem_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.personaList);
            this.Name = "OcsContactDockPage";
            this.Load += new System.EventHandler(this.OcsContactDockPage_Load);
            this.ocsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private PersonaList personaList;
        private OcsContextMenuStrip ocsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem dialBusinessPhoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dialHomePhoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendAnInstantMessageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startAVideoCallToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	}
}
