/*
 * Registers the plugin's Ninject bindings: three service interfaces map to their concrete classes,
 * and WorkItemReminderController is bound to itself as a singleton, so every request for it gets
 * one shared instance.
 */
using Ninject.Core;
using Ninject.Core.Behavior;

using PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses;


namespace PELMEDEX.ThinClient.ProcessAutomation
{
    /// <summary>
    /// Ninject module for the Process Automation client plugin.
    /// </summary>
    public class ProcessAutomationModule : StandardModule
    {
        public override void Load()
        {
            Bind<IProcessRepository>().To<ProcessRepository>();
            Bind<IProcessInteractionAssociationManager>().To<ProcessInteractionAssociationManager>();
            Bind<IWorkItemLauncher>().To<WorkItemLauncher>();
            Bind<WorkItemReminderController>().ToSelf().Using<SingletonBehavior>();
        }
    }
}
