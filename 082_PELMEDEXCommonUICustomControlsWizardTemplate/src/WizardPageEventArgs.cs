using System.ComponentModel;

namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    /// <summary>Leaving a wizard page: the id of the page to go to (may be changed), or Cancel to stay.</summary>
    public class WizardPageEventArgs : CancelEventArgs
    {
        public WizardPageEventArgs(string newPage)
        {
            NewPage = newPage;
        }

        public string NewPage { get; set; }

        /// <summary>Why the page stays (shown to the user when Cancel is set).</summary>
        public string CancelReason { get; set; }
    }
}
