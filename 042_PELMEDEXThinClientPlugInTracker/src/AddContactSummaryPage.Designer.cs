namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	partial class AddContactSummaryPage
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
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddContactSummaryPage));
			this._SummaryTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			// 
			// _SummaryTextBox
			// 
			resources.ApplyResources(this._SummaryTextBox, "_SummaryTextBox");
			this._SummaryTextBox.Name = "_SummaryTextBox";
			this._SummaryTextBox.ReadOnly = true;
			// 
			// AddContactSummaryPage
			// 
			this.Controls.Add(this._SummaryTextBox);
			this.Name = "AddContactSummaryPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._SummaryTextBox, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox _SummaryTextBox;
	}
}
