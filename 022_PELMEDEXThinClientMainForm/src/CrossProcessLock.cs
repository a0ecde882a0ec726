/*
 * Creates or opens a named mutex that only its creator owns, so IsFirstInstance tells processes
 * sharing a name which one came first; Dispose releases the mutex only when this instance owns it.
 */
using System;
using System.Threading;

namespace PELMEDEX.ThinClient.MainForm
{
	class CrossProcessLock : IDisposable
	{
		public CrossProcessLock(string lockName)
		{
			PELMEDEX.Guard.ArgumentNotNullOrEmptyString(lockName, "lockName");

			_Mutex = new Mutex(true, lockName, out _OwnsMutex);
			TraceTopics.ThinClient.status("Mutex was created. Do we own it? {}", _OwnsMutex);
		}

		readonly Mutex _Mutex;
		readonly bool _OwnsMutex;

		public void Dispose()
		{
			if (null != _Mutex && _OwnsMutex)
			{
				TraceTopics.ThinClient.status("Mutex was owned, releasing now.");
				_Mutex.ReleaseMutex();
			}
		}

		public bool IsFirstInstance { get { return _OwnsMutex; } }
	}
}
