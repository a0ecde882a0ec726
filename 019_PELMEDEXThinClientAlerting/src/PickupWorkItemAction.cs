/*
 * Lets a toast keep one pickup button and point it at whichever work item is now the alerting one.
 */
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Alerting
{
    internal class PickupWorkItemAction : PickupAction
    {
        /// <summary>
        /// Reads and writes the inherited _intc, the same field the base constructor receives.
        /// </summary>
        public Interaction Interaction 
        {
            get { return _intc; }
            set { _intc = value; }
        }

        public PickupWorkItemAction(Interaction intc)
            : base(intc)
        {
        }
    }
}
