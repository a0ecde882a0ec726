using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>Asks whether the viewer should become the program that opens trace log files.</summary>
    public class ask_file_assoc : Form
    {
        public ask_file_assoc()
        {
            DialogLayout.Setup(this, "File Association",
                new Label { Text = "Log files are not associated with this viewer. Associate them now?", Padding = new Padding(8) },
                new System.Drawing.Size(360, 110));
        }
    }
}
