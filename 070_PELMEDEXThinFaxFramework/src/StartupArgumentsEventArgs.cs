using System;
using System.Collections.ObjectModel;

namespace PELMEDEX.ThinFax.Framework
{
	/// <summary>
	/// The command-line arguments of a launch, the first (NewInstance) or a forwarded one.
	/// </summary>
	public class StartupArgumentsEventArgs : EventArgs
	{
		public StartupArgumentsEventArgs(bool newInstance, string[] arguments)
		{
			NewInstance = newInstance;
			Arguments = new ReadOnlyCollection<string>(arguments);
		}

		public bool NewInstance { get; private set; }
		public ReadOnlyCollection<string> Arguments { get; private set; }
	}
}
