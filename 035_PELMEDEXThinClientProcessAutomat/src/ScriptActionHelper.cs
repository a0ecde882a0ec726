/*
 * Keeps an interaction action's enabled state in step with the process-automation scripter for one
 * interaction and queue. The owning action creates the helper with itself as the argument. It
 * calls InteractionAndQueueChanged whenever its interaction or queue changes, and asks
 * CanActionBeEnabled inside its own Update. In between, the helper listens to the current
 * ScripterServices for pages shown or hidden and for commands sent or completed. It answers each
 * event by calling the action's Update, so the action re-checks itself as the script page changes.
 * Disposing or finalizing detaches those handlers once.
 */
using System;
using System.Threading;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ThinClient.Desktop;
using Interaction = PELMEDEX.ThinClient.Interaction;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    class ScriptActionHelper: IDisposable
    {
        /// <summary>
        /// Counts calls from both Dispose and the finalizer; only the call that raises it to 1 does
        /// the cleanup.
        /// </summary>
        private int _disposeRequests;
        private readonly Interactions.InteractionAction _action;
        /// <summary>
        /// Scripter services of the current interaction, or null when there is none; handlers are
        /// only ever attached to this instance.
        /// </summary>
        private ScripterServices _scripterServices;
        /// <summary>
        /// User part of the scoped queue name, compared with the connected user in
        /// CanActionBeEnabled.
        /// </summary>
        private string _userNameFromQueue;

        internal ScriptActionHelper(Interactions.InteractionAction action)
        {
            _action = action;
            _disposeRequests = 0;
            _scripterServices = null;
            _userNameFromQueue = null;
        }

        ~ScriptActionHelper()
        {
            Dispose(false);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable implementation

        private void Dispose(bool disposing)
        {
            // Interlocked makes exactly one caller win even if Dispose and the finalizer race;
            // later calls do nothing.
            if(Interlocked.Increment(ref _disposeRequests) == 1)
            {
                GC.SuppressFinalize(this);
                AttachScripterServicesEventHandlers(false);
            }
        }

        internal void InteractionAndQueueChanged(Interaction interaction, string scopedQueueName)
        {
            // Detach from the old services before replacing them, otherwise the old instance would
            // keep calling Update on this action.
            AttachScripterServicesEventHandlers(false);
            if (interaction == null)
            {
                _scripterServices = null;
            }
            else
            {
                var interactionId = new InteractionId(interaction.ID);
                _scripterServices = ScripterServices.GetInstance(ScripterServices.CurrentSession, interactionId);
                AttachScripterServicesEventHandlers(true);
            }

            if (String.IsNullOrEmpty(scopedQueueName))
                _userNameFromQueue = null;
            else
            {
                var parts = scopedQueueName.Split(':');
                // Takes the second segment when there is a colon: "a:b" gives "b", "a:b:c" gives
                // "b", and "x" with no colon gives "x".
                _userNameFromQueue = parts.Length == 1 ? parts[0] : parts[1];
            }
        }

        private void AttachScripterServicesEventHandlers(bool attatch)
        {
            // With no services nothing was attached, so both attaching and detaching do nothing.
            if (_scripterServices == null)
                return;

            if (attatch)
            {
                _scripterServices.PageServices.PagePops.ShowPage += PagePops_ShowPage;
                _scripterServices.PageServices.PagePops.HidePage += PagePops_HidePage;
                _scripterServices.PageServices.Commands.CommandRequestSent += Commands_CommandRequestSent;
                _scripterServices.PageServices.Commands.CommandRequestCompleted += Commands_CommandRequestCompleted;
            }
            else
            {
                _scripterServices.PageServices.PagePops.ShowPage -= PagePops_ShowPage;
                _scripterServices.PageServices.PagePops.HidePage -= PagePops_HidePage;
                _scripterServices.PageServices.Commands.CommandRequestSent -= Commands_CommandRequestSent;
                _scripterServices.PageServices.Commands.CommandRequestCompleted -= Commands_CommandRequestCompleted;
            }
        }

        private void PagePops_ShowPage(object sender, ShowPageEventArgs e)
        {
            _action.Update();
        }

        private void PagePops_HidePage(object sender, HidePageEventArgs e)
        {
            _action.Update();
        }

        private void Commands_CommandRequestSent(object sender, CommandSentEventArgs e)
        {
            _action.Update();
        }

        private void Commands_CommandRequestCompleted(object sender, CommandCompletedEventArgs e)
        {
            _action.Update();
        }

        /// <summary>
        /// Checks in order that the action is visible and that the queue user matches the connected
        /// user, ignoring case. It then checks that services exist and that their session is the
        /// current one. Both that session and the connection must be up, a page must be loaded when
        /// asked, and no command may be pending. The first failure returns false.
        /// </summary>
        internal bool CanActionBeEnabled(bool checkPageLoaded)
        {
            if (!_action.Visible)
                return false;

            // A null queue user never matches a non-null user name, so an empty queue name leaves
            // the action disabled.
            if (String.Compare(_userNameFromQueue, ConnManager.User, true) != 0)
                return false;

            if (_scripterServices == null)
                return false;

            if (!ReferenceEquals(ScripterServices.CurrentSession, _scripterServices.Session) ||
                _scripterServices.Session.ConnectionState != IceLib.Connection.ConnectionState.Up ||
                !ConnManager.Up)
            {
                return false;
            }

            if (checkPageLoaded && !_scripterServices.PageServices.CurrentPage.HasPage)
                return false;

            // Blocks a second command while the scripter still waits on one; the
            // CommandRequestCompleted handler triggers the re-check when it finishes.
            if (_scripterServices.PageServices.Commands.CommandPending)
                return false;

            return true;
        }
    }
}
