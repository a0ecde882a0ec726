using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Dialog for placing a new call.
	/// </summary>
	internal class NewCall : Form
	{
		private System.ComponentModel.Container components;
		private MakeCallPanel m_makeCallPanel;

		public NewCall(ExplorerWrapper Exp)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_makeCallPanel = new MakeCallPanel();
			this.Controls.Add(m_makeCallPanel);
			m_makeCallPanel.Dock = DockStyle.Fill;
			m_makeCallPanel.Visible = true;

			// Close the form after the call begins.
			m_makeCallPanel.MakeCallBegun += new EventHandler(UserInitiatedCall);

			Closing += new System.ComponentModel.CancelEventHandler(NewCall_Closing);
		}

		private void UserInitiatedCall(object sender, System.EventArgs e)
		{
			// Only hides the form, so the panel and any digits typed stay for the next time it is
			// shown.
			this.Hide();
		}

		public void RemoveLastDigit()
		{
			m_makeCallPanel.RemoveLastDigit();
		}

		public void MakeCall()
		{
			m_makeCallPanel.MakeCall(null);
		}

		public void AddDigits(string digits)
		{
			m_makeCallPanel.AddDigits(digits);
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//Required method for Designer support - do not modify
		//the contents of this method with the code editor
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewCall));
			this.SuspendLayout();
			// 
			// NewCall
			// 
			resources.ApplyResources(this, "$this");
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "NewCall";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}

		private void NewCall_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.Hide();
			// Closing is cancelled and the form only hidden, so one instance can be shown again;
			// disposing it must be done some other way.
			e.Cancel = true;
		}
	}
}
