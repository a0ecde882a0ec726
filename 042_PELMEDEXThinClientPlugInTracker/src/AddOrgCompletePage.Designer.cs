namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	partial class AddOrgCompletePage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOrgCompletePage));
			this._Welcomelabel = new System.Windows.Forms.Label();
			this._MessageLabel = new System.Windows.Forms.Label();
			this._AddAnotherButton = new System.Windows.Forms.Button();
			this._AddLocationsButton = new System.Windows.Forms.Button();
			this._LoaderPictureBox = new System.Windows.Forms.PictureBox();
			this._StatusLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// Sidebar
			// 
			resources.ApplyResources(this.Sidebar, "Sidebar");
			// 
			// _Welcomelabel
			// 
			resources.ApplyResources(this._Welcomelabel, "_Welcomelabel");
			this._Welcomelabel.Name = "_Welcomelabel";
			// 
			// _MessageLabel
			// 
			resources.ApplyResources(this._MessageLabel, "_MessageLabel");
			this._MessageLabel.Name = "_MessageLabel";
			// 
			// _AddAnotherButton
			// 
			resources.ApplyResources(this._AddAnotherButton, "_AddAnotherButton");
			this._AddAnotherButton.Name = "_AddAnotherButton";
			this._AddAnotherButton.UseVisualStyleBackColor = true;
			this._AddAnotherButton.Click += new System.EventHandler(this._AddAnotherButton_Click);
			// 
			// _AddLocationsButton
			// 
			resources.ApplyResources(this._AddLocationsButton, "_AddLocationsButton");
			this._AddLocationsButton.Name = "_AddLocationsButton";
			this._AddLocationsButton.UseVisualStyleBackColor = true;
			this._AddLocationsButton.Click += new System.EventHandler(this._AddLocationsButton_Click);
			// 
			// _LoaderPictureBox
			// 
			resources.ApplyResources(this._LoaderPictureBox, "_LoaderPictureBox");
			this._LoaderPictureBox.Name = "_LoaderPictureBox";
			this._LoaderPictureBox.TabStop = false;
			// 
			// _StatusLabel
			// 
			resources.ApplyResources(this._StatusLabel, "_StatusLabel");
			this._StatusLabel.Name = "_StatusLabel";
			// 
			// AddOrgCompletePage
			// 
			this.Controls.Add(this._StatusLabel);
			this.Controls.Add(this._LoaderPictureBox);
			this.Controls.Add(this._AddLocationsButton);
			this.Controls.Add(this._AddAnotherButton);
			this.Controls.Add(this._MessageLabel);
			this.Controls.Add(this._Welcomelabel);
			this.Name = "AddOrgCompletePage";
			this.Load += new System.EventHandler(this.AddOrgCompletePage_Load);
			this.Controls.SetChildIndex(this.Sidebar, 0);
			this.Controls.SetChildIndex(this._Welcomelabel, 0);
			this.Controls.SetChildIndex(this._MessageLabel, 0);
			this.Controls.SetChildIndex(this._AddAnotherButton, 0);
			this.Controls.SetChildIndex(this._AddLocationsButton, 0);
			this.Controls.SetChildIndex(this._LoaderPictureBox, 0);
			this.Controls.SetChildIndex(this._StatusLabel, 0);
			((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label _Welcomelabel;
		private System.Windows.Forms.Label _MessageLabel;
		private System.Windows.Forms.Button _AddAnotherButton;
		private System.Windows.Forms.Button _AddLocationsButton;
		private System.Windows.Forms.PictureBox _LoaderPictureBox;
		private System.Windows.Forms.Label _StatusLabel;
	}
}
