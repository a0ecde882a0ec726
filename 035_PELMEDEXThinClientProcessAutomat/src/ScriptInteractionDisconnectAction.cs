/*
 * Wraps the standard disconnect action for process-automation interactions. It adds the
 * ScriptActionHelper gate on top of the base rules without requiring a loaded page. Interactions
 * that are already disconnected are refused before the base Update decides.
 */
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using Interaction = PELMEDEX.ThinClient.Interaction;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    class ScriptInteractionDisconnectAction : DisconnectInteractionAction
    {
        private ScriptActionHelper _scriptActionHelper;

        internal ScriptInteractionDisconnectAction()
        {
            _scriptActionHelper = new ScriptActionHelper(this);
        }

        /// <summary>
        /// Same pattern as the other script actions: the helper is disposed only when disposing,
        /// and the base cleanup always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                    _scriptActionHelper.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Hides the inherited ACTION_ID but returns the base id, so this action and the standard
        /// disconnect report the same id.
        /// </summary>
        public static new string ACTION_ID
        {
            get { return DisconnectInteractionAction.id; }
        }

        public override void SetInteractionAndQueue(Interaction interaction, string scopedQueueName)
        {
            _scriptActionHelper.InteractionAndQueueChanged(interaction, scopedQueueName);
            base.SetInteractionAndQueue(interaction, scopedQueueName);
        }

        public override void Update()
        {
            // Passing false lets the action be enabled while no script page is loaded.
            if (!_scriptActionHelper.CanActionBeEnabled(false))
                Enabled = false;
            else
            {
                var interaction = Interaction;
                var intcHelpers = new IntcHelpers(ConnManager.Interactions);
                if (intcHelpers.IsDisconnected(interaction))
                    Enabled = false;
                else
                {
                    base.Update();
                }
            }
        }
    }
}
