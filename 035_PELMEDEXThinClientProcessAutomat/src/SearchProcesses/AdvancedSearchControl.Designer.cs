#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;


using PELMEDEX.IceLib;
// using PELMEDEX.ProcessAutomation.Types;  needs: nothing of it is used here, and no assembly holds it yet
using PELMEDEX.ThinClient.ProcessAutomation.Properties;

#endregion

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
	partial class AdvancedSearchControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ComboBox m_ProcessComboBox;
		private DateTimePicker m_FromDateTimePicker;
		private DateTimePicker m_ToDateTimePicker;
		private Label m_ProcessLabel;
		private Button m_AdvancedSearchButton;
		private ComboBox m_InitiatedComboBox;
		private Label m_InitiatedLabel;
		private Panel m_InitiatedDatesPanel;
		private Label label2;
		private Label label1;
		private UltraStatusBar m_UltraStatusBar;

		/// <summary>
		/// Initialize component
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSearchControl));
			this.m_ProcessComboBox = new System.Windows.Forms.ComboBox();
			this.m_FromDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.m_ToDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.m_ProcessLabel = new System.Windows.Forms.Label();
			this.m_AdvancedSearchButton = new System.Windows.Forms.Button();
			this.m_InitiatedComboBox = new System.Windows.Forms.ComboBox();
			this.m_InitiatedLabel = new System.Windows.Forms.Label();
			this.m_InitiatedDatesPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_UltraStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.m_InitiatedDatesPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ProcessComboBox
			// 
			this.m_ProcessComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ProcessComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.m_ProcessComboBox, "m_ProcessComboBox");
			this.m_ProcessComboBox.Name = "m_ProcessComboBox";
			this.m_ProcessComboBox.SelectedIndexChanged += this.ValueChanged;
			// 
			// m_FromDateTimePicker
			// 
			resources.ApplyResources(this.m_FromDateTimePicker, "m_FromDateTimePicker");
			this.m_FromDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.m_FromDateTimePicker.Name = "m_FromDateTimePicker";
			this.m_FromDateTimePicker.ValueChanged += this.ValueChanged;
			// 
			// m_ToDateTimePicker
			// 
			this.m_ToDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.m_ToDateTimePicker, "m_ToDateTimePicker");
			this.m_ToDateTimePicker.Name = "m_ToDateTimePicker";
			this.m_ToDateTimePicker.ValueChanged += this.ValueChanged;
			// 
			// m_ProcessLabel
			// 
			resources.ApplyResources(this.m_ProcessLabel, "m_ProcessLabel");
			this.m_ProcessLabel.Name = "m_ProcessLabel";
			// 
			// m_AdvancedSearchButton
			// 
			this.m_AdvancedSearchButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.m_AdvancedSearchButton, "m_AdvancedSearchButton");
			this.m_AdvancedSearchButton.Name = "m_AdvancedSearchButton";
			this.m_AdvancedSearchButton.UseVisualStyleBackColor = true;
			this.m_AdvancedSearchButton.Click += this.m_SearchButton_Click;
			// 
			// m_InitiatedComboBox
			// 
			this.m_InitiatedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_InitiatedComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.m_InitiatedComboBox, "m_InitiatedComboBox");
			this.m_InitiatedComboBox.Name = "m_InitiatedComboBox";
			this.m_InitiatedComboBox.SelectedIndexChanged += this.ValueChanged;
			// 
			// m_InitiatedLabel
			// 
			resources.ApplyResources(this.m_InitiatedLabel, "m_InitiatedLabel");
			this.m_InitiatedLabel.Name = "m_InitiatedLabel";
			// 
			// m_InitiatedDatesPanel
			// 
			this.m_InitiatedDatesPanel.Controls.Add(this.label2);
			this.m_InitiatedDatesPanel.Controls.Add(this.label1);
			this.m_InitiatedDatesPanel.Controls.Add(this.m_ToDateTimePicker);
			this.m_InitiatedDatesPanel.Controls.Add(this.m_FromDateTimePicker);
			resources.ApplyResources(this.m_InitiatedDatesPanel, "m_InitiatedDatesPanel");
			this.m_InitiatedDatesPanel.Name = "m_InitiatedDatesPanel";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_UltraStatusBar
			// 
			resources.ApplyResources(this.m_UltraStatusBar, "m_UltraStatusBar");
			this.m_UltraStatusBar.Name = "m_UltraStatusBar";
			this.m_UltraStatusBar.WrapText = false;
			// 
			// AdvancedSearchControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_AdvancedSearchButton);
			this.Controls.Add(this.m_UltraStatusBar);
			this.Controls.Add(this.m_InitiatedDatesPanel);
			this.Controls.Add(this.m_InitiatedLabel);
			this.Controls.Add(this.m_InitiatedComboBox);
			this.Controls.Add(this.m_ProcessLabel);
			this.Controls.Add(this.m_ProcessComboBox);
			this.Name = "AdvancedSearchControl";
			this.m_InitiatedDatesPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
