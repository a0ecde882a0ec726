using PELMEDEX.ThinClient.ResponseManagement.Properties;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Name and multi-line text of a message response.
    /// </summary>
    public class MessageResponseItemDialog : ResponseItemDialogBase
    {
        public MessageResponseItemDialog()
        {
            valueLabel.Text = Strings.DIALOG_MESSAGE;
            valueTextBox.Multiline = true;
            valueTextBox.AcceptsReturn = true;
            valueTextBox.Height = 115;
        }
    }
}
