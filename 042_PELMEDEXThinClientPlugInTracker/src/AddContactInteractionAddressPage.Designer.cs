namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	partial class AddContactInteractionAddressPage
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddContactInteractionAddressPage));
			this._InteractionAddressListControl = new InteractionAddressListControl();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			// 
			// _InteractionAddressListControl
			// 
			resources.ApplyResources(this._InteractionAddressListControl, "_InteractionAddressListControl");
			this._InteractionAddressListControl.Name = "_InteractionAddressListControl";
			// 
			// AddContactInteractionAddressPage
			// 
			this.Controls.Add(this._InteractionAddressListControl);
			this.Name = "AddContactInteractionAddressPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.Banner, 0);
			this.Controls.SetChildIndex(this._InteractionAddressListControl, 0);
			this.ResumeLayout(false);
		}

		#endregion

		private InteractionAddressListControl _InteractionAddressListControl;
	}
}
