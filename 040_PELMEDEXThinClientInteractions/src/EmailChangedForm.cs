/*
 * Dialog that shows a subject and body in read-only controls, next to a question label and two
 * buttons. The Replace button carries DialogResult.Yes and is the Enter default. The Ignore button
 * carries DialogResult.No and is the Escape button. A caller using ShowDialog therefore reads the
 * user's choice from the returned result, and the form needs no click handlers of its own.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Summary description for EmailChangedForm.
	/// </summary>
	public class EmailChangedForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _btReplace;
		private System.Windows.Forms.Button _btIgnore;
		private System.Windows.Forms.Label _lbQuestion;
		private System.Windows.Forms.Label _lbSubject;
		private System.Windows.Forms.Label _lbBody;
		private System.Windows.Forms.TextBox _textSubject;
		private System.Windows.Forms.Panel _panelBorder;
		private System.Windows.Forms.RichTextBox _rtbBody;
		private System.Windows.Forms.GroupBox _gbChanges;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Both values are only displayed; the controls are read-only and nothing is written back.
		/// </summary>
		public EmailChangedForm(string subject, string body)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_textSubject.Text = subject;
			_rtbBody.Text = body;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailChangedForm));
			this._lbQuestion = new System.Windows.Forms.Label();
			this._lbSubject = new System.Windows.Forms.Label();
			this._lbBody = new System.Windows.Forms.Label();
			this._textSubject = new System.Windows.Forms.TextBox();
			this._panelBorder = new System.Windows.Forms.Panel();
			this._rtbBody = new System.Windows.Forms.RichTextBox();
			this._btReplace = new System.Windows.Forms.Button();
			this._btIgnore = new System.Windows.Forms.Button();
			this._gbChanges = new System.Windows.Forms.GroupBox();
			this._panelBorder.SuspendLayout();
			this._gbChanges.SuspendLayout();
			this.SuspendLayout();
			// 
			// _lbQuestion
			// 
			resources.ApplyResources(this._lbQuestion, "_lbQuestion");
			this._lbQuestion.Name = "_lbQuestion";
			// 
			// _lbSubject
			// 
			resources.ApplyResources(this._lbSubject, "_lbSubject");
			this._lbSubject.Name = "_lbSubject";
			// 
			// _lbBody
			// 
			resources.ApplyResources(this._lbBody, "_lbBody");
			this._lbBody.Name = "_lbBody";
			// 
			// _textSubject
			// 
			resources.ApplyResources(this._textSubject, "_textSubject");
			this._textSubject.BackColor = System.Drawing.SystemColors.Window;
			this._textSubject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._textSubject.ForeColor = System.Drawing.SystemColors.WindowText;
			this._textSubject.Name = "_textSubject";
			this._textSubject.ReadOnly = true;
			// 
			// _panelBorder
			// 
			resources.ApplyResources(this._panelBorder, "_panelBorder");
			this._panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelBorder.Controls.Add(this._rtbBody);
			this._panelBorder.Name = "_panelBorder";
			// 
			// _rtbBody
			// 
			this._rtbBody.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this._rtbBody, "_rtbBody");
			this._rtbBody.Name = "_rtbBody";
			this._rtbBody.ReadOnly = true;
			// 
			// _btReplace
			// 
			resources.ApplyResources(this._btReplace, "_btReplace");
			this._btReplace.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this._btReplace.Name = "_btReplace";
			// 
			// _btIgnore
			// 
			resources.ApplyResources(this._btIgnore, "_btIgnore");
			this._btIgnore.DialogResult = System.Windows.Forms.DialogResult.No;
			this._btIgnore.Name = "_btIgnore";
			// 
			// _gbChanges
			// 
			resources.ApplyResources(this._gbChanges, "_gbChanges");
			this._gbChanges.Controls.Add(this._panelBorder);
			this._gbChanges.Controls.Add(this._textSubject);
			this._gbChanges.Controls.Add(this._lbBody);
			this._gbChanges.Controls.Add(this._lbSubject);
			this._gbChanges.Name = "_gbChanges";
			this._gbChanges.TabStop = false;
			// 
			// EmailChangedForm
			// 
			this.AcceptButton = this._btReplace;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btIgnore;
			this.Controls.Add(this._gbChanges);
			this.Controls.Add(this._btIgnore);
			this.Controls.Add(this._btReplace);
			this.Controls.Add(this._lbQuestion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EmailChangedForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this._panelBorder.ResumeLayout(false);
			this._gbChanges.ResumeLayout(false);
			this._gbChanges.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
