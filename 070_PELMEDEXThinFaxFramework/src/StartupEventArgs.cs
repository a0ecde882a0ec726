using System;

namespace PELMEDEX.ThinFax.Framework
{
	/// <summary>
	/// Start of a launch: NewInstance is true in the first process, false when a later launch forwarded its arguments.
	/// </summary>
	public class StartupEventArgs : EventArgs
	{
		public StartupEventArgs(bool newInstance) { NewInstance = newInstance; }
		public bool NewInstance { get; private set; }
	}
}
