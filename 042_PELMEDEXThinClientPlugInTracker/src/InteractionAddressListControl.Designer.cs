namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class InteractionAddressListControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PELMEDEX.ThinClient.PlugIn.Tracker.InteractionAddressListControl));
            this._EditButton = new System.Windows.Forms.Button();
            this._InteractionAddressesListView = new System.Windows.Forms.ListView();
            this._InteractionAddressColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._TypeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._SubtypeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._AddButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _EditButton
            // 
            resources.ApplyResources(this._EditButton, "_EditButton");
            this._EditButton.Name = "_EditButton";
            this._EditButton.UseVisualStyleBackColor = true;
            this._EditButton.Click += new System.EventHandler(this._EditButton_Click);
            // 
            // _InteractionAddressesListView
            // 
            resources.ApplyResources(this._InteractionAddressesListView, "_InteractionAddressesListView");
            this._InteractionAddressesListView.CheckBoxes = true;
            this._InteractionAddressesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._InteractionAddressColumnHeader,
            this._TypeColumnHeader,
            this._SubtypeColumnHeader});
            this._InteractionAddressesListView.FullRowSelect = true;
            this._InteractionAddressesListView.GridLines = true;
            this._InteractionAddressesListView.HideSelection = false;
            this._InteractionAddressesListView.MultiSelect = false;
            this._InteractionAddressesListView.Name = "_InteractionAddressesListView";
            this._InteractionAddressesListView.ShowItemToolTips = true;
            this._InteractionAddressesListView.UseCompatibleStateImageBehavior = false;
            this._InteractionAddressesListView.View = System.Windows.Forms.View.Details;
            this._InteractionAddressesListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this._InteractionAddressesListView_ItemChecked);
            this._InteractionAddressesListView.SelectedIndexChanged += new System.EventHandler(this._InteractionAddressesListView_SelectedIndexChanged);
            // 
            // _InteractionAddressColumnHeader
            // 
            resources.ApplyResources(this._InteractionAddressColumnHeader, "_InteractionAddressColumnHeader");
            // 
            // _TypeColumnHeader
            // 
            resources.ApplyResources(this._TypeColumnHeader, "_TypeColumnHeader");
            // 
            // _SubtypeColumnHeader
            // 
            resources.ApplyResources(this._SubtypeColumnHeader, "_SubtypeColumnHeader");
            // 
            // _DeleteButton
            // 
            resources.ApplyResources(this._DeleteButton, "_DeleteButton");
            this._DeleteButton.Name = "_DeleteButton";
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _AddButton
            // 
            resources.ApplyResources(this._AddButton, "_AddButton");
            this._AddButton.Name = "_AddButton";
            this._AddButton.UseVisualStyleBackColor = true;
            this._AddButton.Click += new System.EventHandler(this._AddButton_Click);
            // 
            // InteractionAddressListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._EditButton);
            this.Controls.Add(this._InteractionAddressesListView);
            this.Controls.Add(this._DeleteButton);
            this.Controls.Add(this._AddButton);
            this.Name = "InteractionAddressListControl";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _EditButton;
        private System.Windows.Forms.ListView _InteractionAddressesListView;
        private System.Windows.Forms.ColumnHeader _InteractionAddressColumnHeader;
        private System.Windows.Forms.ColumnHeader _TypeColumnHeader;
        private System.Windows.Forms.ColumnHeader _SubtypeColumnHeader;
        private System.Windows.Forms.Button _DeleteButton;
        private System.Windows.Forms.Button _AddButton;
    }
}
