/*
 * Wraps the standard pickup action for process-automation interactions. It keeps the
 * ScriptActionHelper gate without requiring a loaded page and allows only interactions that are
 * system, alerting or held. After that the base Update decides. The tooltip is refreshed after
 * every interaction or queue change.
 */
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using Interaction = PELMEDEX.ThinClient.Interaction;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    class ScriptInteractionPickupAction : PickupInteractionAction
    {
        private ScriptActionHelper _scriptActionHelper;
        
        internal ScriptInteractionPickupAction()
        {
            _scriptActionHelper = new ScriptActionHelper(this);
        }

        /// <summary>
        /// The helper is disposed only when disposing; the finally keeps the base cleanup running
        /// even if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(disposing)
                    _scriptActionHelper.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Returns the base id, so this action and the standard pickup report the same id.
        /// </summary>
        public static new string ACTION_ID
        {
            get { return PickupInteractionAction.id; }
        }

        public override void SetInteractionAndQueue(Interaction interaction, string scopedQueueName)
        {
            _scriptActionHelper.InteractionAndQueueChanged(interaction, scopedQueueName);
            base.SetInteractionAndQueue(interaction, scopedQueueName);
            // Called last, after both the helper and the base have been given the new interaction
            // and queue.
            UpdateTooltip();
        }

        public override void Update()
        {
            if (!_scriptActionHelper.CanActionBeEnabled(false))
                Enabled = false;
            else
            {            
                var interaction = Interaction;
                var intcHelpers = new IntcHelpers(ConnManager.Interactions);
                // An interaction in none of these states cannot be picked up, so it is disabled
                // here without asking the base.
                if (!intcHelpers.IsSystem(interaction) && !intcHelpers.IsAlerting(interaction) && !intcHelpers.IsHeld(interaction))
                    Enabled = false;
                else
                {
                    base.Update();
                }
            }
        }
    }
}
