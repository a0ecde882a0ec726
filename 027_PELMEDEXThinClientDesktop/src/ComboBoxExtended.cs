using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Lets a container close a drop-down and read its text without knowing the control type.
    /// </summary>
    public interface IComboBoxExtended
    {
        // To permit closing of combo box from containing object
        CloseComboHandler CloseComboDelegate { get; set; }

        // Callback to permit container to query for display text
        string DisplayText { get; }

        void SetUserInterface();
    }

    // So that containers can close drop down combo boxes via a generic interface
    public delegate void CloseComboHandler();

}
