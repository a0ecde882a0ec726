using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
// using PELMEDEX.ThinClient.Client.ClientLib;  needs: nothing of it is used here, and no assembly holds it yet
using PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    partial class SearchProcessesDockPage
    {
        private System.ComponentModel.IContainer components = null;
        SearchProcessesControl m_SearchProcessesControl;

        private void InitializeComponent()
        {
            this.m_SearchProcessesControl = new PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses.SearchProcessesControl();
            this.SuspendLayout();
            // 
            // SearchProcessesDockPage member controls
            // 
            this.m_SearchProcessesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SearchProcessesControl.Location = new System.Drawing.Point(0, 0);
            this.m_SearchProcessesControl.Name = "m_SearchProcessesControl";
            this.m_SearchProcessesControl.Size = new System.Drawing.Size(258, 120);
            this.m_SearchProcessesControl.TabIndex = 0;
            this.m_SearchProcessesControl.Visible = true;
            // 
            // SearchProcessesDockPage
            //                         
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_SearchProcessesControl);
            this.MinimumSize = new System.Drawing.Size(258, 120);
            this.Name = "SearchProcessesDockPage";
            this.Size = new System.Drawing.Size(258, 120);
            this.ResumeLayout(false);
        }
    }
}
