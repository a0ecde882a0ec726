/*
 * Shows a fixed-size dialog with one name box and OK/Cancel. When it closes with OK, it builds an
 * EditableResponseNode named with the trimmed text, which callers then read from ResponseNode. A
 * blank name keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.ThinClient.ResponseManagement.Properties;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Asks for the name of a new folder; OK makes ResponseNode.
    /// </summary>
    public class ResponseNodeDialogBase : Form
    {
        private readonly TextBox nameTextBox = new TextBox();

        public ResponseNodeDialogBase()
        {
            Text = Strings.DIALOG_FOLDER;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 80);
            Label nameLabel = new Label { Text = Strings.DIALOG_NAME, Location = new Point(10, 14), AutoSize = true };
            nameTextBox.SetBounds(90, 10, 300, 20);
            Button ok = new Button { Text = Strings.DIALOG_OK };
            ok.SetBounds(230, 45, 75, 25);
            // The OK button has no DialogResult of its own, so a blank or whitespace-only name
            // leaves DialogResult unset and the form stays open. Enter reaches this same handler
            // through AcceptButton.
            ok.Click += (s, e) => { if (nameTextBox.Text.Trim().Length > 0) { DialogResult = DialogResult.OK; } };
            Button cancel = new Button { Text = Strings.DIALOG_CANCEL, DialogResult = DialogResult.Cancel };
            cancel.SetBounds(315, 45, 75, 25);
            Controls.AddRange(new Control[] { nameLabel, nameTextBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public EditableResponseNode ResponseNode { get; private set; }

        protected override void OnClosed(EventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // ResponseNode stays null unless the dialog closed with OK, so callers must check
                // for null or DialogResult before using it.
                ResponseNode = new EditableResponseNode { Name = nameTextBox.Text.Trim() };
            }
            base.OnClosed(e);
        }
    }
}
