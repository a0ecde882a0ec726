/*
 * Links client interactions to process instances, unlinks them, and reports whether an interaction
 * is already linked, all through watched interaction attributes. Associating and disassociating
 * read the call-id-key and process-instance-id attributes, build an AssociationHelper for the
 * interaction's id and start it with Go. The outcome then reaches the caller through the
 * completion callback. Exceptions on these paths are traced and swallowed. The link check reads
 * through the IInteractions given to the constructor, while the other paths use
 * ConnManager.Interactions.
 */
using System;
using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    internal class ProcessInteractionAssociationManager : IProcessInteractionAssociationManager
    {
        /// <summary>
        /// Injected interactions service; IsAssociatedWithProcessInstance is the only method that
        /// reads through it.
        /// </summary>
        private IInteractions m_Interactions;

        public ProcessInteractionAssociationManager(IInteractions interactions)
        {
            PELMEDEX.Guard.ArgumentNotNull(interactions, "interactions");
            m_Interactions = interactions;   
        }

        /// <summary>
        /// Convenience overload: reads both attributes from the interaction and forwards them to
        /// the overload below. An attribute the query does not return becomes null.
        /// </summary>
        public AssociationHelper AssociateAsync(Control parentForMessageBoxes, Interaction interaction, ProcessInstanceData processInstance, OperationCompletedDelegate completedCallback)
        {
            string callIdKey;
            if (false == ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_CallIdKey", out callIdKey))
            {
                callIdKey = null;
            }

            string processInstanceId;
            if (false == ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_ProcessInstanceId", out processInstanceId))
            {
                processInstanceId = null;
            }

            return AssociateAsync(parentForMessageBoxes, interaction, callIdKey, processInstanceId, processInstance, completedCallback);
        }

        /// <summary>
        /// Work items are skipped before any helper is built. The helper receives the interaction's
        /// current attribute values and the chosen process's id, and completedCallback is passed
        /// through unchanged.
        /// </summary>
        public AssociationHelper AssociateAsync(Control parentForMessageBoxes, Interaction interaction, string callIdKeyAttributeValue, string processInstanceIdAttributeValue, ProcessInstanceData processInstance, OperationCompletedDelegate completedCallback)
        {
            try
            {
                IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
                if (true == intcHelpers.IsWorkItem(interaction))
                {
                    return null;
                }

                InteractionId primaryInteractionId = new InteractionId(interaction.ID);
                AssociationHelper associationHelper = AssociationHelper.Associate(parentForMessageBoxes, ConnManager.Session.IceLibSession,
                    primaryInteractionId, callIdKeyAttributeValue, processInstanceIdAttributeValue, processInstance.ProcessInstanceId, completedCallback);
                associationHelper.Go();
            }
            catch (Exception ex)
            {
                // Any failure is traced here and not rethrown, including the
                // NullReferenceException from a null processInstance.
                TraceTopics.ProcessAutomation.exception(ex);
            }

            return null;
        }

        public AssociationHelper DisassociateAsync(Control parentForMessageBoxes, Interaction interaction, OperationCompletedDelegate completedCallback)
        {
            try
            {
                string processInstanceIdAttributeValue;
                ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_ProcessInstanceId", out processInstanceIdAttributeValue);
                // An interaction with a null or empty process instance id counts as not
                // associated, so no helper is started.
                if (String.IsNullOrEmpty(processInstanceIdAttributeValue))
                {
                    return null;
                }

                InteractionId primaryInteractionid = new InteractionId(interaction.ID);
                AssociationHelper associationHelper = AssociationHelper.Disssociate(parentForMessageBoxes, ConnManager.Session.IceLibSession,
                    primaryInteractionid, processInstanceIdAttributeValue, completedCallback);
                associationHelper.Go();
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex);
            }
            return null;
        }

        /// <summary>
        /// An interaction counts as associated only when both its process instance id and its
        /// display name attributes are non-empty. Any exception during the queries yields false.
        /// </summary>
        public bool IsAssociatedWithProcessInstance(Interaction interaction)
        {
            try
            {
                string processInstanceId;
                m_Interactions.QueryWatchedAttribute(interaction, "Eic_ProcessInstanceId", out processInstanceId);
                string processInstanceDisplayName;
                m_Interactions.QueryWatchedAttribute(interaction, "Eic_ProcessInstanceDisplayName", out processInstanceDisplayName);
                if (String.IsNullOrEmpty(processInstanceId) || String.IsNullOrEmpty(processInstanceDisplayName))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex);
            }
            return false;
        }
    }
}
