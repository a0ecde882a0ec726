using System.Drawing;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Button shown only in multi mode; it opens the full work item list instead of acting on one
    /// item.
    /// </summary>
    internal class OpenMyWorkItemsAction : ToastAction
    {
        #region protected methods
        /// <summary>
        /// This virtual method is the action that needs to happen when the button is clicked.
        /// </summary>
        protected override void OnAction()
        {
            ClientDockArea.ActivateAllMyWorkItems();
        }

        /// <summary>
        /// This virtual method is the image that needs to be added to a button.
        /// </summary>
        protected override Image ActionImage
        {
            // No image; the button is shown by its label alone.
            get { return null; }
        }

        /// <summary>
        /// This virtual method returns the string label for a button.
        /// </summary>
        protected override string ActionLabel
        {
            get { return Localization.LoadString("OPEN_MY_WORK_ITEMS"); }
        }

        /// <summary>
        /// This virtual method determines when to enable or disable a button.
        /// </summary>
        protected override bool EnableAction()
        {
            // Always enabled, since opening the list does not depend on any one item.
            return true;
        }
        #endregion
    }
}
