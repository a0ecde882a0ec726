/*
 * Specializes the response dialog for file responses. It relabels the value field, narrows it, and
 * adds a browse button whose file picker writes the chosen path into that field.
 */
using System.Windows.Forms;
using PELMEDEX.ThinClient.ResponseManagement.Properties;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Name and path of a file response, with a browse button.
    /// </summary>
    public class FileResponseItemDialog : ResponseItemDialogBase
    {
        public FileResponseItemDialog()
        {
            valueLabel.Text = Strings.DIALOG_FILE;
            // The field starts at 90, so a width of 215 ends it at 305. The button at 315 with a
            // width of 75 then ends at 390, the right edge of the base's name box.
            valueTextBox.Width = 215;
            Button browse = new Button { Text = Strings.DIALOG_BROWSE };
            browse.SetBounds(315, 39, 75, 23);
            browse.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog { FileName = valueTextBox.Text })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        valueTextBox.Text = dlg.FileName;
                    }
                }
            };
            Controls.Add(browse);
        }
    }
}
