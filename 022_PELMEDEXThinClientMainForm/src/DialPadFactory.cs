using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Factory class that creates new DialPad dock pages.
    /// </summary>
    public class DialPadFactory : ADockPageFactory
    {
        /// <summary>
        /// Interface method that creates a new DialPad dock page given the page description.
        /// </summary>
        /// <param name="pd">The instance of page description.</param>
        /// <returns>The new dial pad dock page or null if the page description class does not provide
        /// the settings for us to build one.</returns>
        public override DockPage Create(PageDescription pd)
        {
            // Null for anything that is not a dial pad, which lets the caller try the remaining
            // factories.
            if (pd.IsDialPad)
            {
                IDialPadService service;
                // The softphone setting picks the dial pad service at creation time, so changing
                // it later leaves existing pages on the old service.
                if (ConnManager.DocSettings.SIPSoftphone)
                {
                    service = new SoftPhoneDialPadService();
                }
                else
                {
                    service = new ICDialPadService();
                }
                return new DialPadDockPage(service);
            }
            
            return null;
        }
    }
}
