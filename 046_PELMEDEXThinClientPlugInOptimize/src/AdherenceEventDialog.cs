/*
 * Shows one adherence exception in a fixed-size dialog. The caller fills almost every field
 * through setter-only properties, and those fields are read-only. The user edits the state, reason
 * text, excused length and review choice, and the caller reads them back through getters. The
 * caller should set totalLength and excusedLength and call InitReviewedOptions before the user
 * changes state, because the state handler copies or zeroes excusedLength from totalLength and
 * resets the review choice. Excused length is editable only while the state is partially excused,
 * and its Validating handler rejects text that is empty, unparsable or later than the total.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Dialog for editing a single adherence exception.
	/// </summary>
	public class AdherenceEventDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button save;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.TextBox reasonDescription;
		private System.Windows.Forms.TextBox agentName;
		private System.Windows.Forms.TextBox exceptionType;
		private System.Windows.Forms.TextBox totalLength;
		private System.Windows.Forms.TextBox excusedLength;
		private System.Windows.Forms.TextBox activityAfter;
		private System.Windows.Forms.TextBox activityBefore;
		private System.Windows.Forms.ComboBox exceptionState;
		private System.Windows.Forms.TextBox exceptionTime;
		private System.Windows.Forms.Label agentLabel;
		private System.Windows.Forms.Label exceptionTimeLabel;
		private System.Windows.Forms.Label exceptionStateLabel;
		private System.Windows.Forms.Label exceptionTypeLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label totalLengthLabel;
		private System.Windows.Forms.Label excusedLengthLabel;
		private System.Windows.Forms.Label activityBeforeLabel;
		private System.Windows.Forms.Label activityAfterLabel;
        private System.Windows.Forms.ErrorProvider editExceptionErrorProv;
        private System.Windows.Forms.ComboBox reviewedOptions;
        private System.Windows.Forms.Label reviewedOptionsLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public AdherenceEventDialog()
		{
			InitializeComponent();
			// The handler is attached after InitializeComponent, next to the rest of this
			// hand-written setup.
			excusedLength.Validating += new CancelEventHandler(excusedLength_Validating);
			exceptionState.Select();
			// The designer leaves the state list empty. ExceptionState's setter can only pick a
			// name that is in this list, because the combo box is a DropDownList.
			exceptionState.Items.AddRange(AdherenceManagementStrings.GetAllRTAExcusedNames());
			editExceptionErrorProv.SetIconAlignment(excusedLength, ErrorIconAlignment.MiddleRight);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Rebuilds the review choices so that their positions match the Reviewed getter. A
        /// reviewed event gets three items with index 1 (Indeterminate) preselected. An unreviewed
        /// event gets two items with index 0 (Checked) preselected, so Unchecked cannot be chosen.
        /// Clearing first drops the two items the designer loads from resources.
        /// </summary>
        public void InitReviewedOptions(bool wasReviewed)
        {
            reviewedOptions.Items.Clear();

            if (wasReviewed)
            {
                reviewedOptions.Items.AddRange(new string[] { AdherenceManagementStrings.RemarkAsReviewed, AdherenceManagementStrings.LeaveAsReviewed, AdherenceManagementStrings.MarkAsUnReviewed });
                reviewedOptions.SelectedIndex = 1;
            }
            else
            {
                reviewedOptions.Items.AddRange(new string[] { AdherenceManagementStrings.MarkAsReviewed, AdherenceManagementStrings.LeaveAsUnReviewed });
                reviewedOptions.SelectedIndex = 0;
            }
        }

		public string ExceptionTime
		{
			set 
			{
                // A null or empty value is ignored and the box keeps its earlier text. Every
                // setter in this class uses the same guard.
                if ((value != null) && (value.Length > 0))
                {
                    exceptionTime.Text = value;
                }
			}
		}

		public string Agent
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    agentName.Text = value;
                }
			}
		}

		/// <summary>
		/// Returns the displayed name rather than an index, so callers compare against the state
		/// name strings.
		/// </summary>
		public string ExceptionState
		{
			get 
			{
				return(exceptionState.Text);
			}
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    exceptionState.Text = value;
                }
			}
		}

        public string ExceptionType
        {
            set
            {
                if ((value != null) && (value.Length > 0))
                {
                    exceptionType.Text = value;
                }
            }
        }

		public string ReasonDescription
		{
			get 
			{
				return(reasonDescription.Text);
			}
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    reasonDescription.Text = value;
                }
			}
		}

		public string TotalLength
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    totalLength.Text = value;
                }
			}
		}

		public string ExcusedLength
		{
			get 
			{
				return(excusedLength.Text);
			}
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    excusedLength.Text = value;
                }
			}
		}

		public string ActivityAfter
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    activityAfter.Text = value;
                }
			}
		}

		public string ActivityBefore
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    activityBefore.Text = value;
                }
			}
        }

        /// <summary>
        /// Position 0 gives Checked, 1 gives Indeterminate and 2 gives Unchecked. No selection (-1)
        /// also falls to Indeterminate.
        /// </summary>
        public CheckState Reviewed
        {
            get
            {
                switch (reviewedOptions.SelectedIndex)
                {
                    case 0: return CheckState.Checked;
                    case 1: return CheckState.Indeterminate;
                    case 2: return CheckState.Unchecked;
                    default: return CheckState.Indeterminate;
                }
            }
        }
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdherenceEventDialog));
            this.agentLabel = new System.Windows.Forms.Label();
            this.exceptionTimeLabel = new System.Windows.Forms.Label();
            this.agentName = new System.Windows.Forms.TextBox();
            this.save = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.exceptionTime = new System.Windows.Forms.TextBox();
            this.exceptionStateLabel = new System.Windows.Forms.Label();
            this.exceptionTypeLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.reasonDescription = new System.Windows.Forms.TextBox();
            this.exceptionState = new System.Windows.Forms.ComboBox();
            this.exceptionType = new System.Windows.Forms.TextBox();
            this.totalLengthLabel = new System.Windows.Forms.Label();
            this.excusedLengthLabel = new System.Windows.Forms.Label();
            this.activityBeforeLabel = new System.Windows.Forms.Label();
            this.activityAfterLabel = new System.Windows.Forms.Label();
            this.totalLength = new System.Windows.Forms.TextBox();
            this.excusedLength = new System.Windows.Forms.TextBox();
            this.activityAfter = new System.Windows.Forms.TextBox();
            this.activityBefore = new System.Windows.Forms.TextBox();
            this.editExceptionErrorProv = new System.Windows.Forms.ErrorProvider(this.components);
            this.reviewedOptions = new System.Windows.Forms.ComboBox();
            this.reviewedOptionsLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.editExceptionErrorProv)).BeginInit();
            this.SuspendLayout();
            // 
            // agentLabel
            // 
            resources.ApplyResources(this.agentLabel, "agentLabel");
            this.agentLabel.Name = "agentLabel";
            // 
            // exceptionTimeLabel
            // 
            resources.ApplyResources(this.exceptionTimeLabel, "exceptionTimeLabel");
            this.exceptionTimeLabel.Name = "exceptionTimeLabel";
            // 
            // agentName
            // 
            resources.ApplyResources(this.agentName, "agentName");
            this.agentName.Name = "agentName";
            this.agentName.ReadOnly = true;
            // 
            // save
            // 
            this.save.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.save, "save");
            this.save.Name = "save";
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.Name = "cancel";
            // 
            // exceptionTime
            // 
            resources.ApplyResources(this.exceptionTime, "exceptionTime");
            this.exceptionTime.Name = "exceptionTime";
            this.exceptionTime.ReadOnly = true;
            // 
            // exceptionStateLabel
            // 
            resources.ApplyResources(this.exceptionStateLabel, "exceptionStateLabel");
            this.exceptionStateLabel.Name = "exceptionStateLabel";
            // 
            // exceptionTypeLabel
            // 
            resources.ApplyResources(this.exceptionTypeLabel, "exceptionTypeLabel");
            this.exceptionTypeLabel.Name = "exceptionTypeLabel";
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // reasonDescription
            // 
            resources.ApplyResources(this.reasonDescription, "reasonDescription");
            this.reasonDescription.Name = "reasonDescription";
            // 
            // exceptionState
            // 
            this.exceptionState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.exceptionState, "exceptionState");
            this.exceptionState.Name = "exceptionState";
            this.exceptionState.SelectedIndexChanged += new System.EventHandler(this.exceptionState_SelectedIndexChanged);
            // 
            // exceptionType
            // 
            resources.ApplyResources(this.exceptionType, "exceptionType");
            this.exceptionType.Name = "exceptionType";
            this.exceptionType.ReadOnly = true;
            // 
            // totalLengthLabel
            // 
            resources.ApplyResources(this.totalLengthLabel, "totalLengthLabel");
            this.totalLengthLabel.Name = "totalLengthLabel";
            // 
            // excusedLengthLabel
            // 
            resources.ApplyResources(this.excusedLengthLabel, "excusedLengthLabel");
            this.excusedLengthLabel.Name = "excusedLengthLabel";
            // 
            // activityBeforeLabel
            // 
            resources.ApplyResources(this.activityBeforeLabel, "activityBeforeLabel");
            this.activityBeforeLabel.Name = "activityBeforeLabel";
            // 
            // activityAfterLabel
            // 
            resources.ApplyResources(this.activityAfterLabel, "activityAfterLabel");
            this.activityAfterLabel.Name = "activityAfterLabel";
            // 
            // totalLength
            // 
            resources.ApplyResources(this.totalLength, "totalLength");
            this.totalLength.Name = "totalLength";
            this.totalLength.ReadOnly = true;
            // 
            // excusedLength
            // 
            resources.ApplyResources(this.excusedLength, "excusedLength");
            this.excusedLength.Name = "excusedLength";
            this.excusedLength.ReadOnly = true;
            // 
            // activityAfter
            // 
            resources.ApplyResources(this.activityAfter, "activityAfter");
            this.activityAfter.Name = "activityAfter";
            this.activityAfter.ReadOnly = true;
            // 
            // activityBefore
            // 
            resources.ApplyResources(this.activityBefore, "activityBefore");
            this.activityBefore.Name = "activityBefore";
            this.activityBefore.ReadOnly = true;
            // 
            // editExceptionErrorProv
            // 
            this.editExceptionErrorProv.BlinkRate = 500;
            this.editExceptionErrorProv.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.editExceptionErrorProv.ContainerControl = this;
            resources.ApplyResources(this.editExceptionErrorProv, "editExceptionErrorProv");
            // 
            // reviewedOptions
            // 
            this.reviewedOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.reviewedOptions, "reviewedOptions");
            this.reviewedOptions.Items.AddRange(new object[] {
            resources.GetString("reviewedOptions.Items"),
            resources.GetString("reviewedOptions.Items1")});
            this.reviewedOptions.Name = "reviewedOptions";
            // 
            // reviewedOptionsLabel
            // 
            resources.ApplyResources(this.reviewedOptionsLabel, "reviewedOptionsLabel");
            this.reviewedOptionsLabel.Name = "reviewedOptionsLabel";
            // 
            // AdherenceEventDialog
            // 
            this.AcceptButton = this.save;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.reviewedOptionsLabel);
            this.Controls.Add(this.reviewedOptions);
            this.Controls.Add(this.activityBefore);
            this.Controls.Add(this.activityAfter);
            this.Controls.Add(this.excusedLength);
            this.Controls.Add(this.totalLength);
            this.Controls.Add(this.exceptionType);
            this.Controls.Add(this.reasonDescription);
            this.Controls.Add(this.exceptionTime);
            this.Controls.Add(this.agentName);
            this.Controls.Add(this.activityAfterLabel);
            this.Controls.Add(this.activityBeforeLabel);
            this.Controls.Add(this.excusedLengthLabel);
            this.Controls.Add(this.totalLengthLabel);
            this.Controls.Add(this.exceptionState);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.exceptionTypeLabel);
            this.Controls.Add(this.exceptionStateLabel);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.save);
            this.Controls.Add(this.exceptionTimeLabel);
            this.Controls.Add(this.agentLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdherenceEventDialog";
            ((System.ComponentModel.ISupportInitialize)(this.editExceptionErrorProv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Any state change resets the review choice to index 0, then makes excused length follow
		/// the new state.
		/// </summary>
		private void exceptionState_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Setting SelectedIndex to 0 on an empty item list would throw, hence the count check.
            if (reviewedOptions.Items.Count > 0)
            {
                reviewedOptions.SelectedIndex = 0;
            }
			if (exceptionState.Text.Equals(AdherenceManagementStrings.eRTA_PartiallyExcused)) 
			{
				excusedLength.ReadOnly = false;
				// Only a zero length, as formatted by seconds2Interval(0), is replaced by the full
				// total, so a partial value the user already typed is kept.
				if (excusedLength.Text.Equals(AdherenceAdmin.seconds2Interval(0)))
				{
					excusedLength.Text = totalLength.Text;
				}
			}
			else
			{
				excusedLength.ReadOnly = true;
			}
			
			// Fully excused copies the whole total into the excused box.
			if (exceptionState.Text.Equals(AdherenceManagementStrings.eRTA_Excused))
			{
				excusedLength.Text = totalLength.Text;
			}
			
			// Not excused resets the excused box to the zero interval.
			if (exceptionState.Text.Equals(AdherenceManagementStrings.eRTA_Not_Excused))
			{
				excusedLength.Text = AdherenceAdmin.seconds2Interval(0);
			}			
		}
		private void excusedLength_Validating(object sender, System.ComponentModel.CancelEventArgs e){

			// The old error is cleared first, so a corrected value removes the blinking icon.
			editExceptionErrorProv.SetError(excusedLength, "");
			if (excusedLength.Text.Length == 0)
			{
				e.Cancel = true;
				// Selecting all the text lets the user overwrite the rejected entry at once.
				excusedLength.Select(0, excusedLength.Text.Length);
				editExceptionErrorProv.SetError(excusedLength, AdherenceManagementStrings.EmptyExcusedLength); 
			}
			else
			{
				try {
					// Both texts are parsed as DateTime values with the same custom long time
					// pattern, so the two lengths can be compared as times of day.
					System.Globalization.DateTimeFormatInfo DTformat = new System.Globalization.DateTimeFormatInfo();
					DTformat.LongTimePattern = OptimizerStrings.DateFormat_TimeSpan_Seconds;
					
					DateTime newLength = DateTime.Parse(excusedLength.Text, DTformat);
					// If the total's own text fails to parse, that FormatException also lands in
					// the catch and shows the format error on the excused box.
					DateTime total = DateTime.Parse(totalLength.Text, DTformat);
					if (DateTime.Compare(newLength, total) > 0)
					{
						e.Cancel = true;
						excusedLength.Select(0, excusedLength.Text.Length);
						editExceptionErrorProv.SetError(excusedLength, AdherenceManagementStrings.ExcusedLengthTooLarge);			
					}
				}
				catch (FormatException)
				{
					e.Cancel = true;
					excusedLength.Select(0, excusedLength.Text.Length);
					string tempString = string.Format(AdherenceManagementStrings.InCorrectTimeSpanFormat, OptimizerStrings.DateFormat_TimeSpan_Seconds);
					editExceptionErrorProv.SetError(excusedLength, tempString);			
				}
			}
		}
	}
}
