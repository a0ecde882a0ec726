/*
 * Provides the dialog where the user writes a summary, picks a category and describes a problem,
 * then submits a ProblemReport. One form and one report object are reused: a user close is
 * cancelled and turned into a hide that clears the inputs. A close for any other reason is allowed
 * through. OK copies the inputs into the report, hides the form and starts submission.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// A single instance of this form is reused: closing it by the user only hides it, so the fields
    /// and the report object persist between openings.
    /// </summary>
    public class ProblemReporterForm : Form
    {
        /// <summary>
        /// Created once in the constructor and reused across openings; InitializeReport must be
        /// called before each showing to reset it.
        /// </summary>
        private ProblemReport report;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox descriptionTextBox;
        private System.Windows.Forms.TextBox summaryTextBox;
        private System.Windows.Forms.Label subjectLabel;
        private System.Windows.Forms.ComboBox categoryComboBox;
        private System.Windows.Forms.Label categoryLabel;
        private Label instructionLabel;

        /// <summary>
        /// Constructor for the Problem Report Form
        /// </summary>
        public ProblemReporterForm()
        {
            // Must run first, because the controls that the next lines use are created here.
            InitializeComponent();

            //choose the first category as the default
            categoryComboBox.SelectedIndex = 0;

            report = new ProblemReport();
        }

        /// <summary>
        /// Initializes the report.
        /// </summary>
        public void InitializeReport()
        {
            report.IntializeReport();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling turns every close, including the OK and Cancel buttons, into a hide, so
            // the same instance can be shown again.
            e.Cancel = true;
            this.Hide();

            // Resets the inputs on each hide so the next opening starts empty with the first
            // category selected.
            this.summaryTextBox.Text = string.Empty;
            this.categoryComboBox.SelectedIndex = 0;
            this.descriptionTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Only a close by the user is cancelled; an exit or a shutdown closes the form. The
        /// reason is read here, as Mono gives OnClosing no close reason.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Clears the cancel set in OnClosing for closes not started by the user, so an
            // application exit or a shutdown is not blocked by this hidden form.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                e.Cancel = false;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Handles the Click event of the okButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void okButton_Click(object sender, EventArgs e)
        {
             // The values are copied before Close because Close clears the text boxes and the
             // category; copying them afterwards would submit empty fields.
             report.Description = this.descriptionTextBox.Text;
             report.Summary = this.summaryTextBox.Text;
             report.Category = this.categoryComboBox.Text;
             Close();
             // Submission is started only after the form is hidden.
             this.report.SubmitAsync();
        }

        /// <summary>
        /// Handles the Click event of the cancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            //cancel the process
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProblemReporterForm));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.summaryTextBox = new System.Windows.Forms.TextBox();
            this.subjectLabel = new System.Windows.Forms.Label();
            this.categoryComboBox = new System.Windows.Forms.ComboBox();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.instructionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(234, 172);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(315, 172);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(14, 86);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(104, 13);
            this.descriptionLabel.TabIndex = 9;
            this.descriptionLabel.Text = "Problem Description:";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.AcceptsReturn = true;
            this.descriptionTextBox.AcceptsTab = true;
            this.descriptionTextBox.Location = new System.Drawing.Point(124, 86);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(266, 80);
            this.descriptionTextBox.TabIndex = 3;
            // 
            // summaryTextBox
            // 
            this.summaryTextBox.Location = new System.Drawing.Point(125, 33);
            this.summaryTextBox.Name = "subjectTextBox";
            this.summaryTextBox.Size = new System.Drawing.Size(266, 20);
            this.summaryTextBox.TabIndex = 1;
            // 
            // subjectLabel
            // 
            this.subjectLabel.AutoSize = true;
            this.subjectLabel.Location = new System.Drawing.Point(14, 33);
            this.subjectLabel.Name = "subjectLabel";
            this.subjectLabel.Size = new System.Drawing.Size(53, 13);
            this.subjectLabel.TabIndex = 7;
            this.subjectLabel.Text = "Summary:";
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryComboBox.FormattingEnabled = true;
            this.categoryComboBox.Items.AddRange(new object[] {
            "Call Quality",
            "Interface Problem",
            "Unresponsive Client",                                             
            "Other Performance Issues"});
            this.categoryComboBox.Location = new System.Drawing.Point(125, 59);
            this.categoryComboBox.Name = "categoryComboBox";
            this.categoryComboBox.Size = new System.Drawing.Size(266, 21);
            this.categoryComboBox.TabIndex = 2;
            // 
            // categoryLabel
            // 
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Location = new System.Drawing.Point(14, 59);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(77, 13);
            this.categoryLabel.TabIndex = 8;
            this.categoryLabel.Text = "Error Category:";
            // 
            // instructionLabel
            // 
            this.instructionLabel.AutoSize = true;
            this.instructionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instructionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.instructionLabel.Location = new System.Drawing.Point(14, 9);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(282, 13);
            this.instructionLabel.TabIndex = 10;
            this.instructionLabel.Text = "Report a problem with Interaction Client to an Administrator"; 
            // 
            // ProblemReporterForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(402, 207);
            this.Controls.Add(this.instructionLabel);
            this.Controls.Add(this.categoryLabel);
            this.Controls.Add(this.categoryComboBox);
            this.Controls.Add(this.subjectLabel);
            this.Controls.Add(this.summaryTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.descriptionTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProblemReporterForm";
            this.Text = "Problem Reporter";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
