namespace PELMEDEX.SIPSoftStation.Desktop
{
    partial class CreateCertificatesForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateCertificatesForm));
            this._ButtonOk = new System.Windows.Forms.Button();
            this._ButtonCancel = new System.Windows.Forms.Button();
            this._LabelUserName = new System.Windows.Forms.Label();
            this._TextBoxUserName = new System.Windows.Forms.TextBox();
            this._LabelPassword = new System.Windows.Forms.Label();
            this._TextBoxPassword = new System.Windows.Forms.TextBox();
            this._LabelImage = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _ButtonOk
            // 
            resources.ApplyResources(this._ButtonOk, "_ButtonOk");
            this._ButtonOk.Name = "_ButtonOk";
            this._ButtonOk.UseVisualStyleBackColor = true;
            this._ButtonOk.Click += new System.EventHandler(this._ButtonOk_Click);
            // 
            // _ButtonCancel
            // 
            this._ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._ButtonCancel, "_ButtonCancel");
            this._ButtonCancel.Name = "_ButtonCancel";
            this._ButtonCancel.UseVisualStyleBackColor = true;
            this._ButtonCancel.Click += new System.EventHandler(this._ButtonCancel_Click);
            // 
            // _LabelUserName
            // 
            resources.ApplyResources(this._LabelUserName, "_LabelUserName");
            this._LabelUserName.Name = "_LabelUserName";
            // 
            // _TextBoxUserName
            // 
            resources.ApplyResources(this._TextBoxUserName, "_TextBoxUserName");
            this._TextBoxUserName.Name = "_TextBoxUserName";
            // 
            // _LabelPassword
            // 
            resources.ApplyResources(this._LabelPassword, "_LabelPassword");
            this._LabelPassword.Name = "_LabelPassword";
            // 
            // _TextBoxPassword
            // 
            resources.ApplyResources(this._TextBoxPassword, "_TextBoxPassword");
            this._TextBoxPassword.Name = "_TextBoxPassword";
            // 
            // _LabelImage
            // 
            resources.ApplyResources(this._LabelImage, "_LabelImage");
            this._LabelImage.Name = "_LabelImage";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // CreateCertificatesForm
            // 
            this.AcceptButton = this._ButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._ButtonCancel;
            this.Controls.Add(this.label2);
            this.Controls.Add(this._LabelImage);
            this.Controls.Add(this._TextBoxPassword);
            this.Controls.Add(this._LabelPassword);
            this.Controls.Add(this._TextBoxUserName);
            this.Controls.Add(this._LabelUserName);
            this.Controls.Add(this._ButtonCancel);
            this.Controls.Add(this._ButtonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateCertificatesForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button _ButtonOk;
        private System.Windows.Forms.Button _ButtonCancel;
        private System.Windows.Forms.Label _LabelUserName;
        private System.Windows.Forms.TextBox _TextBoxUserName;
        private System.Windows.Forms.Label _LabelPassword;
        private System.Windows.Forms.TextBox _TextBoxPassword;
        private System.Windows.Forms.Label _LabelImage;
        private System.Windows.Forms.Label label2;
    }
}
