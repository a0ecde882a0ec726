/*
 * Connects process automation to the client's interaction queue through the event broker. The
 * constructor subscribes handlers for drag-and-drop and for associate, disassociate, launch and
 * view-details requests, and Dispose removes those same eight subscriptions. The drag handlers
 * grant a link effect based on either the dragged data being a ProcessInstanceData or the target
 * or dragged item being a non-work-item interaction. A drop then asks
 * IProcessInteractionAssociationManager to associate the two. The request handlers open the search
 * dialog, start disassociation, show the launch form or show process details.
 */
using System;
using PELMEDEX.ThinClient.Interactions;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
using System.Windows.Forms;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    public class QueueEventHandler : IDisposable
    {
        /// <summary>
        /// Taken from ServiceLocator once, in the constructor; the same instance is used to
        /// unsubscribe.
        /// </summary>
        private IEventBroker m_EventBroker;

        /// <summary>
        /// Subscriptions begin as soon as an instance is created. Each handler receives plain
        /// EventArgs, casts to the concrete type it expects and ignores any other type.
        /// </summary>
        public QueueEventHandler()
        {
            m_EventBroker = ServiceLocator.Current.GetInstance<IEventBroker>();

            m_EventBroker.Subscribe(Events.Interactions.DragEnter, OnDragEnter);
            m_EventBroker.Subscribe(Events.Interactions.DragDrop, OnDragDrop);
            m_EventBroker.Subscribe(Events.Interactions.DragOver, OnDragOver);
            m_EventBroker.Subscribe(Events.Interactions.GetAllowedEffects, OnGetAllowedEffects);
            m_EventBroker.Subscribe(Events.ProcessAutomation.AssociateProcess, OnAssociateProcess);
            m_EventBroker.Subscribe(Events.ProcessAutomation.DisassociateProcess, OnDisassociateProcess);
            m_EventBroker.Subscribe(Events.ProcessAutomation.LaunchProcess, OnLaunchProcess);
            m_EventBroker.Subscribe(Events.ProcessAutomation.ViewProcessDetails, OnViewProcessDetails);
        }

        #region IDisposable members

        /// <summary>
        /// Unsubscribes the same event and handler pairs registered in the constructor; the order
        /// differs, but each pair is matched.
        /// </summary>
        public void Dispose()
        {
            if (m_EventBroker != null)
            {
                m_EventBroker.Unsubscribe(Events.Interactions.DragEnter, OnDragEnter);
                m_EventBroker.Unsubscribe(Events.Interactions.DragOver, OnDragOver);
                m_EventBroker.Unsubscribe(Events.Interactions.DragDrop, OnDragDrop);
                m_EventBroker.Unsubscribe(Events.Interactions.GetAllowedEffects, OnGetAllowedEffects);
                m_EventBroker.Unsubscribe(Events.ProcessAutomation.ViewProcessDetails, OnViewProcessDetails);
                m_EventBroker.Unsubscribe(Events.ProcessAutomation.AssociateProcess, OnAssociateProcess);
                m_EventBroker.Unsubscribe(Events.ProcessAutomation.DisassociateProcess, OnDisassociateProcess);
                m_EventBroker.Unsubscribe(Events.ProcessAutomation.LaunchProcess, OnLaunchProcess);
            }
        }
        #endregion

        /// <summary>
        /// Offers Link only when the drag data carries a ProcessInstanceData; otherwise the effect
        /// is left unchanged.
        /// </summary>
        void OnDragEnter(object sender, EventArgs e)
        {
            DragEventArgs dragEventArgs = e as DragEventArgs;
            if (dragEventArgs != null)
            {
                ProcessInstanceData processInstance = dragEventArgs.Data.GetData(typeof(ProcessInstanceData)) as ProcessInstanceData;
                if (processInstance != null)
                {
                    dragEventArgs.Effect = DragDropEffects.Link;
                }
            }
        }

        /// <summary>
        /// Decides by target alone: a non-work-item interaction gets Link and anything else gets
        /// None. Dropping onto a work item is refused here, and AssociateAsync skips work items as
        /// well.
        /// </summary>
        void OnDragOver(object sender, EventArgs e)
        {
            DragEventArgsWithTarget dragEventArgsWithTarget = e as DragEventArgsWithTarget;
            if (dragEventArgsWithTarget != null)
            {
                Interaction intx = dragEventArgsWithTarget.Target as Interaction;
                IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
                if (intx != null && true != intcHelpers.IsWorkItem(intx))
                {
                    dragEventArgsWithTarget.Effect = DragDropEffects.Link;
                }
                else
                {
                    dragEventArgsWithTarget.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Needs target-aware args, a ProcessInstanceData in the drag data and an Interaction
        /// target. If any of these is missing, the drop ends silently. No completion callback is
        /// passed.
        /// </summary>
        void OnDragDrop(object sender, EventArgs e)
        {
            DragEventArgsWithTarget dragEventArgsWithTarget = e as DragEventArgsWithTarget;
            if (dragEventArgsWithTarget == null) { return; }
            ProcessInstanceData processInstanceData = dragEventArgsWithTarget.Data.GetData(typeof(ProcessInstanceData)) as ProcessInstanceData;
            if (processInstanceData == null) { return; }
            Interaction intx = dragEventArgsWithTarget.Target as Interaction;
            if (intx == null) { return; }
            IProcessInteractionAssociationManager associationManager = ServiceLocator.Current.GetInstance<IProcessInteractionAssociationManager>();
            associationManager.AssociateAsync(PrimeForm.Form, intx, processInstanceData, null);
        }

        /// <summary>
        /// Signature used to re-post OnAssociateProcess to the UI thread.
        /// </summary>
        private delegate void OnAssociateProcessDelegate(object sender, EventArgs e);

        /// <summary>
        /// Sets the effects a queue item may start a drag with. Work items and anything that is not
        /// a QueueListItem get None; other queue items get Link.
        /// </summary>
        void OnGetAllowedEffects(object sender, EventArgs e)
        {
            ItemDragEventArgsWithDragDropEffects dragEventArgsWithTarget = e as ItemDragEventArgsWithDragDropEffects;
            if (dragEventArgsWithTarget != null)
            {
                QueueListItem queueListItem = dragEventArgsWithTarget.Item as QueueListItem;
                if (queueListItem != null)
                {
                    IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
                    if (true == intcHelpers.IsWorkItem(queueListItem.ID))
                    {
                        dragEventArgsWithTarget.DragDropEffects = DragDropEffects.None;
                    }
                    else
                    {
                        dragEventArgsWithTarget.DragDropEffects = DragDropEffects.Link;
                    }
                }
                else
                {
                    dragEventArgsWithTarget.DragDropEffects = DragDropEffects.None;
                }
            }
        }

        void OnAssociateProcess(object sender, EventArgs e)
        {
            AssociateProcessEventArgs associateProcessEventArgs = e as AssociateProcessEventArgs;
            if (associateProcessEventArgs != null)
            {
                // The event may arrive off the UI thread. The handler re-enters itself through
                // BeginInvoke so that the modal form is created on the thread that owns
                // PrimeForm.Form.
                if (PrimeForm.Form.InvokeRequired)
                {
                    PrimeForm.Form.BeginInvoke(new OnAssociateProcessDelegate(this.OnAssociateProcess), new object[] { sender, e });
                }
                else
                {
                    // The dialog is modal over the main form and is disposed once it closes.
                    using (SearchProcessesForm searchProcessesForm = new SearchProcessesForm(ConnManager.IceLibSession, associateProcessEventArgs.Interaction))
                    {
                        searchProcessesForm.ShowDialog(PrimeForm.Form);
                    }
                }
            }
        }

        void OnDisassociateProcess(object sender, EventArgs e)
        {
            AssociateProcessEventArgs associateProcessEventArgs = e as AssociateProcessEventArgs;
            if (associateProcessEventArgs == null) { return; }

            IProcessInteractionAssociationManager associationManager = ServiceLocator.Current.GetInstance<IProcessInteractionAssociationManager>();
            // No callback is passed. DisassociateAsync itself returns early when the interaction
            // has no process instance id.
            associationManager.DisassociateAsync(PrimeForm.Form, associateProcessEventArgs.Interaction, null);
        }

        void OnLaunchProcess(object sender, EventArgs e)
        {
            AssociateProcessEventArgs associateProcessEventArgs = e as AssociateProcessEventArgs;
            if (associateProcessEventArgs != null)
            {
                // Uses the scripter runtime's current session and prime form rather than the
                // ConnManager and PrimeForm used by the other handlers.
                StartAvailableProcessForm.ShowForm(PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.CurrentSession, PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.CurrentPrimeForm, associateProcessEventArgs.Interaction);
            }
        }

        void OnViewProcessDetails(object sender, EventArgs e)
        {
            ViewProcessDetailsEventArgs viewProcessDetailsEventArgs = e as ViewProcessDetailsEventArgs;
            ProcessClientServices processClientServices;
            // For this to be meaningful ProcessClientServices has to be loaded, and it has to be available.
            if (viewProcessDetailsEventArgs != null && ProcessClientServices.TryGetInstance(out processClientServices))
            {
                try
                {
                    processClientServices.Forms.ProcessDetails.ShowForm(viewProcessDetailsEventArgs.ProcessInstanceId);
                }
                catch (UserNotLicensedException ex)
                {
                    // A user without the required license gets a message owned by the scripter
                    // prime form's window, instead of the exception propagating out of this
                    // handler.
                    UserNotLicensedException.ShowUserNotLicensedMessage(Windows.Forms.ControlReference.GetWin32Window(PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.CurrentPrimeForm), ex);
                }
            }
        }
    }
}
