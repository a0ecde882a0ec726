using PELMEDEX.ThinClient.ResponseManagement.Properties;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Name and address of a URL response.
    /// </summary>
    public class UrlResponseItemDialog : ResponseItemDialogBase
    {
        public UrlResponseItemDialog()
        {
            valueLabel.Text = Strings.DIALOG_URL;
        }
    }
}
