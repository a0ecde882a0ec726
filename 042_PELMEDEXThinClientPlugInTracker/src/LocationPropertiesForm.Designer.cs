namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
   partial class LocationPropertiesForm
   {
       private System.ComponentModel.IContainer components = null;

       protected override void Dispose(bool disposing)
       {
           if (disposing && (components != null))
           {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       #region Windows Form Designer generated code

       private void InitializeComponent()
       {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationPropertiesForm));
           this.label1 = new System.Windows.Forms.Label();
           this._NameTextBox = new System.Windows.Forms.TextBox();
           this.label2 = new System.Windows.Forms.Label();
           this.label3 = new System.Windows.Forms.Label();
           this.label4 = new System.Windows.Forms.Label();
           this.label5 = new System.Windows.Forms.Label();
           this.label6 = new System.Windows.Forms.Label();
           this._OwnerTextBox = new System.Windows.Forms.TextBox();
           this._SiteIdTextBox = new PELMEDEX.Windows.Forms.NumericTextBox();
           this._ExternalIdTextBox = new System.Windows.Forms.TextBox();
           this._ExternalSourceTextBox = new System.Windows.Forms.TextBox();
           this._AppLocIdTextBox = new System.Windows.Forms.TextBox();
           this.statusStrip1 = new System.Windows.Forms.StatusStrip();
           this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
           this._DateModifiedStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
           this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
           this._VersionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
           this._TabControl = new System.Windows.Forms.TabControl();
           this._AddressesTabPage = new System.Windows.Forms.TabPage();
           this._InteractionAddressesTabPage = new System.Windows.Forms.TabPage();
           this._AttributesTabPage = new System.Windows.Forms.TabPage();
           this._OKButton = new System.Windows.Forms.Button();
           this._CancelButton = new System.Windows.Forms.Button();
           this._AddressListControl = new AddressListControl();
           this._InteractionAddressListControl = new InteractionAddressListControl();
           this._AttributeListControl = new AttributeListControl();
           this._ActiveCheckBox = new System.Windows.Forms.CheckBox();
           this.statusStrip1.SuspendLayout();
           this._TabControl.SuspendLayout();
           this._AddressesTabPage.SuspendLayout();
           this._InteractionAddressesTabPage.SuspendLayout();
           this._AttributesTabPage.SuspendLayout();
           this.SuspendLayout();
           // 
           // label1
           // 
           resources.ApplyResources(this.label1, "label1");
           this.label1.Name = "label1";
           // 
           // _NameTextBox
           // 
           resources.ApplyResources(this._NameTextBox, "_NameTextBox");
           this._NameTextBox.Name = "_NameTextBox";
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
           // label6
           // 
           resources.ApplyResources(this.label6, "label6");
           this.label6.Name = "label6";
           // 
           // _OwnerTextBox
           // 
           resources.ApplyResources(this._OwnerTextBox, "_OwnerTextBox");
           this._OwnerTextBox.Name = "_OwnerTextBox";
           // 
           // _SiteIdTextBox
           // 
           this._SiteIdTextBox.AutoShowErrorString = true;
           this._SiteIdTextBox.ErrorMessageDisplayDuration = 3000;
           this._SiteIdTextBox.ErrorString = "Enter a value between 0 and 2147483647.";
           resources.ApplyResources(this._SiteIdTextBox, "_SiteIdTextBox");
           this._SiteIdTextBox.Mode = PELMEDEX.Windows.Forms.NumericTextBoxMode.PositiveInteger;
           this._SiteIdTextBox.Name = "_SiteIdTextBox";
           // 
           // _ExternalIdTextBox
           // 
           resources.ApplyResources(this._ExternalIdTextBox, "_ExternalIdTextBox");
           this._ExternalIdTextBox.Name = "_ExternalIdTextBox";
           // 
           // _ExternalSourceTextBox
           // 
           resources.ApplyResources(this._ExternalSourceTextBox, "_ExternalSourceTextBox");
           this._ExternalSourceTextBox.Name = "_ExternalSourceTextBox";
           // 
           // _AppLocIdTextBox
           // 
           resources.ApplyResources(this._AppLocIdTextBox, "_AppLocIdTextBox");
           this._AppLocIdTextBox.Name = "_AppLocIdTextBox";
           // 
           // statusStrip1
           // 
           this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
           this.toolStripStatusLabel1,
           this._DateModifiedStatusLabel,
           this.toolStripStatusLabel2,
           this._VersionStatusLabel});
           resources.ApplyResources(this.statusStrip1, "statusStrip1");
           this.statusStrip1.Name = "statusStrip1";
           // 
           // toolStripStatusLabel1
           // 
           resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
           this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
           // 
           // _DateModifiedStatusLabel
           // 
           this._DateModifiedStatusLabel.Name = "_DateModifiedStatusLabel";
           resources.ApplyResources(this._DateModifiedStatusLabel, "_DateModifiedStatusLabel");
           // 
           // toolStripStatusLabel2
           // 
           resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
           this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
           this.toolStripStatusLabel2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
           // 
           // _VersionStatusLabel
           // 
           this._VersionStatusLabel.Name = "_VersionStatusLabel";
           resources.ApplyResources(this._VersionStatusLabel, "_VersionStatusLabel");
           // 
           // _TabControl
           // 
           resources.ApplyResources(this._TabControl, "_TabControl");
           this._TabControl.Controls.Add(this._AddressesTabPage);
           this._TabControl.Controls.Add(this._InteractionAddressesTabPage);
           this._TabControl.Controls.Add(this._AttributesTabPage);
           this._TabControl.Name = "_TabControl";
           this._TabControl.SelectedIndex = 0;
           // 
           // _AddressesTabPage
           // 
           this._AddressesTabPage.Controls.Add(this._AddressListControl);
           resources.ApplyResources(this._AddressesTabPage, "_AddressesTabPage");
           this._AddressesTabPage.Name = "_AddressesTabPage";
           this._AddressesTabPage.UseVisualStyleBackColor = true;
           // 
           // _InteractionAddressesTabPage
           // 
           this._InteractionAddressesTabPage.Controls.Add(this._InteractionAddressListControl);
           resources.ApplyResources(this._InteractionAddressesTabPage, "_InteractionAddressesTabPage");
           this._InteractionAddressesTabPage.Name = "_InteractionAddressesTabPage";
           this._InteractionAddressesTabPage.UseVisualStyleBackColor = true;
           // 
           // _AttributesTabPage
           // 
           this._AttributesTabPage.Controls.Add(this._AttributeListControl);
           resources.ApplyResources(this._AttributesTabPage, "_AttributesTabPage");
           this._AttributesTabPage.Name = "_AttributesTabPage";
           this._AttributesTabPage.UseVisualStyleBackColor = true;
           // 
           // _OKButton
           // 
           resources.ApplyResources(this._OKButton, "_OKButton");
           this._OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
           this._OKButton.Name = "_OKButton";
           this._OKButton.UseVisualStyleBackColor = true;
           this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
           // 
           // _CancelButton
           // 
           resources.ApplyResources(this._CancelButton, "_CancelButton");
           this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this._CancelButton.Name = "_CancelButton";
           this._CancelButton.UseVisualStyleBackColor = true;
           // 
           // _AddressListControl
           // 
           resources.ApplyResources(this._AddressListControl, "_AddressListControl");
           this._AddressListControl.Name = "_AddressListControl";
           // 
           // _InteractionAddressListControl
           // 
           resources.ApplyResources(this._InteractionAddressListControl, "_InteractionAddressListControl");
           this._InteractionAddressListControl.Name = "_InteractionAddressListControl";
           // 
           // _AttributeListControl
           // 
           this._AttributeListControl.AppliesToMode = PELMEDEX.IceLib.Tracker.AppliesToTypes.Location;
           resources.ApplyResources(this._AttributeListControl, "_AttributeListControl");
           this._AttributeListControl.Name = "_AttributeListControl";
           // 
           // _ActiveCheckBox
           // 
           resources.ApplyResources(this._ActiveCheckBox, "_ActiveCheckBox");
           this._ActiveCheckBox.Name = "_ActiveCheckBox";
           this._ActiveCheckBox.UseVisualStyleBackColor = true;
           // 
           // LocationPropertiesForm
           // 
           resources.ApplyResources(this, "$this");
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.Controls.Add(this._ActiveCheckBox);
           this.Controls.Add(this._CancelButton);
           this.Controls.Add(this._OKButton);
           this.Controls.Add(this._TabControl);
           this.Controls.Add(this.statusStrip1);
           this.Controls.Add(this._AppLocIdTextBox);
           this.Controls.Add(this._ExternalSourceTextBox);
           this.Controls.Add(this._ExternalIdTextBox);
           this.Controls.Add(this._SiteIdTextBox);
           this.Controls.Add(this._OwnerTextBox);
           this.Controls.Add(this.label6);
           this.Controls.Add(this.label5);
           this.Controls.Add(this.label4);
           this.Controls.Add(this.label3);
           this.Controls.Add(this.label2);
           this.Controls.Add(this._NameTextBox);
           this.Controls.Add(this.label1);
           this.Name = "LocationPropertiesForm";
           this.statusStrip1.ResumeLayout(false);
           this.statusStrip1.PerformLayout();
           this._TabControl.ResumeLayout(false);
           this._AddressesTabPage.ResumeLayout(false);
           this._InteractionAddressesTabPage.ResumeLayout(false);
           this._AttributesTabPage.ResumeLayout(false);
           this.ResumeLayout(false);
           this.PerformLayout();
       }

       #endregion

       private System.Windows.Forms.Label label1;
       private System.Windows.Forms.TextBox _NameTextBox;
       private System.Windows.Forms.Label label2;
       private System.Windows.Forms.Label label3;
       private System.Windows.Forms.Label label4;
       private System.Windows.Forms.Label label5;
       private System.Windows.Forms.Label label6;
       private System.Windows.Forms.TextBox _OwnerTextBox;
       private PELMEDEX.Windows.Forms.NumericTextBox _SiteIdTextBox;
       private System.Windows.Forms.TextBox _ExternalIdTextBox;
       private System.Windows.Forms.TextBox _ExternalSourceTextBox;
       private System.Windows.Forms.TextBox _AppLocIdTextBox;
       private System.Windows.Forms.StatusStrip statusStrip1;
       private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
       private System.Windows.Forms.ToolStripStatusLabel _DateModifiedStatusLabel;
       private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
       private System.Windows.Forms.ToolStripStatusLabel _VersionStatusLabel;
       private System.Windows.Forms.TabControl _TabControl;
       private System.Windows.Forms.TabPage _AddressesTabPage;
       private System.Windows.Forms.TabPage _InteractionAddressesTabPage;
       private System.Windows.Forms.TabPage _AttributesTabPage;
       private AddressListControl _AddressListControl;
       private InteractionAddressListControl _InteractionAddressListControl;
       private AttributeListControl _AttributeListControl;
       private System.Windows.Forms.Button _OKButton;
       private System.Windows.Forms.Button _CancelButton;
       private System.Windows.Forms.CheckBox _ActiveCheckBox;
   }
}
