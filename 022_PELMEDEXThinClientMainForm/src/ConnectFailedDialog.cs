/*
 * Shows a connection error message and lets the user choose Retry or Cancel. Both buttons close
 * the form, and the caller reads DialogResult to learn which button was pressed.
 */
using System;

using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.MainForm
{
	public class ConnectFailedDialog : Form
	{
		private Button _btRetry;
		private Button _btCancel;
		private RichTextBox _textError;
		private Panel _panelBorder;
        private Label label1;

		///<summary>Required designer variable.</summary>
		private Container components;

		///<summary>Constructor</summary>
		///<param name="strError">Error message to display</param>
		public ConnectFailedDialog(string strError)
		{
			InitializeComponent();
			// The text can only be set after InitializeComponent, because that is where _textError
			// is created.
			_textError.Text = strError;
			this.Icon = Misc.ClientAppIcon16;
		}

		///<summary>Disposes of the components used for this Form.</summary>
		///<param name="disposing">Bool to determine if we are disposing of components.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectFailedDialog));
            this._btRetry = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this._panelBorder = new System.Windows.Forms.Panel();
            this._textError = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btRetry
            // 
            resources.ApplyResources(this._btRetry, "_btRetry");
            this._btRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this._btRetry.Name = "_btRetry";
            this._btRetry.Click += new System.EventHandler(this.OnButton);
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.Click += new System.EventHandler(this.OnButton);
            // 
            // _panelBorder
            // 
            resources.ApplyResources(this._panelBorder, "_panelBorder");
            this._panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelBorder.Controls.Add(this._textError);
            this._panelBorder.Name = "_panelBorder";
            // 
            // _textError
            // 
            this._textError.BackColor = System.Drawing.SystemColors.Control;
            this._textError.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._textError, "_textError");
            this._textError.ForeColor = System.Drawing.SystemColors.ControlText;
            this._textError.Name = "_textError";
            this._textError.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConnectFailedDialog
            // 
            this.AcceptButton = this._btRetry;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._btCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this._panelBorder);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btRetry);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectFailedDialog";
            this.TopMost = true;
            this._panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Each button's DialogResult is set in InitializeComponent, so closing here leaves Retry
		/// or Cancel as the form's result.
		/// </summary>
		private void OnButton(object sender, EventArgs e)
		{
			Close();
		}
	}
}
