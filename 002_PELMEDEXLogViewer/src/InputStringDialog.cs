/*
 * Minimal modal prompt with a label, a single-line text box and OK and Cancel buttons. The fields
 * are public so a caller can change the label or preset the text, then read textInputString after
 * ShowDialog returns OK. Enter and Esc map to OK and Cancel through AcceptButton and CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;


namespace PELMEDEX.LogViewer
{
    public class InputStringDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Public so callers can read and change the controls directly. The dialog has no
        /// properties or events of its own.
        /// </summary>
        public System.Windows.Forms.Label labelInputLabel;
        public System.Windows.Forms.TextBox textInputString;
        public System.Windows.Forms.Button buttonOk;
        public System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public InputStringDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelInputLabel = new System.Windows.Forms.Label();
            this.textInputString = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //	labelInputLabel
            //
            this.labelInputLabel.Location = new System.Drawing.Point( 12, 9 );
            this.labelInputLabel.Name = "labelInputLabel";
            this.labelInputLabel.Size = new System.Drawing.Size( 69, 16 );
            this.labelInputLabel.TabIndex = 0;
            this.labelInputLabel.Text = "Text to Find:";
            //
            //	textInputString
            //
            this.textInputString.Location = new System.Drawing.Point( 87, 9 );
            this.textInputString.Name = "textInputString";
            this.textInputString.Size = new System.Drawing.Size( 352, 20 );
            this.textInputString.TabIndex = 1;
            //
            //	buttonOk
            //
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point( 259, textInputString.Bottom + 6 );
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size( 87, 28 );
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            //
            //	buttonCancel
            //
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point( 352, buttonOk.Top );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 87, 28 );
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            //
            //	InputStringDlg
            //
            this.AcceptButton = this.buttonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(451, buttonOk.Bottom + 6);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textInputString);
            this.Controls.Add(this.labelInputLabel);
            this.Name = "InputStringDlg";
            this.Text = "Selection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
