using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    /// <summary>Edits the user-specified values of a view: one text box per value, OK and Cancel.</summary>
    public class DynamicGridViewSettingsForm : Form
    {
        private readonly Dictionary<string, TextBox> _boxes = new Dictionary<string, TextBox>();

        public DynamicGridViewSettingsForm(UserSpecifiedValueManager values)
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            foreach (var pair in values.Values)
            {
                var box = new TextBox { Text = pair.Value, Width = 200 };
                _boxes[pair.Key] = box;
                table.Controls.Add(new Label { Text = pair.Key, AutoSize = true });
                table.Controls.Add(box);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok);
            table.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(table);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public IDictionary<string, string> GetNameValuePairs()
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in _boxes) result[pair.Key] = pair.Value.Text;
            return result;
        }
    }
}
