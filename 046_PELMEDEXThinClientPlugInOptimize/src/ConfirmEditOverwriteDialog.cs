/*
 * A fixed-size dialog that shows an agent and an exception time in read-only text boxes and
 * records in Response whether the user chose Overwrite or Discard. Discard is the default in three
 * ways: it is the initial Response, the focused button and the button the Enter key presses.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Asks whether an edited exception is overwritten or discarded.
	/// </summary>
	public class ConfirmEditOverwriteDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button overwrite;
		private System.Windows.Forms.Button discard;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label exceptionEditedLabel;
		private System.Windows.Forms.Label agentLabel;
		private System.Windows.Forms.TextBox agent;
		private System.Windows.Forms.Label exceptionTimeLabel;
		private System.Windows.Forms.TextBox exceptionTime;
		private System.Windows.Forms.Label selectionDescriptionLabel;
		/// <summary>
		/// Set by the button Click handlers. The buttons also carry DialogResult Yes and No, so a
		/// ShowDialog caller can read either the dialog result or this value.
		/// </summary>
		private eConfirmEditResponse response;

		public ConfirmEditOverwriteDialog()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			response = eConfirmEditResponse.Discard;
			discard.Select();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
		    ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfirmEditOverwriteDialog));
			this.overwrite = new System.Windows.Forms.Button();
			this.discard = new System.Windows.Forms.Button();
			this.exceptionEditedLabel = new System.Windows.Forms.Label();
			this.agentLabel = new System.Windows.Forms.Label();
			this.agent = new System.Windows.Forms.TextBox();
			this.exceptionTimeLabel = new System.Windows.Forms.Label();
			this.exceptionTime = new System.Windows.Forms.TextBox();
			this.selectionDescriptionLabel = new System.Windows.Forms.Label();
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
			// ConfirmEditOverwriteDialog
			// 
			this.AcceptButton = this.discard;
            resources.ApplyResources(this, "$this");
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
            this.Name = "ConfirmEditOverwriteDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public eConfirmEditResponse Response
		{
			get { return response; }
			set { response = value; }
		}

		public string Agent
		{
			// A null value is ignored and leaves the previous text in the read-only box.
			set { if (value != null) agent.Text = value; }
		}

		public string ExceptionTime
		{
			set { if (value != null) exceptionTime.Text = value; }
		}

		private void overwrite_Click(object sender, System.EventArgs e)
		{
			response = eConfirmEditResponse.Overwrite;
		}

		private void discard_Click(object sender, System.EventArgs e)
		{
			response = eConfirmEditResponse.Discard;
		}
	}
}
