namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	partial class AddContactAddressPage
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddContactAddressPage));
			this._AddressListControl = new AddressListControl();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			// 
			// _AddressListControl
			// 
			resources.ApplyResources(this._AddressListControl, "_AddressListControl");
			this._AddressListControl.Name = "_AddressListControl";
			// 
			// AddContactAddressPage
			// 
			this.Controls.Add(this._AddressListControl);
			this.Name = "AddContactAddressPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._AddressListControl, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);
		}

		#endregion

		private AddressListControl _AddressListControl;
	}
}
