using System.Drawing;
using System.Windows.Forms;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class MultipleResolutionCandidatesFoundForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleResolutionCandidatesFoundForm));
            this._HeaderLabel = new Label();
            this._DataGridView = new DataGridView();
            this._LastNameColumn = new DataGridViewLinkColumn();
            this._FirstNameColumn = new DataGridViewLinkColumn();
            this._OrganizationColumn = new DataGridViewTextBoxColumn();
            this.FillerColumn = new DataGridViewTextBoxColumn();
            this._OKButton = new Button();
            this._CancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)this._DataGridView).BeginInit();
            this.SuspendLayout();
            // 
            // _HeaderLabel
            // 
            this._HeaderLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this._HeaderLabel, "_HeaderLabel");
            this._HeaderLabel.Name = "_HeaderLabel";
            // 
            // _DataGridView
            // 
            this._DataGridView.AllowUserToAddRows = false;
            this._DataGridView.AllowUserToDeleteRows = false;
            this._DataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this._DataGridView, "_DataGridView");
            this._DataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this._DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._LastNameColumn,
            this._FirstNameColumn,
            this._OrganizationColumn,
            this.FillerColumn});
            this._DataGridView.Name = "_DataGridView";
            this._DataGridView.ReadOnly = true;
            this._DataGridView.RowHeadersVisible = false;
            this._DataGridView.RowTemplate.Height = 20;
            this._DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._DataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this._DataGridView_CellDoubleClick);
            this._DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this._DataGridView_CellFormatting);
            this._DataGridView.CellContentClick += new DataGridViewCellEventHandler(this._DataGridView_CellContentClick);


            // 
            // _LastNameColumn
            // 
            resources.ApplyResources(this._LastNameColumn, "_LastNameColumn");
            this._LastNameColumn.Name = "_LastNameColumn";
            this._LastNameColumn.ReadOnly = true;
            // 
            // _FirstNameColumn
            // 
            resources.ApplyResources(this._FirstNameColumn, "_FirstNameColumn");
            this._FirstNameColumn.Name = "_FirstNameColumn";
            this._FirstNameColumn.ReadOnly = true;
            // 
            // _OrganizationColumn
            // 
            resources.ApplyResources(this._OrganizationColumn, "_OrganizationColumn");
            this._OrganizationColumn.Name = "_OrganizationColumn";
            this._OrganizationColumn.ReadOnly = true;
            // 
            // FillerColumn
            // 
            this.FillerColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.FillerColumn, "FillerColumn");
            this.FillerColumn.Name = "FillerColumn";
            this.FillerColumn.ReadOnly = true;
            // 
            // _OKButton
            // 
            resources.ApplyResources(this._OKButton, "_OKButton");
            this._OKButton.DialogResult = DialogResult.OK;
            this._OKButton.Name = "_OKButton";
            this._OKButton.UseVisualStyleBackColor = true;
            // 
            // _CancelButton
            // 
            resources.ApplyResources(this._CancelButton, "_CancelButton");
            this._CancelButton.DialogResult = DialogResult.Cancel;
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.UseVisualStyleBackColor = true;
            // 
            // MultipleResolutionCandidatesFoundForm
            // 
            this.AcceptButton = this._OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this._DataGridView);
            this.Controls.Add(this._HeaderLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipleResolutionCandidatesFoundForm";
            ((System.ComponentModel.ISupportInitialize)this._DataGridView).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #region Private Fields

        private Label _HeaderLabel;
        private DataGridView _DataGridView;
        private Button _OKButton;
        private Button _CancelButton;
        private DataGridViewLinkColumn _LastNameColumn;
        private DataGridViewLinkColumn _FirstNameColumn;
        private DataGridViewTextBoxColumn _OrganizationColumn;
        private DataGridViewTextBoxColumn FillerColumn;
        #endregion
    }
}
