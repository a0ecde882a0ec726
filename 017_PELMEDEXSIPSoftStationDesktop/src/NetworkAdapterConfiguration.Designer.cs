namespace PELMEDEX.SIPSoftStation.Desktop
{
    partial class NetworkAdapterConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox _ComboBoxSIPInterface;
        private System.Windows.Forms.Label _LabelSIPAdapter;
        private System.Windows.Forms.ComboBox _ComboBoxRTPInterface;
        private System.Windows.Forms.Label _LabelRTPAdapter;
        private System.Windows.Forms.GroupBox _GroupBoxNetworkAdapters;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkAdapterConfiguration));
            this._ComboBoxSIPInterface = new System.Windows.Forms.ComboBox();
            this._LabelSIPAdapter = new System.Windows.Forms.Label();
            this._ComboBoxRTPInterface = new System.Windows.Forms.ComboBox();
            this._LabelRTPAdapter = new System.Windows.Forms.Label();
            this._GroupBoxNetworkAdapters = new System.Windows.Forms.GroupBox();
            this._GroupBoxNetworkAdapters.SuspendLayout();
            this.SuspendLayout();
            //
            // _ComboBoxSIPInterface
            //
            this._ComboBoxSIPInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ComboBoxSIPInterface.FormattingEnabled = true;
            resources.ApplyResources(this._ComboBoxSIPInterface, "_ComboBoxSIPInterface");
            this._ComboBoxSIPInterface.Name = "_ComboBoxSIPInterface";
            this._ComboBoxSIPInterface.SelectedIndexChanged += new System.EventHandler(this._ComboBoxSIPInterface_SelectedIndexChanged);
            //
            // _LabelSIPAdapter
            //
            resources.ApplyResources(this._LabelSIPAdapter, "_LabelSIPAdapter");
            this._LabelSIPAdapter.Name = "_LabelSIPAdapter";
            //
            // _ComboBoxRTPInterface
            //
            this._ComboBoxRTPInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._ComboBoxRTPInterface, "_ComboBoxRTPInterface");
            this._ComboBoxRTPInterface.FormattingEnabled = true;
            this._ComboBoxRTPInterface.Name = "_ComboBoxRTPInterface";
            this._ComboBoxRTPInterface.SelectedIndexChanged += new System.EventHandler(this._ComboBoxRTPInterface_SelectedIndexChanged);
            //
            // _LabelRTPAdapter
            //
            resources.ApplyResources(this._LabelRTPAdapter, "_LabelRTPAdapter");
            this._LabelRTPAdapter.Name = "_LabelRTPAdapter";
            //
            // _GroupBoxNetworkAdapters
            //
            this._GroupBoxNetworkAdapters.Controls.Add(this._LabelRTPAdapter);
            this._GroupBoxNetworkAdapters.Controls.Add(this._ComboBoxSIPInterface);
            this._GroupBoxNetworkAdapters.Controls.Add(this._ComboBoxRTPInterface);
            this._GroupBoxNetworkAdapters.Controls.Add(this._LabelSIPAdapter);
            resources.ApplyResources(this._GroupBoxNetworkAdapters, "_GroupBoxNetworkAdapters");
            this._GroupBoxNetworkAdapters.Name = "_GroupBoxNetworkAdapters";
            this._GroupBoxNetworkAdapters.TabStop = false;
            //
            // NetworkAdapterConfiguration
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._GroupBoxNetworkAdapters);
            this.Name = "NetworkAdapterConfiguration";
            this._GroupBoxNetworkAdapters.ResumeLayout(false);
            this._GroupBoxNetworkAdapters.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
