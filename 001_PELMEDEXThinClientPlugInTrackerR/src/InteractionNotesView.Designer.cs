namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    partial class InteractionNotesView
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InteractionNotesView));
            this._SplitContainer = new System.Windows.Forms.SplitContainer();
            this._NoteIsPublicCheckBox = new System.Windows.Forms.CheckBox();
            this._NotesComboBox = new System.Windows.Forms.ComboBox();
            this._NotesTextBox = new System.Windows.Forms.TextBox();
            this._AccountCodeValueLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._WrapupCodeValueLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._SurveyScoreValueLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._LocationValueLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this._OrganizationValueLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this._ExternalPartyValueLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label6 = new System.Windows.Forms.Label();
            this._InternalPartyValueLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this._DateValueLabel = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this._ToolStrip = new System.Windows.Forms.ToolStrip();
            this._AddNoteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._DeleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._CopyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._SplitContainer.Panel1.SuspendLayout();
            this._SplitContainer.Panel2.SuspendLayout();
            this._SplitContainer.SuspendLayout();
            this._ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SplitContainer
            // 
            this._SplitContainer.BackColor = System.Drawing.SystemColors.ControlLight;
            this._SplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._SplitContainer, "_SplitContainer");
            this._SplitContainer.Name = "_SplitContainer";
            // 
            // _SplitContainer.Panel1
            // 
            this._SplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this._SplitContainer.Panel1.Controls.Add(this._NoteIsPublicCheckBox);
            this._SplitContainer.Panel1.Controls.Add(this._NotesComboBox);
            this._SplitContainer.Panel1.Controls.Add(this._NotesTextBox);
            // 
            // _SplitContainer.Panel2
            // 
            resources.ApplyResources(this._SplitContainer.Panel2, "_SplitContainer.Panel2");
            this._SplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this._SplitContainer.Panel2.Controls.Add(this._AccountCodeValueLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label1);
            this._SplitContainer.Panel2.Controls.Add(this._WrapupCodeValueLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label2);
            this._SplitContainer.Panel2.Controls.Add(this._SurveyScoreValueLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label3);
            this._SplitContainer.Panel2.Controls.Add(this._LocationValueLinkLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label4);
            this._SplitContainer.Panel2.Controls.Add(this._OrganizationValueLinkLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label5);
            this._SplitContainer.Panel2.Controls.Add(this._ExternalPartyValueLinkLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label6);
            this._SplitContainer.Panel2.Controls.Add(this._InternalPartyValueLinkLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label7);
            this._SplitContainer.Panel2.Controls.Add(this._DateValueLabel);
            this._SplitContainer.Panel2.Controls.Add(this.label8);
            // 
            // _NoteIsPublicCheckBox
            // 
            resources.ApplyResources(this._NoteIsPublicCheckBox, "_NoteIsPublicCheckBox");
            this._NoteIsPublicCheckBox.Checked = true;
            this._NoteIsPublicCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._NoteIsPublicCheckBox.Name = "_NoteIsPublicCheckBox";
            this._NoteIsPublicCheckBox.UseVisualStyleBackColor = true;
            this._NoteIsPublicCheckBox.CheckedChanged += new System.EventHandler(this._IsPrivateCheckBox_CheckedChanged);
            // 
            // _NotesComboBox
            // 
            resources.ApplyResources(this._NotesComboBox, "_NotesComboBox");
            this._NotesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._NotesComboBox.FormattingEnabled = true;
            this._NotesComboBox.Name = "_NotesComboBox";
            this._NotesComboBox.SelectedIndexChanged += new System.EventHandler(this._NotesComboBox_SelectedIndexChanged);
            // 
            // _NotesTextBox
            // 
            this._NotesTextBox.AcceptsReturn = true;
            resources.ApplyResources(this._NotesTextBox, "_NotesTextBox");
            this._NotesTextBox.Name = "_NotesTextBox";
            this._NotesTextBox.TextChanged += new System.EventHandler(this._NotesTextBox_TextChanged);
            this._NotesTextBox.Leave += new System.EventHandler(this._NotesTextBox_Leave);
            // 
            // _AccountCodeValueLabel
            // 
            resources.ApplyResources(this._AccountCodeValueLabel, "_AccountCodeValueLabel");
            this._AccountCodeValueLabel.Name = "_AccountCodeValueLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _WrapupCodeValueLabel
            // 
            resources.ApplyResources(this._WrapupCodeValueLabel, "_WrapupCodeValueLabel");
            this._WrapupCodeValueLabel.Name = "_WrapupCodeValueLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _SurveyScoreValueLabel
            // 
            resources.ApplyResources(this._SurveyScoreValueLabel, "_SurveyScoreValueLabel");
            this._SurveyScoreValueLabel.Name = "_SurveyScoreValueLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _LocationValueLinkLabel
            // 
            resources.ApplyResources(this._LocationValueLinkLabel, "_LocationValueLinkLabel");
            this._LocationValueLinkLabel.Name = "_LocationValueLinkLabel";
            this._LocationValueLinkLabel.TabStop = true;
            this._LocationValueLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._LocationValueLinkLabel_LinkClicked);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _OrganizationValueLinkLabel
            // 
            resources.ApplyResources(this._OrganizationValueLinkLabel, "_OrganizationValueLinkLabel");
            this._OrganizationValueLinkLabel.Name = "_OrganizationValueLinkLabel";
            this._OrganizationValueLinkLabel.TabStop = true;
            this._OrganizationValueLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._OrganizationValueLinkLabel_LinkClicked);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _ExternalPartyValueLinkLabel
            // 
            resources.ApplyResources(this._ExternalPartyValueLinkLabel, "_ExternalPartyValueLinkLabel");
            this._ExternalPartyValueLinkLabel.Name = "_ExternalPartyValueLinkLabel";
            this._ExternalPartyValueLinkLabel.TabStop = true;
            this._ExternalPartyValueLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._ExternalPartyValueLinkLabel_LinkClicked);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _InternalPartyValueLinkLabel
            // 
            resources.ApplyResources(this._InternalPartyValueLinkLabel, "_InternalPartyValueLinkLabel");
            this._InternalPartyValueLinkLabel.Name = "_InternalPartyValueLinkLabel";
            this._InternalPartyValueLinkLabel.TabStop = true;
            this._InternalPartyValueLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._InternalPartyValueLinkLabel_LinkClicked);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // _DateValueLabel
            // 
            resources.ApplyResources(this._DateValueLabel, "_DateValueLabel");
            this._DateValueLabel.Name = "_DateValueLabel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _ToolStrip
            // 
            this._ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._AddNoteToolStripButton,
            this._DeleteToolStripButton,
            this._CopyToolStripButton});
            resources.ApplyResources(this._ToolStrip, "_ToolStrip");
            this._ToolStrip.Name = "_ToolStrip";
            // 
            // _AddNoteToolStripButton
            // 
            resources.ApplyResources(this._AddNoteToolStripButton, "_AddNoteToolStripButton");
            this._AddNoteToolStripButton.Name = "_AddNoteToolStripButton";
            this._AddNoteToolStripButton.Click += new System.EventHandler(this._AddNoteToolStripButton_Click);
            // 
            // _DeleteToolStripButton
            // 
            resources.ApplyResources(this._DeleteToolStripButton, "_DeleteToolStripButton");
            this._DeleteToolStripButton.Name = "_DeleteToolStripButton";
            this._DeleteToolStripButton.Click += new System.EventHandler(this._DeleteNoteToolStripButton_Click);
            // 
            // _CopyToolStripButton
            // 
            resources.ApplyResources(this._CopyToolStripButton, "_CopyToolStripButton");
            this._CopyToolStripButton.Name = "_CopyToolStripButton";
            this._CopyToolStripButton.Click += new System.EventHandler(this._CopyNoteToolStripButton_Click);
            // 
            // InteractionNotesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._SplitContainer);
            this.Controls.Add(this._ToolStrip);
            this.Name = "InteractionNotesView";
            this._SplitContainer.Panel1.ResumeLayout(false);
            this._SplitContainer.Panel1.PerformLayout();
            this._SplitContainer.Panel2.ResumeLayout(false);
            this._SplitContainer.Panel2.PerformLayout();
            this._SplitContainer.ResumeLayout(false);
            this._ToolStrip.ResumeLayout(false);
            this._ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip _ToolStrip;
        private System.Windows.Forms.ToolStripButton _AddNoteToolStripButton;
        private System.Windows.Forms.ToolStripButton _DeleteToolStripButton;
        private System.Windows.Forms.ToolStripButton _CopyToolStripButton;
        private System.Windows.Forms.SplitContainer _SplitContainer;
        private System.Windows.Forms.TextBox _NotesTextBox;
        private System.Windows.Forms.CheckBox _NoteIsPublicCheckBox;
        private System.Windows.Forms.ComboBox _NotesComboBox;
        private System.Windows.Forms.Label _AccountCodeValueLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _WrapupCodeValueLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _SurveyScoreValueLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel _LocationValueLinkLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel _OrganizationValueLinkLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel _ExternalPartyValueLinkLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.LinkLabel _InternalPartyValueLinkLabel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label _DateValueLabel;
        private System.Windows.Forms.Label label8;
    }
}
