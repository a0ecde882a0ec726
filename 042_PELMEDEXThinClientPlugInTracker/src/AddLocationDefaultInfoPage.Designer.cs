namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class AddLocationDefaultInfoPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLocationDefaultInfoPage));
            this._ZipTextBox = new System.Windows.Forms.TextBox();
            this._CityTextBox = new System.Windows.Forms.TextBox();
            this._StreetAddressTextBox = new System.Windows.Forms.TextBox();
            this._ZipLabel = new System.Windows.Forms.Label();
            this._CityLabel = new System.Windows.Forms.Label();
            this._StreetAddressLabel = new System.Windows.Forms.Label();
            this._PhoneLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._EmailTextBox = new System.Windows.Forms.TextBox();
            this._FaxTextBox = new System.Windows.Forms.TextBox();
            this._phoneNumberFormat = new PELMEDEX.Client.Common.UI.PhoneNumberFormat();
            this._StateTextBox = new System.Windows.Forms.TextBox();
            this._CountryTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.TabStop = false;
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
            // _ZipLabel
            // 
            resources.ApplyResources(this._ZipLabel, "_ZipLabel");
            this._ZipLabel.Name = "_ZipLabel";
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
            // _PhoneLabel
            // 
            resources.ApplyResources(this._PhoneLabel, "_PhoneLabel");
            this._PhoneLabel.Name = "_PhoneLabel";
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
            // _EmailTextBox
            // 
            resources.ApplyResources(this._EmailTextBox, "_EmailTextBox");
            this._EmailTextBox.Name = "_EmailTextBox";
            // 
            // _FaxTextBox
            // 
            resources.ApplyResources(this._FaxTextBox, "_FaxTextBox");
            this._FaxTextBox.Name = "_FaxTextBox";
            // 
            // _phoneNumberFormat
            // 
            this._phoneNumberFormat.ExtensionNumber = "";
            this._phoneNumberFormat.IsErrorProviderVisible = true;
            resources.ApplyResources(this._phoneNumberFormat, "_phoneNumberFormat");
            this._phoneNumberFormat.Name = "_phoneNumberFormat";
            this._phoneNumberFormat.PhoneNumberText = "";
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
            // AddLocationDefaultInfoPage
            // 
            this.Controls.Add(this._CountryTextBox);
            this.Controls.Add(this._StateTextBox);
            this.Controls.Add(this._FaxTextBox);
            this.Controls.Add(this._EmailTextBox);
            this.Controls.Add(this._phoneNumberFormat);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._PhoneLabel);
            this.Controls.Add(this._ZipTextBox);
            this.Controls.Add(this._CityTextBox);
            this.Controls.Add(this._StreetAddressTextBox);
            this.Controls.Add(this._ZipLabel);
            this.Controls.Add(this._StreetAddressLabel);
            this.Controls.Add(this._CityLabel);
            this.Name = "AddLocationDefaultInfoPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._CityLabel, 0);
            this.Controls.SetChildIndex(this._StreetAddressLabel, 0);
            this.Controls.SetChildIndex(this._ZipLabel, 0);
            this.Controls.SetChildIndex(this._StreetAddressTextBox, 0);
            this.Controls.SetChildIndex(this._CityTextBox, 0);
            this.Controls.SetChildIndex(this._ZipTextBox, 0);
            this.Controls.SetChildIndex(this._PhoneLabel, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this._phoneNumberFormat, 0);
            this.Controls.SetChildIndex(this._EmailTextBox, 0);
            this.Controls.SetChildIndex(this._FaxTextBox, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this._StateTextBox, 0);
            this.Controls.SetChildIndex(this._CountryTextBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox _ZipTextBox;
        private System.Windows.Forms.TextBox _CityTextBox;
        private System.Windows.Forms.TextBox _StreetAddressTextBox;
        private System.Windows.Forms.Label _ZipLabel;
        private System.Windows.Forms.Label _CityLabel;
        private System.Windows.Forms.Label _StreetAddressLabel;
        private System.Windows.Forms.Label _PhoneLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _EmailTextBox;
        private System.Windows.Forms.TextBox _FaxTextBox;
        private PELMEDEX.Client.Common.UI.PhoneNumberFormat _phoneNumberFormat;
        private System.Windows.Forms.TextBox _StateTextBox;
        private System.Windows.Forms.TextBox _CountryTextBox;
    }
}
