using System;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Specifies that context in which an action will appear.
	/// Action <b>state</b> can depend on context but
	/// ultimately UI managers will decide whether an action
	/// appears in a particular context or not.
	/// </summary>
	[Flags]
	public enum ActionContext
	{
		/// <summary>
		/// Fully qualified context representing the action
		/// appearing in a <i>Menu.</i>
		/// </summary>
		Menu = 0x01,

		/// <summary>
		/// Fully qualified context representing the action
		/// appearing in a <i>Toolbar.</i>
		/// </summary>
		Toolbar = 0x02
	}
}
