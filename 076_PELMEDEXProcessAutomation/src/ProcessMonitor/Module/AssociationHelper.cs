/*
 * Links an interaction to a process instance, or unlinks it, without blocking the caller.
 * Associate or Disssociate builds a helper, and Go may first ask the user to confirm a re-link. Go
 * then runs the ProcessManager call on a thread-pool worker and reports the outcome through the
 * completed callback.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.ProcessMonitor.Module
{
    /// <summary>
    /// Called from a thread-pool thread with the finished helper, so a handler that touches
    /// controls must marshal to the UI thread itself.
    /// </summary>
    public delegate void OperationCompletedDelegate(AssociationHelper helper);

    /// <summary>
    /// Links an interaction to a process instance, or unlinks it, on a worker thread. An interaction already linked to another
    /// instance is re-linked only if the user agrees.
    /// </summary>
    public class AssociationHelper
    {
        private readonly Control _parent;
        private readonly Session _session;
        /// <summary>
        /// _currentProcessInstanceId is the instance the interaction is linked to now, taken from
        /// its attribute value; _processInstanceId is the target, and it is null for an unlink.
        /// </summary>
        private readonly string _currentProcessInstanceId, _processInstanceId;
        private readonly OperationCompletedDelegate _completed;

        private AssociationHelper(Control parent, Session session, InteractionId interactionId, string current, string target, OperationCompletedDelegate completed)
        {
            Guard.ArgumentNotNull(session, "session");
            _parent = parent; _session = session; InteractionId = interactionId;
            _currentProcessInstanceId = current; _processInstanceId = target; _completed = completed;
        }

        public InteractionId InteractionId { get; private set; }
        public Exception Error { get; private set; }
        public bool CompletedSuccessfully { get; private set; }
        /// <summary>Null when unlinking.</summary>
        public string ProcessInstanceId { get { return _processInstanceId; } }

        public static AssociationHelper Associate(Control parentForMessageBoxes, Session session, InteractionId interactionId, string callIdKeyAttributeValue,
            string processInstanceIdAttributeValue, string processInstanceId, OperationCompletedDelegate completedCallback)
        {
            // Only linking needs a target, because a null target is what later makes Go unlink.
            Guard.ArgumentNotNullOrEmptyString(processInstanceId, "processInstanceId");
            return new AssociationHelper(parentForMessageBoxes, session, interactionId, processInstanceIdAttributeValue, processInstanceId, completedCallback);
        }

        public static AssociationHelper Disssociate(Control parentForMessageBoxes, Session session, InteractionId interactionId, string processInstanceIdAttributeValue,
            OperationCompletedDelegate completedCallback)
        {
            return new AssociationHelper(parentForMessageBoxes, session, interactionId, processInstanceIdAttributeValue, null, completedCallback);
        }

        public void Go()
        {
            // The user is asked only when a link would replace a different, non-empty current link
            // and there is a window to own the box. Declining returns here, and then the completed
            // callback is never called.
            if (_processInstanceId != null && !string.IsNullOrEmpty(_currentProcessInstanceId) && _currentProcessInstanceId != _processInstanceId && _parent != null &&
                MessageBox.Show(_parent, "The interaction is already linked to process " + _currentProcessInstanceId + ". Link it to " + _processInstanceId + " instead?",
                    "Link Interaction", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    ProcessManager manager = ProcessManager.GetInstance(_session);
                    if (_processInstanceId != null) manager.AssociateInteraction(InteractionId, _processInstanceId);
                    else manager.DisassociateInteraction(InteractionId);
                }
                catch (Exception e) { error = e; }
                // Both results are set before the callback so it can read them from the helper.
                Error = error;
                CompletedSuccessfully = error == null;
                if (_completed != null) _completed(this);
            });
        }
    }
}
