using System;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Single-instance checking is disabled: every launch reports that no other instance is
	/// running, and the forwarding calls do nothing.
	/// </summary>
	class RemoteSessionInstanceChecker : ISingleInstanceChecker
	{
		#region ISingleInstanceChecker Members

		public bool InstanceRunning()
		{
			return false;
		}

		public void PassFileName(string file)
		{
			// do not support this mode
		}

		public void PopOtherInstance()
		{
			// do not support this mode
		}

		public void WatchForOtherInstances()
		{
			// do not support this mode
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// do nothing
		}

		#endregion
	}
}
