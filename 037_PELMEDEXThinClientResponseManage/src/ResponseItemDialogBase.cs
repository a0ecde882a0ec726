/*
 * A fixed-size modal form that collects a name and a value for a response item. Callers may set
 * ResponseItem to edit an existing item, or set ResponseItemType for a new one, and then show the
 * form. If it closes with OK, the box texts are written into the item, which is created first if
 * none was given, and ResponseItem returns it. Subclasses relabel or extend valueLabel and
 * valueTextBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.ThinClient.ResponseManagement.Properties;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Asks for a response's name and value. Given ResponseItem is edited in place on OK; else OK makes a new one.
    /// </summary>
    public class ResponseItemDialogBase : Form
    {
        protected readonly TextBox nameTextBox = new TextBox();
        protected readonly TextBox valueTextBox = new TextBox();
        protected readonly Label valueLabel = new Label();
        private readonly Button okButton = new Button();
        /// <summary>
        /// Null until a caller sets it or until an OK close creates one.
        /// </summary>
        private EditableResponseItem _item;

        public ResponseItemDialogBase()
        {
            Text = Strings.DIALOG_RESPONSE;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 200);
            Label nameLabel = new Label { Text = Strings.DIALOG_NAME, Location = new Point(10, 14), AutoSize = true };
            nameTextBox.SetBounds(90, 10, 300, 20);
            valueLabel.Location = new Point(10, 44);
            valueLabel.AutoSize = true;
            valueTextBox.SetBounds(90, 40, 300, 20);
            okButton.Text = Strings.DIALOG_OK;
            okButton.SetBounds(230, 165, 75, 25);
            // OK closes the form only when the trimmed name is non-empty. A blank name leaves the
            // form open with no message, and the Enter key takes the same path.
            okButton.Click += (s, e) => { if (nameTextBox.Text.Trim().Length > 0) { DialogResult = DialogResult.OK; } };
            Button cancelButton = new Button { Text = Strings.DIALOG_CANCEL, DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(315, 165, 75, 25);
            Controls.AddRange(new Control[] { nameLabel, nameTextBox, valueLabel, valueTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public ResponseItemType ResponseItemType { get; set; }

        public EditableResponseItem ResponseItem
        {
            get { return _item; }
            set
            {
                _item = value;
                // Assigning null clears both boxes, so the same dialog can be reused to create a
                // new item.
                nameTextBox.Text = value != null ? value.Name : string.Empty;
                valueTextBox.Text = value != null ? value.Value : string.Empty;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (_item == null)
                {
                    // ResponseItemType is read only here, so it must be set before the dialog
                    // closes.
                    _item = new EditableResponseItem { ResponseItemType = ResponseItemType };
                }
                // The name is trimmed but the value is stored as typed. For example, "  Hi " is
                // saved as the name "Hi".
                _item.Name = nameTextBox.Text.Trim();
                _item.Value = valueTextBox.Text;
            }
            // The item is updated before the base call, so Closed handlers already see the new
            // values.
            base.OnClosed(e);
        }
    }
}
