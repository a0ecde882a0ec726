using System;
using PELMEDEX.ThinClient.Plugins;
// using PELMEDEX.ThinClient.Plugins.Interactions; (nothing of it is used)
using PELMEDEX.ThinClient.Common;
using Action = PELMEDEX.ThinClient.Common.Action;

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// DirectoryActionHandler is an abstract class whose implementations can alter aspects of the Directory ActionCollections.
    /// The OnAddingNewAction method allows plugins to add to and/or disable the addition of actions to the Directory.
    /// </summary>
    public abstract class DirectoryActionHandler
    {
        /// <summary>
        /// This method is invoked for each <see cref="Action"/> created when not already disabled by another 
        /// DirectoryActionHandler that has command of the process.
        /// 
        /// Implementation of this method may either call adder.Invoke(Action, ActionContext) to supplement the Action
        /// generically or allowNewActions = false to eliminate the Action altogether.
        /// </summary>
        /// <param name="action">The new action being processed.</param>
        /// <param name="context">The context (menu, toolbar) for the given action.</param>
        /// <param name="allowNewActions">A boolean flag that sets whether this action can be added.</param>
        /// <param name="adder">Delegate method that can be called to clone the given action and alter the context</param>
        public abstract void OnAddingNewAction(Action action, ActionContext context, ref bool allowNewActions, NewActionsAdder adder);
    }  
}
