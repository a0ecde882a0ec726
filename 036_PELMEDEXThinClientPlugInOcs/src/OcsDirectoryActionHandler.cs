using PELMEDEX.IceLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Directory;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	/// <summary>
	/// Provides <see cref="PELMEDEX.ThinClient.Common.Action"/> instances for the OCS Plugin.
	/// </summary>
	internal class OcsDirectoryActionHandler : DirectoryActionHandler
	{
		/// <summary>
		/// Called when a new action is being added; adds the OCS actions beside the chat action.
		/// </summary>
		/// <param name="action">
		/// The <see cref="PELMEDEX.ThinClient.Common.Action"/> that is being added.
		/// </param>
		/// <param name="context">
		/// The <see cref="PELMEDEX.ThinClient.Directory.ActionContext"/> in which the Actions will be placed.
		/// </param>
		/// <param name="allowNewAction">
		/// Indicates whether the addition of the action is allowed; left unchanged here.
		/// </param>
		/// <param name="adder">
		/// When the added action is the chat action, used to add:
		/// <list type="number">
		///		<item>the action to open an instant message with a user</item>
		///		<item>the action to start a video conversation</item>
		/// </list>
		/// </param>
		public override void OnAddingNewAction(Common.Action action, ActionContext context, ref bool allowNewAction, NewActionsAdder adder) {
			// Only the CHAT action triggers the two OCS actions, both placed in the Chat context;
			// every other action passes through without additions and allowNewAction is never
			// changed. The ID comparison ignores case, so "chat" matches as well. Null action
			// throws.
			Guard.ArgumentNotNull(action, "action");
			if (string.Equals(action.ID, "CHAT", System.StringComparison.OrdinalIgnoreCase)) {
				adder(new StartOcsInstantMessageAction(), context);
				adder(new StartOcsVideoCallAction(), context);
			}
		}
	}
}
