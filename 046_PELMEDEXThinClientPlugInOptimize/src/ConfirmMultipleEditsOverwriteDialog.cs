/*
 * Fixed-size dialog asking the user whether to overwrite or discard an edit, either for this one
 * item or for all of them. Each of the four buttons stores its choice in the response field from
 * its Click handler. Each button also carries a DialogResult, so a dialog shown with ShowDialog
 * closes once any of them is clicked. The caller fills Agent and ExceptionTime before showing it
 * and reads Response afterwards. DialogResult alone cannot tell one from all, since both overwrite
 * buttons return Yes and both discard buttons return No.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class ConfirmMultipleEditsOverwriteDialog : Form
    {
        private System.Windows.Forms.Button overwrite;
        private System.Windows.Forms.Button discard;
        private System.Windows.Forms.Button overwriteAll;
        private System.Windows.Forms.Button discardAll;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label exceptionEditedLabel;
        private System.Windows.Forms.Label agentLabel;
        private System.Windows.Forms.TextBox agent;
        private System.Windows.Forms.Label exceptionTimeLabel;
        private System.Windows.Forms.TextBox exceptionTime;
        private System.Windows.Forms.Label selectionDescriptionLabel;

        /// <summary>
        /// Starts as Discard and changes only through a button click or the Response setter, so
        /// closing the window any other way reports Discard unless the caller preset something
        /// else.
        /// </summary>
        private eConfirmEditResponse response;

        public ConfirmMultipleEditsOverwriteDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Discard is also the AcceptButton, so pressing Enter gives the same answer as the
            // default.
            response = eConfirmEditResponse.Discard;
            discard.Select();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmMultipleEditsOverwriteDialog));
            this.overwrite = new System.Windows.Forms.Button();
            this.discard = new System.Windows.Forms.Button();
            this.exceptionEditedLabel = new System.Windows.Forms.Label();
            this.agentLabel = new System.Windows.Forms.Label();
            this.agent = new System.Windows.Forms.TextBox();
            this.exceptionTimeLabel = new System.Windows.Forms.Label();
            this.exceptionTime = new System.Windows.Forms.TextBox();
            this.selectionDescriptionLabel = new System.Windows.Forms.Label();
            this.overwriteAll = new System.Windows.Forms.Button();
            this.discardAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // overwrite
            // 
            this.overwrite.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.overwrite, "overwrite");
            this.overwrite.Name = "overwrite";
            this.overwrite.Click += new System.EventHandler(this.overwrite_Click);
            // 
            // discard
            // 
            this.discard.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.discard, "discard");
            this.discard.Name = "discard";
            this.discard.Click += new System.EventHandler(this.discard_Click);
            // 
            // exceptionEditedLabel
            // 
            resources.ApplyResources(this.exceptionEditedLabel, "exceptionEditedLabel");
            this.exceptionEditedLabel.Name = "exceptionEditedLabel";
            // 
            // agentLabel
            // 
            resources.ApplyResources(this.agentLabel, "agentLabel");
            this.agentLabel.Name = "agentLabel";
            // 
            // agent
            // 
            resources.ApplyResources(this.agent, "agent");
            this.agent.Name = "agent";
            this.agent.ReadOnly = true;
            // 
            // exceptionTimeLabel
            // 
            resources.ApplyResources(this.exceptionTimeLabel, "exceptionTimeLabel");
            this.exceptionTimeLabel.Name = "exceptionTimeLabel";
            // 
            // exceptionTime
            // 
            resources.ApplyResources(this.exceptionTime, "exceptionTime");
            this.exceptionTime.Name = "exceptionTime";
            this.exceptionTime.ReadOnly = true;
            // 
            // selectionDescriptionLabel
            // 
            resources.ApplyResources(this.selectionDescriptionLabel, "selectionDescriptionLabel");
            this.selectionDescriptionLabel.Name = "selectionDescriptionLabel";
            // 
            // overwriteAll
            // 
            this.overwriteAll.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.overwriteAll, "overwriteAll");
            this.overwriteAll.Name = "overwriteAll";
            this.overwriteAll.Click += new System.EventHandler(this.overwriteAll_Click);
            // 
            // discardAll
            // 
            this.discardAll.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.discardAll, "discardAll");
            this.discardAll.Name = "discardAll";
            this.discardAll.Click += new System.EventHandler(this.discardAll_Click);
            // 
            // ConfirmMultipleEditsOverwriteDialog
            // 
            this.AcceptButton = this.discard;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.discardAll);
            this.Controls.Add(this.overwriteAll);
            this.Controls.Add(this.selectionDescriptionLabel);
            this.Controls.Add(this.exceptionTime);
            this.Controls.Add(this.exceptionTimeLabel);
            this.Controls.Add(this.agent);
            this.Controls.Add(this.agentLabel);
            this.Controls.Add(this.exceptionEditedLabel);
            this.Controls.Add(this.discard);
            this.Controls.Add(this.overwrite);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmMultipleEditsOverwriteDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public eConfirmEditResponse Response
        {
            get
            {
                return response;
            }
            set
            {
                response = value;
            }
        }

        public string Agent
        {
            set
            {
                // A null value leaves the text box as it was rather than clearing it.
                if (value != null)
                {
                    agent.Text = value;
                }
            }
        }

        public string ExceptionTime
        {
            set
            {
                if (value != null)
                {
                    exceptionTime.Text = value;
                }
            }
        }

        private void overwrite_Click(object sender, System.EventArgs e)
        {
            response = eConfirmEditResponse.Overwrite;
        }

        private void discard_Click(object sender, System.EventArgs e)
        {
            response = eConfirmEditResponse.Discard;
        }

        private void overwriteAll_Click(object sender, System.EventArgs e)
        {
            response = eConfirmEditResponse.OverwriteAll;
        }

        private void discardAll_Click(object sender, System.EventArgs e)
        {
            response = eConfirmEditResponse.DiscardAll;
        }
    }
}
