// Stand-in for PELMEDEX.Cafe.Interface.Services.StatusMessageHelper of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Services
{
    /// <summary>Shows messages and progress on the shell's status bar (nothing happens when the shell has none).</summary>
    public static class StatusMessageHelper
    {
        private static IStatusReportingService Service
        {
            get { return ServicesManager.Get<IStatusReportingService>(false); }
        }

        public static void ShowSimpleMessage(string text)
        {
            ShowSimpleMessage(text, null, null);
        }

        public static void ShowSimpleMessage(string text, System.Drawing.Image image, string toolTip)
        {
            IStatusReportingService service = Service;
            if (service != null)
            {
                service.ShowMessage(text, image, toolTip);
            }
        }

        public static void ShowSimpleProgess(string id, string text, int value, int maximum)
        {
            IStatusReportingService service = Service;
            if (service != null)
            {
                service.ShowProgress(id, text, value, maximum);
            }
        }

        public static void StopSimpleProgress(string id)
        {
            IStatusReportingService service = Service;
            if (service != null)
            {
                service.StopProgress(id);
            }
        }
    }
}
