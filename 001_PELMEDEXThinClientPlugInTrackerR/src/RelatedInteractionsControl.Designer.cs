namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
	partial class RelatedInteractionsControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer _SplitContainer;
		private System.Windows.Forms.ToolStrip _ConfigurationToolStrip;
		private System.Windows.Forms.ToolStripButton _ToggleNotesViewToolStripButton;
		private RelatedInteractionsListView _RelatedInteractionsListView;
		private InteractionNotesView _InteractionNotesView;
		private System.Windows.Forms.ToolStripLabel _NumberInteractionsToolStripLabel;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelatedInteractionsControl));
			this._SplitContainer = new System.Windows.Forms.SplitContainer();
			this._ConfigurationToolStrip = new System.Windows.Forms.ToolStrip();
			this._ToggleNotesViewToolStripButton = new System.Windows.Forms.ToolStripButton();
			this._NumberInteractionsToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this._RelatedInteractionsListView = new RelatedInteractionsListView();
			this._InteractionNotesView = new InteractionNotesView();
			this._SplitContainer.Panel1.SuspendLayout();
			this._SplitContainer.Panel2.SuspendLayout();
			this._SplitContainer.SuspendLayout();
			this._ConfigurationToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _SplitContainer
			// 
			resources.ApplyResources(this._SplitContainer, "_SplitContainer");
			this._SplitContainer.Name = "_SplitContainer";
			// 
			// _SplitContainer.Panel1
			// 
			this._SplitContainer.Panel1.Controls.Add(this._RelatedInteractionsListView);
			this._SplitContainer.Panel1.Controls.Add(this._ConfigurationToolStrip);
			// 
			// _SplitContainer.Panel2
			// 
			this._SplitContainer.Panel2.Controls.Add(this._InteractionNotesView);
			this._SplitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._SplitContainer_SplitterMoved);
			// 
			// _ConfigurationToolStrip
			// 
			this._ConfigurationToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._ConfigurationToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._ToggleNotesViewToolStripButton,
			this._NumberInteractionsToolStripLabel});
			resources.ApplyResources(this._ConfigurationToolStrip, "_ConfigurationToolStrip");
			this._ConfigurationToolStrip.Name = "_ConfigurationToolStrip";
			// 
			// _ToggleNotesViewToolStripButton
			// 
			this._ToggleNotesViewToolStripButton.Checked = true;
			this._ToggleNotesViewToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this._ToggleNotesViewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this._ToggleNotesViewToolStripButton, "_ToggleNotesViewToolStripButton");
			this._ToggleNotesViewToolStripButton.Name = "_ToggleNotesViewToolStripButton";
			this._ToggleNotesViewToolStripButton.Click += new System.EventHandler(this._ToggleNotesViewToolStripButton_Click);
			// 
			// _NumberInteractionsToolStripLabel
			// 
			resources.ApplyResources(this._NumberInteractionsToolStripLabel, "_NumberInteractionsToolStripLabel");
			this._NumberInteractionsToolStripLabel.Name = "_NumberInteractionsToolStripLabel";
			this._NumberInteractionsToolStripLabel.Padding = new System.Windows.Forms.Padding(50, 0, 0, 0);
			// 
			// _RelatedInteractionsListView
			// 
			resources.ApplyResources(this._RelatedInteractionsListView, "_RelatedInteractionsListView");
			this._RelatedInteractionsListView.Interactions = null;
			this._RelatedInteractionsListView.Name = "_RelatedInteractionsListView";
			this._RelatedInteractionsListView.ProfileNamespace = "Related Interactions Default Profile Namespace";
			// 
			// _InteractionNotesView
			// 
			resources.ApplyResources(this._InteractionNotesView, "_InteractionNotesView");
			this._InteractionNotesView.InteractionId = null;
			this._InteractionNotesView.IsDetailsPaneVisible = true;
			this._InteractionNotesView.Name = "_InteractionNotesView";
			this._InteractionNotesView.NoteActions = null;
			this._InteractionNotesView.RelatedInteraction = null;
			// 
			// RelatedInteractionsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._SplitContainer);
			this.Name = "RelatedInteractionsControl";
			this._SplitContainer.Panel1.ResumeLayout(false);
			this._SplitContainer.Panel1.PerformLayout();
			this._SplitContainer.Panel2.ResumeLayout(false);
			this._SplitContainer.ResumeLayout(false);
			this._ConfigurationToolStrip.ResumeLayout(false);
			this._ConfigurationToolStrip.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
