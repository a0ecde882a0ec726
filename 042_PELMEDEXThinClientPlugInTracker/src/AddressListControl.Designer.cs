namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	partial class AddressListControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AddressListControl ) );
			this._AddressesListView = new System.Windows.Forms.ListView();
			this._StreetAddressColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._AddressTypeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._EditButton = new System.Windows.Forms.Button();
			this._DeleteButton = new System.Windows.Forms.Button();
			this._AddButton = new System.Windows.Forms.Button();
			this._TheToolTip = new System.Windows.Forms.ToolTip( this.components );
			this.SuspendLayout();
			// 
			// _AddressesListView
			// 
			resources.ApplyResources( this._AddressesListView, "_AddressesListView" );
			this._AddressesListView.CheckBoxes = true;
			this._AddressesListView.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this._StreetAddressColumnHeader,
            this._AddressTypeColumnHeader} );
			this._AddressesListView.FullRowSelect = true;
			this._AddressesListView.GridLines = true;
			this._AddressesListView.HideSelection = false;
			this._AddressesListView.MultiSelect = false;
			this._AddressesListView.Name = "_AddressesListView";
			this._AddressesListView.ShowItemToolTips = true;
			this._AddressesListView.UseCompatibleStateImageBehavior = false;
			this._AddressesListView.View = System.Windows.Forms.View.Details;
			this._AddressesListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler( this._AddressesListView_ItemChecked );
			this._AddressesListView.SelectedIndexChanged += new System.EventHandler( this._AddressesListView_SelectedIndexChanged );
			// 
			// _StreetAddressColumnHeader
			// 
			resources.ApplyResources( this._StreetAddressColumnHeader, "_StreetAddressColumnHeader" );
			// 
			// _AddressTypeColumnHeader
			// 
			resources.ApplyResources( this._AddressTypeColumnHeader, "_AddressTypeColumnHeader" );
			// 
			// _EditButton
			// 
			resources.ApplyResources( this._EditButton, "_EditButton" );
			this._EditButton.Name = "_EditButton";
			this._TheToolTip.SetToolTip( this._EditButton, resources.GetString( "_EditButton.ToolTip" ) );
			this._EditButton.UseVisualStyleBackColor = true;
			this._EditButton.Click += new System.EventHandler( this._EditButton_Click );
			// 
			// _DeleteButton
			// 
			resources.ApplyResources( this._DeleteButton, "_DeleteButton" );
			this._DeleteButton.Name = "_DeleteButton";
			this._TheToolTip.SetToolTip( this._DeleteButton, resources.GetString( "_DeleteButton.ToolTip" ) );
			this._DeleteButton.UseVisualStyleBackColor = true;
			this._DeleteButton.Click += new System.EventHandler( this._DeleteButton_Click );
			// 
			// _AddButton
			// 
			resources.ApplyResources( this._AddButton, "_AddButton" );
			this._AddButton.Name = "_AddButton";
			this._TheToolTip.SetToolTip( this._AddButton, resources.GetString( "_AddButton.ToolTip" ) );
			this._AddButton.UseVisualStyleBackColor = true;
			this._AddButton.Click += new System.EventHandler( this._AddButton_Click );
			// 
			// AddressListControl
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this._EditButton );
			this.Controls.Add( this._DeleteButton );
			this.Controls.Add( this._AddButton );
			this.Controls.Add( this._AddressesListView );
			this.Name = "AddressListControl";
			this.ResumeLayout( false );

		}
		#endregion

		private System.Windows.Forms.ListView _AddressesListView;
		private System.Windows.Forms.ColumnHeader _StreetAddressColumnHeader;
		private System.Windows.Forms.ColumnHeader _AddressTypeColumnHeader;
		private System.Windows.Forms.Button _EditButton;
		private System.Windows.Forms.Button _DeleteButton;
		private System.Windows.Forms.Button _AddButton;
		private System.Windows.Forms.ToolTip _TheToolTip;
	}
}
