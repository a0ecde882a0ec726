namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class AddressPropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressPropertiesForm));
            this._AddressTypeComboBox = new System.Windows.Forms.ComboBox();
            this._AddressTypeLabel = new System.Windows.Forms.Label();
            this._ZipTextBox = new System.Windows.Forms.TextBox();
            this._CityTextBox = new System.Windows.Forms.TextBox();
            this._StreetAddressTextBox = new System.Windows.Forms.TextBox();
            this._CountryLabel = new System.Windows.Forms.Label();
            this._ZipLabel = new System.Windows.Forms.Label();
            this._StateLabel = new System.Windows.Forms.Label();
            this._CityLabel = new System.Windows.Forms.Label();
            this._StreetAddressLabel = new System.Windows.Forms.Label();
            this._OkButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._StateTextBox = new System.Windows.Forms.TextBox();
            this._CountryTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _AddressTypeComboBox
            // 
            this._AddressTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._AddressTypeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._AddressTypeComboBox, "_AddressTypeComboBox");
            this._AddressTypeComboBox.Name = "_AddressTypeComboBox";
            // 
            // _AddressTypeLabel
            // 
            resources.ApplyResources(this._AddressTypeLabel, "_AddressTypeLabel");
            this._AddressTypeLabel.Name = "_AddressTypeLabel";
            // 
            // _ZipTextBox
            // 
            resources.ApplyResources(this._ZipTextBox, "_ZipTextBox");
            this._ZipTextBox.Name = "_ZipTextBox";
            // 
            // _CityTextBox
            // 
            resources.ApplyResources(this._CityTextBox, "_CityTextBox");
            this._CityTextBox.Name = "_CityTextBox";
            // 
            // _StreetAddressTextBox
            // 
            this._StreetAddressTextBox.AcceptsReturn = true;
            resources.ApplyResources(this._StreetAddressTextBox, "_StreetAddressTextBox");
            this._StreetAddressTextBox.Name = "_StreetAddressTextBox";
            // 
            // _CountryLabel
            // 
            resources.ApplyResources(this._CountryLabel, "_CountryLabel");
            this._CountryLabel.Name = "_CountryLabel";
            // 
            // _ZipLabel
            // 
            resources.ApplyResources(this._ZipLabel, "_ZipLabel");
            this._ZipLabel.Name = "_ZipLabel";
            // 
            // _StateLabel
            // 
            resources.ApplyResources(this._StateLabel, "_StateLabel");
            this._StateLabel.Name = "_StateLabel";
            // 
            // _CityLabel
            // 
            resources.ApplyResources(this._CityLabel, "_CityLabel");
            this._CityLabel.Name = "_CityLabel";
            // 
            // _StreetAddressLabel
            // 
            resources.ApplyResources(this._StreetAddressLabel, "_StreetAddressLabel");
            this._StreetAddressLabel.Name = "_StreetAddressLabel";
            // 
            // _OkButton
            // 
            this._OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._OkButton, "_OkButton");
            this._OkButton.Name = "_OkButton";
            this._OkButton.UseVisualStyleBackColor = true;
            this._OkButton.Click += new System.EventHandler(this._OkButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._CancelButton, "_CancelButton");
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.UseVisualStyleBackColor = true;
            // 
            // _StateTextBox
            // 
            resources.ApplyResources(this._StateTextBox, "_StateTextBox");
            this._StateTextBox.Name = "_StateTextBox";
            // 
            // _CountryTextBox
            // 
            resources.ApplyResources(this._CountryTextBox, "_CountryTextBox");
            this._CountryTextBox.Name = "_CountryTextBox";
            // 
            // AddressPropertiesForm
            // 
            this.AcceptButton = this._OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._CountryTextBox);
            this.Controls.Add(this._StateTextBox);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OkButton);
            this.Controls.Add(this._AddressTypeComboBox);
            this.Controls.Add(this._AddressTypeLabel);
            this.Controls.Add(this._ZipTextBox);
            this.Controls.Add(this._CityTextBox);
            this.Controls.Add(this._StreetAddressTextBox);
            this.Controls.Add(this._CountryLabel);
            this.Controls.Add(this._ZipLabel);
            this.Controls.Add(this._StateLabel);
            this.Controls.Add(this._CityLabel);
            this.Controls.Add(this._StreetAddressLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddressPropertiesForm";
            this.Load += new System.EventHandler(this.AddressPropertiesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox _AddressTypeComboBox;
        private System.Windows.Forms.Label _AddressTypeLabel;
        private System.Windows.Forms.TextBox _ZipTextBox;
        private System.Windows.Forms.TextBox _CityTextBox;
        private System.Windows.Forms.TextBox _StreetAddressTextBox;
        private System.Windows.Forms.Label _CountryLabel;
        private System.Windows.Forms.Label _ZipLabel;
        private System.Windows.Forms.Label _StateLabel;
        private System.Windows.Forms.Label _CityLabel;
        private System.Windows.Forms.Label _StreetAddressLabel;
        private System.Windows.Forms.Button _OkButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.TextBox _StateTextBox;
        private System.Windows.Forms.TextBox _CountryTextBox;
    }
}
