using System.Linq;
using System.Windows.Forms;

using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    /// <summary>
    /// Provides methods for associating interactions with processes.
    /// </summary>
    internal interface IProcessInteractionAssociationManager
    {
        /// <summary>
        /// Associates an interaction with a process instance.
        /// 
        /// Kicks off an asynchronous job and calls the provided callback when the job is completed.
        /// </summary>
        /// <param name="parentForMessageBoxes">The control to use as the parent in operations that need a parent control, such as MessageBox.Show(...).</param>
        /// <param name="interaction">The interaction to associate with the process instance.</param>
        /// <param name="processInstance">The process instance to associate the interaction with.</param>
        /// <param name="completedCallback">The callback to execute when the job is completed.</param>
        /// <returns>The helper for the association job.</returns>
        AssociationHelper AssociateAsync(Control parentForMessageBoxes, Interaction interaction, ProcessInstanceData processInstance, OperationCompletedDelegate completedCallback);

        /// <summary>
        /// Associates an interaction with a process instance, using the given call ID key and process instance ID attribute values.
        ///
        /// Kicks off an asynchronous job and calls the provided callback when the job is completed.
        /// </summary>
        /// <param name="parentForMessageBoxes">The control to use as the parent in operations that need a parent control, such as MessageBox.Show(...).</param>
        /// <param name="interaction">The interaction to associate with the process instance.</param>
        /// <param name="callIdKeyAttributeValue">The call ID value to use for the call ID key attribute.</param>
        /// <param name="processInstanceIdAttributeValue">The process instance ID value to use for the process instance ID attribute.</param>
        /// <param name="processInstance">The process instance to associate the interaction with.</param>
        /// <param name="completedCallback">The callback to execute when the job is completed.</param>
        /// <returns>The helper for the association job.</returns>
        AssociationHelper AssociateAsync(Control parentForMessageBoxes, Interaction interaction, string callIdKeyAttributeValue, string processInstanceIdAttributeValue, ProcessInstanceData processInstance, OperationCompletedDelegate completedCallback);

        /// <summary>
        /// Disassociates an interaction from its process instance.
        ///
        /// Kicks off an asynchronous job and calls the provided callback when the job is completed.
        /// </summary>
        /// <param name="parentForMessageBoxes">The control to use as the parent in operations that need a parent control, such as MessageBox.Show(...).</param>
        /// <param name="interaction">The interaction to be disassociated from the process instance.</param>
        /// <param name="completedCallback">The callback to execute when the job is completed.</param>
        /// <returns>The helper for the disassociation job.</returns>
        AssociationHelper DisassociateAsync(Control parentForMessageBoxes, Interaction interaction, OperationCompletedDelegate completedCallback);
        
        /// <summary>
        /// Determines if an interaction has an associated process instance.
        /// </summary>
        /// <param name="interaction">The interaction to check for an associated process instance.</param>
        /// <returns>true if the interaction has an associated process instance; false, otherwise.</returns>
        bool IsAssociatedWithProcessInstance(Interaction interaction);
    }
}
