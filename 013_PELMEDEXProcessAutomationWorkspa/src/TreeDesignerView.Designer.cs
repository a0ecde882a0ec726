namespace PELMEDEX.ProcessAutomation.Workspace
{
	partial class TreeDesignerView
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolstrip = new System.Windows.Forms.ToolStrip();
			this.AddDropDown = new System.Windows.Forms.ToolStripDropDownButton();
			this.TreeView = new PELMEDEX.ProcessAutomation.Core.DesignableObjectTreeView();
			this.Toolstrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// Toolstrip
			// 
			this.Toolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.Toolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddDropDown});
			this.Toolstrip.Location = new System.Drawing.Point(0, 0);
			this.Toolstrip.Name = "Toolstrip";
			this.Toolstrip.Size = new System.Drawing.Size(327, 25);
			this.Toolstrip.TabIndex = 14;
			// 
			// AddDropDown
			// 
			this.AddDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.AddDropDown.Image = global::PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.Add_16;
			this.AddDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AddDropDown.Margin = new System.Windows.Forms.Padding(4, 1, 0, 2);
			this.AddDropDown.Name = "AddDropDown";
			this.AddDropDown.Size = new System.Drawing.Size(29, 22);
			// 
			// TreeView
			// 
			this.TreeView.DesignableObjectService = null;
			this.TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TreeView.Location = new System.Drawing.Point(0, 25);
			this.TreeView.Name = "TreeView";
			this.TreeView.Size = new System.Drawing.Size(327, 308);
			this.TreeView.TabIndex = 15;
			// 
			// TreeDesignerView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.TreeView);
			this.Controls.Add(this.Toolstrip);
			this.Name = "TreeDesignerView";
			this.Size = new System.Drawing.Size(327, 333);
			this.Toolstrip.ResumeLayout(false);
			this.Toolstrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ToolStrip Toolstrip;
		private System.Windows.Forms.ToolStripDropDownButton AddDropDown;
		private PELMEDEX.ProcessAutomation.Core.DesignableObjectTreeView TreeView;


	}
}
