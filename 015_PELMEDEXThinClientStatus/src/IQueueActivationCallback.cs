using PELMEDEX.IceLib.Connection;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;


namespace PELMEDEX.ThinClient.Status
{
    /// <summary>
    /// Allowing receipt of Queue Activation data will allow the hosting form to control the visibility and
    /// availability of UI element that support Queue Activation.
    /// </summary>
    public interface IQueueActivationCallback
    {
        /// <summary>
        /// Both flags arrive together, so the host updates visibility and enabled state of Queue
        /// Activation elements at once.
        /// </summary>
        void SetAvailability(bool Visible, bool Enabled);
    }
}
