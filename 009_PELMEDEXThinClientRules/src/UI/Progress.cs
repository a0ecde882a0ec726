using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Summary description for Progress.
	/// </summary>
	internal class Progress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar percent;
		private System.Windows.Forms.Label doingWhat;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Progress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Icon = RulesMain.PersonalRulesIcon;
		}

		/// <summary>
		/// Clean up any resources being used.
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
		public void SetStatusFromRsrcString(string ResourceID, int PercentDone)
		{
			SetStatus(Localization.LoadString(ResourceID), PercentDone);
		}

		/// <summary>
		/// A null text shows as empty, and a percentage outside the bar's range is clamped. With
		/// the default range of 0 to 100, 150 shows as 100 and -5 as 0.
		/// </summary>
		public void SetStatus(string DisplayStr, int PercentDone)
		{
			if (DisplayStr == null)
				DisplayStr = "";

			doingWhat.Text = DisplayStr;
			// The label and the bar are repainted at once, so progress shows while the caller
			// keeps the UI thread busy.
			doingWhat.Refresh();

			if (PercentDone < percent.Minimum)
				percent.Value = percent.Minimum;
			else if (PercentDone > percent.Maximum)
				percent.Value = percent.Maximum;
			else
				percent.Value = PercentDone;
			percent.Refresh();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
			this.percent = new System.Windows.Forms.ProgressBar();
			this.doingWhat = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// percent
			// 
			resources.ApplyResources(this.percent, "percent");
			this.percent.Name = "percent";
			// 
			// doingWhat
			// 
			resources.ApplyResources(this.doingWhat, "doingWhat");
			this.doingWhat.Name = "doingWhat";
			// 
			// Progress
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.doingWhat);
			this.Controls.Add(this.percent);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "Progress";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
