/*
 * Wraps lock acquisition and release with status traces on the Workspace topic. TraceLock enters a
 * monitor in its constructor and leaves it in Dispose, so it fits a using block on one thread. Its
 * finalizer only logs that an instance was never disposed. The static TraceReaderWriterLock
 * methods check the name, log, and call the matching ReaderWriterLock acquire or release.
 */
using System;
using PELMEDEX.ProcessAutomation.Core;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	class TraceLock : IDisposable
	{
		object _lockObj;
		string _objName;
		/// <summary>
		/// Makes Dispose idempotent, so a second call does not run Monitor.Exit again on a lock
		/// this thread may no longer hold.
		/// </summary>
		bool disposed = false;

		internal TraceLock(object lockObj, string objName)
		{
			GuardTrace.ArgumentNotNull(lockObj, "lockObj", TraceTopics.Workspace);

			_lockObj = lockObj;
			_objName = objName;

			TraceTopics.Workspace.status("Aquiring lock for {}", _objName);
			// Blocks until the lock is free, so the "aquired" trace marks the moment of ownership
			// and the gap between traces shows wait time.
			System.Threading.Monitor.Enter(_lockObj);
			TraceTopics.Workspace.status("Lock aquired for {}", _objName);
		}

		public void Dispose()
		{
			if (!disposed)
			{
				// Monitor.Exit must run on the thread that entered in the constructor, which is
				// why Dispose must not be left to the finalizer.
				System.Threading.Monitor.Exit(_lockObj);
				TraceTopics.Workspace.status("Released lock for {}", _objName);

				disposed = true;
				// With finalization suppressed, the finalizer warning appears only for instances
				// that were never disposed.
				GC.SuppressFinalize(this);
			}
		}

		~TraceLock()
		{
			// Monitor.Exit cannot run here: the finalizer thread never entered the lock.
			TraceTopics.Workspace.status("Lock for {} was not released before collection", _objName);
		}
	}

    public static class TraceReaderWriterLock
    {
        public static void TraceAcquireReaderLock(System.Threading.ReaderWriterLock rwl, int millisecondsTimeout, string objName)
        {
			GuardTrace.ArgumentNotNullOrEmptyString(objName, "objName", TraceTopics.Workspace);

			TraceTopics.Workspace.status("Aquiring reader lock for {}", objName);
            // On timeout AcquireReaderLock throws, so the "Aquired" trace appears only once the
            // lock is actually held.
            rwl.AcquireReaderLock(millisecondsTimeout);
			TraceTopics.Workspace.status("Aquired reader lock for {}", objName);
        }

        public static void TraceReleaseReaderLock(System.Threading.ReaderWriterLock rwl, string objName)
        {
			GuardTrace.ArgumentNotNullOrEmptyString(objName, "objName", TraceTopics.Workspace);

            // The release trace follows the call, so it is logged only if the release did not
            // throw.
            rwl.ReleaseReaderLock();
			TraceTopics.Workspace.status("Released reader lock for {}", objName);
        }

        public static void TraceAcquireWriterLock(System.Threading.ReaderWriterLock rwl, int millisecondsTimeout, string objName)
        {
			GuardTrace.ArgumentNotNullOrEmptyString(objName, "objName", TraceTopics.Workspace);

            TraceTopics.Workspace.status("Aquiring writer lock for {}", objName);
            rwl.AcquireWriterLock(millisecondsTimeout);
			TraceTopics.Workspace.status("Aquired writer lock for {}", objName);
        }

        public static void TraceReleaseWriterLock(System.Threading.ReaderWriterLock rwl, string objName)
        {
			GuardTrace.ArgumentNotNullOrEmptyString(objName, "objName", TraceTopics.Workspace);

            rwl.ReleaseWriterLock();
			TraceTopics.Workspace.status("Released writer lock for {}", objName);
        }
    }
}
