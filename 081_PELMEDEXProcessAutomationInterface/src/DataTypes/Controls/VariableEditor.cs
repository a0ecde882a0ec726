/*
 * A dialog that edits one variable's name and description in fixed-position boxes. OK runs Save
 * and closes with OK only when Save succeeds; Cancel closes without writing anything. Save checks
 * a changed name against the variable's parent list through IsValidName when there is a parent,
 * and against the general NameRules otherwise. Any rejection message appears both in the label and
 * as an error icon beside the name box.
 */
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>
    /// A dialog to edit a variable's name and description. OK takes the name only if the variable's list accepts it
    /// (the error shows otherwise); a system variable is shown read-only.
    /// </summary>
    public class VariableEditor : Form
    {
        private readonly IDataType _dataType;
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _description = new TextBox();
        private readonly Label _error = new Label();
        private readonly ErrorProvider _errorProvider = new ErrorProvider();

        public VariableEditor(IDataType dataType)
        {
            _dataType = dataType;
            Text = string.Format("Variable ({0})", dataType.TypeName);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 170);

            Label nameLabel = new Label { Text = "Name:", Location = new Point(10, 14), AutoSize = true };
            _name.SetBounds(100, 10, 245, 20);
            _name.Text = dataType.Name;
            Label descriptionLabel = new Label { Text = "Description:", Location = new Point(10, 44), AutoSize = true };
            _description.SetBounds(100, 40, 245, 50);
            _description.Multiline = true;
            _description.Text = dataType.Description;
            _error.SetBounds(10, 96, 335, 30);
            _error.ForeColor = Color.DarkRed;
            // A read-only variable gets read-only boxes, and Save then writes nothing.
            _name.ReadOnly = _description.ReadOnly = dataType.IsReadOnly;

            Button ok = new Button { Text = "OK", Location = new Point(190, 135), Size = new Size(75, 23) };
            // DialogResult is set only after a successful Save, so a rejected name keeps the
            // dialog open for correction.
            ok.Click += delegate { if (Save()) { DialogResult = DialogResult.OK; } };
            // Cancel closes through its own DialogResult without calling Save.
            Button cancel = new Button { Text = "Cancel", Location = new Point(270, 135), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { nameLabel, _name, descriptionLabel, _description, _error, ok, cancel });
        }

        public IDataType DataType { get { return _dataType; } }

        /// <summary>Writes the name and description to the variable; false when the name is not accepted.</summary>
        public bool Save()
        {
            if (_dataType.IsReadOnly)
            {
                // A read-only variable reports success so OK still closes the dialog.
                return true;
            }
            // Trimmed before the comparison, so " Total " on a variable named Total counts as
            // unchanged. A trimmed name also never trips the leading or trailing space rule.
            string name = _name.Text.Trim();
            // An unchanged name skips both validation and assignment.
            if (name != _dataType.Name)
            {
                NameValidationError error = NameValidationError.None;
                string message = null;
                bool valid = _dataType.Parent != null
                    ? _dataType.Parent.IsValidName(name, out error, out message)
                    : PELMEDEX.ProcessAutomation.Core.NameRules.Check(name, out error, out message);
                if (!valid)
                {
                    _error.Text = message;
                    _errorProvider.SetError(_name, message);
                    return false;
                }
                _dataType.Name = name;
            }
            // The description is written as typed, untrimmed, and only once the name has passed or
            // was unchanged.
            _dataType.Description = _description.Text;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ErrorProvider is not in Controls, so the form's own teardown does not reach
                // it; it is disposed here.
                _errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
