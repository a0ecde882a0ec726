/*
 * Wraps a non-recursive ReaderWriterLockSlim in disposable scopes. Creating a scope blocks until
 * the read or write lock is held, and disposing it releases the lock, so a using block pairs each
 * enter with its exit.
 */
using System;
using System.Threading;

namespace PELMEDEX.Threading
{
    /// <summary>Many readers or one writer; scopes release the lock on Dispose. Not re-entrant.</summary>
    public class ReaderWriterSpinLock
    {
        /// <summary>
        /// With NoRecursion, a thread that already holds this lock and asks for another scope gets
        /// a LockRecursionException.
        /// </summary>
        private readonly ReaderWriterLockSlim _Lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        public ReadLockScope CreateReadScope() { return new ReadLockScope(_Lock); }
        public WriteLockScope CreateWriteScope() { return new WriteLockScope(_Lock); }

        public sealed class ReadLockScope : IDisposable
        {
            private ReaderWriterLockSlim _Lock;
            internal ReadLockScope(ReaderWriterLockSlim l) { _Lock = l; l.EnterReadLock(); }
            /// <summary>
            /// Clearing _Lock makes a second Dispose do nothing. Dispose must run on the thread
            /// that created the scope, because ReaderWriterLockSlim requires exits on the owning
            /// thread.
            /// </summary>
            public void Dispose() { if (_Lock != null) { _Lock.ExitReadLock(); _Lock = null; } }
        }

        public sealed class WriteLockScope : IDisposable
        {
            private ReaderWriterLockSlim _Lock;
            internal WriteLockScope(ReaderWriterLockSlim l) { _Lock = l; l.EnterWriteLock(); }
            public void Dispose() { if (_Lock != null) { _Lock.ExitWriteLock(); _Lock = null; } }
        }
    }
}
