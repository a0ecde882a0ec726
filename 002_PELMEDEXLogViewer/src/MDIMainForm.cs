namespace PELMEDEX.LogViewer
{
    using System.IO.Ports;
    using System.Windows.Forms;

    public partial class MDIMainForm
    {
    }
}
