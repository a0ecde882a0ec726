namespace PELMEDEX.SIPSoftStation.Desktop
{
    partial class OptionsForm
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.label1 = new System.Windows.Forms.Label();
            this._ComboBoxRTPInterface = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._ComboBoxSIPInterface = new System.Windows.Forms.ComboBox();
            this._ButtonOK = new System.Windows.Forms.Button();
            this._ButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _ComboBoxRTPInterface
            // 
            this._ComboBoxRTPInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._ComboBoxRTPInterface, "_ComboBoxRTPInterface");
            this._ComboBoxRTPInterface.FormattingEnabled = true;
            this._ComboBoxRTPInterface.Name = "_ComboBoxRTPInterface";
            this._ComboBoxRTPInterface.SelectedIndexChanged += new System.EventHandler(this._ComboBoxRTPInterface_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _ComboBoxSIPInterface
            // 
            this._ComboBoxSIPInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ComboBoxSIPInterface.FormattingEnabled = true;
            resources.ApplyResources(this._ComboBoxSIPInterface, "_ComboBoxSIPInterface");
            this._ComboBoxSIPInterface.Name = "_ComboBoxSIPInterface";
            this._ComboBoxSIPInterface.SelectedIndexChanged += new System.EventHandler(this._ComboBoxSIPInterface_SelectedIndexChanged);
            // 
            // _ButtonOK
            // 
            resources.ApplyResources(this._ButtonOK, "_ButtonOK");
            this._ButtonOK.Name = "_ButtonOK";
            this._ButtonOK.UseVisualStyleBackColor = true;
            this._ButtonOK.Click += new System.EventHandler(this._ButtonOK_Click_1);
            // 
            // _ButtonCancel
            // 
            this._ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._ButtonCancel, "_ButtonCancel");
            this._ButtonCancel.Name = "_ButtonCancel";
            this._ButtonCancel.UseVisualStyleBackColor = true;
            this._ButtonCancel.Click += new System.EventHandler(this._ButtonCancel_Click_1);
            // 
            // OptionsForm
            // 
            this.AcceptButton = this._ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._ButtonCancel;
            this.Controls.Add(this._ButtonCancel);
            this.Controls.Add(this._ButtonOK);
            this.Controls.Add(this._ComboBoxSIPInterface);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._ComboBoxRTPInterface);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _ComboBoxRTPInterface;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _ComboBoxSIPInterface;
        private System.Windows.Forms.Button _ButtonOK;
        private System.Windows.Forms.Button _ButtonCancel;
    }
}
