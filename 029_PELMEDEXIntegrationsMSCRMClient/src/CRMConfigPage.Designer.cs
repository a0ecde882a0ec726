using System;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.MSCRMClient
{
    partial class CRMConfigPage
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CRMConfigPage));
            this.m_editPhoneNbr = new System.Windows.Forms.TextBox();
            this.m_btnTest = new System.Windows.Forms.Button();
            this.m_labelContactNumber = new System.Windows.Forms.Label();
            this.m_editResults = new System.Windows.Forms.TextBox();
            this.m_labelCRMServerNameStatic = new System.Windows.Forms.Label();
            this.m_labelCRMVirtDirStatic = new System.Windows.Forms.Label();
            this.m_labelCRMServerName = new System.Windows.Forms.Label();
            this.m_labelCRMVirtDir = new System.Windows.Forms.Label();
            this.m_groupBoxConnectionTest = new System.Windows.Forms.GroupBox();
            this.m_groupBoxCrmInfo = new System.Windows.Forms.GroupBox();
            this.m_labelNoServerInfo = new System.Windows.Forms.Label();
            this.m_groupBoxConnectionTest.SuspendLayout();
            this.m_groupBoxCrmInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_editPhoneNbr
            // 
            resources.ApplyResources(this.m_editPhoneNbr, "m_editPhoneNbr");
            this.m_editPhoneNbr.Name = "m_editPhoneNbr";
            this.m_editPhoneNbr.TextChanged += new System.EventHandler(this.m_editPhoneNbr_TextChanged);
            // 
            // m_btnTest
            // 
            resources.ApplyResources(this.m_btnTest, "m_btnTest");
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Click += new System.EventHandler(this.OnClick_BtnTest);
            // 
            // m_labelContactNumber
            // 
            resources.ApplyResources(this.m_labelContactNumber, "m_labelContactNumber");
            this.m_labelContactNumber.Name = "m_labelContactNumber";
            // 
            // m_editResults
            // 
            resources.ApplyResources(this.m_editResults, "m_editResults");
            this.m_editResults.Name = "m_editResults";
            this.m_editResults.ReadOnly = true;
            // 
            // m_labelCRMServerNameStatic
            // 
            resources.ApplyResources(this.m_labelCRMServerNameStatic, "m_labelCRMServerNameStatic");
            this.m_labelCRMServerNameStatic.Name = "m_labelCRMServerNameStatic";
            // 
            // m_labelCRMVirtDirStatic
            // 
            resources.ApplyResources(this.m_labelCRMVirtDirStatic, "m_labelCRMVirtDirStatic");
            this.m_labelCRMVirtDirStatic.Name = "m_labelCRMVirtDirStatic";
            // 
            // m_labelCRMServerName
            // 
            resources.ApplyResources(this.m_labelCRMServerName, "m_labelCRMServerName");
            this.m_labelCRMServerName.Name = "m_labelCRMServerName";
            // 
            // m_labelCRMVirtDir
            // 
            resources.ApplyResources(this.m_labelCRMVirtDir, "m_labelCRMVirtDir");
            this.m_labelCRMVirtDir.Name = "m_labelCRMVirtDir";
            // 
            // m_groupBoxConnectionTest
            // 
            resources.ApplyResources(this.m_groupBoxConnectionTest, "m_groupBoxConnectionTest");
            this.m_groupBoxConnectionTest.Controls.Add(this.m_editPhoneNbr);
            this.m_groupBoxConnectionTest.Controls.Add(this.m_editResults);
            this.m_groupBoxConnectionTest.Controls.Add(this.m_labelContactNumber);
            this.m_groupBoxConnectionTest.Controls.Add(this.m_btnTest);
            this.m_groupBoxConnectionTest.Name = "m_groupBoxConnectionTest";
            this.m_groupBoxConnectionTest.TabStop = false;
            // 
            // m_groupBoxCrmInfo
            // 
            resources.ApplyResources(this.m_groupBoxCrmInfo, "m_groupBoxCrmInfo");
            this.m_groupBoxCrmInfo.Controls.Add(this.m_labelCRMVirtDirStatic);
            this.m_groupBoxCrmInfo.Controls.Add(this.m_labelCRMVirtDir);
            this.m_groupBoxCrmInfo.Controls.Add(this.m_labelCRMServerNameStatic);
            this.m_groupBoxCrmInfo.Controls.Add(this.m_labelCRMServerName);
            this.m_groupBoxCrmInfo.Controls.Add(this.m_labelNoServerInfo);
            this.m_groupBoxCrmInfo.Name = "m_groupBoxCrmInfo";
            this.m_groupBoxCrmInfo.TabStop = false;
            // 
            // m_labelNoServerInfo
            // 
            resources.ApplyResources(this.m_labelNoServerInfo, "m_labelNoServerInfo");
            this.m_labelNoServerInfo.Name = "m_labelNoServerInfo";
            // 
            // CRMConfigPage
            // 
            this.AllowChangeDefaultValue = true;
            this.Controls.Add(this.m_groupBoxCrmInfo);
            this.Controls.Add(this.m_groupBoxConnectionTest);
            this.Name = "CRMConfigPage";
            this.PageRequiresValidConnectionToSave = false;
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.m_groupBoxConnectionTest.ResumeLayout(false);
            this.m_groupBoxConnectionTest.PerformLayout();
            this.m_groupBoxCrmInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        // Configuration controls
        private System.Windows.Forms.TextBox m_editPhoneNbr;
        private System.Windows.Forms.Button m_btnTest;
        private System.Windows.Forms.Label m_labelContactNumber;
        private System.Windows.Forms.TextBox m_editResults;
        private System.Windows.Forms.Label m_labelCRMServerNameStatic;
        private System.Windows.Forms.Label m_labelCRMVirtDirStatic;
        private System.Windows.Forms.Label m_labelCRMServerName;
        private System.Windows.Forms.Label m_labelCRMVirtDir;
        private GroupBox m_groupBoxConnectionTest;
        private GroupBox m_groupBoxCrmInfo;
        private System.Windows.Forms.Label m_labelNoServerInfo;
    }
}
