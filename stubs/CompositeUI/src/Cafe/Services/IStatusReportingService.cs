// Stand-in for PELMEDEX.Cafe.Interface.Services.IStatusReportingService of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Services
{
    /// <summary>The shell's status bar: a message with an image, and progress bars by id.</summary>
    public interface IStatusReportingService
    {
        void ShowMessage(string text, Image image, string toolTip);
        void ShowProgress(string id, string text, int value, int maximum);
        void StopProgress(string id);
    }
}
