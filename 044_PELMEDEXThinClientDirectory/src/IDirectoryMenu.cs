using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Delegate for adding new actions to a menu.
	/// </summary>
	/// <param name="action">The new action to add.</param>
	/// <param name="context">The context for the action.</param>
	public delegate ActionCollection NewActionsAdder(Action action, ActionContext context);
}
