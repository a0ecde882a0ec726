using System.Drawing;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Button that puts the toast's current work item on hold through a Toaster event.
    /// </summary>
    internal class HoldWorkItemAction : ToastAction
    {
        #region fields
        /// <summary>
        /// Loaded once for all instances when the class first initialises, so a language change
        /// after that is not picked up.
        /// </summary>
        private static string _strLabel = Localization.LoadString("HOLD");
        private Interaction _intc;
        #endregion

        #region public properties
        public Interaction Interaction
        {
            get { return _intc; }
            // Set by WorkItemToast as alerting items change, so the button acts on the latest
            // item.
            set { _intc = value; }
        }
        #endregion

        #region constructor
        public HoldWorkItemAction(Interaction intc)
        {
            _intc = intc;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// This virtual method is the action that needs to happen when the button is clicked.
        /// </summary>
        protected override void OnAction()
        {
            // Raises an event rather than holding directly, leaving the hold itself to event
            // subscribers.
            Toaster.Instance.InvokeWorkItemHeldEvent(new InteractionEventArgs(_intc));
        }

        /// <summary>
        /// This virtual method is the image that needs to be added to a button.
        /// </summary>
        protected override Image ActionImage
        {
            get
            {
                return ActionIcons.GetImage(Resources.eActnType.eHold, Resources.eActnSize.e24);
            }
        }

        /// <summary>
        /// This virtual method returns the string label for a button.
        /// </summary>
        protected override string ActionLabel
        {
            get { return _strLabel; }
        }

        /// <summary>
        /// This virtual method determines when to enable or disable a button.
        /// </summary>
        protected override bool EnableAction()
        {
            // Disabled whenever the connection is down, with no attribute query made.
            if (ConnManager.Up)
            {
                IntcHelpers h = new IntcHelpers(ConnManager.Interactions);
                string strState = string.Empty;
                bool enable = false;
                ConnManager.Interactions.QueryAttribute(_intc, "Eic_State", out strState);
                // Enabled only when the item's Eic_State is exactly "C"; any other or empty state
                // disables the button.
                enable = (strState == "C");
                TraceTopics.Alerting.verbose("Toast Hold Work Item EnableAction id:{} enable={}", _intc, enable);
                return enable;
            }
            return false;
        }
        #endregion
    }
}
