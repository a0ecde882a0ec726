/*
 * Provides the base for actions that send commands to the process-automation script of the current
 * interaction, plus its hold and save variants. The base routes interaction and queue changes into
 * a ScriptActionHelper. It enables itself only when the helper allows it with a loaded page and
 * the interaction is connected. The interaction must also be in none of the disconnected, system,
 * alerting or held states. Hold puts the work item on hold through ProcessClientServices; save
 * sends a save command through the interaction's ScripterServices.
 */
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    abstract class ScriptCommandBaseAction : Interactions.StandardInteractionAction
    {
        private readonly string _id;
        private ScriptActionHelper _scriptActionHelper;

        protected ScriptCommandBaseAction(string id)
        {
            _id = id;
            _scriptActionHelper = new ScriptActionHelper(this);
        }

        /// <summary>
        /// The helper is disposed only on an explicit Dispose; the finally makes the base cleanup
        /// run even if that throws.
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

        public override string ID
        {
            get { return _id; }
        }

        public override void SetInteractionAndQueue(PELMEDEX.ThinClient.Interaction interaction, string scopedQueueName)
        {
            // The helper is updated before the base so its services and queue user already match
            // the new interaction.
            _scriptActionHelper.InteractionAndQueueChanged(interaction, scopedQueueName);
            base.SetInteractionAndQueue(interaction, scopedQueueName);
        }

        public override void Update()
        {
            // Passing true requires a loaded script page, unlike the disconnect and pickup
            // actions, which pass false.
            if (!_scriptActionHelper.CanActionBeEnabled(true))
            {
                Enabled = false;
                return;
            }

            var interaction = Interaction;
            var intcHelpers = new IntcHelpers(Desktop.ConnManager.Interactions);

            // Any of these states disables the action; IsConnected must also hold, so an
            // interaction in any other state stays disabled too.
            if (intcHelpers.IsDisconnected(interaction) ||
                intcHelpers.IsSystem(interaction) ||
                intcHelpers.IsAlerting(interaction) ||
                intcHelpers.IsHeld(interaction) ||
                !intcHelpers.IsConnected(interaction))
            {
                Enabled = false;
                return;
            }

            Enabled = true;
        }
    }

    class ScriptCommandHoldAction : ScriptCommandBaseAction
    {
        public const string ACTION_ID = "SendScriptHoldCommand";

        internal ScriptCommandHoldAction() : base(ACTION_ID)
        {
            TitleShort = Properties.Resources.ACTION_SEND_HOLD_COMMAND_SHORT;
            TitleLong = Properties.Resources.ACTION_SEND_HOLD_COMMAND_LONG;
            ToolTip = Properties.Resources.ACTION_SEND_HOLD_COMMAND_TOOLTIP;
            Image24 = ActionIcons.GetImage(eActnType.eDefaultContext, eActnSize.e24);
            ShortCut = PELMEDEX.Client.Common.UI.KeysParser.Parse(Properties.Resources.ACTION_SEND_HOLD_COMMAND_SHORTCUT);
            PermissionAttribute = Permissions.ALLOW_ACTION_HOLD;
        }

        protected override bool OnActionPerformed()
        {
            ProcessClientServices services;
            // Returns false when no ProcessClientServices instance is available, and nothing is
            // held.
            if (ProcessClientServices.TryGetInstance(out services))
            {
                services.HoldWorkItem(Interaction);
                return true;
            }

            return false;
        }
    }

    class ScriptCommandSaveAction : ScriptCommandBaseAction
    {
        public const string ACTION_ID = "SendScriptSaveCommand";

        internal ScriptCommandSaveAction() : base(ACTION_ID)
        {
            TitleShort = Properties.Resources.ACTION_SEND_SAVE_COMMAND_SHORT;
            TitleLong = Properties.Resources.ACTION_SEND_SAVE_COMMAND_LONG;
            ToolTip = Properties.Resources.ACTION_SEND_SAVE_COMMAND_TOOLTIP;
            Image24 = ActionIcons.GetImage(eActnType.eSaveContext, eActnSize.e24);
        }

        protected override bool OnActionPerformed()
        {
            var session = ScripterServices.CurrentSession;
            // Without a current session there is no scripter to address, so the action reports
            // failure.
            if(session == null)
                return false;

            var interactionId = new IceLib.Interactions.InteractionId(Interaction.ID);
            // Looks up the scripter for this interaction in the current session instead of reusing
            // the helper's cached instance.
            ScripterServices.GetInstance(session, interactionId).PageServices.Commands.SendSave();
            return true;
        }
    }
}
