namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
partial class PrintOptions
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo startDateCalendarCombo;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor printStyleCombo;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo endDateCalendarCombo;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor printColorStyleCombo;
    private System.Windows.Forms.Button printButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.NumericUpDown maxPagesUpDown;
    private System.Windows.Forms.CheckBox includeDateHeaderCheckBox;
    private System.Windows.Forms.Button printPreviewButton;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;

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

    private void InitializeComponent()
    {
        Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton _PrintSheduleStartDateDateButton = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PELMEDEX.ThinClient.PlugIn.Optimizer.PrintOptions));
        Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton _PrintSheduleEndDateDateButton = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
        this.startDateCalendarCombo = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
        this.printStyleCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
        this.endDateCalendarCombo = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
        this.printColorStyleCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
        this.printButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.maxPagesUpDown = new System.Windows.Forms.NumericUpDown();
        this.includeDateHeaderCheckBox = new System.Windows.Forms.CheckBox();
        this.printPreviewButton = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.startDateCalendarCombo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.printStyleCombo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.endDateCalendarCombo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.printColorStyleCombo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.maxPagesUpDown)).BeginInit();
        this.SuspendLayout();
        // 
        // startDateCalendarCombo
        // 
        this.startDateCalendarCombo.AllowNull = false;
        this.startDateCalendarCombo.BackColor = System.Drawing.SystemColors.Window;
        this.startDateCalendarCombo.DateButtons.Add(_PrintSheduleStartDateDateButton);
        resources.ApplyResources(this.startDateCalendarCombo, "startDateCalendarCombo");
        this.startDateCalendarCombo.Name = "startDateCalendarCombo";
        this.startDateCalendarCombo.NonAutoSizeHeight = 16;
        this.startDateCalendarCombo.Value = new System.DateTime(2008, 2, 28, 0, 0, 0, 0);
        // 
        // printStyleCombo
        // 
        this.printStyleCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
        resources.ApplyResources(this.printStyleCombo, "printStyleCombo");
        this.printStyleCombo.Name = "printStyleCombo";
        this.printStyleCombo.SyncWithCurrencyManager = false;
        // 
        // endDateCalendarCombo
        // 
        this.endDateCalendarCombo.AllowNull = false;
        this.endDateCalendarCombo.BackColor = System.Drawing.SystemColors.Window;
        this.endDateCalendarCombo.DateButtons.Add(_PrintSheduleEndDateDateButton);
        resources.ApplyResources(this.endDateCalendarCombo, "endDateCalendarCombo");
        this.endDateCalendarCombo.Name = "endDateCalendarCombo";
        this.endDateCalendarCombo.NonAutoSizeHeight = 16;
        this.endDateCalendarCombo.Value = new System.DateTime(2008, 2, 28, 0, 0, 0, 0);
        // 
        // printColorStyleCombo
        // 
        this.printColorStyleCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
        resources.ApplyResources(this.printColorStyleCombo, "printColorStyleCombo");
        this.printColorStyleCombo.Name = "printColorStyleCombo";
        this.printColorStyleCombo.SyncWithCurrencyManager = false;
        // 
        // printButton
        // 
        resources.ApplyResources(this.printButton, "printButton");
        this.printButton.Name = "printButton";
        this.printButton.UseVisualStyleBackColor = true;
        this.printButton.Click += new System.EventHandler(this.printButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        resources.ApplyResources(this.cancelButton, "cancelButton");
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
        // 
        // maxPagesUpDown
        // 
        resources.ApplyResources(this.maxPagesUpDown, "maxPagesUpDown");
        this.maxPagesUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
        this.maxPagesUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.maxPagesUpDown.Name = "maxPagesUpDown";
        this.maxPagesUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
        // 
        // includeDateHeaderCheckBox
        // 
        resources.ApplyResources(this.includeDateHeaderCheckBox, "includeDateHeaderCheckBox");
        this.includeDateHeaderCheckBox.Checked = true;
        this.includeDateHeaderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
        this.includeDateHeaderCheckBox.Name = "includeDateHeaderCheckBox";
        this.includeDateHeaderCheckBox.UseVisualStyleBackColor = true;
        // 
        // printPreviewButton
        // 
        resources.ApplyResources(this.printPreviewButton, "printPreviewButton");
        this.printPreviewButton.Name = "printPreviewButton";
        this.printPreviewButton.UseVisualStyleBackColor = true;
        this.printPreviewButton.Click += new System.EventHandler(this.printPreviewButton_Click);
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // PrintOptions
        // 
        this.AcceptButton = this.printButton;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.Controls.Add(this.label5);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.printPreviewButton);
        this.Controls.Add(this.includeDateHeaderCheckBox);
        this.Controls.Add(this.maxPagesUpDown);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.printButton);
        this.Controls.Add(this.startDateCalendarCombo);
        this.Controls.Add(this.printStyleCombo);
        this.Controls.Add(this.endDateCalendarCombo);
        this.Controls.Add(this.printColorStyleCombo);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.Name = "PrintOptions";
        this.Load += new System.EventHandler(this.PrintOptions_Load);
        ((System.ComponentModel.ISupportInitialize)(this.startDateCalendarCombo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.printStyleCombo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.endDateCalendarCombo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.printColorStyleCombo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.maxPagesUpDown)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
}
