/*
 * A dock page that hosts a single OptimizerAgentSchedule control and lays out both that control
 * and itself from the resource file for this type. The static Description carries the same
 * category and page IDs that OptimizerPlugInConfig registers for the client page, which is how the
 * page is matched to that registration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.ClientLib;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
using PELMEDEX.IceLib;
using Infragistics.Win.UltraWinSchedule;
using System.Drawing.Printing;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
    /// Provides the Optimizer page to the side panel and dock/undock menus in the interaction client.
	/// </summary>
    public class UserSchedulePage : DockPage
	{
        private OptimizerAgentSchedule agentSchedule;

		public UserSchedulePage()
		{
			InitializeComponent();
		}

        public static PageDescription Description
        {
            get
            {
                PageDescription pd = new PageDescription();
                if (pd != null)
                {
                    pd.Category = OptimizerConfigurationConstants.OptimizerCategoryID; 
                    pd.PageID = OptimizerConfigurationConstants.OptimizerPageID;
                }
                else
                {
                    TraceTopics.InteractionOptimizer.error("UserSchedulePage.Description: error creating page description for UserSchedulePage.");
                }
                return pd;
            }
        }

		/// <summary>
		/// Layout is suspended while the child control and the page are configured from resources.
		/// It is resumed once the control is added and the Load handler is attached.
		/// </summary>
		private void InitializeComponent()
		{
            using (ScopeTrace scopeTrace = TraceTopics.InteractionOptimizer.scope("UserSchedulePage.InitializeComponent"))
            {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserSchedulePage));
                this.agentSchedule = new OptimizerAgentSchedule();
                this.SuspendLayout();
                // 
                // agentSchedule
                // 
                this.agentSchedule.AccessibleDescription = resources.GetString("agentSchedule.AccessibleDescription");
                this.agentSchedule.AccessibleName = resources.GetString("agentSchedule.AccessibleName");
                this.agentSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("agentSchedule.Anchor")));
                this.agentSchedule.AutoScroll = ((bool)(resources.GetObject("agentSchedule.AutoScroll")));
                this.agentSchedule.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("agentSchedule.AutoScrollMargin")));
                this.agentSchedule.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("agentSchedule.AutoScrollMinSize")));
                this.agentSchedule.BackColor = System.Drawing.SystemColors.Control;
                this.agentSchedule.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("agentSchedule.BackgroundImage")));
                this.agentSchedule.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("agentSchedule.Dock")));
                this.agentSchedule.Enabled = ((bool)(resources.GetObject("agentSchedule.Enabled")));
                this.agentSchedule.Font = ((System.Drawing.Font)(resources.GetObject("agentSchedule.Font")));
                this.agentSchedule.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("agentSchedule.ImeMode")));
                this.agentSchedule.Location = ((System.Drawing.Point)(resources.GetObject("agentSchedule.Location")));
                this.agentSchedule.Name = "agentSchedule";
                this.agentSchedule.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("agentSchedule.RightToLeft")));
                this.agentSchedule.Size = ((System.Drawing.Size)(resources.GetObject("agentSchedule.Size")));
                this.agentSchedule.TabIndex = ((int)(resources.GetObject("agentSchedule.TabIndex")));
                this.agentSchedule.Visible = ((bool)(resources.GetObject("agentSchedule.Visible")));
                // 
                // UserSchedulePage
                // 
                this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
                this.AccessibleName = resources.GetString("$this.AccessibleName");
                this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
                this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
                this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
                this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
                this.Controls.Add(this.agentSchedule);
                this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
                this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
                this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
                this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
                this.Name = "UserSchedulePage";
                this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
                this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
                this.Load += new System.EventHandler(this.UserSchedulePage_Load);
                this.ResumeLayout(false);
            }
		}

        private void UserSchedulePage_Load(object sender, EventArgs e)
        {
        }

        private void agentSchedule_Load(object sender, EventArgs e)
        {
        }
	}
}
