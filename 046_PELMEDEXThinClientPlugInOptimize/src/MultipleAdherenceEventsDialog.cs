/*
 * Shows a summary of several adherence exceptions so that one state, reason, excused length and
 * review choice can be chosen and read back by the caller. The caller fills read-only summary
 * boxes: the count, the average start time, and the average, minimum and maximum total length. The
 * excused length may hold a keyword for none or everything instead of a time, because the selected
 * exceptions have different lengths. The state handler swaps these keywords in, and the partially
 * excused state starts from the minimum length. Validation lets keywords through and otherwise
 * checks only the time format, with no comparison against a total.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Dialog for editing several adherence exceptions at once.
	/// </summary>
	public class MultipleAdherenceEventsDialog : System.Windows.Forms.Form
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
		private System.Windows.Forms.TextBox numberOfExceptions;
		private System.Windows.Forms.TextBox averageStartTime;
		private System.Windows.Forms.TextBox maximumLength;
		private System.Windows.Forms.TextBox minimumLength;
		private System.Windows.Forms.Label agentLabel;
		private System.Windows.Forms.Label avgStartTimeLabel;
		private System.Windows.Forms.Label exceptionStateLabel;
		private System.Windows.Forms.Label exceptionTypeLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label avgLengthLabel;
		private System.Windows.Forms.Label excusedLengthLabel;
		private System.Windows.Forms.Label activityBeforeLabel;
		private System.Windows.Forms.Label activityAfterLabel;
		private System.Windows.Forms.Label maxLengthLabel;
		private System.Windows.Forms.Label minLengthLabel;
		private System.Windows.Forms.Label numberEditingLabel;
        private System.Windows.Forms.ErrorProvider editExceptionsErrorProv;
        private System.Windows.Forms.ComboBox reviewedOptions;
        private System.Windows.Forms.Label reviewedStateLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public MultipleAdherenceEventsDialog()
		{
			InitializeComponent();
			// Attaches the excused-length check. Unlike the single-event dialog, no icon alignment
			// is set here, so the error provider's designer or default alignment applies.
			excusedLength.Validating += new CancelEventHandler(excusedLength_Validating);
			exceptionState.Select();
			exceptionState.Items.AddRange(AdherenceManagementStrings.GetAllRTAExcusedNames());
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
        /// Unlike the single-event dialog, both branches add three items, so every Reviewed value
        /// can be chosen. An unreviewed set starts on index 0 and a reviewed set starts on index 1.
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
                reviewedOptions.Items.AddRange(new string[] { AdherenceManagementStrings.MarkAsReviewed, AdherenceManagementStrings.LeaveReviewedUnChanged, AdherenceManagementStrings.MarkAsUnReviewed });
                reviewedOptions.SelectedIndex = 0;
            }
        }

		/// <summary>
		/// The start time shown here is written into the average start time box.
		/// </summary>
		public string ExceptionTime
		{
			set 
			{
                // A null or empty value is ignored and the box keeps its earlier text. Every
                // setter in this class uses the same guard.
                if ((value != null) && (value.Length > 0))
                {
                    averageStartTime.Text = value;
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

		/// <summary>
		/// The average goes into the totalLength box. The minimum box set next is the one the state
		/// handler copies for a partially excused state.
		/// </summary>
		public string AverageTotalLength
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    totalLength.Text = value;
                }
			}
		}
		public string MinimumTotalLength
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    minimumLength.Text = value;
                }
			}
		}

		public string MaximumTotalLength
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    maximumLength.Text = value;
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
		/// The count is shown exactly as passed and is never parsed.
		/// </summary>
		public string NumberOfExceptions
		{
			set 
			{
                if ((value != null) && (value.Length > 0))
                {
                    numberOfExceptions.Text = value;
                }
			}
        }

        /// <summary>
        /// Maps positions exactly as the single-event dialog does. Position 1 is a leave-unchanged
        /// item in both lists, so it yields Indeterminate.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleAdherenceEventsDialog));
            this.agentLabel = new System.Windows.Forms.Label();
            this.avgStartTimeLabel = new System.Windows.Forms.Label();
            this.agentName = new System.Windows.Forms.TextBox();
            this.save = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.averageStartTime = new System.Windows.Forms.TextBox();
            this.exceptionStateLabel = new System.Windows.Forms.Label();
            this.exceptionTypeLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.reasonDescription = new System.Windows.Forms.TextBox();
            this.exceptionState = new System.Windows.Forms.ComboBox();
            this.exceptionType = new System.Windows.Forms.TextBox();
            this.avgLengthLabel = new System.Windows.Forms.Label();
            this.excusedLengthLabel = new System.Windows.Forms.Label();
            this.activityBeforeLabel = new System.Windows.Forms.Label();
            this.activityAfterLabel = new System.Windows.Forms.Label();
            this.totalLength = new System.Windows.Forms.TextBox();
            this.excusedLength = new System.Windows.Forms.TextBox();
            this.activityAfter = new System.Windows.Forms.TextBox();
            this.activityBefore = new System.Windows.Forms.TextBox();
            this.numberEditingLabel = new System.Windows.Forms.Label();
            this.numberOfExceptions = new System.Windows.Forms.TextBox();
            this.maximumLength = new System.Windows.Forms.TextBox();
            this.maxLengthLabel = new System.Windows.Forms.Label();
            this.minimumLength = new System.Windows.Forms.TextBox();
            this.minLengthLabel = new System.Windows.Forms.Label();
            this.editExceptionsErrorProv = new System.Windows.Forms.ErrorProvider(this.components);
            this.reviewedOptions = new System.Windows.Forms.ComboBox();
            this.reviewedStateLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.editExceptionsErrorProv)).BeginInit();
            this.SuspendLayout();
            // 
            // agentLabel
            // 
            resources.ApplyResources(this.agentLabel, "agentLabel");
            this.agentLabel.Name = "agentLabel";
            // 
            // avgStartTimeLabel
            // 
            resources.ApplyResources(this.avgStartTimeLabel, "avgStartTimeLabel");
            this.avgStartTimeLabel.Name = "avgStartTimeLabel";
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
            // averageStartTime
            // 
            resources.ApplyResources(this.averageStartTime, "averageStartTime");
            this.averageStartTime.Name = "averageStartTime";
            this.averageStartTime.ReadOnly = true;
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
            // avgLengthLabel
            // 
            resources.ApplyResources(this.avgLengthLabel, "avgLengthLabel");
            this.avgLengthLabel.Name = "avgLengthLabel";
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
            // numberEditingLabel
            // 
            resources.ApplyResources(this.numberEditingLabel, "numberEditingLabel");
            this.numberEditingLabel.Name = "numberEditingLabel";
            // 
            // numberOfExceptions
            // 
            resources.ApplyResources(this.numberOfExceptions, "numberOfExceptions");
            this.numberOfExceptions.Name = "numberOfExceptions";
            this.numberOfExceptions.ReadOnly = true;
            // 
            // maximumLength
            // 
            resources.ApplyResources(this.maximumLength, "maximumLength");
            this.maximumLength.Name = "maximumLength";
            this.maximumLength.ReadOnly = true;
            // 
            // maxLengthLabel
            // 
            resources.ApplyResources(this.maxLengthLabel, "maxLengthLabel");
            this.maxLengthLabel.Name = "maxLengthLabel";
            // 
            // minimumLength
            // 
            resources.ApplyResources(this.minimumLength, "minimumLength");
            this.minimumLength.Name = "minimumLength";
            this.minimumLength.ReadOnly = true;
            // 
            // minLengthLabel
            // 
            resources.ApplyResources(this.minLengthLabel, "minLengthLabel");
            this.minLengthLabel.Name = "minLengthLabel";
            // 
            // editExceptionsErrorProv
            // 
            this.editExceptionsErrorProv.BlinkRate = 500;
            this.editExceptionsErrorProv.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.editExceptionsErrorProv.ContainerControl = this;
            resources.ApplyResources(this.editExceptionsErrorProv, "editExceptionsErrorProv");
            // 
            // reviewedOptions
            // 
            this.reviewedOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.reviewedOptions, "reviewedOptions");
            this.reviewedOptions.Name = "reviewedOptions";
            // 
            // reviewedStateLabel
            // 
            resources.ApplyResources(this.reviewedStateLabel, "reviewedStateLabel");
            this.reviewedStateLabel.Name = "reviewedStateLabel";
            // 
            // MultipleAdherenceEventsDialog
            // 
            this.AcceptButton = this.save;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.reviewedOptions);
            this.Controls.Add(this.reviewedStateLabel);
            this.Controls.Add(this.minimumLength);
            this.Controls.Add(this.maximumLength);
            this.Controls.Add(this.numberOfExceptions);
            this.Controls.Add(this.activityBefore);
            this.Controls.Add(this.activityAfter);
            this.Controls.Add(this.excusedLength);
            this.Controls.Add(this.totalLength);
            this.Controls.Add(this.exceptionType);
            this.Controls.Add(this.reasonDescription);
            this.Controls.Add(this.averageStartTime);
            this.Controls.Add(this.agentName);
            this.Controls.Add(this.minLengthLabel);
            this.Controls.Add(this.maxLengthLabel);
            this.Controls.Add(this.numberEditingLabel);
            this.Controls.Add(this.activityAfterLabel);
            this.Controls.Add(this.activityBeforeLabel);
            this.Controls.Add(this.excusedLengthLabel);
            this.Controls.Add(this.avgLengthLabel);
            this.Controls.Add(this.exceptionState);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.exceptionTypeLabel);
            this.Controls.Add(this.exceptionStateLabel);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.save);
            this.Controls.Add(this.avgStartTimeLabel);
            this.Controls.Add(this.agentLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipleAdherenceEventsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.editExceptionsErrorProv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Resets the review choice, then sets excused length to a keyword or a time that follows
		/// the new state.
		/// </summary>
		private void exceptionState_SelectedIndexChanged(object sender, EventArgs e)
		{
            // The designer adds no review items here, so before InitReviewedOptions runs the list
            // is empty and setting index 0 would throw.
            if (reviewedOptions.Items.Count > 0)
            {
                reviewedOptions.SelectedIndex = 0;
            }
			if (exceptionState.Text.Equals(AdherenceManagementStrings.eRTA_PartiallyExcused)) 
			{
				excusedLength.ReadOnly = false;
				// Only a keyword is replaced, and it becomes the minimum total shown in the
				// dialog. A time the user already typed survives switching back to partially
				// excused.
				if ((excusedLength.Text.Equals(AdherenceManagementStrings.AdherenceValue_None)) || (excusedLength.Text.Equals(AdherenceManagementStrings.AdherenceValue_Everything)))
				{
					excusedLength.Text = minimumLength.Text;
				}
			}
			else
			{
				excusedLength.ReadOnly = true;
			}
			
			if (exceptionState.Text.Equals(AdherenceManagementStrings.eRTA_Excused))
			{
				// Fully excused stores the everything keyword, not a time, since the totals
				// differ.
				excusedLength.Text = AdherenceManagementStrings.AdherenceValue_Everything;
			}
			
			if (exceptionState.Text.Equals(AdherenceManagementStrings.eRTA_Not_Excused))
			{
				// Not excused stores the none keyword.
				excusedLength.Text = AdherenceManagementStrings.AdherenceValue_None;
			}			
		}
		private void excusedLength_Validating(object sender, System.ComponentModel.CancelEventArgs e){

			// The old error is cleared first, so a corrected value removes the icon.
			editExceptionsErrorProv.SetError(excusedLength, "");
			if (excusedLength.Text.Length == 0)
			{
				e.Cancel = true;
				excusedLength.Select(0, excusedLength.Text.Length);
				editExceptionsErrorProv.SetError(excusedLength, AdherenceManagementStrings.EmptyExcusedLength); 
			}
			else if ((excusedLength.Text.Equals(AdherenceManagementStrings.AdherenceValue_None)) || (excusedLength.Text.Equals(AdherenceManagementStrings.AdherenceValue_Everything)))
			{
				// Keyword values need no time format check.
			}
			else
			{
				try {
					System.Globalization.DateTimeFormatInfo DTformat = new System.Globalization.DateTimeFormatInfo();
					DTformat.LongTimePattern = OptimizerStrings.DateFormat_TimeSpan_Seconds;
					
					// The parsed value is discarded. Only a FormatException matters here, and no
					// check against the minimum or maximum total follows.
					DateTime.Parse(excusedLength.Text, DTformat);
				}
				catch (FormatException)
				{
					e.Cancel = true;
					excusedLength.Select(0, excusedLength.Text.Length);
					// The error text embeds the expected time pattern so the user sees the format
					// to type.
					string tempString = string.Format(AdherenceManagementStrings.InCorrectTimeSpanFormat, OptimizerStrings.DateFormat_TimeSpan_Seconds);
					editExceptionsErrorProv.SetError(excusedLength, tempString);			
				}
			}
		}
	}
}
